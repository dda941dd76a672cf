/*
 * Checks play on foot: leaving the car, standing, jumping, looking, walking, and entering another
 * vehicle when it is in range and in view. The SwitchVehicle control shows only while a vehicle is
 * offered. Candidates are offered only once the player is on foot during play.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class OnFootTests
{
    /// <summary>
    /// True while the SwitchVehicle control's GameObject exists in the scene.
    /// </summary>
    static bool SwitchShown { get { return GameObject.Find(ControlsComponent.SwitchVehicle.ToString()) != null; } }

    [Fact]
    public void ThePlayerLeavesTheCarWalksJumpsLooksAndEntersAnotherVehicle()
    {
        var car = Play.Begin();
        Engine.RunUntil(() => car.transform.position.z > 30f && GameScene.OnTile(car.transform.position.z) > 30f, 10f);
        Vector3 dropOff = car.transform.Find("Dropoff").position;

        Player.Press(InputManager.SwitchStateKey);

        var person = GameManager.CurrentPlayerObject;
        Assert.Equal("Person", person.name);
        // The person appears at the car's "Dropoff" point, matched on x.
        Assert.Equal(dropOff.x, person.transform.position.x, 1);
        Assert.False(car.OurCar.enabled);
        Assert.True(person.GetComponent<CapsuleCollider>().enabled);
        Engine.Run(1f);
        Assert.Equal(1f, person.transform.position.y, 2);
        Assert.False(SwitchShown);
        Assert.NotNull(GameObject.Find(ControlsComponent.Jump.ToString()));

        Player.Press(InputManager.JumpKey);
        Engine.Run(0.2f);
        Assert.True(person.transform.position.y > 1.5f);
        Engine.Run(1.5f);
        Assert.Equal(1f, person.transform.position.y, 2);
        // A 0.01 s frame time gives frames with no physics step, so the jump press can be released
        // in one of them. The finally block restores 0.02 so that later steps run as before.
        Engine.FrameTime = 0.01f;
        try { Player.Press(InputManager.JumpKey); Engine.Run(0.2f); }
        finally { Engine.FrameTime = 0.02f; }
        Assert.True(person.transform.position.y > 1.5f, "a release in a frame without a physics step");
        Engine.Run(1.5f);

        // A horizontal look of 200 turns the person to a yaw of 8 degrees; the opposite look turns
        // back before walking.
        Player.Look(200f, 0f);
        Assert.Equal(8f, person.transform.eulerAngles.y, 0);
        Player.Look(-200f, 0f);

        float z = person.transform.position.z;
        Player.Axis(InputManager.VerticalJoystickAxis, 1f);
        Engine.Run(0.5f);
        Assert.True(person.transform.position.z > z + 3f);
        Engine.RunUntil(() => SwitchShown, 10f);
        Player.Axis(InputManager.VerticalJoystickAxis, 0f);
        var pickup = GameManager.Candidate;
        Assert.Equal("pickup", pickup.ID);

        // Looking far away withdraws the offer, and looking back restores it, so the vehicle must
        // be in view as well as in range.
        Player.Look(-600f, 0f);
        Assert.False(SwitchShown);
        Player.Look(600f, 0f);
        Assert.True(SwitchShown);

        Player.Press(InputManager.SwitchStateKey);
        Assert.Same(pickup, GameManager.CurrentPlayerObject);
        Assert.False(person.GetComponent<CapsuleCollider>().enabled);
        Assert.Null(GameObject.Find(ControlsComponent.Jump.ToString()));
    }

    [Fact]
    public void AVehicleInRangeIsOfferedOnlyToAPlayerOnFootOnTheRun()
    {
        Player.Start();
        var pickup = Object.FindObjectsOfType<Prop>().First(p => p.Type == PrimitivePropType.ParkedVehicle).State;
        GameManager.RegisterObjectInRange(pickup);
        // No vehicle is offered on the main menu, nor while driving after Play. Only after leaving
        // the car is the pickup offered, and UnregisterObjects withdraws it and hides the control.
        Assert.True(GameManager.Candidate == null);

        Player.Tap("Play");
        GameManager.RegisterObjectInRange(pickup);
        Assert.True(GameManager.Candidate == null);

        Player.Press(InputManager.SwitchStateKey);
        GameManager.RegisterObjectInRange(pickup);
        Assert.Same(pickup, GameManager.Candidate);
        Assert.NotNull(GameObject.Find(ControlsComponent.SwitchVehicle.ToString()));
        GameManager.UnregisterObjects();
        Assert.Null(GameObject.Find(ControlsComponent.SwitchVehicle.ToString()));
    }
}
