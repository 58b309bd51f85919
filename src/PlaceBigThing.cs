/*
 * In play mode only, spawns bigThingToPlace at grid (0,0) at that tile's height. Every tile whose
 * world point lies within 0.5 of any of the object's child colliders gets overlapTile. The
 * object's colliders are then destroyed.
 */
using System.Linq;
using UnityEngine;

public class PlaceBigThing : ScriptableWorldGenerationStep
{
    [SerializeField] GameObject bigThingToPlace;
    [SerializeField] private TileConfig overlapTile;
    public override void ModifyWorld(WorldInGeneration world)
    {
        if(!Application.isPlaying)
        {
            return;
        }
        Vector2Int placePosition = new(0,0);
        GameObject instance = Instantiate(bigThingToPlace, PlanetSector.GridToLocalPos(placePosition, world[placePosition].normalizedHeight), Quaternion.identity);

        Collider[] colliders = instance.GetComponentsInChildren<Collider>();

        foreach (var tile in world.TilesList)
        {
            Vector3 point = PlanetSector.GridToLocalPos(tile.position, tile.normalizedHeight);
            //we need a collider that can collide with point in question

            if (colliders.Any(collider => (point - collider.ClosestPoint(point)).magnitude <= 0.5f))
            {
                tile.tileConfig = overlapTile;
            }
        }
        
        // Destroy removes only the collider components, so the spawned object stays in the scene.
        foreach (var collider in instance.GetComponentsInChildren<Collider>())
        {
            Destroy(collider);
        }

    }

}
