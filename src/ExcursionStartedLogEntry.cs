using static System.FormattableString;

/// <summary>
/// An excursion was launched: the target planet's seed, name and biome, and the settler budget.
/// </summary>
public class ExcursionStartedLogEntry : LogEntry
{
    private readonly int planetSeed;
    private readonly string planetName;
    private readonly string biome;
    private readonly int settlerBudget;

    public ExcursionStartedLogEntry(int planetSeed, string planetName, string biome, int settlerBudget)
    {
        this.planetSeed = planetSeed;
        this.planetName = planetName;
        this.biome = biome;
        this.settlerBudget = settlerBudget;
    }

    public override string ToString() => Invariant($"ExcursionStarted seed={planetSeed} planet={planetName} biome={biome} budget={settlerBudget}");
}
