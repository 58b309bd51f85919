/*
 * Tile effect that replaces a target object's mesh with a geometry variant matching the tile's
 * height and position type. The variant comes from a config and is chosen by a generator seeded
 * with the tile's seed, so a cell keeps its mesh across refreshes. Its priority of -1000 runs it
 * before the other shown effects.
 */
using UnityEngine;

public class TileGeometrySelection : MonoBehaviour, ITileEffect
{
    [SerializeField]
    private TileGeometrySelectionConfig config;
    
    [SerializeField]
    private GameObject objectToChange;

    public void Init(Tile tile)
    {
        var random = new System.Random(tile.Seed);

        var height = tile.NormalizedHeight;
        // The config throws when nothing matches, so candidates is never empty here.
        var candidates = config.getForNormalizedHeight(height, chooseType(tile));
        var chosen = random.Next(0, candidates.Count);

        objectToChange.GetComponent<MeshFilter>().mesh = candidates[chosen];
    }

    private TileGeometrySelectionConfig.GeometryType chooseType(Tile tile)
    {
        if (tile.TilePositionType == Tile.TilePositionTypes.Edge)
            return TileGeometrySelectionConfig.GeometryType.Edge;
        if (tile.TilePositionType == Tile.TilePositionTypes.Balcony)
            return TileGeometrySelectionConfig.GeometryType.Balcony;
        if (tile.TilePositionType == Tile.TilePositionTypes.CornerLeft)
            return TileGeometrySelectionConfig.GeometryType.CornerLeft;
        if (tile.TilePositionType == Tile.TilePositionTypes.CornerRight)
            return TileGeometrySelectionConfig.GeometryType.CornerRight;
        return TileGeometrySelectionConfig.GeometryType.Inner;
    }

    public void OnBuildingPlaced()
    {
    }

    public int Priority() => -1000;
}
