/*
 * Traces one river across the map. It starts at the rim tile whose height is closest to 0.75 and
 * repeatedly steps one tile along x or y. Each step's direction blends the downhill gradient with
 * a pull toward the best-scoring exit rim tile. The trace stops on reaching a rim tile or after
 * 100 steps, and path positions that have a tile become water.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GenerateRiver : ScriptableWorldGenerationStep
{
    static readonly Vector2Int[] edgeMasks = new Vector2Int[]
    {
        Vector2Int.up,
        Vector2Int.right,
    };
    /// <summary>
    /// Exit candidates closer than this to the start score float.MinValue.
    /// </summary>
    [SerializeField] int minEndpointDistance = 10;
    [SerializeField] private TileConfig waterTile;
    /// <summary>
    /// Gradient sampling window half-width, so 2 gives a 5x5 area.
    /// </summary>
    private int neighbourRange = 2;

    private int minEndpointDistanceSquared => minEndpointDistance * minEndpointDistance;

    public override void ModifyWorld(WorldInGeneration world)
    {
        //Get start of the river after sorting them by suitability
        Vector2Int start = world.EdgeTiles.OrderByDescending(pos => RiverEntranceSuitability(pos, world)).First();

        List<Vector2Int> path = new() { start };



        Vector2Int currentTile = start;
        int it = 0;
        do
        {
            //Get gradient of surrounding tiles in a certain area
            Vector2 gradient = GetTileGradient(currentTile, world) * 1.3f;
            //Pull the river towards the exit position
            Vector2Int exitPoint = world.EdgeTiles.OrderByDescending(pos => RiverExitSuitability(pos, currentTile, start, world)).First();
            // The gradient has length 1.3 (or 0) and the exit direction length 1, so downhill
            // outweighs the pull 1.3 to 1.
            gradient +=  ((Vector2)exitPoint - (Vector2)currentTile).normalized;
            gradient = gradient.normalized;
            //Ensure only edge-aligned movement
            float deltaX = Mathf.Abs(gradient.x) > Mathf.Abs(gradient.y)
                ? Mathf.Sign(gradient.x)
                : 0;
            float deltaY = Mathf.Abs(gradient.x) <= Mathf.Abs(gradient.y)
                ? Mathf.Sign(gradient.y)
                : 0;
            
            currentTile += Vector2Int.RoundToInt(new(deltaX, deltaY));

            //Add the tile if it is different from the last one
            if (path[^1] != currentTile)
            {
                path.Add(currentTile);
            }
            it++;
            //Continue until the river reaches an edge
        } while (!world.PositionHasEdgeTile(path[path.Count - 1]) && it < 100);


        //Apply the water tiles
        foreach (var pathPos in path)
        {
            // Path positions that left the map have no tile and are skipped.
            if(world.PositionHasTile(pathPos))
            {
                world[pathPos.x,pathPos.y].tileConfig = waterTile;
            }
        }
    }

    private float RiverEntranceSuitability(Vector2Int position, WorldInGeneration world)
    {
        WorldInGeneration.TileInfo tile = world[position.x, position.y];
        return 1 - Mathf.Abs(0.75f - tile.normalizedHeight);
    }

    private float RiverExitSuitability(Vector2Int position, Vector2Int currentRiverTile, Vector2Int riverStartPosition, WorldInGeneration world)
    {        
        WorldInGeneration.TileInfo tile = world[position.x, position.y];

        if ((riverStartPosition - position).sqrMagnitude < minEndpointDistanceSquared)
        {
            return float.MinValue;
        }

        // Lower and nearer tiles win: height 0.2 at distance 5 scores 1 - 0.2 - 0.5 = 0.3.
        return 1 - tile.normalizedHeight - (position - currentRiverTile).magnitude * 0.1f;
    }
    private Vector2 GetTileGradient(Vector2Int tilePosition, WorldInGeneration world)
    {
        Vector2 gradient = Vector2.zero;

        for (int i = -neighbourRange; i <= neighbourRange; i++)
        {
            for (int j = -neighbourRange; j <= neighbourRange; j++)
            {
                if (i == 0 && j == 0)
                {
                    continue;
                }

                Vector2Int deltaPosition = new(i, j);
                Vector2Int otherTilePosition = tilePosition + deltaPosition;
                // A missing neighbour counts as height 1, which pushes the river away from the
                // map's outside.
                float otherTileHeight = world.PositionHasTile(otherTilePosition) ? world[otherTilePosition.x, otherTilePosition.y].normalizedHeight : 1;

                // Subtracting makes the sum point away from high ground. The 1/distance factor
                // weights the neighbour at (2,0) half as much as the one at (1,0).
                gradient -= ((Vector2)deltaPosition).normalized * otherTileHeight / deltaPosition.magnitude;
            }
        }

        return gradient.normalized;
    }
}
