/*
 * Checks combat against the scene's tanks, turrets and the chased player. Projectiles explode,
 * dealing damage and pushing bodies less the farther they are from the blast. Turrets aim ahead of
 * a moving target, and the tank turret and barrel follow the player's look input. Tanks are picked
 * by sorted position, and angles are compared on the horizontal plane only.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CombatTests
{
    /// <summary>
    /// Sorted by z, then by x, so each index names a tank by where it stands in the scene rather
    /// than by the order it was found in.
    /// </summary>
    static ColliderDamage[] Tanks()
    {
        return Object.FindObjectsOfType<Tank>().Select(t => t.GetComponent<ColliderDamage>()).OrderBy(t => t.transform.position.z).ThenBy(t => t.transform.position.x).ToArray();
    }

    [Fact]
    public void ProjectilesExplodeDamagingAndPushingWhatLiesWithinTheRadiusLessWithDistance()
    {
        Player.Start();
        var tanks = Tanks();
        ColliderDamage near = tanks[0], beside = tanks[1], far = tanks[2];
        Vector3 position = near.transform.position;
        // The missile starts 20 units behind the first tank and flies along +z at 50, so it
        // reaches the tank well within the second that follows.
        var missile = FXManager.Instance.Missile.Spawn(position + new Vector3(0f, 0f, -20f));
        missile.Setup(Vector3.forward, 50f, false);
        Engine.Run(1f);

        Assert.True(near.Health < 100f);
        Assert.True(near.GetComponent<Rigidbody>().velocity.z > 0f, "pushed away from the explosion");
        Assert.False(missile.gameObject.activeSelf);
        // The second tank is out of reach of the first blast, so the blast has a finite radius.
        Assert.Equal(100f, beside.Health);

        float health = near.Health;
        // The second tank is moved to 5 units along x from the first tank's old spot, so the
        // bullet's blast at the first tank reaches it from a distance.
        beside.transform.position = position + new Vector3(5f, 0f, 0f);
        Engine.Run(0.1f);
        FXManager.Instance.Bullet.Spawn(position + new Vector3(0f, 0f, -30f)).Setup(Vector3.forward, 100f, true);
        Engine.Run(1f);
        // The second tank's loss is compared with what the first tank lost to this bullet alone
        // (its health before the bullet minus now), so a nearer body must lose more.
        Assert.True(100f - beside.Health > 0f && 100f - beside.Health < health - near.Health);
        Assert.True(beside.GetComponent<Rigidbody>().velocity.x > 0f);
        Assert.Equal(100f, far.Health);

        // A bullet fired straight up hits nothing; after 2.1 s it must be inactive and must not
        // have exploded high in the air.
        var missed = FXManager.Instance.Bullet.Spawn(position + new Vector3(0f, 0f, -30f));
        missed.Setup(Vector3.up, 100f, true);
        Engine.Run(2.1f);
        Assert.False(missed.gameObject.activeSelf);
        Assert.DoesNotContain(Object.FindObjectsOfType<Explosion>(), e => e.transform.position.y > 100f);
    }

    [Fact]
    public void AChasedPlayersTurretTurnsTowardThePlayer()
    {
        var car = Play.Chase();
        Engine.Run(1f);
        var turret = TurretNearest(car.transform.position);
        var head = turret.transform.Find("Turret Head");
        // The angle appears in the failure message to show how far off the turret is.
        Assert.True(Yaw(head, car.transform.position) < 15f, "turret angle " + Yaw(head, car.transform.position));
    }

    static TargetFinder TurretNearest(Vector3 point)
    {
        return Object.FindObjectsOfType<TargetFinder>().Where(t => t.name == "Turret(Clone)").OrderBy(t => Vector3.Distance(t.transform.position, point)).First();
    }

    /// <summary>
    /// Zeroing the y of both vectors drops pitch, so only the turn about the vertical axis counts,
    /// from 0 to 180 degrees.
    /// </summary>
    static float Yaw(Transform head, Vector3 target)
    {
        Vector3 to = target - head.position, facing = head.forward;
        to.y = facing.y = 0f;
        return Vector3.Angle(facing, to);
    }

    [Fact]
    public void TurretsLeadAMovingPlayerOrFindTheClosestTrafficAndTankTurretsFollowLooks()
    {
        var car = Play.Chase();
        var turret = TurretNearest(car.transform.position + new Vector3(0f, 0f, 30f));
        // The projectile speed is set to 40, which is where 1600 (40 squared) below comes from.
        turret.Set("ProjectileSpeed", 40f);
        Engine.Run(0.5f);
        var head = turret.transform.Find("Turret Head");
        var body = car.GetComponent<Rigidbody>();
        Vector3 d = body.position - head.Find("Barrel").Find("Fire Point").position, v = body.velocity;
        // The intercept time t solves |d + v·t| = 40·t, that is (v·v − 1600)t² + 2(v·d)t + d·d =
        // 0. With the car slower than 40, a < 0 and this root is the positive one. For example,
        // with v = 0 and |d| = 20, t = 20/40 = 0.5 s.
        float a = Vector3.Dot(v, v) - 1600f, b = 2f * Vector3.Dot(v, d), c = Vector3.Dot(d, d);
        float t = (-b - Mathf.Sqrt(b * b - 4f * a * c)) / (2f * a);
        Assert.True(Yaw(head, body.position + v * t) < 3f, "lead " + Yaw(head, body.position + v * t));
        // Being well off the car's current position shows that the turret leads the car instead of
        // pointing at it.
        Assert.True(Yaw(head, body.position) > 10f);

        var tower = Object.FindObjectsOfType<TargetFinder>().Single(f => f.name == "AI Turret" && f.transform.position.z == 30f && f.transform.position.x == -15f);
        var traffic = Object.FindObjectsOfType<AIVehicle>().Single(f => f.transform.position == new Vector3(-6f, 0.5f, 110f));
        Assert.True(Yaw(tower.transform.Find("Turret Head"), traffic.transform.position) < 3f);

        var tank = Object.FindObjectsOfType<Tank>().First().transform.Find("Tank Turret");
        float yaw = tank.localEulerAngles.y;
        Player.Look(100f, 0f);
        // localEulerAngles.y stays within 0 to 360, so the expected yaw wraps too; for example,
        // 300 + 100 gives 40.
        Assert.Equal((yaw + 100f) % 360f, tank.localEulerAngles.y, 0);
        Player.Look(0f, 200f);
        Assert.Equal(20f, tank.Find("Tank Barrel").localEulerAngles.x, 1);
    }
}
