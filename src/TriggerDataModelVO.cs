/*
 * Carries a number, a sector and a tile list from a trigger to its conditions; several conditions
 * read the last tile in the list.
 */
using System.Collections.Generic;

public class TriggerDataModelVO
{
    public float Value { get; }
    public PlanetSector Sector { get; }
    public List<Tile> Tiles { get; }

    public TriggerDataModelVO(float value, PlanetSector sector, List<Tile> tiles)
    {
        Value = value;
        Sector = sector;
        Tiles = tiles;
    }
}
