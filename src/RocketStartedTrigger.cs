/// <summary>
/// Remembers the sector from which a rocket last started and tests it against the conditions on
/// every check. Each report adds a destroy handler to that sector, and any such handler clears the
/// stored sector, so checks return false until a new start is reported.
/// </summary>
public class RocketStartedTrigger : AbstractTrigger
{
    private PlanetSector _sector;

    public RocketStartedTrigger()
    {
        GlobalEvents.RocketStarted += rocketStarted;
    }

    private void rocketStarted(PlanetSector sector)
    {
        if (sector != null)
        {
            _sector = sector;
            _sector.OnDestroyed += () => { _sector = null; };

        }
    }

    public override bool check(out TriggerDataModelVO result)
    {
        result = null;
        if (_sector == null)
        {
            return false;
        }

        var data = new TriggerDataModelVO(0, _sector, new());

        if (ConditionsMet(data))
        {
            result = data;
            return true;
        }

        return false;
    }

    public override void reset()
    {
        GlobalEvents.RocketStarted -= rocketStarted;
    }
}
