/// <summary>
/// Tests every sector of the current planet in order, with value 0 and no tiles, and reports the
/// first that passes the conditions; with no event subscriptions, reset has nothing to undo.
/// </summary>
public class CheckConditionsOnlyTrigger : AbstractTrigger
{
    public override bool check(out TriggerDataModelVO result)
    {
        result = null;
        foreach (PlanetSector sector in Planet.Current.PlanetSectors)
        {
            var data = new TriggerDataModelVO(0, sector, new());
            if (ConditionsMet(data))
            {
                result = data;
                return true;
            }
        }

        return false;
    }

    public override void reset() { }
}
