/*
 * Raises tiles so that none sits more than maxNormalizedTileHeightFalloff below the highest of its
 * left, lower-left and lower neighbours. Tiles are visited in increasing x + y, so those
 * neighbours are already adjusted and raises cascade across the map.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EnsureTileVisibility : ScriptableWorldGenerationStep
{
    /// <summary>
    /// Each offset lowers x + y by 1 or 2, so these tiles come earlier in the sort.
    /// </summary>
    static readonly Vector2Int[] previousOffsets = new Vector2Int[]
    {
        new (-1,0),
        new(-1,-1),
        new(0,-1)
    };
    public float maxNormalizedTileHeightFalloff;
    public override void ModifyWorld(WorldInGeneration world)
    {
        foreach (var position in world.Tiles.Keys.OrderBy(tile => Vector2.Dot(new Vector2(1, 1), tile)))
        {
            List<WorldInGeneration.TileInfo> previousTiles = new();
            foreach (var previousOffset in previousOffsets)
            {
                Vector2Int prevPos = position + previousOffset;
                if (world.PositionHasTile(prevPos))
                {
                    previousTiles.Add(world[prevPos.x, prevPos.y]);
                }
            }
            ModifyTile( world[position.x, position.y],  previousTiles);
        }
        
    }
    private void ModifyTile(WorldInGeneration.TileInfo tile, ICollection<WorldInGeneration.TileInfo> previousTiles)
    {
        float highestPreviousHeight = 0;
        
        foreach(var previousTile in previousTiles)
        {
            highestPreviousHeight = Mathf.Max(previousTile.normalizedHeight,highestPreviousHeight);
        }

        // With a previous maximum of 0.8 and a falloff of 0.1, a tile at 0.5 is raised to 0.7; a
        // tile at 0.75 stays.
        tile.normalizedHeight = Mathf.Max(highestPreviousHeight - maxNormalizedTileHeightFalloff, tile.normalizedHeight); 
    }
}
