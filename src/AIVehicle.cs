using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// On each AI car; keeps the enabled ones so turrets can find the closest.
/// </summary>
public class AIVehicle : MonoBehaviour
{
    private static readonly List<AIVehicle> Vehicles = new List<AIVehicle>();

    private Rigidbody localRigidbody;

    void Awake()
    {
        localRigidbody = GetComponent<Rigidbody>();
    }

    void OnEnable()
    {
        Vehicles.Add(this);
    }

    void OnDisable()
    {
        Vehicles.Remove(this);
    }

    /// <summary>
    /// The nearest vehicle between minDist and maxDist away and within maxAngle of forward: an
    /// enabled AI vehicle, or the player's when includePlayer is set. Null if there is none.
    /// </summary>
    public static Rigidbody GetClosestVehicle(Vector3 position, Vector3 forward, float minDist, float maxDist, float maxAngle, bool includePlayer)
    {
        var candidates = new List<Rigidbody>();

        foreach (AIVehicle vehicle in Vehicles)
        {
            candidates.Add(vehicle.localRigidbody);
        }

        if (includePlayer && GameManager.Instance.Target != null)
        {
            candidates.Add(GameManager.Instance.Target.GetComponent<Rigidbody>());
        }

        Rigidbody closest = null;
        float closestDist = maxDist;

        foreach (Rigidbody candidate in candidates)
        {
            if (candidate == null)
            {
                continue;
            }

            Vector3 toVehicle = candidate.position - position;
            float dist = toVehicle.magnitude;

            if (dist >= minDist && dist <= closestDist && Vector3.Angle(forward, toVehicle) <= maxAngle)
            {
                closest = candidate;
                closestDist = dist;
            }
        }

        return closest;
    }
}
