/*
 * Passes when the last tile in the data has the tag; a null last tile fails, and an empty or null
 * tile list throws.
 */
using System.Collections.Generic;

public class SpecificTileTagCondition : IGameplayTriggerCondition
{
    private readonly TileTag _tiletag;
    public SpecificTileTagCondition(TileTag tiletag)
    {
        _tiletag = tiletag;
    }

    public bool check(TriggerDataModelVO data)
    {
        List<Tile> tiles = data.Tiles;
        return tiles[tiles.Count - 1]?.hasTag(_tiletag) ?? false;
    }
}
