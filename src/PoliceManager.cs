using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the points where the police appear; TileMapManager hands it those of the player's tile.
/// </summary>
public class PoliceManager : MonoBehaviour
{
    public static PoliceManager Instance;

    public List<Transform> SpawnPoints { get; private set; }

    void Awake()
    {
        Instance = this;
    }

    public void SetSpawnPoints(List<Transform> spawnPoints)
    {
        SpawnPoints = spawnPoints;
    }
}
