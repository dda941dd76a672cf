/*
 * A prop that, on Start, joins the waypoint set for its traffic type from the parent tile's
 * waypoint manager; Parent must already be set.
 */
using UnityEngine;

public class WaypointProp : Prop
{
    public TrafficWaypointType TrafficType;

    AIWaypointHelper helper;

    void Start()
    {
        helper = GetComponent<AIWaypointHelper>();
        TileWaypointManager manager = Parent.GetComponent<TileWaypointManager>();

        helper.Set = manager.GetWaypointSet(TrafficType);

        manager.RegisterCar(this);

    }

    public void Relocate() {
        helper.SetClosestAsTarget();
    }
}
