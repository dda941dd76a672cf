using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A tile's waypoints for each kind of traffic, and the cars that follow them; when the tile moves
/// its cars are relocated.
/// </summary>
public class TileWaypointManager : MonoBehaviour
{
    [System.Serializable]
    public class WaypointSet
    {
        public TrafficWaypointType Type;
        public Transform[] Waypoints;
    }

    [SerializeField]
    private WaypointSet[] waypointSets;

    private readonly List<WaypointProp> cars = new List<WaypointProp>();

    /// <summary>
    /// The tile's waypoints for that traffic, or none.
    /// </summary>
    public Transform[] GetWaypointSet(TrafficWaypointType type)
    {
        for (int i = 0; i < waypointSets.Length; i++)
        {
            if (waypointSets[i].Type == type)
            {
                return waypointSets[i].Waypoints;
            }
        }

        return new Transform[0];
    }

    public void RegisterCar(WaypointProp car)
    {
        if (!cars.Contains(car))
        {
            cars.Add(car);
        }
    }

    public void HandleRelocation()
    {
        for (int i = 0; i < cars.Count; i++)
        {
            cars[i].Relocate();
        }
    }
}
