/*
 * Places one droplet on each tile position and moves it downhill along the local height gradient,
 * with damped velocity, for up to MaxSimulationSteps steps. Simulation stops early once no droplet
 * is still on a tile. Afterwards, the tile under each droplet's rounded final position becomes
 * water; droplets that left the map paint nothing.
 */
using System.Linq;
using UnityEngine;

public class DepositWaterDroplets : ScriptableWorldGenerationStep
{
    [SerializeField] int MaxSimulationSteps = 20;
    [SerializeField] private TileConfig waterTile; 
    const int neighbourRange = 1;
    public override void ModifyWorld(WorldInGeneration world)
    {
        // Sized by world.Area. Entries beyond the tile count keep the default position (0,0).
        Droplet[] droplets = new Droplet[world.Area];

        Vector2Int[] tilePositions = world.Tiles.Keys.ToArray();
        for (int i = 0; i < tilePositions.Length; i++)
        {
            droplets[i].position = tilePositions[i];
        }

        for (int _ = 0; _ < MaxSimulationSteps; _++)
        {
            bool anyActive = false;
            
            for (int i = 0; i < droplets.Length; i++)
            {
                if(!droplets[i].inactive)
                {
                    StepDroplet(ref droplets[i], world);
                    // This is true if any droplet is still active after this step, so the loop
                    // ends once no droplet remains active.
                    anyActive |= !droplets[i].inactive;

                }
            }

            if(!anyActive)
            {
                break;
            }
        }

        foreach (var droplet in droplets)
        {
            Vector2Int pos = droplet.tilePosition;
            if(world.PositionHasTile(pos))
            {
                world[pos.x,pos.y].tileConfig = waterTile;
            }
        }
    }

    private void StepDroplet(ref Droplet droplet, WorldInGeneration world)
    {
        // Keeps 30% of the previous velocity, so older pushes fade quickly.
        droplet.velocity *= 0.3f;
        //Bind to ground/tile gradient: against it, so the droplet runs downhill
        droplet.velocity -= GetTileGradient(droplet.tilePosition,world); 
        //Apply velocity, set inactive if there is no more tile
        droplet.position += Vector2.ClampMagnitude(droplet.velocity,1);
        droplet.inactive = !world.PositionHasTile(droplet.tilePosition);
        
    }
    /// <summary>
    /// Sums the unit direction to each of the 8 neighbours times its height difference, which
    /// yields a vector pointing uphill. If only the east neighbour is 0.2 higher, the result is
    /// (0.2, 0). A missing neighbour counts as the same height and adds nothing.
    /// </summary>
    private Vector2 GetTileGradient(Vector2Int tilePosition, WorldInGeneration world)
    {
        Vector2 gradient = Vector2.zero;

        float height = world[tilePosition.x,tilePosition.y].normalizedHeight;
        for (int i = -1; i <= 1; i++)
        {
            for (int j = -1; j <= 1; j++)
            {
                if(i == 0 && j == 0)
                {
                    continue;
                }

                Vector2Int deltaPosition = new (i,j);
                Vector2Int otherTilePosition = tilePosition + deltaPosition;
                float otherTileHeight = world.PositionHasTile(otherTilePosition) ? world[otherTilePosition.x,otherTilePosition.y].normalizedHeight : height;

                float heightDif = (otherTileHeight - height) ;
                gradient += ((Vector2)deltaPosition).normalized * heightDif ;
            }
        }

        return gradient;
    }
    private struct Droplet
    {
        public Vector2 position;
        public Vector2 velocity;
        public bool inactive;

        //The droplet can only be on tile anyway
        public Vector2Int tilePosition => Vector2Int.RoundToInt(position);
    }
}
