using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StoreTests
{
    static PurchaseableVehicle Vehicle(string id) { return GameManager.Instance.GetVehicle(id); }

    [Fact]
    public void BuyingWithTheCashTakesThePriceAndOwnsTheVehicleSaved()
    {
        Player.Start(1500);
        Player.Tap("Store");
        Player.Swipe(-30);
        Engine.Run(1f);
        Assert.Equal("Muscle Car", Player.Text("Vehicle Name"));
        Assert.Equal("$500", Player.Text("Buy Or Upgrade Label"));

        Player.Tap("Buy Or Upgrade");

        Assert.Equal("$1,000", Player.Text("Store Cash"));
        Assert.Equal("Upgrade", Player.Text("Buy Or Upgrade Label"));
        var saved = DataSaver.Load();
        Assert.True(saved.GetVehicle("muscle").Bought);
        Assert.Equal(1000, saved.Cash);
    }

    [Fact]
    public void UpgradingCostsStageTimesStageCostUpToTheLastStage()
    {
        Player.Start(2000);
        Player.Tap("Store");
        Player.Tap("Buy Or Upgrade");

        Player.Tap("Armor");
        Player.Tap("Armor");
        Assert.Equal("3", Player.Text("Armor Amount"));
        Assert.Equal(2000 - 100 - 200, SaveData.CurrentSave.Cash);
        Player.Tap("Armor");
        Assert.Equal("4", Player.Text("Armor Amount"));
        Assert.Equal("Max", Player.Text("Armor Cost"));
        Player.Tap("Armor");
        Assert.Equal(2000 - 100 - 200 - 300, SaveData.CurrentSave.Cash);
        Assert.Equal(1.75f, Vehicle("sedan").Armor.GetMultiplier(), 3);
    }
}
