/*
 * Draws a planet as a UI Graphic whose material follows the planet's biome; a null planet or
 * unlisted biome falls back to ForestMat, and assigning material has no effect.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = System.Object;

public class PlanetRenderer : Graphic {
    
    [Header("Materials")]
    [SerializeField]
    private Material DesertMat;
    [SerializeField]
    private Material MushroomMat;
    [SerializeField]
    private Material ForestMat;

    public PlanetInfo planet { get; set; }

    public override Material material {
        get => planet?.Biome switch {
            PlanetInfo.BIOME.FOREST => ForestMat,
            PlanetInfo.BIOME.DESERT => DesertMat,
            PlanetInfo.BIOME.MUSHROOMS => MushroomMat,
            _ => ForestMat
        };
        set { }
    }
}
