/*
 * Carves rivers by chaining local height minima, starting and ending at minima on the rim, and
 * turning straight grid lines between consecutive minima into water. ModifyWorld finds every local
 * minimum and seeds one candidate chain from each rim minimum through buildRiverCandidate, a
 * greedy nearest-minimum walk. It ranks candidates by Score and takes them in turn, rejecting any
 * that share a tile with one already taken. Each chosen river is oriented from its higher end.
 * Tile heights are lerped between node heights and capped so they never rise along the river. A
 * final pass over all carved tiles makes heights non-increasing and lowers each by a tiny per-tile
 * step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CarveRiverLocalMinimaBased : ScriptableWorldGenerationStep
{

    /// <summary>
    /// Number of candidates tried; an overlapping candidate still uses up one attempt, so fewer
    /// rivers can result.
    /// </summary>
    [SerializeField]  int desiredRiverCount = 1;
    /// <summary>
    /// Minimum drop between consecutive nodes that, with a step toward lower or equal x and y,
    /// makes a segment a waterfall.
    /// </summary>
    [SerializeField]  float minWaterFallHeightDifference = 0.1f;
    [SerializeField]  float maxTileHeightDifferenceBelowRiver = 1;
    /// <summary>
    /// Tile config given to every carved river tile.
    /// </summary>
    [SerializeField] private TileConfig waterTile;


    public override void ModifyWorld(WorldInGeneration world)
    {
        //Always generate rivers starting on edge tiles ending in a local minima
        //In this case a local minima is a tile whose direct neighbouring tiles are none lower than it

        List<Vector2Int> localMinima = world.TilesList
                                            .Where(tile => IsLocalMinima(tile.position, world))
                                            .Select(tile => tile.position)
                                            .ToList();

        // Each seed gets a fresh copy of the minima, because buildRiverCandidate removes entries
        // as it walks. Chains of two or fewer nodes are dropped.
        List<RiverCandidate> possibleRivers = localMinima
                                              .Where(m => world.PositionHasEdgeTile(m))
                                              .Select(tile => buildRiverCandidate(tile, localMinima.ToList(), world))
                                              .Where(candidate =>  candidate.nodes.Count > 2)
                                              .ToList();

        List<RiverCandidate> chosenRivers = new();

        // Highest Score first, so the best candidates get the first claim on tiles.
        Queue<RiverCandidate> queue = new Queue<RiverCandidate>(possibleRivers.OrderByDescending(c => c.Score));
        // Every tile claimed by an accepted river, used for the overlap test.
        HashSet<Vector2Int> riverTiles = new();
        // Each pass dequeues one candidate whether or not it is accepted.
        for (int riverIt = 0; riverIt < desiredRiverCount; riverIt++)
        {   
            if (queue.Count == 0)
            {
                break;
            }

            RiverCandidate candidate = queue.Dequeue();
            //Check if the river overlaps any other river
            if (!candidate.AllTiles.Any(riverTiles.Contains))
            {
                chosenRivers.Add(candidate);

                foreach (var item in candidate.AllTiles)
                {
                    riverTiles.Add(item);
                }

            }
        }
    // Carved tiles in carving order across all rivers, one river after another; the two final
    // passes work on this order.
    List<RiverTile> riverHeightPoints = new();
    // The first river to reach a tile sets its height; later segments and rivers skip it.
    HashSet<Vector2Int> riverTilesPositions = new();
        foreach (RiverCandidate river in chosenRivers)
        {
            // A negative TotalSlope means the first node is lower than the last. Reversing the
            // node list then walks the river from its high end down.
            if(river.TotalSlope < 0)
            {
                river.nodes.Reverse();
            }

            // Dequeue takes the segment start and Peek leaves the end in the queue, so it becomes
            // the next segment's start.
            Queue<Vector2Int> nodeQueue = new Queue<Vector2Int>(river.nodes);
            // Running cap, reset to 1 per river, so each carved tile is no higher than the one
            // carved before it in this river.
            float minimumHeight = 1;
            while (nodeQueue.Count > 1)
            {       

                Vector2Int from = nodeQueue.Dequeue();
                Vector2Int to = nodeQueue.Peek();
                // The bridge holds both endpoints, so a shared node is met twice and is skipped
                // the second time.
                Vector2Int[] bridge = GridLine(from, to);
                Vector2Int delta = to - from;
                float heightDifference = world[from].normalizedHeight - world[to].normalizedHeight;

                // A waterfall needs both a non-positive x and y step and a drop of at least
                // minWaterFallHeightDifference.
                bool createWaterFall = delta.x <= 0 && delta.y <= 0 && heightDifference >= minWaterFallHeightDifference;

                float chunkBegin = world[from].normalizedHeight;
                float chunkEnd = world[to].normalizedHeight;


                for (int tileIndex = 0; tileIndex < bridge.Length; tileIndex++)
                {
                    // Runs from 0 up to (n-1)/n and never reaches 1; with 4 bridge tiles it gives
                    // 0, 0.25, 0.5 and 0.75.
                    float lerpVal = (float)tileIndex / bridge.Length;
                    if(createWaterFall)
                    {
                        // Remaps into [0.9, 1): 0 becomes 0.9 and 0.5 becomes 0.95, so the segment
                        // sits near the lower end height and the drop falls at its start.
                        lerpVal = (lerpVal + 9f) / 10; 
                    }

                    // Tiles already carved or without a tile are left untouched and are not
                    // recorded.
                    if (!riverTilesPositions.Contains(bridge[tileIndex]) && world.PositionHasTile(bridge[tileIndex]))
                    {
                         riverTilesPositions.Add(bridge[tileIndex]);

                         float height = Mathf.Lerp(chunkBegin, chunkEnd, lerpVal);
                         height = Mathf.Min(minimumHeight, height);
                         // One assignment writes the tile height and moves the cap down to it.
                         minimumHeight =  world[bridge[tileIndex]].normalizedHeight = height;



                         riverHeightPoints.Add(new RiverTile(bridge[tileIndex], height));
                        world[bridge[tileIndex]].tileConfig = waterTile;
                        world[bridge[tileIndex]].normalizedHeight = height;
                    }               
                }

            }
            
        }
        // Forward pass over the list only; heights 0.6, 0.7, 0.4 become 0.6, 0.6, 0.4, and it also
        // runs across the boundary between two rivers.
        for (int iterator = 1; iterator < riverHeightPoints.Count; iterator++)
        {
            var riverTile = riverHeightPoints[iterator - 1];
            var riverTileNext = riverHeightPoints[iterator];
            // RiverTile is a struct, so the modified copy must be stored back into the list.
            riverTileNext.height = Mathf.Min(riverTile.height, riverTileNext.height);

            riverHeightPoints[iterator] = riverTileNext;
        }

        // Index i is lowered by i * 0.0001, so index 10 drops by 0.001, and the result is written
        // into the world.
        for (int iterator = 0; iterator < riverHeightPoints.Count; iterator++)
        {
            var tileDisp = riverHeightPoints[iterator];
            tileDisp.height -= iterator * 0.0001f;
            world[tileDisp.position].normalizedHeight = tileDisp.height;
            riverHeightPoints[iterator] = tileDisp;
        }
        
    }
    /// <summary>
    /// Greedy walk that removes the current minimum from the list, appends the nearest remaining
    /// minimum by Euclidean distance, and stops after appending a rim minimum or when the list is
    /// empty. The do loop runs at least once, so the starting rim minimum does not end the walk.
    /// </summary>
    private RiverCandidate buildRiverCandidate(Vector2Int startMinimum, List<Vector2Int> localMinima, WorldInGeneration world)
    {
        RiverCandidate candidate = new RiverCandidate(world);
        candidate.nodes.Add(startMinimum);

        Vector2Int currentMinimum = startMinimum;
        bool overlapsEdgeTile;

        do
        {
            localMinima.Remove(currentMinimum);
            // If only the start remains, the candidate keeps a single node and the caller filters
            // it out.
            if (localMinima.Count == 0)
            {
                break;
            }

            // OrderBy is stable, so among equally distant minima the one earlier in the list wins.
            currentMinimum = localMinima.OrderBy(minimum => Vector2.Distance(currentMinimum, minimum)).First();
            overlapsEdgeTile = world.PositionHasEdgeTile(currentMinimum);
            candidate.nodes.Add(currentMinimum);
        }
        while(!overlapsEdgeTile && localMinima.Count > 0);

        return candidate;
    }
    /// <summary>
    /// Walks in unit 4-connected steps, each along the axis with the larger remaining distance;
    /// ties step along y. From (0,0) to (2,1) it gives (0,0), (1,0), (1,1), (2,1), with both
    /// endpoints included once.
    /// </summary>
    public static Vector2Int[] GridLine(Vector2Int from, Vector2Int to)
    {        
        List<Vector2Int> positionsOnLine = new();
        Vector2Int position = from;

        do
        {
            positionsOnLine.Add(position);

            Vector2 normalizedDelta = ((Vector2)to - (Vector2)position).normalized;

            float deltaX = Mathf.Abs(normalizedDelta.x) > Mathf.Abs(normalizedDelta.y)
                ? Mathf.Sign(normalizedDelta.x)
                : 0;
            float deltaY = Mathf.Abs(normalizedDelta.x) <= Mathf.Abs(normalizedDelta.y)
                ? Mathf.Sign(normalizedDelta.y)
                : 0;

            // Each component is exactly -1, 0 or 1, so rounding yields a single axis step.
            position += Vector2Int.RoundToInt(new Vector2(deltaX, deltaY));

        }
        while (position != to);

        positionsOnLine.Add(to);

        return positionsOnLine.ToArray();
    }


    /// <summary>
    /// Determines if the given tile is a local minimum, meaning no considered neighbouring tile has a lower normalized height.
    /// </summary>
    /// <param name="tile">The tile to check.</param>
    /// <returns>True if the tile is a local minimum; otherwise, false.</returns>
    private bool IsLocalMinima(Vector2Int tile, WorldInGeneration world)
    {
        // A position without a tile is logged and never counts as a minimum.
        if(!world.PositionHasTile(tile))
        {
            Debug.Log("No tile at " + tile);
            return false;
        }

        float height = world[tile].normalizedHeight;
        bool isEdgeTile = world.PositionHasEdgeTile(tile);

        foreach (Vector2Int direction in WorldInGeneration.n4offsets)
        {
            Vector2Int neighbourPosition = tile + direction;
            // A rim tile is compared only with neighbours that are also on the rim, so rim minima
            // are minima along the rim.
            if(isEdgeTile && !world.PositionHasEdgeTile(neighbourPosition))
            {

                continue;
            }
            
            // A missing neighbour counts as float.MaxValue and can never be lower.
            float neighbourHeight = world.PositionHasTile(neighbourPosition)
                ? world[neighbourPosition].normalizedHeight
                : float.MaxValue;
            // The comparison is strict, so every tile of a flat run of equal heights counts as a
            // minimum.
            if (neighbourHeight < height)      
            {
                return false;
            }
        }

        return true;
    }
    private struct RiverTile
    {
        public Vector2Int position;
        public float height;
        public RiverTile(Vector2Int position, float height)
        {
            this.position = position;
            this.height = height;
        }
        
    }

    /// <summary>
    /// Ordered chain of minima. TotalSlope and Score read heights from the world each time they are
    /// evaluated.
    /// </summary>
    private class RiverCandidate
    {
        private WorldInGeneration world;

        /// <summary>
        /// Concatenates the GridLine of each consecutive node pair, so inner nodes appear twice.
        /// Duplicates do not affect the Any or HashSet use in ModifyWorld.
        /// </summary>
        public List<Vector2Int> AllTiles
        {
            get
            {
                Queue<Vector2Int> nodesQueue = new Queue<Vector2Int>(nodes);
                List<Vector2Int> contents = new();
                while (nodesQueue.Count > 1)
                {
                    Vector2Int from = nodesQueue.Dequeue();
                    Vector2Int to = nodesQueue.Peek();

                    contents.AddRange(GridLine(from, to));
                }

                return contents;
            }
        }

        public List<Vector2Int> nodes = new();

        public RiverCandidate(WorldInGeneration world)
        {
            this.world = world;
        }

        /// <summary>
        /// First node height minus last node height; a positive value means the chain starts
        /// higher.
        /// </summary>
        public float TotalSlope => world[nodes[0]].normalizedHeight - world[nodes[^1]].normalizedHeight;
        /// <summary>
        /// The per-pair differences sum to TotalSlope / n, so the height terms cancel. For heights
        /// 0.8, 0.5 and 0.2: 0.6/3 = 0.2, times 3 is 0.6, divided by 0.6 gives 1. Score then equals
        /// the total Manhattan length between nodes.
        /// </summary>
        public float Score
        {
            get
            {
                float totalHeightDiff = 0;
                float totalDistance = 0;
                float totalSlope = Mathf.Abs(TotalSlope);

                for (int i = 1; i < nodes.Count; i++)
                {
                    float heightDiff = (world[nodes[i - 1]].normalizedHeight - world[nodes[i]].normalizedHeight) / nodes.Count;
                    
                    //manhatten dist
                    totalDistance += Mathf.Abs(nodes[i].x - nodes[i - 1].x) + Mathf.Abs(nodes[i].y - nodes[i - 1].y);
                    totalHeightDiff += heightDiff;
                }

                return Mathf.Abs(totalHeightDiff) * totalDistance * nodes.Count / totalSlope;
            }
        }


    }
}
