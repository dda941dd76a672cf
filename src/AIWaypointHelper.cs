using UnityEngine;

/// <summary>
/// On an AI car: the waypoints it follows and the one it heads for.
/// </summary>
public class AIWaypointHelper : MonoBehaviour
{
    public Transform[] Set;

    public Transform Target { get; private set; }

    /// <summary>
    /// Makes the nearest waypoint of the set the target.
    /// </summary>
    public void SetClosestAsTarget()
    {
        Target = null;
        float closestDist = float.MaxValue;

        for (int i = 0; i < Set.Length; i++)
        {
            float dist = Vector3.Distance(transform.position, Set[i].position);

            if (dist < closestDist)
            {
                Target = Set[i];
                closestDist = dist;
            }
        }
    }
}
