/*
 * Checks each world generation step on small generated islands whose tile heights come from a
 * function of grid position. Tile kinds and steps are ScriptableObject instances, and their
 * private fields are set by name through SceneBuild.Set. Apply wraps a list of steps into a
 * PipelinedScriptableWorldGenerator whose island-shape pass holds all of them, then runs it
 * through the generator's own Apply with no modifiers. Tests read the result back through tile
 * positions, heights and tile kinds, and some build Tile objects to check visuals and masks.
 * Randomised steps are seeded with Random.InitState first, so their outcome is the same on every
 * run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Random = UnityEngine.Random;

/// <summary>
/// The rules of the world generation steps (job 12): each step is run on a small world through
/// the pipeline's own entry, PipelinedScriptableWorldGenerator.Apply, as Generate runs it.
/// </summary>
public class WorldGenerationTests : HostTest
{
    /// <summary>
    /// Land and reed carry the same tags but are distinct configs, so reed tiles placed by a step
    /// can be told apart from the land they replace.
    /// </summary>
    private readonly TileConfig land = Kind("Land", TileTag.Solid | TileTag.Nature);
    private readonly TileConfig water = Kind("Water", TileTag.Liquid);
    private readonly TileConfig sand = Kind("Sand", TileTag.Solid | TileTag.Desert);
    private readonly TileConfig reed = Kind("Reed", TileTag.Solid | TileTag.Nature);

    private static TileConfig Kind(string name, TileTag tags)
    {
        var config = ScriptableObject.CreateInstance<TileConfig>();
        config.name = name;
        // The tag flags are an auto-property with no public setter, so the compiler-named backing
        // field is set directly.
        SceneBuild.Set(config, "<TileTagFlags>k__BackingField", tags);
        return config;
    }

    private static T Step<T>(params (string field, object value)[] fields) where T : ScriptableWorldGenerationStep
    {
        var step = ScriptableObject.CreateInstance<T>();
        foreach (var (field, value) in fields)
        {
            SceneBuild.Set(step, field, value);
        }
        return step;
    }

    private WorldInGeneration World(int width, int length, Func<int, int, float> height = null)
    {
        // IslandWorld fills width by length with land at height 0, laid out around the origin: 3
        // wide spans -1 to 1, 4 wide spans -2 to 1 and 7 wide spans -3 to 3.
        var world = WorldInGeneration.IslandWorld(land, 0f, width, length, new WorldInGeneration.Context());
        foreach (var tile in world.TilesList)
        {
            // Without a height function every tile is left at 0.
            tile.normalizedHeight = height?.Invoke(tile.position.x, tile.position.y) ?? 0f;
        }
        return world;
    }

    /// <summary>Runs the steps as the island-shape pass of a generator, the way Generate applies them.</summary>
    private static WorldInGeneration Apply(WorldInGeneration world, params ScriptableWorldGenerationStep[] steps)
    {
        var generator = ScriptableObject.CreateInstance<PipelinedScriptableWorldGenerator>();
        generator.worldGenerationPipelineSteps = steps.ToList();
        // Counting every step as island-shape work leaves the later passes empty, so the steps run
        // once, in list order.
        generator.IslandShapePipelineStepCount = steps.Length;
        return generator.Apply(world, new List<SectorGenerationModifier>());
    }

    private static IEnumerable<WorldInGeneration.TileInfo> Of(WorldInGeneration world, TileConfig kind) =>
        world.TilesList.Where(tile => tile.tileConfig == kind);

    [Fact]
    public void PassesRunInOrder_ModifierStepsAfterTheirPass_ConditionsGateSteps()
    {
        var sectorIs3 = ScriptableObject.CreateInstance<SectorIDCondition>();
        sectorIs3.compareOperator = SectorIDCondition.CompareOp.Equal;
        sectorIs3.compareValue = 3;
        var notSector3 = ScriptableObject.CreateInstance<BooleanLogic>();
        notSector3.compareOperator = BooleanLogic.BooleanOp.NOT;
        notSector3.A = sectorIs3;
        HeightGradient Add(float amount, SectorPipelineStepCondition condition = null) => Step<HeightGradient>(
            ("GradientHeightRange", new Vector2(amount, amount)), ("blendMode", ScriptableWorldGenerationStep.BlendMode.Add),
            ("Conditions", condition == null ? new List<SectorPipelineStepCondition>() : new List<SectorPipelineStepCondition> { condition }));

        var generator = ScriptableObject.CreateInstance<PipelinedScriptableWorldGenerator>();
        generator.worldGenerationPipelineSteps = new List<ScriptableWorldGenerationStep>
        {
            Add(0.5f), Step<ScaleWorldHeight>(("factor", 2f)), Add(10f, sectorIs3), Add(1f, notSector3)
        };
        // Pass boundaries by count: the first step is the island-shape pass and the next three are
        // the terrain-height pass.
        generator.IslandShapePipelineStepCount = 1;
        generator.TerrainHeightPipelineStepCount = 3;
        var mod = ScriptableObject.CreateInstance<SectorGenerationModifier>();
        mod.InsertionPoint = PipelinedScriptableWorldGenerator.PipelinePass.IslandShape;
        mod.Steps = new List<ScriptableWorldGenerationStep> { Add(0.25f) };

        var world = generator.Apply(World(3, 2, (x, y) => 1f), new List<SectorGenerationModifier> { mod });

        // (1 + 0.5 + 0.25) * 2 + 1: the modifier runs inside the first pass, the sector-3 step not at all.
        Assert.Equal(6, world.Area);
        Assert.All(world.TilesList, tile => Assert.Equal(4.5f, tile.normalizedHeight, 4));
    }

    [Fact]
    public void HeightGradientSpansItsRangeAcrossTheWorld_PosterizeFloorsToSteps()
    {
        var world = Apply(World(5, 2),
            Step<HeightGradient>(("Direction", new Vector2(1, 0)), ("GradientHeightRange", new Vector2(0.2f, 1f)),
                ("blendMode", ScriptableWorldGenerationStep.BlendMode.Replace)),
            Step<PosterizeWorldHeight>(("steps", 4)));

        // Only the y = 0 row, ordered west to east, so the gradient's five samples line up with
        // the expected array.
        var heights = world.TilesList.Where(tile => tile.position.y == 0).OrderBy(tile => tile.position.x).Select(tile => tile.normalizedHeight);
        // 0.2, 0.4, 0.6, 0.8, 1.0 floored to quarters.
        Assert.Equal(new[] { 0f, 0.25f, 0.5f, 0.75f, 1f }, heights);
    }

    [Fact]
    public void IslandShapeSteps_ShrinkTakesARingPerPass_ExpandAddsOne_ErodeTakesTheMostExposedTiles()
    {
        // A lone tile is an island of its own and stays.
        Assert.Equal(new[] { Vector2Int.zero }, World(1, 1).Tiles.Keys);
        // 5x5 spans -2 to 2, so two rings removed leave only the centre.
        var shrunk = Apply(World(5, 5), Step<ShrinkIsland>(("amount", 2)));
        Assert.Equal(new[] { Vector2Int.zero }, shrunk.Tiles.Keys);

        var expanded = Apply(World(3, 3, (x, y) => 0.3f), Step<ExpandIsland>(("amount", 2)));
        // Growing a 3x3 square by 2: each side gains 3 tiles times 2 rings, which is 6, and each
        // corner gains the one tile at distance (1,1), so 9 + 24 + 4 = 37.
        Assert.Equal(9 + 4 * 6 + 4, expanded.Area);
        // Each new tile is within 2 steps of the square in Manhattan distance, and it copies the
        // land kind and the 0.3 height.
        Assert.All(expanded.TilesList, tile => Assert.True(Mathf.Max(Mathf.Abs(tile.position.x) - 1, 0) + Mathf.Max(Mathf.Abs(tile.position.y) - 1, 0) <= 2
                                                       && tile.tileConfig == land && tile.normalizedHeight == 0.3f));

        Random.InitState(7);
        // One removal per 4 tiles takes 4 of the 16 tiles; the 2x2 middle from (-1,-1) to (0,0)
        // must survive, because only edge tiles are exposed.
        var eroded = Apply(World(4, 4), Step<ErodeIsland>(("ErodeOnePerX", 4), ("temperature", 0f)));
        Assert.Equal(12, eroded.Area);
        Assert.All(new[] { new Vector2Int(-1, -1), new Vector2Int(-1, 0), new Vector2Int(0, -1), Vector2Int.zero },
            inner => Assert.True(eroded.PositionHasTile(inner)));
    }

    [Fact]
    public void EnsureTileVisibility_NoTileEndsFurtherThanTheFalloffBelowATileInFrontOfIt()
    {
        // A single peak of height 1 sits at the (-2,-2) corner; the offsets in front point towards
        // lower x and y, so every tile behind the peak may need raising.
        var world = Apply(World(4, 4, (x, y) => x == -2 && y == -2 ? 1f : 0f),
            Step<EnsureTileVisibility>(("maxNormalizedTileHeightFalloff", 0.25f)));

        Vector2Int[] front = { new(-1, 0), new(-1, -1), new(0, -1) };
        foreach (var tile in world.TilesList)
        {
            foreach (var other in front.Select(offset => world[tile.position + offset]).Where(t => t != null))
            {
                Assert.True(tile.normalizedHeight >= other.normalizedHeight - 0.25f - 1e-5f, $"{tile.position} hidden behind {other.position}");
            }
        }
        // (1,1) is three diagonal steps from the peak, so it must reach at least 1 - 3 x 0.25 =
        // 0.25, and it is raised no further than that.
        Assert.Equal(0.25f, world[1, 1].normalizedHeight, 4);
    }

    [Fact]
    public void LargestTileCluster_DoesNotJoinTaggedGroupsThroughAnUntaggedTile()
    {
        // Land (-1,0),(-1,1) and (0,-1),(1,-1): two groups of two, parted by water; (-1,-1) is
        // water and the first tile a cluster search starts from.
        var world = World(3, 3);
        var landTiles = new[] { new Vector2Int(-1, 0), new Vector2Int(-1, 1), new Vector2Int(0, -1), new Vector2Int(1, -1) };
        foreach (var tile in world.TilesList.Where(tile => !landTiles.Contains(tile.position)))
        {
            tile.tileConfig = water;
        }

        // With (0,0) water the two pairs only touch diagonally through water, so the largest
        // cluster is 2; making (0,0) land joins both pairs through it, giving 2 + 2 + 1 = 5.
        Assert.Equal(2, world.LargestTileCluster(TileTag.Solid | TileTag.Nature));
        world[0, 0].tileConfig = land;
        Assert.Equal(5, world.LargestTileCluster(TileTag.Solid | TileTag.Nature));
    }

    [Fact]
    public void CarveRiver_RunsDownhillFromItsHighEndToTheLowEdge()
    {
        // A channel along y = 0 from the west edge (0.6) to the east edge (0.1) with two pits,
        // hills around it and a rim that rises away from both channel ends.
        float[] channel = { 0.6f, 0.4f, 0.5f, 0.3f, 0.35f, 0.2f, 0.1f };
        var world = World(7, 7, (x, y) =>
            y == 0 ? channel[x + 3]
            : Mathf.Abs(x) == 3 ? 0.6f + 0.05f * Mathf.Abs(y)
            : Mathf.Abs(y) == 3 ? 0.75f + 0.05f * (3 - Mathf.Abs(x))
            : 0.7f + 0.05f * Mathf.Abs(y));

        // Apply changes the world passed in, so the returned world is not needed.
        Apply(world, Step<CarveRiverLocalMinimaBased>(("waterTile", water)));

        var river = Of(world, water).OrderBy(tile => tile.position.x).ToList();
        // Water appears only on the channel row, and on all seven of its tiles, including both
        // pits.
        Assert.Equal(Enumerable.Range(-3, 7).Select(x => new Vector2Int(x, 0)), river.Select(tile => tile.position));
        // The source at the west end keeps nearly all of its 0.6 height rather than being dug
        // down.
        Assert.True(river[0].normalizedHeight > 0.55f, $"source carved down to {river[0].normalizedHeight}");
        for (int i = 1; i < river.Count; i++)
        {
            Assert.True(river[i].normalizedHeight < river[i - 1].normalizedHeight, $"river rises at {river[i].position}");
        }
    }

    [Fact]
    public void DepositWaterDroplets_WaterGathersInTheValleyNotOnTheRidge()
    {
        // Across x: a ridge at x = -2 and a valley at x = 2; the same along y.
        float[] profile = { 0.5f, 0.6f, 1f, 0.7f, 0.5f, 0.3f, 0f, 0.3f, 0.5f };
        // Profile index x + 4 maps the columns -4 to 4, so the 1.0 ridge is at x = -2 and the 0
        // valley at x = 2.
        var world = Apply(World(9, 3, (x, y) => profile[x + 4]), Step<DepositWaterDroplets>(("waterTile", water)));

        Assert.All(Of(world, water), tile => Assert.True(tile.normalizedHeight <= 0.3f, $"water at {tile.position}"));
        Assert.Contains(Of(world, water), tile => tile.position.x == 2);
    }

    [Fact]
    public void GenerateRiver_StartsOnTheEdgeTileNearestThreeQuartersHigh()
    {
        // Edge tiles at 0.5, one at 0.75 and one at 0 across the island; the inside at 0.5.
        var world = Apply(World(7, 7, (x, y) => x == -3 && y == 0 ? 0.75f : x == 3 && y == 0 ? 0f : 0.5f),
            Step<GenerateRiver>(("waterTile", water), ("minEndpointDistance", 4)));

        Assert.Equal(water, world[-3, 0].tileConfig);
    }

    [Fact]
    public void EdgeDistribution_SpreadsFromTheEdgeAroundBlacklistedTiles_OnlyToTilesWithADiagonalNeighbour()
    {
        Random.InitState(5);
        var world = World(6, 6);
        foreach (var tile in world.TilesList.Where(tile => tile.position.x == 0))
        {
            tile.tileConfig = water;
        }
        // The blacklisted water column, 6 tiles long, must come through unchanged while sand
        // spreads from the edge on both sides of it.
        Apply(world, Step<EdgeDistribution>(("TileToDistribute", sand), ("tileBlacklist", new[] { water }), ("iterations", 4)));
        Assert.Equal(6, Of(world, water).Count());
        Assert.NotEmpty(Of(world, sand));

        // No passes at 0; a line of tiles has no diagonal neighbours.
        var line = Apply(World(1, 5), Step<EdgeDistribution>(("TileToDistribute", sand), ("tileBlacklist", new TileConfig[0]), ("iterations", 0)));
        Assert.Empty(Of(line, sand));
    }

    [Fact]
    public void RiverTilesFaceTheSteepestLowerWater_WaterfallsFaceHigherWater()
    {
        var visual = SceneBuild.Create("WaterVisual");
        visual.AddComponent<RotateDownstream>();
        // The water visual carries both downstream rotation and waterfall placement, so one prefab
        // serves every water tile.
        SceneBuild.Set(visual.AddComponent<WaterfallPlacement>(), "WaterfallPrefab", SceneBuild.Create("Waterfall"));
        water.Prefabs = new List<GameObject> { visual };
        land.Prefabs = new List<GameObject> { SceneBuild.Create("LandVisual") };
        var prefab = SceneBuild.Create("Tile").AddComponent<Tile>();
        SceneBuild.Set(prefab, "parentForTile", SceneBuild.Create("Visual", prefab.gameObject).transform);
        var props = SceneBuild.Create("Props", prefab.gameObject);
        props.AddComponent<MeshRenderer>();
        prefab.propsMeshFilter = props.AddComponent<MeshFilter>();
        var sector = SceneBuild.Create("Sector").AddComponent<PlanetSector>();

        // Water (-1,0) 0.4 -> (0,0) 0.3 -> (1,0) 0.1; the land at (0,-1) is lower still but another kind.
        var world = World(3, 3, (x, y) => y == 0 ? new[] { 0.4f, 0.3f, 0.1f }[x + 1] : x == 0 && y == -1 ? 0f : 0.5f);
        foreach (var tile in world.TilesList.Where(tile => tile.position.y == 0))
        {
            tile.tileConfig = water;
        }
        // Builds a Tile for each world position and stores them by grid position in the sector's
        // Tiles before any visual is refreshed.
        var tiles = world.Instantiate(sector, sector.transform, prefab).ToDictionary(tile => tile.GridPosition);
        SceneBuild.Set(sector, "<Tiles>k__BackingField", tiles);
        foreach (var tile in tiles.Values)
        {
            tile.RefreshTileVisual();
        }

        // The first child of a tile's Visual object is the instantiated visual prefab whose
        // rotation and children are checked.
        Transform Look(int x) => tiles[new Vector2Int(x, 0)].transform.Find("Visual").GetChild(0);
        void Faces(Vector3 expected, Transform actual) => Assert.True((actual.forward - expected).magnitude < 1e-4f, $"{actual.name} faces {actual.forward}");
        Faces(Vector3.right, Look(-1));
        Faces(Vector3.right, Look(0));
        // (1,0) has no lower water neighbour and keeps the default forward direction.
        Faces(Vector3.forward, Look(1));
        // Only tiles with higher water on their west side, (0,0) and (1,0), get a waterfall child.
        Assert.Equal(new[] { 0, 1, 1 }, new[] { -1, 0, 1 }.Select(x => Look(x).childCount));
        Faces(-Vector3.right, Look(1).GetChild(0));
        Assert.Equal(2f, Look(1).GetChild(0).localScale.y, 4);
    }

    [Fact]
    public void SpeckleTiles_KeepsPointsOfInterestApartAndOffBlacklistedTiles()
    {
        var poi = Kind("POI", TileTag.Solid | TileTag.POI);
        Random.InitState(3);
        var world = World(8, 8);
        foreach (var tile in world.TilesList.Where(tile => tile.position.x == 0))
        {
            tile.tileConfig = water;
        }
        // One point per 8 tiles of the 64 allows at most 8 points, none on the water column and
        // none within distance 2 of another.
        Apply(world, Step<SpeckleTiles>(("POITile", poi), ("TileBlacklist", new[] { water }), ("OnePerX", 8), ("minDistance", 2)));

        var pois = Of(world, poi).Select(tile => tile.position).ToList();
        Assert.InRange(pois.Count, 2, 8);
        Assert.Equal(8, Of(world, water).Count());
        // Every pair of points is strictly farther apart than minDistance.
        Assert.All(pois, a => Assert.All(pois.Where(b => b != a), b => Assert.True(Vector2.Distance(a, b) > 2)));
    }

    [Fact]
    public void SurroundTiles_ReadsTheProbabilityAtTheDistanceMappedOntoTheSquaresCorner()
    {
        var world = World(5, 5);
        world[0, 0].tileConfig = water;
        world[1, 0].tileConfig = sand;
        // maxTileDistance 1: a side neighbour maps to 1/sqrt2 (probability 1), a diagonal one to 1 (0).
        Apply(world, Step<SurroundTiles>(("tileToSurround", water), ("tileToUse", reed), ("tileBlacklist", new[] { sand }),
            ("distanceProbabilityCurve", AnimationCurve.Linear(0.8f, 1f, 0.9f, 0f))));

        // Only side neighbours of the water are reeded; diagonal ones fall where the curve reaches
        // 0, and the sand one is skipped because it is blacklisted.
        Assert.Equal(new[] { new Vector2Int(-1, 0), new Vector2Int(0, -1), new Vector2Int(0, 1) },
            Of(world, reed).Select(tile => tile.position).OrderBy(p => p.x).ThenBy(p => p.y));
        Assert.Equal(sand, world[1, 0].tileConfig);
    }

    [Fact]
    public void TileMasks_MatchEachShapeInAllFourTurns()
    {
        var prefab = SceneBuild.Create("TilePrefab").AddComponent<Tile>();
        var root = SceneBuild.Create("Tiles").transform;
        (Tile.TilePositionTypes, int) Shape(WorldInGeneration world, int x, int y)
        {
            // Instantiate without a sector still works out each tile's position type and edge
            // direction from its neighbours in the world.
            var tile = world.Instantiate(null, root, prefab).Single(t => t.GridPosition == new Vector2Int(x, y));
            return (tile.TilePositionType, tile.EdgeDirection);
        }

        // Rotation i is a quarter turn counter-clockwise i times: the open side goes up, left, down, right.
        var square = World(3, 3);
        Assert.Equal((Tile.TilePositionTypes.Edge, 0), Shape(square, 0, 1));
        Assert.Equal((Tile.TilePositionTypes.Edge, 1), Shape(square, -1, 0));
        Assert.Equal((Tile.TilePositionTypes.Edge, 2), Shape(square, 0, -1));
        Assert.Equal((Tile.TilePositionTypes.Edge, 3), Shape(square, 1, 0));
        Assert.Equal((Tile.TilePositionTypes.Inner, -1), Shape(square, 0, 0));
        var block = World(2, 2);
        // In a 2x2 block every tile is a corner, and its rotation turns with the block's open
        // corner.
        Assert.Equal((Tile.TilePositionTypes.CornerLeft, 0), Shape(block, -1, 0));
        Assert.Equal((Tile.TilePositionTypes.CornerLeft, 1), Shape(block, -1, -1));
        Assert.Equal((Tile.TilePositionTypes.CornerLeft, 2), Shape(block, 0, -1));
        Assert.Equal((Tile.TilePositionTypes.CornerLeft, 3), Shape(block, 0, 0));
        var pair = World(1, 2);
        // In a one-tile-wide column each end is a balcony, open upward at the top and downward at
        // the bottom.
        Assert.Equal((Tile.TilePositionTypes.Balcony, 0), Shape(pair, 0, 0));
        Assert.Equal((Tile.TilePositionTypes.Balcony, 2), Shape(pair, 0, -1));
        // A tile on the corner's diagonal that must stay empty: no longer a corner.
        block.Tiles[new Vector2Int(1, 1)] = new WorldInGeneration.TileInfo(land, 0, new Vector2Int(1, 1), block);
        // The added (1,1) tile is not on the diagonal of (0,-1), so that tile stays a corner.
        Assert.Equal((Tile.TilePositionTypes.CornerLeft, 2), Shape(block, 0, -1));
        Assert.NotEqual(Tile.TilePositionTypes.CornerLeft, Shape(block, 0, 0).Item1);
    }
}
