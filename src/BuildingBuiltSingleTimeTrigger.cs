/*
 * Fires once a building of an exact type has been built and the added conditions accept its data.
 * The constructor subscribes to GlobalEvents.BuildingBuilt, and the handler remembers the first
 * matching building. Polling check later packs that building's sector and chosen tiles into a
 * TriggerDataModelVO. On success check unsubscribes, and reset unsubscribes otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class BuildingBuiltSingleTimeTrigger : SingleTimeTrigger
{
    public enum TilesToRetrieve
    {
        Neighbors,
        Central
    }
    
    private readonly Type _buildingType;
    private readonly TilesToRetrieve _tilesToRetrieve;
    private readonly TileTag _tileTagFilterInclusive;
    private readonly TileTag _tileTagFilterExclusive;

    private AbstractBuilding _building;

    public BuildingBuiltSingleTimeTrigger(Type buildingType, TilesToRetrieve tilesToRetrieve, 
        TileTag tileTagFilterInclusive = TileTag.None, TileTag tileTagFilterExclusive = TileTag.None)
    {
        _buildingType = buildingType;
        _tilesToRetrieve = tilesToRetrieve;
        _tileTagFilterInclusive = tileTagFilterInclusive;
        _tileTagFilterExclusive = tileTagFilterExclusive;
        GlobalEvents.BuildingBuilt += buildingBuilt;
    }

    private void buildingBuilt(AbstractBuilding b)
    {
        if (Triggered)
        {
            return;
        }
        
        // GetType equality means subclasses of the type don't match. While a building is held,
        // later ones are ignored until the held one is destroyed and its handler clears the field.
        if(b.GetType() == _buildingType && _building == null)
        {
            _building = b;
            _building.OnDestroyed += () => {_building = null;};
        }
    }

    public override bool check(out TriggerDataModelVO result)
    {
        result = null;

        if (Triggered)
        {
            return false;
        }

        if (_building == null)
        {
            return false;
        }

        // The first value is always 0.0f here. The tiles come from retrieveTiles, so the tag
        // filters are applied at check time, not at build time.
        TriggerDataModelVO data = new(0.0f, _building.Sector, retrieveTiles());
        if (!ConditionsMet(data))
        {
            return false;
        }
        toggle();
        result = data;
        GlobalEvents.BuildingBuilt -= buildingBuilt;

        return true;

    }


    public override void reset()
    {
        if (!Triggered)
        {
            // A triggered instance was already unsubscribed in check, so only the untriggered case
            // needs it here.
            GlobalEvents.BuildingBuilt -= buildingBuilt;
        }
    }

    private List<Tile> retrieveTiles()
    {
        if (_tilesToRetrieve == TilesToRetrieve.Central)
        {
            List<Tile> centralList = new List<Tile>();
            centralList.Add(_building.OccupiedTile);
            return centralList;
        }
        else
        {
            // Neighbours mode keeps tiles having all inclusive tags and not every exclusive one;
            // an exclusive filter of None excludes nothing.
            return _building.OccupiedTile.N8Neighbours.ToList().FindAll(tile => tile.Config.TileTagFlags.HasFlag(_tileTagFilterInclusive) &&
            (_tileTagFilterExclusive == TileTag.None || !tile.Config.TileTagFlags.HasFlag(_tileTagFilterExclusive)));
        }
    }
}
