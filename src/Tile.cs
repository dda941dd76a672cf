using System.Collections.Generic;
using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif

public class Tile : MonoBehaviour {
    public TilePropHandler Handler;
    public PropResetting PropResetter;
    public TileWaypointManager WaypointManager;

    public TileBiomeHandler[] AffectedMeshes;

    public List<Transform> SpawnPoints;

    public void Reset() {
        Handler = GetComponent<TilePropHandler>();
        PropResetter = GetComponent<PropResetting>();

        var spawnObject = transform.FindChild("Police Spawn").transform;
        int childCount = spawnObject.childCount;

        SpawnPoints = new List<Transform>();
        for (int x = 0; x < childCount; x++) {
            SpawnPoints.Add(spawnObject.GetChild(x));
        }
    }

    Vector3 lastPosition = Vector3.down;
    public void GenerateProps(TileTerrainType terrainType) {
        if(transform.position == lastPosition) {
            Debug.Log("here");
            return;
        }

        lastPosition = transform.position;

        if (Handler != null) {
            Handler.GenerateProps();
        }

        if (PropResetter != null) {
            PropResetter.ResetRigidbodies();
        }

        if(WaypointManager != null) {
            WaypointManager.HandleRelocation();
        }

        for(int i = 0; i < AffectedMeshes.Length; i++) {
            AffectedMeshes[i].Setup(terrainType);
        }

    }

}
