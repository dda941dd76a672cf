/*
 * Checks the tile world and several scene effects by starting a game and advancing the engine
 * clock. Rows and Offset give the expected tile row positions and terrain texture offsets. The
 * first test drives into the front row of a 3 by 3 grid and expects the rear row to jump ahead
 * with its props placed again. The second follows an explosion, a broken fence, a turning radar, a
 * pulsing button, a traffic car and a dust effect.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldTests
{
    /// <summary>
    /// Distinct tile z positions in ascending order, one per row.
    /// </summary>
    static float[] Rows() { return Object.FindObjectsOfType<Tile>().Select(t => t.transform.position.z).Distinct().OrderBy(z => z).ToArray(); }

    static Vector2 Offset(TileTerrainType type)
    {
        // Desert maps to (0, 0), Dirt to (0.5, 0), and any other type to (0, 0.5).
        return type == TileTerrainType.Desert ? new Vector2(0f, 0f) : type == TileTerrainType.Dirt ? new Vector2(0.5f, 0f) : new Vector2(0f, 0.5f);
    }

    [Fact]
    public void EnteringAnEdgeTileMovesTheFarRowAheadAndPlacesItsPropsAgain()
    {
        Player.Start();
        // Nine tiles form three rows 100 apart around z 0.
        Assert.Equal(9, Object.FindObjectsOfType<Tile>().Length);
        Assert.Equal(new[] { -100f, 0f, 100f }, Rows());
        var back = Object.FindObjectsOfType<Tile>().First(t => t.transform.position.z == -100f && t.transform.position.x == -100f);
        var crate = back.PropResetter.propsParent.GetChild(0);
        // Moves the first prop out of place so that a later check can show the move puts it back.
        crate.localPosition += new Vector3(5f, 0f, 5f);
        var pickup = back.Handler.CreatedProps.First(p => p.Type == PrimitivePropType.ParkedVehicle);
        var traffic = back.Handler.CreatedProps.OfType<WaypointProp>().First();
        var terrain = TileMapManager.Instance.CurrentTerrainType;

        Player.Tap("Play");
        var car = Play.Car;
        // Past z 52 the car is on the front row at z 100; the extra 0.1 s lets the rear row at
        // -100 jump to 200.
        Engine.RunUntil(() => car.transform.position.z > 52f, 10f);
        Engine.Run(0.1f);

        Assert.Equal(new[] { 0f, 100f, 200f }, Rows());
        Assert.Equal(new Vector3(-100f, 0f, 200f), back.transform.position);
        Assert.Equal(new Vector3(-20f, 0.5f, -30f), crate.localPosition);
        Assert.Equal(back.transform.position + new Vector3(4f, 0.5f, -20f), pickup.transform.position);
        Assert.Same(back.transform, pickup.Parent);
        // The moved tile's texture must match the terrain type read before the move.
        Assert.Equal(Offset(terrain), (Vector2)back.AffectedMeshes[0].GetComponent<Renderer>().material.mainTextureOffset);
        var helper = traffic.GetComponent<AIWaypointHelper>();
        // Traffic waypoints are set again relative to the tile's new position.
        Assert.Equal(back.transform.position + new Vector3(-6f, 0f, 0f), helper.Target.position);
        Assert.Equal(new Vector3(0f, 0f, 100f), TileMapManager.CurrentTile.transform.position);
        Assert.Equal(TileMapManager.CurrentTile.SpawnPoints, PoliceManager.Instance.SpawnPoints);
    }

    [Fact]
    public void SceneEffectsSpawnReturnToThePoolTurnPulseAndFollow()
    {
        var car = Play.Begin();
        FXManager.Instance.CreateExplosion(new Vector3(-40f, 0f, 0f), 0f, 0f, 0f);
        var explosion = Object.FindObjectsOfType<Explosion>().Single();
        Engine.Run(0.1f);
        Assert.Equal("Fire Smoke(Clone)", explosion.transform.GetChild(0).name);
        var smoke = explosion.transform.GetChild(0).gameObject;
        // The smoke ends before 1.6 s, while the explosion stays active until after 2.2 s; it is
        // then deactivated rather than destroyed, so the next CreateExplosion reuses the same
        // object.
        Engine.Run(1.5f);
        Assert.False(smoke.activeSelf);
        Assert.True(explosion.gameObject.activeSelf);
        Engine.Run(0.6f);
        Assert.False(explosion.gameObject.activeSelf);
        FXManager.Instance.CreateExplosion(Vector3.zero, 0f, 0f, 0f);
        Assert.Same(explosion, Object.FindObjectsOfType<Explosion>().Single());

        // Takes the nearest fence more than 5 units ahead of the car, which the car then drives
        // into.
        var fence = Object.FindObjectsOfType<DestroyEnter>().Where(f => f.transform.position.z > car.transform.position.z + 5f)
                          .OrderBy(f => Vector3.Distance(f.transform.position, car.transform.position)).First();
        Engine.RunUntil(() => !fence.gameObject.activeSelf, 5f);
        var pieces = Object.FindObjectsOfType<StartWithVelocity>().Single(p => p.transform.position == fence.transform.position);
        Engine.Frame(Engine.FrameTime);
        // One frame after the break, the pieces move at 20 mph along z, compared to one decimal
        // place.
        Assert.Equal(20f.FromMPH(), pieces.GetComponent<Rigidbody>().velocity.z, 1);

        var radar = Object.FindObjectsOfType<RotorRotator>().First().transform;
        float yaw = radar.localEulerAngles.y;
        Engine.Run(0.5f);
        // 45 degrees in 0.5 s is 90 degrees per second; the modulo handles the wrap past 360.
        Assert.Equal((yaw + 45f) % 360f, radar.localEulerAngles.y, 0);

        var bobber = GameObject.Find(ControlsComponent.SwitchVehicle.ToString()).transform;
        // The start values lie outside the expected range, so the first frame replaces both.
        float low = 9f, high = 0f;
        for (int i = 0; i < 300; i++)
        {
            Engine.Frame(Engine.FrameTime);
            low = Mathf.Min(low, bobber.localScale.x);
            high = Mathf.Max(high, bobber.localScale.x);
        }
        Assert.True(low < 0.9f && high > 1.25f, low + " to " + high);

        var traffic = Object.FindObjectsOfType<AIVehicle>().First();
        Assert.Equal(new Vector3(0f, -0.4f, 0f), traffic.GetComponent<Rigidbody>().centerOfMass);
        var model = traffic.GetComponentInChildren<CarModelSpawner>();
        Assert.Equal(1, model.transform.childCount);
        // The spawned model's only renderer must be the single mesh that the damage component
        // tracks.
        Assert.Same(model.transform.GetChild(0).GetComponent<Renderer>(), model.Damage.carMesh.Single());

        var dust = Object.FindObjectsOfType<FollowPlayer>().Single().transform;
        Engine.Run(1f);
        // The dust follows the car in x, stays at y 0 and keeps within 40 units in z.
        Assert.Equal(car.transform.position.x, dust.position.x, 0);
        Assert.Equal(0f, dust.position.y);
        Assert.True(Mathf.Abs(dust.position.z - car.transform.position.z) < 40f);
    }
}
