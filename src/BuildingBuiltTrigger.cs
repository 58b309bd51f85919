/*
 * Tracks buildings of type T as they are announced built and, on check, reports the first tracked
 * building whose sector and tile pass the trigger's conditions. Buildings leave the list when
 * destroyed, and reset stops listening for new ones.
 */
using System.Collections.Generic;
using System.Linq;

public class BuildingBuiltTrigger<T> : AbstractTrigger where T : AbstractBuilding
{
    private List<T> _buildings = new();

    public BuildingBuiltTrigger()
    {
        GlobalEvents.BuildingBuilt += buildingBuilt;
    }

    private void buildingBuilt(AbstractBuilding obj)
    {
        // The Contains test stops a building announced twice from being added again or getting a
        // second destroy handler.
        if (obj is T building && !_buildings.Contains(obj))
        {
            _buildings.Add(building);
            obj.OnDestroyed += () => { _buildings.Remove(building); };
        }
    }

    public override bool check(out TriggerDataModelVO result)
    {
        result = null;
        if (_buildings.Count == 0)
        {
            result = null;
            return false;
        }

        // Every candidate carries the same value, the number of non-null tracked buildings; with
        // three tracked buildings each candidate gets 3.
        float value = _buildings.Where(building => building != null).Count();

        foreach (var building in _buildings)
        {
            PlanetSector sector = building.Sector;
            List<Tile> tiles = new List<Tile> { building.OccupiedTile };
            TriggerDataModelVO data = new TriggerDataModelVO(value, sector, tiles);
            if (ConditionsMet(data))
            {
                result = data;
                return true;
            }
        }

        return false;
    }

    public override void reset()
    {
        GlobalEvents.BuildingBuilt -= buildingBuilt;
    }
}
