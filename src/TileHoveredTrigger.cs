/*
 * Fires once for a hovered tile whose config flags contain the filter and whose data passes the
 * conditions. The latest matching hover is kept until a check either accepts it or rejects it.
 */
using UnityEngine;

public class TileHoveredTrigger : SingleTimeTrigger
{
    private readonly TileTag _filter;
    private Tile _tile;

    public TileHoveredTrigger(TileTag filter)
    {
        _filter = filter;
        TileSelectionManager.OnTileHovered += tileHovered;
    }

    private void tileHovered(Tile tile)
    {
        if (tile == null)
        {
            return;
        }

        if (tile.Config.TileTagFlags.HasFlag(_filter))
        {
            _tile = tile;
        }
    }

    public override bool check(out TriggerDataModelVO result)
    {
        result = null;
        if (Triggered)
        {
            return false;
        }

        if (_tile == null)
        {
            return false;
        }

        var data = new TriggerDataModelVO(0, _tile.Sector, new() { _tile });
        if (!ConditionsMet(data))
        {
            // Clearing the tile means a rejected tile is not tried again; a fresh hover is needed.
            _tile = null;
            return false;
        }

        toggle();
        result = data;
        // The handler detaches itself on success, which is why reset unsubscribes only while not
        // triggered.
        TileSelectionManager.OnTileHovered -= tileHovered;
        return true;
    }

    public override void reset()
    {
        if (!Triggered)
        {
            TileSelectionManager.OnTileHovered -= tileHovered;
        }
    }
}
