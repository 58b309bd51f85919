using System.Collections.Generic;

/// <summary>
/// Constructors of <see cref="Galaxy"/>.
/// </summary>
public partial class Galaxy
{
    /// <summary>
    /// An empty galaxy with the starting settlers and no difficulty chosen yet. The serializer fills
    /// the collections created here.
    /// </summary>
    public Galaxy()
    {
        ExploredPlanets = new Dictionary<int, List<PlanetExcursion>>();
        CollectedResources = new Dictionary<Resource, int>();
        UnlockedUpgrades = new HashSet<string>();
        UnlockedPlanets = new HashSet<int>();
        SettlerContingent = GlobalValues.Galaxy_StartSettlers;
    }

    /// <summary>
    /// A new galaxy with the chosen difficulty. Below HARD every DEMO planet is open from the start;
    /// on HARD and IMPOSSIBLE only the first one is, and the others are bought with research.
    /// </summary>
    public Galaxy(Difficulty difficulty) : this()
    {
        Difficulty = difficulty;
        DifficultySet = true;
        int unlockedCount = difficulty < Difficulty.HARD ? PiecesToCollect : 1;
        for (int i = 0; i < unlockedCount; i++)
        {
            UnlockedPlanets.Add(i);
        }
    }
}
