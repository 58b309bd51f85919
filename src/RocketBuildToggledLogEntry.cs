/// <summary>
/// Building the rocket was started or paused.
/// </summary>
public class RocketBuildToggledLogEntry : LogEntry
{
    private readonly bool active;

    public RocketBuildToggledLogEntry(bool active)
    {
        this.active = active;
    }

    public override string ToString() => $"RocketBuildToggled active={active}";
}
