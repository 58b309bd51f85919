/*
 * Builds a rectangular grid of tiles centred on the origin, all sharing one config and height,
 * passes it to generate, and then keeps only the largest 4-connected groups of tiles. fillCheck
 * flood-fills from every tile to size each group, then deletes every tile outside the
 * maxIslandCount largest groups. iterate grows a list of positions over straight and diagonal
 * neighbours at random, recursing once per round.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Serialization;
using Random = UnityEngine.Random;

public static class IslandWorldGenerator
{
    private const int maxIslandCount = 2;
    private static int iterations = 3;
    private static Vector2Int[] n4offsets = new Vector2Int[]
    {
        Vector2Int.up, 
        Vector2Int.left,
        Vector2Int.down,
        Vector2Int.right
    };

    public static WorldInGeneration IslandWorld(TileConfig tileConfig, float tileHeight, int worldWidth, int worldHeight, WorldInGeneration.Context context)
    {
        WorldInGeneration world = new WorldInGeneration(context);
        // Integer division truncates toward zero, so width 5 gives x from -2 to 2 and width 4
        // gives x from -2 to 1, which is exactly worldWidth columns either way.
        for (int x = -worldWidth / 2; x < (worldWidth + 1) / 2; x++)
            for (int y = -worldHeight / 2; y < (worldHeight + 1) / 2; y++)
                world.Tiles[new Vector2Int(x, y)] = new WorldInGeneration.TileInfo(
                    tileConfig,
                    tileHeight,
                    new Vector2Int(x,y),
                    world
                );
        generate(world);
        fillCheck(world);
        return world;
    }

    private static void fillCheck(WorldInGeneration world)
    {
        var islands = new List<List<Vector2Int>>();
        // Every tile is queued as a possible start; a tile already in an island is skipped.
        Queue<Vector2Int> queue = new (world.Tiles.Keys);
        HashSet<Vector2Int> done = new();
        
        while (queue.Count > 0)
        {
            var pos = queue.Dequeue();
            // done.Add returns false for a tile that already belongs to an earlier group, so each
            // tile starts at most one flood fill.
            if (!done.Add(pos))
                continue;
            List<Vector2Int> island = new() { pos };
            Queue<Vector2Int> visit = new(new[] {pos});
            while (visit.Count > 0)
            {
                var current = visit.Dequeue();
                foreach (var offset in n4offsets)
                {
                    // Only neighbours that hold a tile join the island and count toward its size.
                    if (done.Contains(current + offset))
                        continue;

                    if (world.PositionHasTile(current + offset))
                    {
                        visit.Enqueue(current + offset);
                        // Marking a tile when it is enqueued stops two neighbours from queuing it
                        // twice.
                        done.Add(current + offset);
                        island.Add(current + offset);
                    }
                }
            }
            islands.Add(island);
        }
        // OrderByDescending is stable, so when groups are the same size, the group found first is
        // kept.
        var biggestIslands = islands.OrderByDescending(island => island.Count).Take(maxIslandCount);
        // remove all connected components that are not one of the n largest
        HashSet<Vector2Int> validPositions = new HashSet<Vector2Int>();
        foreach (var island in biggestIslands)
        {
            foreach(var pos in island)
                validPositions.Add(pos);
        }

        // The keys are copied first so that removing tiles does not alter the collection being
        // enumerated.
        foreach (var pos in world.Tiles.Keys.ToArray())
        {
            if (!validPositions.Contains(pos))
            {
                world.Tiles.Remove(pos);
            }
        }
    }
    private static void generate(WorldInGeneration world)
    {
    }

    private static void iterate(WorldInGeneration world, List<Vector2Int> done, int iteration)
    {
        // Called with 0, the recursion runs rounds 0, 1 and 2 and then stops.
        if (iteration == iterations)
            return;
        
        List<Vector2Int> frontier = new List<Vector2Int>();
        foreach (var pos in done)
        {
            for (int x = -1; x <= 1; x++)
            {
                for (int y = -1; y <= 1; y++)
                {
                    if (x == 0 && y == 0)
                        continue;

                    Vector2Int nbPos = new Vector2Int(pos.x + x, pos.y + y);
                    // Each neighbour that holds a tile is added with probability 0.4, and done is
                    // a plain list, so a position can be added again from another neighbour or in
                    // a later round.
                    if (world.PositionHasTile(nbPos) && Random.value <= 0.4f)
                    {
                        frontier.Add(nbPos);
                    }
                }
            }            
        }
        done.AddRange(frontier);
        iterate(world, done, iteration+1);
    }
}
