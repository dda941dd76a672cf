/*
 * Records the local position and rotation of each rigidbody under propsParent at Awake, and of
 * items added later, and restores them on ResetRigidbodies.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PropResetting : MonoBehaviour
{
    public Transform propsParent;

    Dictionary<Transform, KeyValuePair<Vector3, Quaternion>> dynamicObjects;

    void Awake()
    {
        dynamicObjects = new Dictionary<Transform, KeyValuePair<Vector3, Quaternion>>();

        var rigidbodies = propsParent.GetComponentsInChildren<Rigidbody>();
        for (int i = 0; i < rigidbodies.Length; i++)
        {
            AddItem(rigidbodies[i].transform);
        }
    }

    public void AddItem(Transform t) {
        // Dictionary.Add throws if the same transform is added twice.
        dynamicObjects.Add(t.transform, new KeyValuePair<Vector3, Quaternion>(t.transform.localPosition, t.transform.localRotation));
    }

    public void ResetRigidbodies()
    {
        if (dynamicObjects.Count == 0)
            return;

        // The loop skips transforms destroyed since they were recorded, which compare equal to
        // null in Unity.
        var keyList = dynamicObjects.ToList();
        for (int i = 0; i < keyList.Count; i++)
        {
            if (keyList[i].Key == null)
                continue;
            
            keyList[i].Key.localPosition = keyList[i].Value.Key;
            keyList[i].Key.localRotation = keyList[i].Value.Value;
        }

    }
}
