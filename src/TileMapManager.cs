using System.Collections.Generic;
using UnityEngine;
using System;

#if UNITY_EDITOR
using UnityEditor;
#endif

public class TileMapManager : MonoBehaviour {

    [Serializable]
    public class TileType {
        public Tile Prefab;
        private Renderer _renderer;
        public int MaxTiles = 1;

        public Renderer Renderer {
            get {
                if (_renderer == null) {
                    _renderer = Prefab.GetComponent<Renderer>();
                }

                return _renderer;
            }
        }

        public Tile CreateTile() {
            return Instantiate(Prefab);
        }
    }
    private const int GridSize = 3;
    public static TileMapManager Instance { get; private set; }

    public static Tile CurrentTile { get { return Instance.planes[1, 1]; } }

    [TooltipAttribute("ALL Tiles must be the same width and length")]
    public TileType[] tilePrefabs;

    [SerializeField]
    private float sizeOfPlaneX;

    [SerializeField]
    private float sizeOfPlaneZ;

    private Tile[,] planes;
    private int currentTileCount;

    public TileTerrainType CurrentTerrainType;

    void Awake()
    {
        Instance = this;

        CurrentTerrainType = Enums.RandomEnumValue<TileTerrainType>();
    }

    void Start()
    {
        planes = new Tile[GridSize, GridSize];

        var instantiatableTiles = GetInstantiatableTiles();

        int index = 0;
        for (int x = 0; x < GridSize; x++)
        {
            for (int z = 0; z < GridSize; z++)
            {
                planes[x, z] = instantiatableTiles[index].CreateTile();

                planes[x, z].transform.position += new Vector3(sizeOfPlaneX * (x - 1), 0, sizeOfPlaneZ * ((z - 1) * -1));

                planes[x, z].GenerateProps(CurrentTerrainType);

                ProgressTerrainType();

                index++;
            }
        }

        UpdateSpawnPoints();

        GC.Collect();
    }

    List<TileType> GetInstantiatableTiles() {
        var toReturn = new List<TileType>();

        for(int i = 0; i < tilePrefabs.Length; i++) {
            for(int x = 0; x < tilePrefabs[i].MaxTiles; x++) {
                toReturn.Add(tilePrefabs[i]);
            }
        }

        toReturn.Shuffle();

        return toReturn;
    }

    void SetupSpawnPoints(Tile t) {
        if(PoliceManager.Instance != null) {
            PoliceManager.Instance.SetSpawnPoints(t.SpawnPoints);
        }
    }

    void Update()
    {
        if (GameStateManager.Instance.CurrentGameState == GameState.Dead) {
            return;
        }

        float playerXPosition = GameManager.Instance.Target.position.x;
        float playerZPosition = GameManager.Instance.Target.position.z;

        for (int x = 0; x < GridSize; x++)
        {
            for (int z = 0; z < GridSize; z++)
            {

                float minX = planes[x, z].transform.position.x - (sizeOfPlaneX / 2f);
                float maxX = minX + sizeOfPlaneX;                

                float minZ = planes[x, z].transform.position.z - (sizeOfPlaneZ / 2f);
                float maxZ = minZ + sizeOfPlaneZ;

                if (playerXPosition > minX && playerXPosition < maxX && playerZPosition > minZ && playerZPosition < maxZ)
                {
                    updatePlanes(x, z);
                }
            }
        }
    }

    public void updatePlanes(int x, int z)
    {
        UpdateSpawnPoints();

        if (x == 0)
        {
            moveLeft();
        }
        else if (x == GridSize - 1)
        {
            moveRight();
        }

        if (z == 0)
        {
            moveUp();
        }
        else if (z == GridSize - 1)
        {
            moveDown();
        }
        else
        {
            return;
        }
    }

    void UpdateSpawnPoints()
    {
        SetupSpawnPoints(CurrentTile);
    }

    public void moveLeft()
    {
        Tile[,] temp = new Tile[GridSize, GridSize];

        for (int i = 0; i < GridSize; i++)
        {
            planes[GridSize - 1, i].transform.position += GetNewPosition(-sizeOfPlaneX * GridSize, 0, 0);

            planes[GridSize - 1, i].GenerateProps(CurrentTerrainType);

            ProgressTerrainType();
        }

        for (int i = 0; i < GridSize; i++)
        {
            int tempIndex = i - 1;
            tempIndex = tempIndex == -1 ? GridSize - 1 : tempIndex;

            temp[i, 0] = planes[tempIndex, 0];
            temp[i, 1] = planes[tempIndex, 1];
            temp[i, 2] = planes[tempIndex, 2];
        }

        SetupSpawnPoints(planes[1, 1]);

        planes = temp;

    }

    public void moveRight()
    {
        Tile[,] temp = new Tile[GridSize, GridSize];

        for (int i = 0; i < GridSize; i++)
        {
            planes[0, i].transform.position += GetNewPosition(sizeOfPlaneX * GridSize, 0, 0);

            planes[0, i].GenerateProps(CurrentTerrainType);

            ProgressTerrainType();
        }

        for (int i = 0; i < GridSize; i++)
        {
            int tempIndex = i + 1;
            tempIndex = tempIndex == GridSize ? 0 : tempIndex;

            temp[i, 0] = planes[tempIndex, 0];
            temp[i, 1] = planes[tempIndex, 1];
            temp[i, 2] = planes[tempIndex, 2];
        }

        SetupSpawnPoints(planes[1, 1]);

        planes = temp;
    }


    public void moveUp()
    {
        Tile[,] temp = new Tile[GridSize, GridSize];

        for (int i = 0; i < GridSize; i++)
        {
            planes[i, GridSize - 1].transform.position += GetNewPosition(0, 0, sizeOfPlaneZ * GridSize);

            planes[i, GridSize - 1].GenerateProps(CurrentTerrainType);

            ProgressTerrainType();
        }

        for (int i = 0; i < GridSize; i++)
        {
            int tempIndex = i - 1;
            tempIndex = tempIndex == -1 ? GridSize - 1 : tempIndex;

            temp[0, i] = planes[0, tempIndex];
            temp[1, i] = planes[1, tempIndex];
            temp[2, i] = planes[2, tempIndex];

        }

        SetupSpawnPoints(planes[1, 1]);

        planes = temp;
    }

    public void moveDown()
    {
        Tile[,] temp = new Tile[GridSize, GridSize];

        for (int i = 0; i < GridSize; i++)
        {
            planes[i, 0].transform.position += GetNewPosition(0, 0, -sizeOfPlaneZ * GridSize);

            planes[i, 0].GenerateProps(CurrentTerrainType);

            ProgressTerrainType();
        }

        for (int i = 0; i < GridSize; i++)
        {
            int tempIndex = i + 1;
            tempIndex = tempIndex == GridSize ? 0 : tempIndex;

            temp[0, i] = planes[0, tempIndex];
            temp[1, i] = planes[1, tempIndex];
            temp[2, i] = planes[2, tempIndex];
        }

        SetupSpawnPoints(planes[1, 1]);

        planes = temp;
    }

    private void ProgressTerrainType() {
        currentTileCount++;
        if (currentTileCount > UnityEngine.Random.Range(4, 9)) {
            currentTileCount = 0;
            CurrentTerrainType = (TileTerrainType)((int)(CurrentTerrainType + 1) % Enum.GetNames(typeof(TileTerrainType)).Length);
        }
    }

    Vector3 newPosition = new Vector3();
    Vector3 GetNewPosition(float x, float y, float z)
    {
        newPosition.x = x;
        newPosition.y = y;
        newPosition.z = z;

        return newPosition;
    }

}
