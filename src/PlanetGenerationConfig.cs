/*
 * Holds per-biome lists of sector generation configs as a Unity asset, converting between a
 * dictionary keyed by biome and a serializable array. In both directions the array's position i
 * belongs to the i-th value of the biome enum.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[CreateAssetMenu(menuName = "planet/GenerationConfig")]
public class PlanetGenerationConfig : ScriptableObject, ISerializationCallbackReceiver
{
    public Dictionary<PlanetInfo.BIOME, List<SectorGenerationConfig>> configsByBiome { get; private set; } = new();

    [System.Serializable]
    public struct SerializedSectorGenerationConfigList
    {
        /// <summary>
        /// Filled with the biome name on save and hidden from the inspector.
        /// </summary>
        [HideInInspector]
        public string name;
        public List<SectorGenerationConfig> BiomeVariants;

        public SerializedSectorGenerationConfigList(List<SectorGenerationConfig> value)
        {
            name = "";
            BiomeVariants = value;
        }
    }

    [SerializeField]
    public SerializedSectorGenerationConfigList[] values;

    public void OnAfterDeserialize()
    {
        configsByBiome = new();
        PlanetInfo.BIOME[] biomes = (PlanetInfo.BIOME[])PlanetInfo.BIOME.GetValues(typeof(PlanetInfo.BIOME));
        for (var i = 0; i < biomes.Length; i++)
        {
            // Biomes past the end of the array get a null list, so with four biomes and three
            // entries the fourth maps to null.
            configsByBiome.Add(biomes[i], values.Length > i ? values[i].BiomeVariants : null);
        }
    }

    public void OnBeforeSerialize()
    {
        // Each entry wraps the dictionary's own list rather than a copy; the loop below then
        // labels the entries with biome names by position.
        values = configsByBiome.Values.Select(v => new SerializedSectorGenerationConfigList(v)).ToArray();
        PlanetInfo.BIOME[] biomes = (PlanetInfo.BIOME[])PlanetInfo.BIOME.GetValues(typeof(PlanetInfo.BIOME));
        for (var i = 0; i < values.Length; i++)
        {
            values[i].name = biomes[i].ToString();
        }
    }
}
