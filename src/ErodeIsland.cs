/*
 * Removes world.Area / ErodeOnePerX tiles one at a time. Each removal deletes the tile with the
 * fewest Neighbours entries after subtracting a random amount up to temperature, so sparsely
 * connected tiles go first.
 */
using System.Linq;
using UnityEngine;

public class ErodeIsland : ScriptableWorldGenerationStep
{
    [Tooltip("delete one out of X tiles")]
    [SerializeField]private int ErodeOnePerX;
    [Tooltip("how random should the island shape be")]
    [SerializeField]private float temperature;
    public override void ModifyWorld(WorldInGeneration world)
    {
        // Zero would divide by zero in the loop bound, so the step does nothing.
        if(ErodeOnePerX == 0)
            return;
        
        for(int i = world.Area / ErodeOnePerX; i > 0; i--)
        {
            // Re-sorted before every removal, so each pick sees the tiles left by the previous
            // one.
            var closeToEdgeTileQuery = world.Tiles.OrderBy(PositionTilePair =>
            {
                return PositionTilePair.Value.Neighbours.Length - (Random.value * temperature);
            });
            world.Tiles.Remove(closeToEdgeTileQuery.First().Key);
        }
        
    }
}
