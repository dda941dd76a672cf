using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The start: builds the game's scene on the stand-in engine and plays a round as a player would,
/// printing what the screens show.
/// </summary>
public static class Program
{
    static void Say(string text) { Console.WriteLine(text); }

    static string State { get { return GameStateManager.Instance.CurrentGameState.ToString(); } }

    static Transform Player_ { get { return GameManager.Instance.Target; } }

    static void Hud()
    {
        var shown = Enum.GetValues(typeof(ControlsComponent)).Cast<ControlsComponent>().Where(c => GameObject.Find(c.ToString()) != null);
        Say(string.Format("  HUD: health {0}, cash {1}, controls [{2}]; state {3}", Player.Text("Health"), Player.Text("Round Cash"), string.Join(", ", shown), State));
    }

    static void Store()
    {
        Say(string.Format("  Store: {0} - {1}; cash {2}; back button {3}", Player.Text("Vehicle Name"), Player.Text("Buy Or Upgrade Label"),
            Player.Text("Store Cash"), GameObject.Find("Back") != null ? "shown" : "hidden"));
        if (GameObject.Find("Upgrade Menu") != null)
            Say(string.Format("  Upgrades: armor stage {0} ({1}), acceleration {2} ({3}), top speed {4} ({5})",
                Player.Text("Armor Amount"), Player.Text("Armor Cost"), Player.Text("Acceleration Amount"), Player.Text("Acceleration Cost"),
                Player.Text("TopSpeed Amount"), Player.Text("TopSpeed Cost")));
    }

    static void Settings(string what)
    {
        var save = SaveData.CurrentSave;
        Say("  " + what + ":");
        Say(string.Format("    saved quality {0} ({1}), anisotropic {2}, antialiasing {3}, volume {4}, sensitivity {5}; engine: quality {6}, aniso {7}, AA {8}, volume {9}",
            save.QualityLevel, Player.Text("Quality Label"), save.AnisotropicFilter, save.AntiAliasing, Player.Text("Volume Amount"), Player.Text("Sensitivity Amount"),
            QualitySettings.GetQualityLevel(), QualitySettings.anisotropicFiltering, QualitySettings.antiAliasing, AudioListener.volume));
    }

    public static void Main()
    {
        Say("A returning player's save with $1,500 is on the device.");
        Player.Start(1500);

        Say("1. Title: the main menu (" + State + "), the camera at " + GameManager.CurrentPlayerObject.name
            + ", music " + (GameManager.Instance.GetComponent<AudioSource>().isPlaying ? "playing" : "silent"));
        Settings("Applied from the save");
        Player.Tap("Settings");
        Say("17. Translations: quality options " + string.Join(", ", Player.Find<Dropdown>("Quality").options.Select(o => o.text)));
        Say("18. Stored options: a dropdown option over the quality list keeps its choice across runs and tells its listener");
        var option = new DropdownOption(Player.Find<Dropdown>("Quality"), v => Say("  The option's listener hears " + v), 1, "Quality");
        option.Update(2);
        Application.persistentDataPath = Application.persistentDataPath;
        Say("  After a restart of the preferences: " + new DropdownOption(Player.Find<Dropdown>("Quality"), null, 1, "Quality").Get());
        Player.Find<Slider>("Volume").value = 0.6f;
        Player.Find<Slider>("Sensitivity").value = 3f;
        Player.Find<Toggle>("Antialiasing").isOn = true;
        Player.Find<Dropdown>("Quality").value = 2;
        Settings("Volume 0.6, sensitivity 3, antialiasing on, quality High");
        Player.Tap("High Performance");
        Settings("High performance");
        Player.Tap("High Quality");
        Settings("High quality");
        Player.Tap("Exit");
        Say("  Exit: " + State + ", welcome menu " + (GameObject.Find("Play") != null ? "shown" : "hidden"));

        Say("2. Store");
        Player.Tap("Store");
        Store();
        Player.Swipe(-30);
        Say("  Swiped to the next vehicle:");
        Store();
        Say("3. Buy");
        Player.Tap("Buy Or Upgrade");
        Store();
        Say("4. Upgrade");
        Player.Tap("Buy Or Upgrade");
        Player.Tap("Armor");
        Player.Tap("TopSpeed");
        Player.Tap("Acceleration");
        Store();
        Player.Swipe(-30);
        Player.Tap("Buy Or Upgrade");
        Say("  Without the cash for the " + Player.Text("Vehicle Name") + " the purchase panel opens: alpha " + Player.Find<CanvasGroup>("IAP Panel").alpha);
        Player.Tap("Close IAP Panel");
        Say("  Closed: alpha " + Player.Find<CanvasGroup>("IAP Panel").alpha);
        Player.Swipe(30);
        Player.Tap("Back");
        Say("  Back at the main menu; last used vehicle: " + SaveData.CurrentSave.LastUsedCar);

        Say("5. Play");
        Player.Tap("Play");
        var car = (Car)GameManager.CurrentPlayerObject;
        Say(string.Format("  Driving the {0}: top speed {1} mph", car.name, car.OurCar.TopSpeed));
        Hud();

        Say("6-7. Drive until the chase starts");
        Engine.RunUntil(() => State == "Chased", 20f);
        Say(string.Format("  {0} at {1:F0} mph", State, car.OurCar.Speed));
        var lights = car.GetComponentsInChildren<LensFlare>();
        int lit = 0;
        for (int i = 0; i < 100; i++)
        {
            Engine.Frame(Engine.FrameTime);
            lit += lights.Count(l => l.enabled);
        }
        Say(string.Format("  The lights flash: on in {0} of {1} light-frames", lit, 100 * lights.Length));
        Engine.Run(1f);
        Hud();

        Say("14. Endless world: the player's tile is at " + TileMapManager.CurrentTile.transform.position + ", police spawn at "
            + string.Join(" ", PoliceManager.Instance.SpawnPoints.Select(p => p.position.ToString())));

        Say("11. Pause");
        Player.Tap("Pause");
        Engine.Run(1f);
        Say("  Paused: time scale " + Time.timeScale + ", settings menu shown, save written");
        float z = Player_.position.z;
        Engine.Run(1f);
        Say("  The car stays at z " + z.ToString("F1") + " -> " + Player_.position.z.ToString("F1"));
        Player.Tap("Exit");
        Engine.Run(0.5f);
        Say("  Resumed: time scale " + Time.timeScale + ", car at z " + Player_.position.z.ToString("F1"));
        Hud();

        Say("13. Camera views");
        Say("  Active camera: " + CameraFollower.Instance.name + ", main camera at " + GameManager.Instance.MainCamera.position);
        Player.Press(InputManager.SwitchCameraView);
        Say("  Active camera: " + CameraFollower.Instance.name + ", main camera at " + GameManager.Instance.MainCamera.position);
        Player.Press(InputManager.SwitchCameraView);
        Say("  Active camera: " + CameraFollower.Instance.name);

        Say("6. Steering right, then straight on");
        Player.Axis(InputManager.HorizontalCarAxis, 1f);
        Engine.Run(0.5f);
        Say(string.Format("  Steer angle {0:F1} at {1:F0} mph, velocity {2}", car.OurCar.SteerAngle, car.OurCar.Speed, car.GetComponent<Rigidbody>().velocity));
        Player.Axis(InputManager.HorizontalCarAxis, 0f);

        Say("15. Turrets and explosives");
        var turret = Object.FindObjectsOfType<TargetFinder>().Where(t => t.name == "Turret(Clone)")
                           .OrderBy(t => Vector3.Distance(t.transform.position, Player_.position)).First();
        var head = turret.transform.Find("Turret Head");
        Say(string.Format("  The nearest turret looks {0:F0} degrees away from the car", Vector3.Angle(head.forward, Player_.position - head.position)));
        var firePoint = head.Find("Barrel").Find("Fire Point");
        var tanks = Object.FindObjectsOfType<Tank>().Select(t => t.GetComponent<ColliderDamage>()).OrderBy(t => Vector3.Distance(t.transform.position, head.position)).ToList();
        Fire(FXManager.Instance.Missile, firePoint, tanks[0], false);
        Fire(FXManager.Instance.Bullet, firePoint, tanks[0], true);
        Hud();
        var tank = Object.FindObjectsOfType<Tank>().First().transform.Find("Tank Turret");
        var yaw = tank.localEulerAngles.y;
        Player.Look(100f, 0f);
        Say(string.Format("  A look across the screen turns the tanks' turrets: yaw {0:F0} -> {1:F0}", yaw, tank.localEulerAngles.y));

        Say("16. Scene effects");
        var bobber = Player.Find<RectTransform>(ControlsComponent.SwitchVehicle.ToString());
        float low = 9f, high = 0f;
        for (int i = 0; i < 100; i++)
        {
            Engine.Frame(Engine.FrameTime);
            low = Mathf.Min(low, bobber.localScale.x);
            high = Mathf.Max(high, bobber.localScale.x);
        }
        Say(string.Format("  The exit control pulses between {0:F2} and {1:F2}", low, high));
        Say("  After their time, explosions and fire smoke still out: " + Object.FindObjectsOfType<Explosion>().Length + " and " + Object.FindObjectsOfType<ParticleSystem>().Count(p => p.name == "Fire Smoke(Clone)"));
        Engine.RunUntil(() => Object.FindObjectsOfType<StartWithVelocity>().Any(), 3f);
        Say("  A fence in the lane breaks as the car passes: its pieces fly at " + Object.FindObjectsOfType<StartWithVelocity>().First().GetComponent<Rigidbody>().velocity);
        var radar = turret.transform.Find("Turret Head").Find("Radar");
        Say("  Radar turning: " + radar.localEulerAngles.y.ToString("F0") + " -> " + After(0.5f, () => radar.localEulerAngles.y.ToString("F0")));
        var traffic = Object.FindObjectsOfType<AIVehicle>().First();
        Say("  Traffic car: centre of mass " + traffic.GetComponent<Rigidbody>().centerOfMass + ", model " + traffic.GetComponentInChildren<CarModelSpawner>().Damage.carMesh[0].name);
        Say("  The dust cloud follows the player: " + Object.FindObjectsOfType<FollowPlayer>().First().transform.position + " near " + Player_.position);

        Say("14. Drive on through the tiles");
        Engine.RunUntil(() => GameScene.OnTile(Player_.position.z) > 30f && GameScene.OnTile(Player_.position.z) < 45f && Player_.position.z > 400f, 20f);
        Say(string.Format("  At {0}, {1:F0} mph; the player's tile is at {2}, police spawn at {3}", Player_.position, car.OurCar.Speed,
            TileMapManager.CurrentTile.transform.position, PoliceManager.Instance.SpawnPoints[0].position));

        Say("12. On foot");
        Player.Press(InputManager.SwitchStateKey);
        var person = GameManager.CurrentPlayerObject;
        Say("  Out of the car: " + person.name + " at " + person.transform.position);
        Engine.Run(1f);
        Hud();
        float ground = person.transform.position.y, top = ground;
        Player.Press(InputManager.JumpKey);
        Engine.RunUntil(() => (top = Mathf.Max(top, person.transform.position.y)) > top + 1f, 1.5f);
        Say(string.Format("  Jump: from {0:F2} up to {1:F2}, back at {2:F2}", ground, top, person.transform.position.y));
        yaw = person.transform.eulerAngles.y;
        Player.Look(200f, 0f);
        Say(string.Format("  Looking around: yaw {0:F0} -> {1:F0}", yaw, person.transform.eulerAngles.y));
        Player.Look(-200f, 0f);
        Player.Axis(InputManager.VerticalJoystickAxis, 1f);
        Engine.RunUntil(() => GameObject.Find(ControlsComponent.SwitchVehicle.ToString()) != null, 10f);
        Player.Axis(InputManager.VerticalJoystickAxis, 0f);
        Say("  Walked to " + person.transform.position + "; a vehicle ahead: " + GameManager.Candidate.name);
        Hud();

        Player.Press(InputManager.SwitchStateKey);
        var pickup = (Car)GameManager.CurrentPlayerObject;
        Say("  In the " + pickup.name);
        Hud();

        Say("8. Crash until the vehicle is wrecked");
        float shown = pickup.Damage.Health;
        Engine.RunUntil(() =>
        {
            if (pickup.Damage.Health != shown)
            {
                shown = pickup.Damage.Health;
                Say(string.Format("  Crash: health {0:F0}; smoke {1}, fire {2}", shown,
                    pickup.transform.Find("Engine").Find("Smoke(Clone)") != null, pickup.transform.Find("Engine").Find("Fire(Clone)") != null));
            }
            return State == "Dead";
        }, 20f);
        Say("  " + State + ": the message reads \"" + Player.Text("Message") + "\"; a wreck stands in for the " + pickup.name + ": " + GameManager.Instance.DeadObject.name
            + "; the view is the " + CameraFollower.Instance.name);

        Say("10. Results");
        Engine.RunUntil(() => GameObject.Find("New Round") != null, 10f);
        Say("  " + Player.Text("Round Money") + ", " + Player.Text("Time Score"));
        var save = SaveData.CurrentSave;
        Say(string.Format("  Saved: cash {0}, deaths {1}, best round {2}, longest {3:F1} s, vehicles destroyed {4}", save.Cash, save.Deaths, save.BestRoundMoney, save.LongestTime, save.VehiclesDestroyed));
        Player.Tap("New Round");
        Engine.RunUntil(() => GameObject.Find("Play") != null, 5f);
        Say("  New round: " + State + ", welcome menu shown");

        Say("9. A second round, and a capture");
        Player.Tap("Play");
        Engine.RunUntil(() => State == "Chased", 20f);
        Engine.Run(2f);
        GameManager.Instance.Capture();
        Engine.Run(0.5f);
        Say("  " + State + ": the message reads \"" + Player.Text("Message") + "\"; busts " + SaveData.CurrentSave.Busts + ", cash " + SaveData.CurrentSave.Cash);
        Engine.RunUntil(() => GameObject.Find("New Round") != null, 10f);
        Say("  " + Player.Text("Round Money") + ", " + Player.Text("Time Score"));
    }

    /// <summary>Launches a projectile from the fire point at the nearest target and shows what the explosion did.</summary>
    static void Fire(Explosive projectile, Transform firePoint, ColliderDamage target, bool ray)
    {
        var body = target.GetComponent<Rigidbody>();
        float health = target.Health;
        projectile.Spawn(firePoint.position).Setup((target.transform.position - firePoint.position).normalized, 100f, ray);
        Engine.Run(0.5f);
        Say(string.Format("  A {0} hits the {1}: it explodes, health {2:F0} -> {3:F0}, pushed to {4}; fire smoke {5}", ray ? "shot along a ray" : "flying missile",
            target.name, health, target.Health, body.velocity, GameObject.Find("Fire Smoke(Clone)") != null ? "rises" : "-"));
    }

    static string After(float seconds, Func<object> what)
    {
        Engine.Run(seconds);
        return what().ToString();
    }
}
