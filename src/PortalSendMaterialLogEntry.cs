using static System.FormattableString;

/// <summary>
/// Resources were sent through the portals of a sector.
/// </summary>
public class PortalSendMaterialLogEntry : LogEntry
{
    private readonly Resource resource;
    private readonly int amount;
    private readonly int sector;

    public PortalSendMaterialLogEntry(Resource resource, int amount, int sector)
    {
        this.resource = resource;
        this.amount = amount;
        this.sector = sector;
    }

    public override string ToString() => Invariant($"PortalSendMaterial resource={resource} amount={amount} sector={sector}");
}
