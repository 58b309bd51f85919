using static System.FormattableString;

/// <summary>
/// A planet sector was generated from this seed.
/// </summary>
public class SectorGeneratedLogEntry : LogEntry
{
    private readonly int seed;
    private readonly int index;

    public SectorGeneratedLogEntry(int seed, int index)
    {
        this.seed = seed;
        this.index = index;
    }

    public override string ToString() => Invariant($"SectorGenerated seed={seed} sector={index}");
}
