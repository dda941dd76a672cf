using UnityEngine;
using Xunit;

public class DrivingTests
{
    [Fact]
    public void AWheelWithoutAGroundHitIsTakenAsFullyExtended()
    {
        var car = Play.Begin();
        Engine.Run(0.5f);
        float height = car.transform.position.y;

        car.OurCar.wheels[1].RightWheel.enabled = false;
        Engine.Run(0.2f);

        Assert.True(car.transform.position.y > height + 0.05f, "the anti-roll force lifts the rear left wheel");
    }
}
