/*
 * Counts destroyed buildings of type T per sector index and, on check, reports the first counted
 * sector whose data passes the trigger's conditions. Counts are never reset, so a sector that once
 * lost such a building stays a candidate.
 */
using System.Collections.Generic;

public class BuildingDestroyedTrigger<T> : AbstractTrigger where T : AbstractBuilding
{
    private Dictionary<int, int> _sectorToAmountOfDestroyedBuildings = new();

    public BuildingDestroyedTrigger()
    {
        GlobalEvents.BuildingDestroyed += buildingDestroyed;
    }

    private void buildingDestroyed(AbstractBuilding obj)
    {
        if (obj is T)
        {
            // A new sector index starts at 0 and is then incremented, so its first destruction
            // records 1.
            if (!_sectorToAmountOfDestroyedBuildings.TryGetValue(obj.Sector.Index, out int _))
            {
                _sectorToAmountOfDestroyedBuildings.Add(obj.Sector.Index, 0);
            }

            _sectorToAmountOfDestroyedBuildings[obj.Sector.Index]++;
        }
    }

    public override bool check(out TriggerDataModelVO result)
    {
        result = null;

        foreach (int index in _sectorToAmountOfDestroyedBuildings.Keys)
        {
            // The data carries value 0 and no tiles, and the sector is looked up by index on the
            // current planet at check time.
            var data = new TriggerDataModelVO(0, Planet.Current.GetSectorByIndex(index), new());
            if (ConditionsMet(data) && _sectorToAmountOfDestroyedBuildings[index] > 0)
            {
                result = data;
                return true;
            }
        }

        return false;
    }

    public override void reset()
    {
        GlobalEvents.BuildingDestroyed -= buildingDestroyed;
    }
}
