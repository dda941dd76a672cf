using System.Linq;
using UnityEngine;
using Xunit;

public class DamageTests
{
    [Fact]
    public void ACaptureOnTheRunEndsTheRoundBustedKeepingItsCash()
    {
        Play.Chase();
        Engine.Run(3f);
        int earned = GameManager.Instance.RoundMoneyAcquired;
        Assert.True(earned > 0);

        GameManager.Instance.Capture();
        GameManager.Instance.Capture();
        Engine.Run(3.5f);

        Assert.Equal(GameState.Busted, Play.State);
        Assert.Equal("Busted!", Player.Text("Message"));
        Assert.Equal(0.8f, Player.Find<CanvasGroup>("Background").alpha, 3);
        var saved = DataSaver.Load();
        Assert.Equal(1, saved.Busts);
        Assert.Equal(earned, saved.Cash);
    }

    static Car[] SpawnDamaged(GameObject prefab, int count)
    {
        var cars = Enumerable.Range(0, count).Select(i => prefab.Spawn(new Vector3(10f * i, 2f, 0f), Quaternion.identity).GetComponent<Car>()).ToArray();
        foreach (var car in cars) car.Damage.Damage(60f, false, ColliderDamage.DamageSource.Impact);
        Engine.Run(1f);
        return cars;
    }

    [Fact]
    public void SmokeAppearsOncePerEnableOfAPooledVehicle()
    {
        Player.Start();
        var prefab = GameManager.Instance.GetVehicle("sedan").Car.gameObject;
        for (int round = 0; round < 2; round++)
        {
            var car = SpawnDamaged(prefab, 1)[0];
            Assert.Equal(1, car.transform.Find("Engine").childCount);
            car.gameObject.Recycle();
            Engine.Run(0.1f);
        }
        var smokes = SpawnDamaged(prefab, 2).Select(c => c.transform.Find("Engine").GetChild(0)).ToArray();
        Assert.NotSame(smokes[0], smokes[1]);
    }
}
