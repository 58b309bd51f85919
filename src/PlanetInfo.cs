/*
 * Derives a planet's displayed and generated properties from the galaxy seed and the planet index.
 * The constructor chooses the biome, seed, name and disaster set. Visited, Unlocked and
 * HasUncollectedPiece query the active galaxy's progress each time they are read. GetSectorSeed
 * turns the planet seed into a seed for each sector.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering;

[System.Serializable]
public class PlanetInfo
{
    public enum BIOME
    {
        ONBOARDING = -1,
        FOREST = 0,
        DESERT,
        MUSHROOMS,
        VULCANIC_WASTELANDS
    }
    const int OnboardingSeed = 549;

    /// <summary>
    /// Each biome maps to a list of disaster types, each paired with a number that the constructor
    /// copies into desastersToIntesityMap. ONBOARDING has no entry, so tutorial planets get an
    /// empty map.
    /// </summary>
    Dictionary<BIOME, List<(System.Type,uint)>> biomeDesasterConfig = new Dictionary<BIOME, List<(System.Type, uint)>>(){
        {
            BIOME.FOREST, new List<(System.Type, uint)>()
            {
                (typeof(MeteorDesaster), 200),
            }
        },
        {
            BIOME.DESERT, new List<(System.Type, uint)>()
            {
                (typeof(MeteorDesaster), 300),
            }
        },
        {
            BIOME.MUSHROOMS, new List<(System.Type, uint)>()
            {
                (typeof(MeteorDesaster), 500),
            }
        },
        {
            BIOME.VULCANIC_WASTELANDS, new List<(System.Type, uint)>()
            {
                (typeof(MeteorDesaster), 1600),
            }
        },
    };
    public Dictionary<System.Type,uint> desastersToIntesityMap;

    public BIOME Biome { get; private set; }
    public Resource MetaResource { get; private set; }
    public string Name { get; private set; }
    public int Index { get; private set; }
    public int Seed { get; private set; }

    /// <summary>
    /// Infos of the planet at <paramref name="index"/>. Name and biome depend only on the galaxy
    /// seed and the index, so they stay the same when a trip changes the planet seed. In the
    /// tutorial every planet is the onboarding planet with its fixed seed and no disasters.
    /// </summary>
    public PlanetInfo(Galaxy galaxy, int index)
    {
        Index = index;
        // Biomes cycle with the index: index 6 gives 6 % 4 = 2, which is MUSHROOMS.
        Biome = galaxy.Difficulty.isTutorial() ? BIOME.ONBOARDING : (BIOME)(index % 4);
        Seed = Biome == BIOME.ONBOARDING ? OnboardingSeed : galaxy.GetPlanetSeed(index);
        Name = PlanetNameGenerator.ResolveName(galaxy.Seed + index);
        MetaResource = Resource.RESEARCH;
        desastersToIntesityMap = biomeDesasterConfig.TryGetValue(Biome, out var desasters)
            ? desasters.ToDictionary(desaster => desaster.Item1, desaster => desaster.Item2)
            : new Dictionary<System.Type, uint>();
    }

    public bool Visited => Galaxy.ActiveGalaxy.ExploredPlanets.ContainsKey(Index);
    public bool Unlocked => Galaxy.ActiveGalaxy.UnlockedPlanets.Contains(Index);
    public bool HasUncollectedPiece 
    {
        get
        {
            // A planet that was never explored still has its piece. An explored planet has one
            // only if no recorded attempt collected it.
            if(!Galaxy.ActiveGalaxy.ExploredPlanets.TryGetValue(Index, out var attempts))
                return true;
            return !attempts.Any(e => e.PieceCollected);
        } 
    }

    /// <summary>
    /// Discards sectorID values from a System.Random seeded with the planet seed and returns the
    /// next value. The same seed and sector therefore give the same result, and sector 0 returns
    /// the first value.
    /// </summary>
    public static int GetSectorSeed(int planetSeed, int sectorID)
    {
        System.Random planetRandom = new System.Random(planetSeed);
        for(int i=0; i < sectorID; i++)
            planetRandom.Next();
        return planetRandom.Next();
    }

    public int GetSectorSeed(int sectorID) => GetSectorSeed (Seed, sectorID);

    public bool isActiveDesasterType(System.Type desasterType) => desastersToIntesityMap.ContainsKey(desasterType);
    
}

public static class BIOME_EXTENSIONS
{
    /// <summary>
    /// For example, DESERT gives '$Biome/DESERT'.
    /// </summary>
    public static string TranslationKey(this PlanetInfo.BIOME biome) => "$Biome/"+biome;
}
