/*
 * Shifts a renderer's main texture offset to the one serialized for the given terrain type.
 */
using UnityEngine;

public class TileBiomeHandler : MonoBehaviour {

    [SerializeField]
    private Vector2 desertOffset;

    [SerializeField]
    private Vector2 dirtOffset;

    [SerializeField]
    private Vector2 grassOffset;

    [SerializeField]
    private Renderer affectedMesh;

    public void Setup(TileTerrainType newTerrainType) {
        // A terrain type without a case leaves the offset unchanged.
        switch(newTerrainType) {
            case TileTerrainType.Desert:
                // Renderer.material gives this renderer its own material instance, so other
                // renderers are unaffected.
                affectedMesh.material.mainTextureOffset = desertOffset;
                break;
            case TileTerrainType.Dirt:
                affectedMesh.material.mainTextureOffset = dirtOffset;
                break;
            case TileTerrainType.Grass:
                affectedMesh.material.mainTextureOffset = grassOffset;

                break;
        }
    }
}
