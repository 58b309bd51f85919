/*
 * Holds serialized per-biome background colours and applies the one for a given biome to the
 * background material.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PlanetVisualConfig
{
    [Serializable]
    public class PlanetVisualConfigEntry
    {
        [SerializeField] private PlanetInfo.BIOME biome;
        [SerializeField] private Color backgroundColor;
        public PlanetInfo.BIOME Biome => biome;

        public Color BackgroundColor => backgroundColor;
    }

    [SerializeField] private Material backgroundMaterial;
    [SerializeField] List<PlanetVisualConfigEntry> entries;

    /// <summary>
    /// Takes the first entry whose biome matches and writes its colour onto the referenced
    /// material. A biome without an entry throws, and the material is left unchanged.
    /// </summary>
    public void init(PlanetInfo.BIOME biome)
    {
        var entry = entries.Find(e => e.Biome == biome);
        if (entry == null) {
            throw new Exception($"No visual config entry found for biome {biome}");
        }
        
        backgroundMaterial.color = entry.BackgroundColor;
    }
}
