// Stand-in for the outside pooling extensions (Spawn and Recycle). Spawn reuses an idle instance
// of the prefab or instantiates one, then places and activates it; Recycle deactivates a spawned
// instance and keeps it for the next Spawn of its prefab; an object never spawned is destroyed.
using System.Collections.Generic;
using UnityEngine;

public static class ObjectPool
{
    static readonly Dictionary<GameObject, List<GameObject>> idle = new Dictionary<GameObject, List<GameObject>>();
    static readonly Dictionary<GameObject, GameObject> prefabOf = new Dictionary<GameObject, GameObject>();

    public static GameObject Spawn(this GameObject prefab, Transform parent, Vector3 position, Quaternion rotation)
    {
        List<GameObject> list;
        if (!idle.TryGetValue(prefab, out list)) idle[prefab] = list = new List<GameObject>();
        list.RemoveAll(o => o == null);
        GameObject obj;
        if (list.Count > 0)
        {
            obj = list[0];
            list.RemoveAt(0);
            obj.transform.SetParent(parent, false);
            obj.transform.localPosition = position;
            obj.transform.localRotation = rotation;
            obj.SetActive(true);
        }
        else
        {
            obj = Object.Instantiate(prefab, parent == null ? position : parent.TransformPoint(position),
                                     parent == null ? rotation : parent.rotation * rotation, parent);
            prefabOf[obj] = prefab;
        }
        return obj;
    }

    public static GameObject Spawn(this GameObject prefab, Vector3 position, Quaternion rotation)
    {
        return Spawn(prefab, null, position, rotation);
    }

    public static T Spawn<T>(this T prefab) where T : Component { return Spawn(prefab, Vector3.zero); }

    public static T Spawn<T>(this T prefab, Vector3 position) where T : Component
    {
        return Spawn(prefab.gameObject, null, position, Quaternion.identity).GetComponent<T>();
    }

    public static void Recycle(this GameObject obj)
    {
        if (obj == null) return;
        GameObject prefab;
        if (!prefabOf.TryGetValue(obj, out prefab))
        {
            Object.Destroy(obj);
            return;
        }
        obj.SetActive(false);
        obj.transform.SetParent(null, false);
        idle[prefab].Add(obj);
    }

    public static void Recycle<T>(this T obj) where T : Component
    {
        if (obj != null) Recycle(obj.gameObject);
    }
}
