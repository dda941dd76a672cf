using System;

public enum GameState
{
    MainMenu,
    Undetected,
    Chased,
    Busted,
    Dead
}

/// <summary>
/// What the player controls; Neither is for states that can't be chased, such as the start state.
/// </summary>
public enum StateType
{
    Neither,
    Person,
    Vehicle
}

/// <summary>
/// The HUD's controls, one for each of InputManager's buttons; SwitchVehicle is the SwitchState
/// button.
/// </summary>
public enum ControlsComponent
{
    SwitchVehicle,
    SwitchCamera,
    FireWeapon,
    Jump,
    Brake
}

public enum UpgradeType
{
    Armor,
    TopSpeed,
    Acceleration
}

public enum TargetType
{
    Player,
    ClosestAI
}

public enum TileTerrainType
{
    Desert,
    Dirt,
    Grass
}

/// <summary>
/// The kinds of prop that the tiles take from the pool.
/// </summary>
public enum PrimitivePropType
{
    Obstacle,
    Fence,
    ParkedVehicle,
    Traffic,
    Turret,
    Tank
}

/// <summary>
/// The kinds of traffic that follow a tile's waypoints.
/// </summary>
public enum TrafficWaypointType
{
    Car,
    Pedestrian
}

public static class Enums
{
    public static T RandomEnumValue<T>()
    {
        Array values = Enum.GetValues(typeof(T));
        return (T)values.GetValue(UnityEngine.Random.Range(0, values.Length));
    }
}
