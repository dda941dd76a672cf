/*
 * Drives the vehicle store through simulated player input and checks the shown labels, the saved
 * data and the scene objects that result. Each test calls Player.Start with a cash amount and
 * sometimes a last-used vehicle, then taps Store before swiping, buying or upgrading. The tests
 * share global state such as GameManager.Instance and SaveData.CurrentSave, so the assembly
 * attribute turns off parallel runs.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StoreTests
{
    [Fact]
    public void TheCarouselShowsEveryVehicleFromTheLastUsedOneAndASwipeSelectsAnother()
    {
        Player.Start(1500, "muscle");
        Player.Tap("Store");
        // There is one CarTurner per purchasable vehicle; removing two list entries later leaves a
        // single model.
        var models = Object.FindObjectsOfType<CarTurner>();
        Assert.Equal(3, models.Length);
        Assert.All(models.SelectMany(m => m.GetComponentsInChildren<RotorRotator>()), r => Assert.False(r.enabled));
        // Kept so that a later check can show the swipe turned the first model.
        var turn = models[0].transform.localEulerAngles.y;
        Assert.Equal("Muscle Car", Player.Text("Vehicle Name"));
        Assert.Equal("Upgrade", Player.Text("Buy Or Upgrade Label"));
        Assert.Equal("$1,500", Player.Text("Store Cash"));
        Assert.NotNull(GameObject.Find("Back"));

        Player.Tap("Buy Or Upgrade");
        var stage = Player.Find<Slider>("Armor Stage");
        Assert.Equal(new[] { 1f, 1f, 4f }, new[] { stage.value, stage.minValue, stage.maxValue });
        // At stage 1 each cost is one times its stage cost.
        Assert.Equal("$100", Player.Text("Armor Cost"));
        Assert.Equal("$150", Player.Text("TopSpeed Cost"));
        Player.Tap("Close Upgrades");

        // A swipe of -30 moves one place forward, from muscle to truck, and the swipe of 60 below
        // moves two places back to the sedan.
        Player.Swipe(-30);
        Assert.Equal("Armored Truck", Player.Text("Vehicle Name"));
        Assert.Equal("$5,000", Player.Text("Buy Or Upgrade Label"));
        // The Back button is hidden while an unowned vehicle is selected, which shows its price
        // instead of Upgrade.
        Assert.Null(GameObject.Find("Back"));
        Assert.NotEqual(turn, models[0].transform.localEulerAngles.y);

        Player.Swipe(60);
        Assert.Equal("Family Sedan", Player.Text("Vehicle Name"));
        Assert.Equal("$0", Player.Text("Buy Or Upgrade Label"));

        Player.Start();
        GameManager.Instance.PurchaseableVehicles.RemoveRange(1, 2);
        Player.Tap("Store");
        // With only one vehicle left, its model must sit in the selected spot, at local z below
        // -1.
        Assert.True(Object.FindObjectsOfType<CarTurner>().Single().transform.localPosition.z < -1f, "the only vehicle is selected");
        Assert.Equal(Color.white, CarSelection.Instance.Background.material.color);
    }

    [Fact]
    public void BuyingWithTheCashTakesThePriceAndOwnsTheVehicleSaved()
    {
        Player.Start(1500);
        Player.Tap("Store");
        Player.Swipe(-30);
        Assert.Equal("Muscle Car", Player.Text("Vehicle Name"));
        Assert.Equal("$500", Player.Text("Buy Or Upgrade Label"));

        Player.Tap("Buy Or Upgrade");

        Assert.Equal("$1,000", Player.Text("Store Cash"));
        Assert.Equal("Upgrade", Player.Text("Buy Or Upgrade Label"));
        // Loading the save from disk shows the purchase was written at once.
        var saved = DataSaver.Load();
        Assert.True(saved.GetVehicle("muscle").Bought);
        Assert.Equal(1000, saved.Cash);
        // Leaving the store records the shown car as last used and returns to the screen with
        // Play.
        Player.Tap("Back");
        Assert.Equal("muscle", DataSaver.Load().LastUsedCar);
        Assert.NotNull(GameObject.Find("Play"));
    }

    [Fact]
    public void WithoutTheCashBuyingAndUpgradingOpenThePurchasePanel()
    {
        Player.Start(400, "muscle");
        Player.Tap("Store");
        Player.Swipe(-30);
        Assert.Equal("Armored Truck", Player.Text("Vehicle Name"));
        Assert.Equal(0f, Player.Find<CanvasGroup>("IAP Panel").alpha);

        Player.Tap("Buy Or Upgrade");

        // The truck costs $5,000, above the 400 cash, so the tap only shows the purchase panel and
        // changes neither ownership nor cash.
        Assert.Equal(1f, Player.Find<CanvasGroup>("IAP Panel").alpha);
        Assert.False(SaveData.CurrentSave.GetVehicle("truck").Bought);
        Assert.Equal(400, SaveData.CurrentSave.Cash);

        Player.Tap("Close IAP Panel");
        Assert.Equal(0f, Player.Find<CanvasGroup>("IAP Panel").alpha);
    }

    [Fact]
    public void UpgradingCostsStageTimesStageCostUpToTheLastStage()
    {
        Player.Start(1000);
        Player.Tap("Store");
        Player.Tap("Buy Or Upgrade");

        // Each tap raises one stage at stage times 100: 1 to 2 costs 100, 2 to 3 costs 200, and 3
        // to 4 costs 300.
        Player.Tap("Armor");
        Player.Tap("Armor");
        Assert.Equal("3", Player.Text("Armor Amount"));
        Assert.Equal(1000 - 100 - 200, SaveData.CurrentSave.Cash);
        Player.Tap("Armor");
        Assert.Equal("4", Player.Text("Armor Amount"));
        Assert.Equal("Max", Player.Text("Armor Cost"));
        // At stage 4 the cost reads Max and this tap charges nothing, so cash stays at 400.
        Player.Tap("Armor");
        Assert.Equal(1000 - 100 - 200 - 300, SaveData.CurrentSave.Cash);
        Assert.Equal(1.75f, GameManager.Instance.GetVehicle("sedan").Armor.GetMultiplier(), 3);
        Assert.Equal(4, DataSaver.Load().GetVehicle("sedan").ArmorUpgradeStage);

        // The first tap costs 1 × 150, leaving 250; the next would cost 2 × 150 = 300, more than
        // 250, so the stage stays at 2 and the purchase panel opens.
        Player.Tap("TopSpeed");
        Player.Tap("TopSpeed");
        Player.Tap("TopSpeed");
        Assert.Equal("2", Player.Text("TopSpeed Amount"));
        Assert.Equal(400 - 150, SaveData.CurrentSave.Cash);
        Assert.Equal(1f, Player.Find<CanvasGroup>("IAP Panel").alpha);
    }
}
