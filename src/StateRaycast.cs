/*
 * Casts a ray forward each frame. While it hits a state entry target, that target's state is
 * registered every frame; when the hit is lost, the objects are unregistered once.
 */
using UnityEngine;

public class StateRaycast : MonoBehaviour
{
    private RaycastHit hit;

    public float raycastDistance;

    bool hittingObject;
    /// <summary>
    /// Starts true so that no unregister is sent before anything has been hit.
    /// </summary>
    bool unregistered = true;
    void Update()
    {
        hittingObject = false;
        if(Physics.Raycast(transform.position, transform.forward, out hit, raycastDistance))
        {
            var entryTarget = hit.transform.GetComponent<StateEntryTarget>();

            if(entryTarget != null)
            {
                GameManager.RegisterObjectInRange(entryTarget.State);
                unregistered = false;
                hittingObject = true;
            }
        }
        if(!hittingObject && !unregistered)
        {
            GameManager.UnregisterObjects();
            unregistered = true;
        }
    }
}
