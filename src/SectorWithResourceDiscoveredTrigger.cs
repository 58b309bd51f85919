/*
 * Watches newly discovered sectors and fires once, for the latest one, when it has a tile carrying
 * the tag and the conditions pass. The reported tiles are either all of the sector's tiles or just
 * its most central tile with that tag, as chosen at construction. A discovered sector that is
 * destroyed is forgotten unless a newer one has replaced it.
 */
using System.Collections.Generic;
using System.Linq;

public class SectorWithResourceDiscoveredTrigger : SingleTimeTrigger
{
    public enum TilesToRetrieve
    {
        All,
        Central
    }

    private readonly TileTag _tileTag;
    private readonly TilesToRetrieve _tilesToRetrieve;
    PlanetSector sector;
    public SectorWithResourceDiscoveredTrigger(TileTag tileTags, TilesToRetrieve tilesToRetrieve)
    {
        _tileTag = tileTags;
        _tilesToRetrieve = tilesToRetrieve;
        GlobalEvents.NewSectorDiscovered += started;
    }

    private void started(PlanetSector sector)
    {
        this.sector = sector;
        // Only this sector's own destruction clears it, so a newer discovered sector stays.
        sector.OnDestroyed += () => { if (this.sector == sector) this.sector = null; };
    }

    public override bool check(out TriggerDataModelVO result)
    {
        result = null;
        if (Triggered)
        {
            return false;
        }

        if (sector == null)
        {
            return false;
        }

        var tiles = sector.Tiles.Values;
        // HasFlag needs every bit of the tag set on a tile, so a combined tag asks for a single
        // tile that has all of them.
        if (!tiles.Any(tile => tile.Config.TileTagFlags.HasFlag(_tileTag)))
        {
            return false;
        }

        TriggerDataModelVO data = new TriggerDataModelVO(0, sector, getTiles());
        if (!ConditionsMet(data))
        {
            return false;
        }

        // Marking the trigger only after the conditions pass lets a failed check be retried on
        // later calls.
        toggle();
        result = data;
        return true;
    }

    public override void reset()
    {
        GlobalEvents.NewSectorDiscovered -= started;
    }

    private List<Tile> getTiles()
    {
        switch (_tilesToRetrieve)
        {
            case TilesToRetrieve.All:
                return sector.Tiles.Values.ToList();
            case TilesToRetrieve.Central:
                // The most central tagged tile is put in the list as returned; the default branch
                // gives null only for an undefined enum value.
                return new List<Tile>() { sector.GetMostCentralTileByTag(_tileTag) };
            default:
                return null;
        }
    }
}
