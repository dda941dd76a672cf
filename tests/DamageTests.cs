/*
 * Checks how vehicles take and show damage, and what a round's end saves and shows. Each case sets
 * up the scene through the Play, Player and Engine helpers, advances simulated time, and reads
 * health, HUD texts, the game state and DataSaver.Load. Impact damage is checked with formulas
 * that use an impulse threshold and a rate, so the armor case derives the crash impulse from the
 * health that was lost. Pooled vehicles and wrecks are checked for effects and targeting as the
 * pool reuses them.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class DamageTests
{
    /// <summary>
    /// Transform.Find gives null for a missing child, so this throws if the car has no "Engine"
    /// child, and gives false only when the effect clone is missing.
    /// </summary>
    static bool Shown(Car car, string effect) { return car.transform.Find("Engine").Find(effect + "(Clone)") != null; }

    [Fact]
    public void HardCrashesCostHealthUntilTheCarIsWreckedAndThePlayerDies()
    {
        var car = Play.Begin(0);
        // The wall is 6 wide, 3 tall and 1 deep, centred 25 units ahead with its bottom on the
        // ground, in the path of the car that drives itself forward.
        var wall = new GameObject("Wall").AddComponent<BoxCollider>();
        wall.size = new Vector3(6f, 3f, 1f);
        wall.transform.position = new Vector3(0f, 1.5f, 25f);
        var body = car.GetComponent<Rigidbody>();
        Engine.RunUntil(() => car.Damage.Health < 100f, 10f);

        float health = car.Damage.Health;
        Assert.InRange(health, 25f, 50f);
        // The HUD shows health rounded down; for example, 37.8 shows as "37".
        Assert.Equal(Mathf.FloorToInt(health).ToString(), Player.Text("Health"));
        Assert.Equal(0f, body.velocity.z, 1);
        Assert.True(Shown(car, "Smoke") && !Shown(car, "Fire"));
        // After the crash the car must begin reversing by itself within 2 s and pick up speed
        // backward within half a second.
        Engine.RunUntil(() => car.OurCar.Reversing, 2f);
        Engine.Run(0.5f);
        Assert.True(body.velocity.z < -1f, "reversing");

        // The car keeps hitting the wall until it dies, within 10 s.
        Engine.RunUntil(() => Play.State == GameState.Dead, 10f);
        Assert.Equal(0f, car.Damage.Health);
        Assert.Equal("Destroyed", car.GetComponentInChildren<Renderer>().material.mainTexture.name);
        Assert.False(car.OurCar.enabled);
        Assert.Same(car.transform, GameManager.Instance.DeadObject);
        Assert.Equal("Death Camera", CameraFollower.Instance.name);
        Assert.Equal("Wrecked!", Player.Text("Message"));
        var saved = DataSaver.Load();
        Assert.Equal(new[] { 1, 1 }, new[] { saved.Deaths, saved.VehiclesDestroyed });
        Assert.Equal(GameManager.Instance.RoundTime, saved.LongestTime);
        // A second Destroy on a car that is already wrecked must not count again.
        car.Damage.Destroy();
        Assert.Equal(1, GameManager.Instance.RoundVehiclesDestroyed);
    }

    static Car Drop(float x, float height, float armor)
    {
        var car = Object.Instantiate(GameManager.Instance.GetVehicle("sedan").Car, new Vector3(x, height, 0f), Quaternion.identity);
        car.Damage.SetArmorMultiplier(armor);
        return car;
    }

    [Fact]
    public void ArmorRaisesTheImpactThresholdAndLowersTheDamage()
    {
        Player.Start();
        var plain = Drop(10f, 20f, 1f);
        var armored = Drop(20f, 20f, 1.5f);
        var low = Drop(30f, 2f, 1f);
        Engine.Run(3f);

        // Plain cars lose (impulse − 10000) × 0.003, so the impulse is loss / 0.003 + 10000. For
        // example, health 40 gives a loss of 60, and 60 / 0.003 + 10000 = 30000.
        float impulse = (100f - plain.Damage.Health) / 0.003f + 10000f;
        Assert.InRange(impulse, 25000f, 35000f);
        // Armor 1.5 gives a threshold of 15000 and a rate of 0.002; from 30000 that is 100 − 15000
        // × 0.002 = 70.
        Assert.Equal(100f - (impulse - 15000f) * 0.002f, armored.Damage.Health, 1);
        // A drop of 2 units stays under the threshold, so it does no damage.
        Assert.Equal(100f, low.Damage.Health);

        // Negative damage must leave health as the fall left it.
        plain.Damage.Damage(-5f, false, ColliderDamage.DamageSource.Impact);
        Assert.Equal(100f - (impulse - 10000f) * 0.003f, plain.Damage.Health, 1);
    }

    [Fact]
    public void AnUpsideDownVehicleLosesHealthEveryHalfSecond()
    {
        Player.Start();
        var flipped = Drop(10f, 0.5f, 1f);
        var tilted = Drop(20f, 0.5f, 1f);
        flipped.transform.rotation = Quaternion.Euler(0f, 0f, 180f);
        tilted.transform.rotation = Quaternion.Euler(0f, 0f, 80f);
        Engine.Run(1.1f);
        // Health is 85 after 1.1 s and 70 half a second later, so each tick costs 15. The car
        // tilted 80 degrees does not count as upside down.
        Assert.Equal(85f, flipped.Damage.Health);
        Engine.Run(0.5f);
        Assert.Equal(70f, flipped.Damage.Health);
        Assert.Equal(100f, tilted.Damage.Health);
    }

    [Fact]
    public void AWreckReplacingThePlayersVehicleKeepsItsVelocity()
    {
        Play.Begin();
        var pickup = Object.FindObjectsOfType<Prop>().First(p => p.Type == PrimitivePropType.ParkedVehicle).State;
        GameManager.SetPlayerState(pickup);
        Engine.Run(1f);
        var velocity = pickup.GetComponent<Rigidbody>().velocity;

        ((Car)pickup).Damage.Destroy();
        Engine.Run(0.1f);

        Assert.Equal(GameState.Dead, Play.State);
        Assert.True(pickup == null);
        Assert.Equal("Wreck(Clone)", GameManager.Instance.DeadObject.name);
        Assert.Equal(velocity.z, GameManager.Instance.DeadObject.GetComponent<Rigidbody>().velocity.z, 0);
    }

    /// <summary>
    /// Waits for the chase, lets the given seconds pass, captures the player, then waits until the
    /// results screen offers "New Round".
    /// </summary>
    static void CaptureAfter(float seconds)
    {
        Engine.RunUntil(() => Play.State == GameState.Chased, 10f);
        Engine.Run(seconds);
        GameManager.Instance.Capture();
        Engine.RunUntil(() => GameObject.Find("New Round") != null, 5f);
    }

    [Fact]
    public void TheSaveKeepsTheLongestTimeAndTheBestRoundAndAddsUpTheRest()
    {
        Play.Begin();
        CaptureAfter(4f);
        var first = DataSaver.Load();
        Player.Tap("New Round");
        Player.Tap("Play");
        CaptureAfter(1f);

        var saved = DataSaver.Load();
        // The two rounds last about 4 s and 1 s and earn 8 and 2. Cash adds them up, while the
        // best round money and the longest time keep the first round's values.
        Assert.Equal(2, saved.Busts);
        Assert.Equal(8, first.BestRoundMoney);
        Assert.Equal(8, saved.BestRoundMoney);
        Assert.Equal(8 + 2, saved.Cash);
        Assert.InRange(first.LongestTime, 3.9f, 4.5f);
        Assert.Equal(first.LongestTime, saved.LongestTime);
    }

    [Fact]
    public void ResultsShowTheRoundsCashAndTimeAndNewRoundReturnsToTheMainMenu()
    {
        Play.Chase();
        Engine.Run(2f);
        GameManager.Instance.Capture();
        // RoundTime is set after Capture and before the results appear, so the screen must read it
        // when it is shown; 125.6 s appears as "2:06".
        GameManager.Instance.RoundTime = 125.6f;
        Assert.Null(GameObject.Find("New Round"));
        Engine.RunUntil(() => GameObject.Find("New Round") != null, 4f);
        Assert.Equal("Earned: " + GameManager.Instance.RoundMoneyAcquired.ToCash(), Player.Text("Round Money"));
        Assert.Equal("Lasted: 2:06", Player.Text("Time Score"));
        var oldManager = GameManager.Instance;

        Player.Tap("New Round");
        Engine.Run(0.5f);

        // == null is used because the old GameManager is destroyed rather than set to null.
        Assert.True(oldManager == null);
        Assert.Equal(GameState.MainMenu, Play.State);
        Assert.Equal("Start State", GameManager.CurrentPlayerObject.name);
        Assert.NotNull(GameObject.Find("Play"));
    }

    [Fact]
    public void ACaptureOnTheRunEndsTheRoundBustedKeepingItsCash()
    {
        Play.Chase();
        Engine.Run(3f);
        int earned = GameManager.Instance.RoundMoneyAcquired;
        Assert.True(earned > 0);

        // A second capture must not count again; the save shows one bust.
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

    /// <summary>
    /// Spawns the cars from the pool, 10 units apart along x, gives each 60 impact damage, and lets
    /// a second pass so their effects appear.
    /// </summary>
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
            // One child under "Engine" means the reused car shows its smoke once, not once more
            // each time it is enabled.
            Assert.Equal(1, car.transform.Find("Engine").childCount);
            car.gameObject.Recycle();
            Engine.Run(0.1f);
        }
        var smokes = SpawnDamaged(prefab, 2).Select(c => c.transform.Find("Engine").GetChild(0)).ToArray();
        // Two cars damaged at the same time must each get their own smoke object.
        Assert.NotSame(smokes[0], smokes[1]);
    }

    [Fact]
    public void AWreckedTrafficCarStopsBeingATargetUntilThePoolReusesIt()
    {
        Player.Start();
        var prefab = PropPool.Instance.AddProps.First(p => p.Type == PrimitivePropType.Traffic);
        var traffic = prefab.Spawn(new Vector3(0f, 1f, 0f));
        traffic.Damage.Destroy();
        Assert.False(traffic.GetComponent<AIVehicle>().enabled);
        // After 5.1 s the wreck is inactive, back in the pool; the next Spawn must return the same
        // object with its AI enabled again.
        Engine.Run(5.1f);
        Assert.False(traffic.gameObject.activeSelf);

        Assert.Same(traffic, prefab.Spawn(new Vector3(0f, 1f, 0f)));
        Assert.True(traffic.GetComponent<AIVehicle>().enabled);
    }
}
