/*
 * Passes when the building on the last tile of the data has an efficiency of at least the given
 * value.
 */
using System.Collections.Generic;

public class EfficiencyCondition : IGameplayTriggerCondition
{
    private readonly float _value;

    public EfficiencyCondition(float value)
    {
        _value = value;
    }

    public bool check(TriggerDataModelVO data)
    {
        var sector = data.Sector;
        List<Tile> tiles = data.Tiles;
        // Needs a sector and at least one tile; with no building on that tile the null comparison
        // yields false.
        return sector.GetBuilding(tiles[tiles.Count - 1])?.CurrentEfficiency >= _value;
    }
}
