using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif

public class Prop : MonoBehaviour
{
    public PrimitivePropType Type;

    public ColliderDamage Damage;
    public StateObjectBase State;

    public Transform Parent;

    void OnEnable() {
        if(State == null || TileMapManager.Instance == null) {
            return;
        }

        State.EnableEvent -= DetachObject;
        State.EnableEvent += DetachObject;
    }

    void DetachObject() {
        TileMapManager.CurrentTile.Handler.RemoveIfNecessary(this);
    }

    public void Reset()
    {
        Damage = GetComponent<ColliderDamage>();
        State = GetComponent<StateObjectBase>();
    }

    public void ResetObject() {
        if(Damage != null)
            Damage.Reset();
    }

    public void Setup(Vector3 pos, Quaternion rot, Transform parent) {
        transform.position = pos;
        transform.rotation = rot;

        Parent = parent;
    }

}
