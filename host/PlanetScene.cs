using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using static PlanetInfo;

/// <summary>
/// The planet scene that Planet runs, as the scene file holds it: the Planet with one sector
/// generation config per biome, the tile selection, the gameplay input and the prefabs (tile, tile
/// visuals, sectors) under an inactive holder; PlanetHud adds the camera rig the sector intro
/// moves. Configs are plain data; art is blank placeholders.
/// </summary>
public static class PlanetScene
{
    /// <summary>The scene's tile configs (named after their hover keys) and the tile prefab.</summary>
    public static class Tiles
    {
        public static TileConfig Wood, Desert, FungusForest, BlackLand, River, Geysir, Minerals, Research, Poi, PoiFinished;
        public static Tile Prefab;
    }

    /// <summary>Inactive holder of the scene's prefabs: what is instantiated from it is active.</summary>
    public static GameObject Prefabs { get; private set; }

    /// <summary>The error message event asset the planet objects raise.</summary>
    public static ErrorMessageGameEvent ErrorEvent { get; private set; }

    /// <summary>The sector generation config of each biome (one variant each).</summary>
    public static Dictionary<BIOME, SectorGenerationConfig> SectorConfigs { get; private set; }

    /// <summary>Tiles the tutorial's story tasks send the player to in the onboarding planet's first sector.</summary>
    private static readonly Vector2Int[] TutorialLand =
    {
        new(1, -2), new(2, -2), new(4, -2), new(0, -2), new(-1, -2), new(-1, -1), new(0, -1), new(1, -1), new(2, -1), new(3, -1), new(4, -1),
    };

    public static void Build()
    {
        var root = SceneBuild.Inactive("Planet");
        Prefabs = SceneBuild.Create("Prefabs", root);
        Prefabs.SetActive(false);
        ErrorEvent = ScriptableObject.CreateInstance<ErrorMessageGameEvent>();

        SceneBuild.Add<EventSystem>(SceneBuild.Create("EventSystem", root));
        SceneBuild.Add<GameplayInputHandler>(SceneBuild.Create("GameplayInput", root));
        SceneBuild.Add<TileSelectionManager>(SceneBuild.Create("TileSelection", root));
        BuildTiles();
        BuildPlanet(root);

        PlanetBuildings.Build(root);
        PlanetCheats.Build(root);
        PlanetHud.Build(root);
        SettingsAndMusic.BuildPlanet(root);
        PlanetExcursionEnd.Build(root);
        PlanetExpeditions.Build(root);
        PlanetTutorial.Build(root);

        root.SetActive(true);
    }

    /// <summary>
    /// "sector N (Biome): W x L, Kind count, …" for the active sector, then the running tile
    /// selection; nothing outside the planet scene.
    /// </summary>
    public static string SectorSummary()
    {
        var sector = Planet.Current == null ? null : Planet.Current.ActiveSector;
        if (sector == null || sector.Tiles == null || Galaxy.CurrentExcursion == null)
        {
            return null;
        }
        var positions = sector.Tiles.Keys.ToList();
        var kinds = sector.Tiles.Values.GroupBy(tile => tile.Config.name).OrderByDescending(kind => kind.Count()).ThenBy(kind => kind.Key);
        var selection = TileSelectionManager.ActiveTileSelection;
        return $"sector {sector.Index + 1} ({Planet.Current.Biome}): "
            + $"{positions.Max(p => p.x) - positions.Min(p => p.x) + 1} x {positions.Max(p => p.y) - positions.Min(p => p.y) + 1}, "
            + string.Join(", ", kinds.Select(kind => $"{kind.Key} {kind.Count()}"))
            + (selection == null ? "" : "\ntile selection: " + selection.GetType().Name);
    }

    private static void BuildTiles()
    {
        Tiles.Wood = TileKind("Wood", TileTag.Solid | TileTag.Nature, fertility: 1f, minerals: 0f, variants: 2);
        Tiles.Desert = TileKind("DesertWithPlants", TileTag.Solid | TileTag.Nature | TileTag.Desert, fertility: 0.3f, minerals: 0.2f, variants: 2);
        Tiles.FungusForest = TileKind("FungusForest", TileTag.Solid | TileTag.Nature, fertility: 0.8f, minerals: 0f, variants: 2);
        Tiles.BlackLand = TileKind("BlackLand", TileTag.Solid | TileTag.Nature, fertility: 0.5f, minerals: 0.3f, variants: 2);
        Tiles.River = TileKind("River", TileTag.Liquid | TileTag.Nature, fertility: 1f, minerals: 0f);
        Tiles.Geysir = TileKind("Geysir", TileTag.Solid | TileTag.Liquid | TileTag.ExtremelyHot, fertility: 0f, minerals: 0f);
        Tiles.Minerals = TileKind("Minerals", TileTag.Solid | TileTag.Mineral, fertility: 0f, minerals: 1f);
        Tiles.Research = TileKind("MetaResourceTile", TileTag.Solid | TileTag.METARESOURCE, fertility: 0f, minerals: 0f);
        SceneBuild.Add<ResearchDeposit>(Tiles.Research.Prefabs[0]);
        Tiles.Poi = TileKind("POI", TileTag.Solid | TileTag.POI, fertility: 0f, minerals: 0f);
        Tiles.PoiFinished = TileKind("POIFinished", TileTag.Solid, fertility: 0f, minerals: 0f);

        // The tile: a collider buildings stand on, the parent of its visual and its props mesh.
        var tile = SceneBuild.Create("Tile", Prefabs);
        SceneBuild.Add<BoxCollider>(tile).size = new Vector3(PlanetSector.TileWidth, 1f, PlanetSector.TileLength);
        var props = SceneBuild.Create("Props", tile);
        SceneBuild.Add<MeshRenderer>(props);
        Tiles.Prefab = SceneBuild.Add<Tile>(tile);
        Tiles.Prefab.propsMeshFilter = SceneBuild.Add<MeshFilter>(props);
        SceneBuild.Set(Tiles.Prefab, "parentForTile", SceneBuild.Create("Visual", tile).transform);
    }

    /// <summary>A tile config with blank visual prefabs and every attribute (wind and sun full).</summary>
    private static TileConfig TileKind(string name, TileTag tags, float fertility, float minerals, int variants = 1)
    {
        var config = ScriptableObject.CreateInstance<TileConfig>();
        config.name = name;
        SceneBuild.Set(config, "<TileTagFlags>k__BackingField", tags);
        SceneBuild.Set(config, "hoverDescriptionKey", "$HUD/hover/tile/" + name);
        config.Prefabs = Enumerable.Range(0, variants).Select(i => SceneBuild.Create(name + "Visual" + i, Prefabs)).ToList();
        config.TileProperties.AddRange(new[] { (TileAttribute.Fertility, fertility), (TileAttribute.Minerals, minerals), (TileAttribute.Wind, 1f), (TileAttribute.Sun, 1f) }
            .Select(entry => new TileConfig.TileNaturalPropertyEntry { Attribute = entry.Item1, Factor = entry.Item2 }));
        return config;
    }

    private static void BuildPlanet(GameObject root)
    {
        var river = Step<CarveRiverLocalMinimaBased>("waterTile", Tiles.River, "desiredRiverCount", 2);
        var stream = Step<GenerateRiver>("waterTile", Tiles.River, "minEndpointDistance", 6);
        var pools = Step<DepositWaterDroplets>("waterTile", Tiles.River, "MaxSimulationSteps", 8);
        var geysers = Speckle(Tiles.Geysir, onePerX: 20, minDistance: 2);
        var firstSector = Condition(SectorIDCondition.CompareOp.Equal);
        var biomes = new (BIOME biome, Color color, SectorGenerationConfig config)[]
        {
            (BIOME.FOREST, new Color(0.25f, 0.5f, 0.3f), Sector("Forest", 9, 9, Tiles.Wood, Noise<SamplePerlinNoise>(0.3f), river, Erode())),
            (BIOME.DESERT, new Color(0.8f, 0.65f, 0.4f), Sector("Desert", 10, 8, Tiles.Desert, Noise<SamplePerlinNoise>(0.2f), stream, Erode())),
            (BIOME.MUSHROOMS, new Color(0.5f, 0.3f, 0.6f), Sector("Mushrooms", 9, 9, Tiles.FungusForest, Noise<SamplePerlinNoise>(0.4f), pools, Erode())),
            (BIOME.VULCANIC_WASTELANDS, new Color(0.4f, 0.15f, 0.1f), Sector("VulcanicWastelands", 8, 8, Tiles.BlackLand, Noise<SampleRidgeNoise>(0.3f), geysers, Erode())),
            // The tutorial's first sector keeps its full rectangle and the tiles its tasks point to.
            (BIOME.ONBOARDING, new Color(0.3f, 0.5f, 0.6f), Sector("Onboarding", 9, 9, Tiles.Wood, Noise<SamplePerlinNoise>(0.3f), stream,
                Erode(Condition(SectorIDCondition.CompareOp.NEqual)),
                Step<PlaceTilesAt>("Positions", TutorialLand.ToList(), "TileConfig", Tiles.Wood, "Conditions", new List<SectorPipelineStepCondition> { firstSector }),
                Step<PlaceTilesAt>("Positions", new List<Vector2Int> { new(3, -2) }, "TileConfig", Tiles.Minerals, "Conditions", new List<SectorPipelineStepCondition> { firstSector }))),
        };
        SectorConfigs = biomes.ToDictionary(entry => entry.biome, entry => entry.config);

        // Values line up with the biome enum's order, as the asset stores them.
        var generation = ScriptableObject.CreateInstance<PlanetGenerationConfig>();
        generation.values = ((BIOME[])Enum.GetValues(typeof(BIOME)))
            .Select(biome => new PlanetGenerationConfig.SerializedSectorGenerationConfigList(new List<SectorGenerationConfig> { SectorConfigs[biome] })).ToArray();
        generation.OnAfterDeserialize();

        var visual = new PlanetVisualConfig();
        SceneBuild.Set(visual, "backgroundMaterial", new Material(Shader.Find("Planet/Background")));
        SceneBuild.Set(visual, "entries", biomes.Select(entry => VisualEntry(entry.biome, entry.color)).ToList());

        var planet = SceneBuild.Add<Planet>(SceneBuild.Create("Planet", root));
        SceneBuild.Set(planet, "visualConfig", visual);
        SceneBuild.Set(planet, "planetGenerationConfig", generation);
        SceneBuild.Set(planet, "PlanetSectorOffsets", new Vector3(36f, 0f, 0f));
        SceneBuild.Set(planet, "errorGameEvent", ErrorEvent);
    }

    private static PlanetVisualConfig.PlanetVisualConfigEntry VisualEntry(BIOME biome, Color color)
    {
        var entry = new PlanetVisualConfig.PlanetVisualConfigEntry();
        SceneBuild.Set(entry, "biome", biome);
        SceneBuild.Set(entry, "backgroundColor", color);
        return entry;
    }

    /// <summary>
    /// A sector prefab and its config: PlanetSector with its TileGenerator, rocket manager, main
    /// building selection (PlanetBuildings gives it the main building) and rise animation. Its
    /// generator erodes the island shape, samples heights, adds the biome's feature, then speckles
    /// minerals, research deposits and POIs.
    /// </summary>
    private static SectorGenerationConfig Sector(string name, int width, int length, TileConfig land,
        ScriptableWorldGenerationStep noise, ScriptableWorldGenerationStep feature, ScriptableWorldGenerationStep shape,
        params ScriptableWorldGenerationStep[] extra)
    {
        var generator = ScriptableObject.CreateInstance<PipelinedScriptableWorldGenerator>();
        generator.name = name + "Generator";
        SceneBuild.Set(generator, "<Width>k__BackingField", width);
        SceneBuild.Set(generator, "<Length>k__BackingField", length);
        generator.BaseTileConfig = land;
        var passes = new[]
        {
            new[] { shape },
            new[] { noise, Step<PosterizeWorldHeight>("steps", 4), Step<EnsureTileVisibility>("maxNormalizedTileHeightFalloff", 0.25f) },
            new[] { feature },
            new[] { Speckle(Tiles.Minerals, 14, 1), Speckle(Tiles.Research, 60, 3), Speckle(Tiles.Poi, 45, 3) }.Concat(extra).ToArray(),
        };
        generator.worldGenerationPipelineSteps = passes.SelectMany(pass => pass).ToList();
        generator.IslandShapePipelineStepCount = passes[0].Length;
        generator.TerrainHeightPipelineStepCount = passes[1].Length;
        generator.MultiTileFeaturesPipelineStepCount = passes[2].Length;
        generator.SingleTileFeaturesPipelineStepCount = passes[3].Length;

        var prefab = SceneBuild.Create(name + "Sector", Prefabs);
        var sector = SceneBuild.Add<PlanetSector>(prefab);
        var tileGenerator = prefab.GetComponent<TileGenerator>();
        tileGenerator.worldGenerator = generator;
        SceneBuild.Set(tileGenerator, "sector", sector);
        SceneBuild.Set(tileGenerator, "rootForTiles", SceneBuild.Create("Tiles", prefab).transform);
        SceneBuild.Set(tileGenerator, "tilePrefab", Tiles.Prefab);

        var rocketManager = SceneBuild.Add<RocketManager>(prefab);
        SceneBuild.Set(rocketManager, "sector", sector);
        SceneBuild.Set(rocketManager, "errorGameEvent", ErrorEvent);
        var selection = SceneBuild.Add<MainBuildingTileSelection>(prefab);
        SceneBuild.Set(selection, "sector", sector);
        SceneBuild.Set(selection, "invisibleIndicatorList", new List<TileConfig> { Tiles.River });
        var rise = SceneBuild.Add<SectorSinkAnimation>(prefab);
        SceneBuild.Set(rise, "ActivationCurve", AnimationCurve.Linear(0f, 0f, 2f, 1f));
        SceneBuild.Set(rise, "RiseCurve", AnimationCurve.Linear(0f, -PlanetSector.WorldHeightRange, 1f, 0f));

        SceneBuild.Set(sector, "<RocketManager>k__BackingField", rocketManager);
        SceneBuild.Set(sector, "MainBuildingselection", selection);
        SceneBuild.Set(sector, "buildingBuiltTileWaveConfig", Wave(range: 1, strength: 0.5f));
        SceneBuild.Set(sector, "mainBuildingBuiltTileWaveConfig", Wave(range: 3, strength: 1f));

        var config = ScriptableObject.CreateInstance<SectorGenerationConfig>();
        config.name = name;
        SceneBuild.Set(config, "gameworldPrefab", prefab);
        return config;
    }

    /// <summary>A generation step with its fields set by name: "field", value, "field", value…</summary>
    public static T Step<T>(params object[] fieldsAndValues) where T : ScriptableWorldGenerationStep
    {
        var step = ScriptableObject.CreateInstance<T>();
        step.Conditions = new List<SectorPipelineStepCondition>();
        for (int i = 0; i < fieldsAndValues.Length; i += 2)
        {
            SceneBuild.Set(step, (string)fieldsAndValues[i], fieldsAndValues[i + 1]);
        }
        return step;
    }

    /// <summary>Heights 0..1 straight from the noise.</summary>
    private static T Noise<T>(float frequency) where T : ScriptableWorldGenerationStep =>
        Step<T>("HeightRange", new Vector2(0f, 1f), "HeightProfile", AnimationCurve.Linear(0f, 0f, 1f, 1f), "frequency", frequency);

    /// <summary>Takes one tile in six off the rectangle, the loneliest first.</summary>
    private static ErodeIsland Erode(params SectorPipelineStepCondition[] conditions) =>
        Step<ErodeIsland>("ErodeOnePerX", 6, "temperature", 1.5f, "Conditions", conditions.ToList());

    /// <summary>One tile of the kind per onePerX tiles, on land that holds no feature and is not of the kind.</summary>
    public static SpeckleTiles Speckle(TileConfig kind, int onePerX, int minDistance) =>
        Step<SpeckleTiles>("POITile", kind, "OnePerX", onePerX, "minDistance", minDistance,
            "TileBlacklist", new[] { Tiles.River, Tiles.Geysir, Tiles.Minerals, Tiles.Research, Tiles.Poi, kind });

    /// <summary>A condition on the sector's index against 0.</summary>
    private static SectorIDCondition Condition(SectorIDCondition.CompareOp compare)
    {
        var condition = ScriptableObject.CreateInstance<SectorIDCondition>();
        condition.compareOperator = compare;
        condition.compareValue = 0;
        return condition;
    }

    /// <summary>A wave lifting the tiles around a new building (or the launching rocket), strongest at its tile.</summary>
    public static TileWaveConfig Wave(int range, float strength, float duration = 0.6f, float timingShift = 0.3f)
    {
        var wave = ScriptableObject.CreateInstance<TileWaveConfig>();
        SceneBuild.Set(wave, "duration", duration);
        SceneBuild.Set(wave, "range", range);
        SceneBuild.Set(wave, "yCurve", new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 1f), new Keyframe(1f, 0f)));
        SceneBuild.Set(wave, "rangeMultiplierCurve", AnimationCurve.Linear(0f, strength, 1f, 0f));
        SceneBuild.Set(wave, "animationDistanceTimingShift", AnimationCurve.Linear(0f, 0f, 1f, timingShift));
        return wave;
    }
}
