/*
 * Grows the island by amount rings. Each round, every existing tile copies its config and height
 * to any empty 4-neighbour.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static WorldInGeneration;

public class ExpandIsland : ScriptableWorldGenerationStep
{
    [SerializeField] int amount;
    public override void ModifyWorld(WorldInGeneration world)
    {
        for(int it = 0;  it < amount; it++)
        {
            // The snapshot keeps tiles added this round from spreading until the next round.
            foreach(var kvPair in world.Tiles.ToList())
            {
                foreach(var offset in n4offsets)
                {
                    Vector2Int position = kvPair.Key + offset;
                    // TryAdd keeps existing tiles; when two tiles share an empty neighbour, the
                    // first one visited supplies the copied values.
                    world.Tiles.TryAdd(position, new TileInfo(kvPair.Value.tileConfig, kvPair.Value.normalizedHeight, position, world));
                }
            }
        }
    }

}
