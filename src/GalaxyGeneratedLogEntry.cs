using static System.FormattableString;

/// <summary>
/// A new galaxy was generated with this seed.
/// </summary>
public class GalaxyGeneratedLogEntry : LogEntry
{
    private readonly int seed;

    public GalaxyGeneratedLogEntry(int seed)
    {
        this.seed = seed;
    }

    public override string ToString() => Invariant($"GalaxyGenerated seed={seed}");
}
