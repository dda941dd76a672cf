using System.Linq;
using UnityEngine;
using Xunit;

public class CombatTests
{
    [Fact]
    public void AChasedPlayersTurretTurnsTowardThePlayer()
    {
        var car = Play.Chase();
        Engine.Run(1f);
        var turret = Object.FindObjectsOfType<TargetFinder>().Where(t => t.name == "Turret(Clone)")
                           .OrderBy(t => Vector3.Distance(t.transform.position, car.transform.position)).First();
        var head = turret.transform.Find("Turret Head");
        Vector3 toCar = car.transform.position - head.position;
        toCar.y = 0f;
        Vector3 facing = head.forward;
        facing.y = 0f;
        Assert.True(Vector3.Angle(facing, toCar) < 15f, "turret angle " + Vector3.Angle(facing, toCar));
    }
}
