/// <summary>
/// Records the index and planet of the last destroyed sector and, on check, evaluates the
/// conditions with whatever that planet returns for the index. Until a destruction is reported the
/// planet is null and check returns false; after that every check evaluates the same index again.
/// </summary>
public class SectorDestroyedTrigger : AbstractTrigger
{
    private int sectorIndex;
    Planet _planet;


    public SectorDestroyedTrigger()
    {
        GlobalEvents.SectorDestroyed += SectorDestroyed;
    }

    private void SectorDestroyed(PlanetSector sector, Planet planet)
    {
        if (sector != null)
        {
            sectorIndex = sector.Index;
            _planet = planet;
        }
    }

    public override bool check(out TriggerDataModelVO result)
    {
        result = null;
        if (_planet == null)
        {
            return false;
        }

        var data = new TriggerDataModelVO(0, _planet.GetSectorByIndex(sectorIndex), new() { });

        if (ConditionsMet(data))
        {
            result = data;
            return true;
        }

        return false;
    }

    public override void reset()
    {
        GlobalEvents.SectorDestroyed -= SectorDestroyed;
    }
}
