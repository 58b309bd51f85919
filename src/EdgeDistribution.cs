/*
 * Spreads TileToDistribute inward from the island rim. About 30% of the rim tiles whose config is
 * not blacklisted seed a position list. iterate then grows the list by randomly adding
 * 8-neighbours for several rounds. Positions with no diagonal tile neighbour are removed, and
 * every remaining position gets the new config.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EdgeDistribution : ScriptableWorldGenerationStep
{

    [SerializeField] TileConfig TileToDistribute;
    /// <summary>
    /// Tiles whose current config is listed here are never seeded or spread onto.
    /// </summary>
    [SerializeField] public TileConfig[] tileBlacklist;
    [SerializeField] int iterations;



    /// <summary>
    /// Each pass grows from the whole done list, including earlier picks. Positions can be added
    /// more than once, and the recursion stops once iteration reaches iterations (0 acts as 1).
    /// </summary>
    void iterate(WorldInGeneration world, List<Vector2Int> done, int iteration)
    {
        if(iteration >= iterations)
        {
            return;
        }

        List<Vector2Int> spreadPositions = new List<Vector2Int>();
        foreach (var pos in done)
        {
            for (int x = -1; x <= 1; x++)
            {
                for (int y = -1; y <= 1; y++)
                {
                    if (x == 0 && y == 0)
                    {
                        continue;
                    }

                    Vector2Int tilePosition = new Vector2Int(pos.x + x, pos.y + y);
                    // Each entry rolls once per neighbour with a 40% chance; duplicates in done
                    // therefore get extra rolls.
                    if (world.PositionHasTile(tilePosition) && !tileBlacklist.Contains(world[tilePosition].tileConfig) && UnityEngine.Random.value <= 0.4f)
                    {
                        spreadPositions.Add(tilePosition);
                    }
                }
            }
            
        }
        // Appends to the caller's list, so ModifyWorld sees the growth without a return value.
        done.AddRange(spreadPositions);
        
        iterate(world, done, iteration + 1);
    }

    public override void ModifyWorld(WorldInGeneration world)
    {
        List<Vector2Int> toChange = new();

        foreach (var position in world.EdgeTiles)
        {   
            if(!tileBlacklist.Contains(world[position].tileConfig) && UnityEngine.Random.value <= 0.30f)
            {
                toChange.Add(position);
            }
        }

        // Starting at 1 means iterations - 1 growth rounds run; iterations 3 gives two rounds.
        iterate(world, toChange, 1);


        List<Vector2Int> removeCandidates = new();

        foreach (var position in toChange)
        {
            bool valid = false;
            for (int x = -1; x <= 1; x++)
            {
                for (int y = -1; y <= 1; y++)
                {
                    // A position is kept only when at least one of its diagonal neighbours has a tile.
                    if ((x != 0 || y != 0) && Mathf.Abs(x) == Mathf.Abs(y) && world.PositionHasTile(position + new Vector2Int(x, y)))
                    {
                        valid = true;
                    }
                }
            }

            if (!valid)
            {
                removeCandidates.Add(position);
            }
        }

        // Every duplicate occurrence was added to removeCandidates as well, so each Remove call,
        // which drops one occurrence, clears them all.
        foreach (var item in removeCandidates)
        {
            toChange.Remove(item);
        }


        foreach (var pos in toChange)
        {
            world[pos].tileConfig = TileToDistribute;
        }
    }
}
