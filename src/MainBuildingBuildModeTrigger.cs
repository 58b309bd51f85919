/// <summary>
/// Fires at most once, for the sector where main-building build mode last started, as long as that
/// sector has not been destroyed.
/// </summary>
public class MainBuildingBuildModeTrigger : SingleTimeTrigger
{
    private PlanetSector sector;

    public MainBuildingBuildModeTrigger()
    {
        GlobalEvents.MainBuildingBuildModeStarted += started;
    }

    private void started(PlanetSector sector)
    {
        this.sector = sector;
        // A destroyed sector is cleared, so check stops once it is gone; a later sector stays.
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

        // toggle runs before the conditions are evaluated, so the first check after a sector
        // arrives is the only one: if the conditions fail then, every later check stops at the
        // Triggered test.
        toggle();

        var data = new TriggerDataModelVO(0, sector, new());

        if (!ConditionsMet(data))
        {
            return false;
        }

        result = data;
        return true;
    }

    public override void reset()
    {
        GlobalEvents.MainBuildingBuildModeStarted -= started;
    }
}
