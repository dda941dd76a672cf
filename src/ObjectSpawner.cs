/*
 * Spawns a pooled copy of a prefab shortly after being enabled and recycles it after lifeTime
 * seconds. Disabling recycles any live copy and cancels a pending timed recycle.
 */
using UnityEngine;

public class ObjectSpawner : MonoBehaviour
{
    private const string SpawnObjectName = "SpawnObject";
    private const string DestroyObjectName = "DestroyObject";

    [SerializeField] private GameObject objectToSpawn;
    [SerializeField] private bool setNullParent;

    protected GameObject SpawnedObject;

    [SerializeField] private float lifeTime = 3f;

    private void OnEnable()
    {
        // Invoke by method name defers the spawn by 0.01 seconds, so it runs after OnEnable
        // returns.
        Invoke(SpawnObjectName, 0.01f);
    }

    protected virtual void SpawnObject()
    {
        if (setNullParent)
        {
            SpawnedObject = objectToSpawn.Spawn(null, transform.position, transform.rotation);
        }
        else
        {
            SpawnedObject = objectToSpawn.Spawn(transform, Vector3.zero, Quaternion.identity);
        }

        // A lifeTime of 600 or more schedules no timed recycle, so the object stays until
        // OnDisable.
        if (lifeTime < 600)
        {
            Invoke(DestroyObjectName, lifeTime);
        }
    }

    private void DestroyObject()
    {
        SpawnedObject.Recycle();
    }

    private void OnDisable()
    {
        if (SpawnedObject != null)
        {
            SpawnedObject.Recycle();
        }

        // This stops a queued DestroyObject from recycling an object already recycled above.
        CancelInvoke(DestroyObjectName);
    }
}
