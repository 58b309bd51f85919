/*
 * Places decorative prefabs between a tile and each of its N4 neighbours when one tile of the pair
 * is lower and carries a building. generateDetails picks that lower, built tile as the source.
 * buildDetails then spawns a random prefab halfway between the two tiles at the source's height,
 * parents it to the source's building, scales it and turns it to face along the horizontal line
 * between the tiles.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ColonyDetailGenerator
{
    [SerializeField] private List<GameObject> colonyDetailPrefabs;

    [SerializeField] FloatVariableReference scaleFactor;

    public void generateDetails(Tile tile)
    {
        // wir nehmen n4tile neigbours für die visuellen Details, damit es reduzierte Komplexität bringt
        var neighbours = tile.N4Neighbours;

        foreach(var neighbour in neighbours)
        {
            if(neighbour != null)
            {
                // Neighbours at equal height get no detail. Otherwise the lower tile of the pair
                // must carry a building, and it becomes the source.
                if(neighbour.NormalizedHeight < tile.NormalizedHeight && neighbour.Sector.GetBuilding(neighbour) != null)
                {
                    buildDetails(neighbour, tile);
                }else if(neighbour.NormalizedHeight > tile.NormalizedHeight && tile.Sector.GetBuilding(tile) != null)
                {
                    buildDetails(tile, neighbour);
                }
            }
        }
    }

    private void buildDetails(Tile source, Tile destination)
    {
        var sourcePosition = source.transform.position;
        var destinationPosition = destination.transform.position;
        
        // Uses the source's height so the midpoint sits on the source's level: source (0,2,0) and
        // destination (4,5,0) give a middle of (2,2,0).
        var destinationCenter = new Vector3(destinationPosition.x, sourcePosition.y, destinationPosition.z);

        var middle = sourcePosition + (destinationCenter - sourcePosition) / 2f;

        var objectToPlace = Object.Instantiate(colonyDetailPrefabs.SelectRandom(), middle, Quaternion.identity);

        objectToPlace.transform.SetParent(source.Sector.GetBuilding(source).transform);
        objectToPlace.transform.localScale *= scaleFactor.Value;

        objectToPlace.transform.forward = new Vector3(destinationPosition.x - sourcePosition.x, 0, destinationPosition.z - sourcePosition.z).normalized;
        // Flips the facing at random, so it points toward the destination about half the time and
        // away from it otherwise.
        objectToPlace.transform.forward = objectToPlace.transform.forward * (UnityEngine.Random.Range(0f, 2f) > 1 ? 1 : -1);
    }
}
