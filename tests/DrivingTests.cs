/*
 * Checks driving: spawning the last-used vehicle with its saved upgrades, self-driving speed and
 * speed-dependent steering, skid marks, the chase starting above a speed, camera switching, and
 * the anti-roll handling of a wheel off the ground. Upgrades are written to the save and the scene
 * is reloaded before play, so the spawned car must read them from the save. Speeds are checked in
 * mph through ToMPH.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class DrivingTests
{
    /// <summary>
    /// Lists the names of the ControlsComponent values whose GameObject exists in the scene, in
    /// enum order.
    /// </summary>
    static string[] Controls()
    {
        return System.Enum.GetNames(typeof(ControlsComponent)).Where(c => GameObject.Find(c) != null).ToArray();
    }

    [Fact]
    public void PlaySpawnsTheLastUsedVehicleWithItsUpgradesAndTheHud()
    {
        Player.Start(0, "muscle");
        var save = SaveData.CurrentSave;
        // Two top-speed stages, one acceleration stage and one armor stage are saved before the
        // reload, so the car spawned by Play must apply them.
        save.UpgradeStage("muscle", UpgradeType.TopSpeed);
        save.UpgradeStage("muscle", UpgradeType.TopSpeed);
        save.UpgradeStage("muscle", UpgradeType.Acceleration);
        save.UpgradeStage("muscle", UpgradeType.Armor);
        DataSaver.Save();
        Engine.LoadScene(GameScene.Name);
        Engine.Run(0.5f);

        Player.Tap("Play");

        var car = Play.Car;
        Assert.Equal("muscle", car.ID);
        Assert.Equal(GameState.Undetected, Play.State);
        // Top speed ×1.2, torque ×1.15 and impulse threshold ×1.25 are the values expected from
        // those stages. The private EngineTorque field is read through reflection.
        Assert.Equal(65f * 1.2f, car.OurCar.TopSpeed, 3);
        Assert.Equal(1400f * 1.15f, (float)typeof(CarEngine).GetField("EngineTorque", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(car.OurCar), 2);
        Assert.Equal(12000f * 1.25f, car.Damage._impulseThreshold, 2);
        Assert.Equal(0f, car.transform.position.x, 2);
        Assert.Equal("100", Player.Text("Health"));
        Assert.Equal(new[] { "SwitchVehicle", "SwitchCamera", "Brake" }, Controls());
        Assert.Null(GameObject.Find("Welcome Menu"));
    }

    [Fact]
    public void TheCarDrivesItselfUpToItsTopSpeedSteeringLessAsSpeedRises()
    {
        var car = Play.Begin();
        // The car is already moving when the round begins.
        Assert.InRange(car.OurCar.Speed, 1f, 10f);
        Player.Axis(InputManager.HorizontalCarAxis, 1f);
        Engine.Run(0.1f);
        float lowSpeedSteer = car.OurCar.SteerAngle;
        Assert.True(lowSpeedSteer > 15f);

        Player.Axis(InputManager.HorizontalCarAxis, 0f);
        Engine.Run(5f);
        Player.Axis(InputManager.HorizontalCarAxis, 1f);
        Engine.Run(0.1f);
        // After 5 s of speeding up, full steering must turn the wheels less than half as far as at
        // low speed.
        Assert.True(car.OurCar.SteerAngle < lowSpeedSteer / 2f);
        Player.Axis(InputManager.HorizontalCarAxis, 0f);
        Engine.Run(3f);
        var body = car.GetComponent<Rigidbody>();
        // Speed holds at 54 to 56 mph, both now and 2 s later, so the car has reached its top
        // speed.
        Assert.InRange(body.velocity.magnitude.ToMPH(), 54f, 56f);
        Engine.Run(2f);
        Assert.InRange(body.velocity.magnitude.ToMPH(), 54f, 56f);
        Assert.True(car.transform.position.x > 0.5f, "the car went right while steering");

        // The four skid-mark systems stay idle while the car rolls straight; adding 10 units of
        // sideways velocity must start all of them within one frame.
        var skid = Object.FindObjectsOfType<ParticleSystem>().Where(p => p.name == "Skid Mark(Clone)").ToArray();
        Assert.Equal(4, skid.Length);
        Assert.DoesNotContain(skid, p => p.isPlaying);
        body.velocity += Vector3.right * 10f;
        Engine.Frame(Engine.FrameTime);
        Assert.All(skid, p => Assert.True(p.isPlaying));
    }

    [Fact]
    public void PassingFortyMphStartsTheChaseWithFlashingLightsAndCashEachSecond()
    {
        var car = Play.Begin(0, "muscle");
        Engine.RunUntil(() => car.OurCar.Speed > 35f, 5f);
        Assert.Equal(GameState.Undetected, Play.State);
        Assert.Equal("", Player.Text("Round Cash"));
        // The chase begins only after 40 mph is passed, and within 2 s of the car reaching 35.
        Engine.RunUntil(() => Play.State == GameState.Chased, 2f);
        Assert.True(car.OurCar.Speed > 40f);

        var lights = car.GetComponentsInChildren<LensFlare>();
        var seen = new System.Collections.Generic.HashSet<bool>();
        // Sampling the flare each frame for 100 frames and seeing both true and false shows that
        // the lights flash.
        for (int i = 0; i < 100; i++)
        {
            Engine.Frame(Engine.FrameTime);
            seen.Add(lights[0].enabled);
        }
        Engine.Run(1.05f);
        Assert.Equal(2, seen.Count);
        // Cash comes at 2 per second, so about 3 s of chase gives 6.
        Assert.Equal(2 * 3, GameManager.Instance.RoundMoneyAcquired);
        Assert.Equal("$6", Player.Text("Round Cash"));
        Assert.InRange(GameTimer.Instance.Duration, 2.9f, 3.2f);
    }

    [Fact]
    public void SwitchCameraCyclesTheCamerasAndTheMainCameraFollows()
    {
        var car = Play.Begin();
        Engine.Run(0.5f);
        Assert.Equal("Chase Camera", CameraFollower.Instance.name);
        Player.Press(InputManager.SwitchCameraView);
        Assert.Equal("Hood Camera", CameraFollower.Instance.name);
        Assert.False(car.cameraObjects[0].enabled);
        Assert.Equal(CameraFollower.Instance.transform.position.z, GameManager.Instance.MainCamera.position.z, 0);
        Player.Press(InputManager.SwitchCameraView);
        Assert.Equal("Chase Camera", CameraFollower.Instance.name);
        // The chase camera sits 3 units above the car.
        Assert.Equal(car.transform.position.y + 3f, GameManager.Instance.MainCamera.position.y, 2);

        // Leaving the car in hood view, turning round and walking back until the car is offered
        // again, then re-entering, must start again from the chase camera.
        Player.Press(InputManager.SwitchCameraView);
        Player.Press(InputManager.SwitchStateKey);
        Player.Look(-240f, 0f);
        Player.Axis(InputManager.VerticalJoystickAxis, 1f);
        Engine.RunUntil(() => GameManager.Candidate == car, 10f);
        Player.Axis(InputManager.VerticalJoystickAxis, 0f);
        Player.Press(InputManager.SwitchStateKey);
        Assert.Equal("Chase Camera", CameraFollower.Instance.name);
        Player.Press(InputManager.SwitchCameraView);
        Assert.Equal("Hood Camera", CameraFollower.Instance.name);
    }

    [Fact]
    public void AWheelWithoutAGroundHitIsTakenAsFullyExtended()
    {
        var car = Play.Begin();
        Engine.Run(0.5f);
        float height = car.transform.position.y;

        // Disabling the collider of one wheel in the second pair leaves that wheel with no ground
        // hit, so the anti-roll force treats it as fully extended and lifts the car.
        car.OurCar.wheels[1].RightWheel.enabled = false;
        Engine.Run(0.2f);

        Assert.True(car.transform.position.y > height + 0.05f, "the anti-roll force lifts the rear left wheel");
    }
}
