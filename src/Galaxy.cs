using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.IO;

/// <summary>
/// Representation of a galaxy. Can be used to save it or restore from save
/// </summary>
[Serializable]
public partial class Galaxy
{
    #region properties
    /// <summary>
    /// get the file path for galaxy file in the TEST environment.
    /// </summary>
    /// <returns>"Application.persistentPath + /TestGalaxy.galaxydata</returns>
    public static string GalaxySaveFileTestPath => Path.Combine(Application.persistentDataPath, "TestGalaxy.galaxydata");
    /// <summary>
    /// Get the currently active galaxy from serialization if <br></br>
    /// - it has been cached or<br></br>
    /// - a file exists on the disk, then load it into memory OR<br></br>
    /// - creates a new one.
    /// </summary>
    public static Galaxy ActiveGalaxy
    {
        get
        {
            // Loads or creates a galaxy only on first read after the cache is null. Later reads
            // return the cached instance.
            Galaxy g = cached_activeGalaxy;
            if (g == null)
            {
                if (!File.Exists(GalaxySaveFileTestPath))
                {
                    g = new Galaxy();
                }
                else
                {
                    g = LoadAndSetActive(GalaxySaveFileTestPath) ?? new Galaxy();
                }
                cached_activeGalaxy = g;
            }
            return g;
        }
        set
        {
            cached_activeGalaxy = value;
        }
    }
    /// <summary>
    /// A cached instance of the last <see cref="Galaxy"/> obtained via <see cref="ActiveGalaxy"/>
    /// </summary>
    private static Galaxy cached_activeGalaxy;

     /// <summary>
    /// Current excursion when the user is leaving for a target planet.<br></br>
    /// Cleared by <see cref="ResetPlanetExcursion"/> and <see cref="CompletePlanetExcursion(Planet)"/>.
    /// </summary>
    public static PlanetExcursion CurrentExcursion { get; private set; }
    #endregion
    #region constants
    private const int PiecesToCollect = 4;
    #endregion
    #region fields
    #endregion
    /// <summary>
    /// Each access creates a new serializer instance.
    /// </summary>
    public static IGalaxySerializer Serializer { get => new CSVGalaxySerializer(); }

    /// <summary>
    /// load the galaxy file at the provided path into memory. 
    /// </summary>
    /// <returns>the loaded galaxy save</returns>
    /// <exception cref="FileNotFoundException">when the file cannot be found. The system is positively sure the file <b>does not</b> exist</exception>
    public static Galaxy LoadAndSetActive(string path)
    {
        if(!File.Exists(path))
        {
            throw new FileNotFoundException(path);
        }
        byte[] bytes = File.ReadAllBytes(path);
        // Returns what was read, not the ActiveGalaxy getter: for a file of another version that is
        // null, and the getter would load the same file again without end.
        return ActiveGalaxy = Serializer.Deserialize(bytes);
    }

    /// <summary>
    /// Saves the <see cref="ActiveGalaxy"/> to disk at the location of <paramref name="path"/>.
    /// </summary>
    public static void SaveActiveToFile(string path)
    {
        byte[] serialized = Serializer.Serialize(ActiveGalaxy);
        File.WriteAllBytes(path, serialized);
    }

    /// <summary>
    /// Delete the save file, if any.
    /// </summary>
    public static void DeleteSaveFile()
    {
        if(!File.Exists(GalaxySaveFileTestPath))
        {
            return;
        }
        File.Delete(GalaxySaveFileTestPath);
    }
    
    /// <summary>
    /// Generates a now galaxy, sets <see cref="ActiveGalaxy"/> to it and also returns it.
    /// </summary>
    public static Galaxy GenerateNewAndSetActive()
    {
        Galaxy g = new Galaxy
        {
            DifficultySet = false
        };
        g.GenerateNewSeed();
        AutarkisLogger.Log(new GalaxyGeneratedLogEntry(g.Seed));
        ActiveGalaxy = g;
        return g;
    }

    
    /// <summary>
    /// Generates a now galaxy, sets <see cref="ActiveGalaxy"/> to it and also returns it.
    /// </summary>
    public static Galaxy GenerateNewAndSetActive(Difficulty difficulty)
    {
        Galaxy g = new Galaxy(difficulty);
        g.GenerateNewSeed();
        AutarkisLogger.Log(new GalaxyGeneratedLogEntry(g.Seed));
        ActiveGalaxy = g;

        return g;
    }

    /// <summary>
    /// Starts the planet excursion and enables the user to transport expeditions to a planet, i.e. complete excursion
    /// </summary>
    /// <exception cref="System.InvalidOperationException">when an excursion is already running or more settlers are requested than available</exception>
    public void StartPlanetExcursion(PlanetInfo targetPlanet, int excursionSettlerBudget)
    {
        // CurrentExcursion is static, so only one trip can run at a time across all Galaxy
        // instances.
        if (CurrentExcursion != null)
        throw new System.InvalidOperationException("An excursion is already running");
        // Equality is allowed, so the contingent may drop to 0, which meets the lose condition.
        if (SettlerContingent < excursionSettlerBudget)
        throw new System.InvalidOperationException("Requested more settlers than available");

        // Settlers are deducted up front and only come back through reset or a successful return.
        SettlerContingent -= excursionSettlerBudget;
        AutarkisLogger.Log(new ExcursionStartedLogEntry(
            targetPlanet.Seed,
            targetPlanet.Name,
            targetPlanet.Biome.ToString(),
            excursionSettlerBudget
        ));
        // Duration holds the start time until completion turns it into elapsed time.
        CurrentExcursion = new PlanetExcursion
        {
            TargetPlanetIndex = targetPlanet.Index,
            SettlerBudget = excursionSettlerBudget,
            Duration = Time.time,
            RunID = ActiveGalaxy.ExploredPlanets.Values.SelectMany(li => li).Count(),
        };
    }

    /// <summary>
    /// Abort the currently running excursion.
    /// </summary>
    public void ResetPlanetExcursion()
    {
        if (CurrentExcursion == null)
        {
            return;
        }
        SettlerContingent += CurrentExcursion.SettlerBudget;
        if(!CollectedResources.ContainsKey(CurrentExcursion.PlanetInfo.MetaResource))
        {
            CollectedResources.Add(CurrentExcursion.PlanetInfo.MetaResource, 0);
        }
        // The galaxy keeps its total: a trip's share reaches it only in CompletePlanetExcursion, so
        // a reset takes nothing off.
        CurrentExcursion = null;
    }

    /// <summary>
    /// Completes the currently running excursion on a planet
    /// </summary>
    public ExcursionStats CompletePlanetExcursion(Planet planet)
    {
        // Settlers return only with a non-null planet and a successful extraction. Otherwise the
        // whole budget stays spent.
        CurrentExcursion.ReturnedSettlers = planet != null ? (CurrentExcursion.ExtractionSuccessful?planet.FindRocketManagerWithRocket().Sector.AmountSettlersOnSector() : 0) : 0;
        CurrentExcursion.CollectedResources = CurrentExcursion.ExtractionSuccessful ? CurrentExcursion.CollectedResources : 0;
        // For example, a start at 120.5 and completion at 300 gives 179.5.
        CurrentExcursion.Duration = Time.time - CurrentExcursion.Duration;
        if(!ExploredPlanets.TryGetValue(CurrentExcursion.TargetPlanetIndex, out var exploredPlanets))
        {
            exploredPlanets = ExploredPlanets[CurrentExcursion.TargetPlanetIndex] = new List<PlanetExcursion>();
        }
        exploredPlanets.Add(CurrentExcursion);
        SettlerContingent += CurrentExcursion.ReturnedSettlers;
        if (!CollectedResources.ContainsKey(CurrentExcursion.PlanetInfo.MetaResource))
        {
            CollectedResources.Add(CurrentExcursion.PlanetInfo.MetaResource, 0);
        }
        CollectedResources[CurrentExcursion.PlanetInfo.MetaResource] += CurrentExcursion.CollectedResources;

        // Built before CurrentExcursion is cleared, since the stats read from it.
        ExcursionStats stats = new ExcursionStats
        {
            CollectedResources = CurrentExcursion.CollectedResources,
            Duration = CurrentExcursion.Duration,
            ReturnedSettlers = CurrentExcursion.ReturnedSettlers,
            SettlerBudget = CurrentExcursion.SettlerBudget,
            ShipPartFound = CurrentExcursion.PieceCollected
        };

        // Relies on enum order: only levels above MID (HARD, IMPOSSIBLE), where planets start
        // locked, reset unlocks when a piece is found.
        if (ActiveGalaxy.Difficulty > Difficulty.MID && CurrentExcursion.PieceCollected)
        {
            ActiveGalaxy.UnlockedPlanets.Clear();
            // Unlocked planets become exactly indices 0 to PiecesToCollect - 1.
            DEMOPlanets.ToList().ForEach(p => ActiveGalaxy.UnlockedPlanets.Add(p.Index));
        }
        CurrentExcursion = null;
        // The tutorial galaxy is discarded and its save deleted after its trip. The next
        // ActiveGalaxy read then creates a new one, whose difficulty is not set yet.
        if (ActiveGalaxy.Difficulty == Difficulty.TUTORIAL)
        {
            ActiveGalaxy = null;
            DeleteSaveFile();
            return stats;
        }
        SaveActiveToFile(GalaxySaveFileTestPath);
        return stats;
    }

    /// <summary>
    /// Summary of a completed excursion.
    /// </summary>
    public struct ExcursionStats
    {
        public int SettlerBudget;
        public int ReturnedSettlers;
        public int CollectedResources;
        public float Duration;
        public bool ShipPartFound;
    }

    #region properties
    /// <summary>
    /// If the intro has already been played to the user.
    /// </summary>
    public bool SeenIntro { get; set; }
    /// <summary>
    /// The seed from which this galaxy is deterministically generated
    /// </summary>
    public int Seed { get; set; }
    /// <summary>
    /// The amount of settlers left to use
    /// </summary>
    public int SettlerContingent { get; set; }
    /// <summary>
    /// All planets which the settlers have been deployed to.
    /// </summary>
    public Dictionary<int, List<PlanetExcursion>> ExploredPlanets { get; private set; }
    /// <summary>
    /// All resources which the settlers have brought back from the planets.
    /// </summary>
    public Dictionary<Resource, int> CollectedResources { get; private set; }
    /// <summary>
    /// The currently unlocked upgrades
    /// </summary>
    public HashSet<string> UnlockedUpgrades { get; set; }
    /// <summary>
    /// The currently unlocked planets
    /// </summary>
    public HashSet<int> UnlockedPlanets { get; set; }

    /// <summary>
    /// Difficulty level in this galaxy set on initial creation
    /// </summary>
    public Difficulty Difficulty { get; set; }
    /// <summary>
    /// If the settings screen has been triggered.
    /// </summary>
    public bool DifficultySet { get; set; }
    /// <summary>
    /// Builds new PlanetInfo objects for indices 0 to PiecesToCollect - 1 on every access.
    /// </summary>
    public PlanetInfo[] DEMOPlanets => Enumerable.Range(0, PiecesToCollect).Select(i => GetPlanetInfo(i)).ToArray();
    /// <summary>
    /// Check how many pieces have been collected, will be 0 to <see cref="PiecesToCollect"/>
    /// </summary>
    public int CollectedPieces => DEMOPlanets.Count(p => !p.HasUncollectedPiece);
    /// <summary>
    /// Returns true if all ship parts have been collected.
    /// </summary>
    public bool IsWinConditionMet => CollectedPieces == PiecesToCollect;
    /// <summary>
    /// Returns true if exactly one ship part has been collected.
    /// </summary>
    public bool IsDemoWinConditionMet => CollectedPieces == 1;
    /// <summary>
    /// Returns true if there are no more Settlers left in the contigent.
    /// </summary>
    public bool IsLoseConditionMet => SettlerContingent <= 0;
    #endregion
    #region private methods

    /// <summary>
    /// Generates a new random seed.
    /// </summary>
    public int GenerateNewSeed() => Seed = new System.Random().Next();
    /// <summary>
    /// Get the seed of the planet based on the index and the current amount of expeditions launched to that planet
    /// </summary>
    public int GetPlanetSeed(int planetIndex)
    {
        // The same Seed always yields the same sequence, so planet seeds are reproducible. Index 2
        // takes the third value drawn.
        System.Random random = new System.Random(Seed);
        int planetSeed = 0;
        for (int i = 0; i <= planetIndex; ++i)
        {
            planetSeed = random.Next();
        }
        // Each recorded trip changes the seed. With two trips, the planet seed reseeds the
        // generator and the third value is taken.
        if (ExploredPlanets.ContainsKey(planetIndex))
        {
            random = new System.Random(planetSeed);
            for (int i = 0; i <= ExploredPlanets[planetIndex].Count; ++i)
            {
                planetSeed = random.Next();
            }
        }
        return planetSeed;
    }
    #endregion
    #region public methods

    /// <summary>
    /// Generate the infos for a requested planet.
    /// </summary>
    public PlanetInfo GetPlanetInfo(int index) => new PlanetInfo(this, index);

    /// <summary>
    /// Pick the next planets that have not yet been explored.
    /// </summary>
    public PlanetInfo[] GetUnexploredPlanets(int count)
    {
        List<PlanetInfo> planets = new List<PlanetInfo>();
        // Starts at -1 so the first index checked is 0. Explored planets are skipped.
        int index = -1;
        // A count of 0 or less returns an empty array. The loop always ends because
        // ExploredPlanets holds finitely many keys.
        while(planets.Count < count)
        {
            if(ExploredPlanets.ContainsKey(++index))
            {
                continue;
            }
            planets.Add(new PlanetInfo(this, index));

        }
        return planets.ToArray();
    }
    #endregion
}
