using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class WorldInGenerationStatisticsExtensions
{
    public static int AmountOfTiles(this WorldInGeneration world, TileTag tagFilter)
    {
        // HasFlag needs every bit of tagFilter, so a combined filter matches only tiles with all
        // those tags.
        return AmountOfTiles(world, (tile) => tile.tileConfig.TileTagFlags.HasFlag(tagFilter));
    }
    
    public static int AmountOfN4EdgeTiles(this WorldInGeneration world, TileTag tagFilter)
    {
        // A tile with three or fewer in-map 4-neighbours lies on the map edge.
        return AmountOfTiles(world, (tile) => 
                (tile.Neighbours.Length <= 3) && tile.tileConfig.TileTagFlags.HasFlag(tagFilter));
    }

    public static int AmountOfTiles(this WorldInGeneration world, System.Func<WorldInGeneration.TileInfo,bool> filterFunction)
    {
        return world.TilesList.Where(filterFunction).Count();
    }

    public static int LargestTileCluster(this WorldInGeneration world, TileTag tagFilter)
    {
        HashSet<WorldInGeneration.TileInfo> exploredTiles = new HashSet<WorldInGeneration.TileInfo>();
        Queue<WorldInGeneration.TileInfo> frontier = new Queue<WorldInGeneration.TileInfo>();
        int largestCluster = 0;
        int currentCluster = 0;
        
        while (exploredTiles.Count < world.Tiles.Count)
        {
            if (frontier.Count == 0)
            {
                largestCluster = largestCluster > currentCluster ? largestCluster : currentCluster;
                currentCluster = 0;
                // Seeds a new cluster from any unexplored tile, which may itself lack the tag and
                // then count 0 and spread no further.
                frontier.Enqueue(world.TilesList.Where((tile => !exploredTiles.Contains(tile))).First());
            }

            var current = frontier.Dequeue();
            if (!exploredTiles.Add(current))
            {
                continue;
            }
            if (current.tileConfig.TileTagFlags.HasFlag(tagFilter))
            {
                currentCluster++;
            }
            
            // Only tagged tiles enqueue, and only tagged neighbours, so clusters grow through tagged
            // tiles only; duplicates in the queue are dropped by the Add check above.
            foreach (var neighbour in current.Neighbours.Where(nb => current.tileConfig.TileTagFlags.HasFlag(tagFilter) && !exploredTiles.Contains(nb) && nb.tileConfig.TileTagFlags.HasFlag(tagFilter)))
            {
                frontier.Enqueue(neighbour);
            }
        }

        largestCluster = largestCluster > currentCluster ? largestCluster : currentCluster;
        return largestCluster;
    }
}
