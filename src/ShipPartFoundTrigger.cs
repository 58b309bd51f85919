/*
 * Once any ship part is reported found, every check tests the current planet's sector at the last
 * reported index against the conditions. The found flag is never cleared, and a later report only
 * moves the index.
 */
using UnityEngine;

public class ShipPartFoundTrigger : AbstractTrigger
{
    private int _sector;
    private bool _shipPartFound;

    public ShipPartFoundTrigger()
    {
        GlobalEvents.ShipPartFound += shipPartFound;
    }

    private void shipPartFound(int sector)
    {
        _sector = sector;
        _shipPartFound = true;
    }

    public override bool check(out TriggerDataModelVO result)
    {
        result = null;

        if (_shipPartFound)
        {
            var data = new TriggerDataModelVO(0, Planet.Current.GetSectorByIndex(_sector), new());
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
        GlobalEvents.ShipPartFound -= shipPartFound;
    }

}
