/// <summary>
/// Remembers the latest finished expedition and, on each check, tests its tile and sector against
/// the conditions. The stored expedition is never cleared, so once one has finished every later
/// check evaluates it again.
/// </summary>
public class ExpeditionDoneTrigger : AbstractTrigger
{
    private ExpeditionTarget _expedition;

    public ExpeditionDoneTrigger()
    {
        GlobalEvents.ExpeditionDone += expeditionDone;
    }

    private void expeditionDone(ExpeditionTarget expedition)
    {
        if (expedition != null)
        {
            _expedition = expedition;
        }
    }

    public override bool check(out TriggerDataModelVO result)
    {
        result = null;
        if (_expedition == null)
        {
            return false;
        }

        // The tile list holds only the expedition's tile, which tile conditions read as the last
        // entry.
        var data = new TriggerDataModelVO(0, _expedition.Tile.Sector, new() { _expedition.Tile });

        if (ConditionsMet(data))
        {
            result = data;
            return true;
        }

        return false;
    }

    public override void reset()
    {
        GlobalEvents.ExpeditionDone -= expeditionDone;
    }
}
