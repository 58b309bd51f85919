/// <summary>
/// Keeps the last sector where a rocket build started and reports it when the planet's rocket-built
/// flag matches the configured state and the conditions pass. With done false it fires before the
/// rocket counts as built; with true it fires only once the rocket is built.
/// </summary>
public class RocketBuiltTrigger : AbstractTrigger
{
    private PlanetSector _sector;
    private bool _done;

    public RocketBuiltTrigger(bool done)
    {
        _done = done;
        GlobalEvents.RocketBuildStarted += rocketBuildStarted;
    }

    private void rocketBuildStarted(PlanetSector sector)
    {
        if (sector != null)
        {
            _sector = sector;
        }
    }

    public override bool check(out TriggerDataModelVO result)
    {
        result = null;
        if (_sector == null || _sector.Planet.IsRocketBuilt != _done)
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
        GlobalEvents.RocketBuildStarted -= rocketBuildStarted;
    }
}
