using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Application.persistentDataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-example-" + Guid.NewGuid().ToString("N"));
        SaveData.CurrentSave = new SaveData("sedan") { Cash = 1500 };
        DataSaver.Save();
        Engine.RegisterScene(GameScene.Name, GameScene.Build);
        Engine.LoadScene(GameScene.Name);
        Engine.Run(1f);
        Console.WriteLine(GameStateManager.Instance.CurrentGameState + " cash " + SaveData.CurrentSave.Cash + " last " + SaveData.CurrentSave.LastUsedCar);
        Player.Tap("Store");
        Engine.Run(1f);
        Console.WriteLine(Player.Text("Vehicle Name") + " " + Player.Text("Buy Or Upgrade Label") + " " + Player.Text("Store Cash"));
        Player.Swipe(-30);
        Engine.Run(1f);
        Console.WriteLine(Player.Text("Vehicle Name") + " " + Player.Text("Buy Or Upgrade Label") + " " + Player.Text("Store Cash"));
        Player.Tap("Buy Or Upgrade");
        Console.WriteLine(Player.Text("Vehicle Name") + " " + Player.Text("Buy Or Upgrade Label") + " " + Player.Text("Store Cash"));
        Player.Tap("Buy Or Upgrade");
        Player.Tap("Armor");
        Console.WriteLine(Player.Text("Armor Amount") + " " + Player.Text("Armor Cost") + " " + Player.Text("Store Cash"));
        Player.Tap("Back");
        Player.Tap("Play");
        var sw = System.Diagnostics.Stopwatch.StartNew();
        for (int i = 0; i < 10; i++) {
            Engine.Run(1f);
            Console.WriteLine(GameStateManager.Instance.CurrentGameState + " pos " + GameManager.Instance.Target.position + " health " + Player.Text("Health") + " cash " + Player.Text("Round Cash") + " " + sw.ElapsedMilliseconds);
        }
    }
}
