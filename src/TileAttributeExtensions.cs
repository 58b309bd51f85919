/*
 * Turns a tile's surroundings into a multiplier for each attribute. Wind and fertility read the
 * four neighbours, sun reads the tile's height, and other attributes get 1.
 */
using System.Linq;
using UnityEngine;

public static class TileAttributeExtensions
{
    private const float WindPenaltyMultiplier = 4;
    
    public static float FromTile(this TileAttribute attr, Tile tile)
    {
        return attr switch
        {
            TileAttribute.Fertility => FertilityFromTile(tile),
            TileAttribute.Minerals => 1,
            TileAttribute.Wind => WindFromTile(tile),
            TileAttribute.Sun => Mathf.Lerp(0.3f,1,tile.NormalizedHeight),
            _ => 1
        };
    }

    private static float WindFromTile(Tile tile)
    {
        // Protection is how far the tallest neighbour rises above this tile, or 0 if none is
        // higher. A neighbour 0.1 higher gives penalty 0.4 and wind 0.6; a rise of 0.25 or more
        // blocks the wind fully.
        var protection = tile.N4Neighbours.Length == 0
            ? 0
            : Mathf.Max(tile.N4Neighbours.Max(neighbour => neighbour.NormalizedHeight - tile.NormalizedHeight), 0);

        var penaltyStrength = Mathf.Min(1, WindPenaltyMultiplier * protection);
        
        return 1 - penaltyStrength;
    }
    
    private static float FertilityFromTile(Tile tile)
    {
        if (tile.N4Neighbours.Length == 0)
            return 1;
        // Pulls neighbour base fertility two thirds of the way toward 1, so an average of 0.5
        // gives (0.5 + 2) / 3 ≈ 0.83.
        return (tile.N4Neighbours.Average(t => t.AttributeBaseValue(TileAttribute.Fertility)) + 2) / 3;
    }
    
}
