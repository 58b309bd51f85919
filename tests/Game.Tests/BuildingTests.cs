using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// A started planet (Easy, the forest planet) waiting for its main building, and the tiles around.
/// Build menu slots without upgrades: 0 House, 1 Farm, 2 Wind turbine, 3 Mining rig, 4 Research
/// station, 5 Portal.
/// </summary>
public abstract class PlanetHostTest : HostTest
{
    protected static PlanetSector Sector => Planet.Current.ActiveSector;

    /// <summary>
    /// A player who has seen every tutorial pop-up (each would pause the world) starts the planet;
    /// the galaxy seed is fixed, so the meteors fall the same way in every run.
    /// </summary>
    protected void StartPlanet(params string[] unlockedUpgrades)
    {
        OpenMenu();
        Galaxy.ActiveGalaxy.Seed = 4242;
        MarkTutorialsSeen();
        Galaxy.ActiveGalaxy.UnlockedUpgrades.UnionWith(unlockedUpgrades);
        LaunchFirstPlanet();
        Assert.IsType<MainBuildingTileSelection>(TileSelectionManager.ActiveTileSelection);
    }

    /// <summary>Writes User/Tutorials as a player who has seen every tutorial pop-up.</summary>
    protected static void MarkTutorialsSeen()
    {
        var seen = Path.Combine(Application.persistentDataPath, "User", "Tutorials");
        Directory.CreateDirectory(Path.GetDirectoryName(seen));
        File.WriteAllLines(seen, typeof(Tutorials).GetFields().Select(field => (string)field.GetValue(null)));
    }

    protected static string At(Tile tile) => $"{tile.GridPosition.x} {tile.GridPosition.y}";

    protected static bool Is(Tile tile, TileConfig kind) => tile != null && tile.Config == kind && !tile.HasBuilding;

    protected static Tile Offset(Tile tile, int x, int y) => Sector.GetTileOrDefault(tile.GridPosition + new Vector2Int(x, y));

    /// <summary>A free tile of the kind around the centre within the squared distance, nearest first.</summary>
    protected static Tile Around(Tile centre, TileConfig kind, int maxSqr = 2) => Sector.Tiles.Values
        .Where(tile => Is(tile, kind) && tile != centre && (tile.GridPosition - centre.GridPosition).sqrMagnitude <= maxSqr)
        .OrderBy(tile => (tile.GridPosition - centre.GridPosition).sqrMagnitude).ThenBy(tile => tile.GridPosition.x).ThenBy(tile => tile.GridPosition.y)
        .FirstOrDefault();

    /// <summary>Places the main building on the most central wood tile with wood around that suits the test.</summary>
    protected MainBuilding PlaceMain(Func<Tile, bool> suits = null)
    {
        var tile = Sector.Tiles.Values.Where(t => Is(t, PlanetScene.Tiles.Wood) && t.N8Neighbours.Count(n => Is(n, PlanetScene.Tiles.Wood)) >= 3 && (suits?.Invoke(t) ?? true))
            .OrderBy(t => t.GridPosition.sqrMagnitude).First();
        Run("tile " + At(tile));
        return Assert.IsType<MainBuilding>(tile.GetBuilding());
    }

    /// <summary>Chooses the build menu slot by its key and clicks the tile.</summary>
    protected T Build<T>(int slot, Tile tile) where T : AbstractBuilding
    {
        Run("key Menus/Build" + slot, "tile " + At(tile));
        return Assert.IsAssignableFrom<T>(tile.GetBuilding());
    }
}

/// <summary>Jobs 13 (placing buildings) and 15 (the tile context menu), and the rules they rest on.</summary>
public class BuildingTests : PlanetHostTest
{
    [Fact]
    public void MainBuildingOnValidTile_ThenBuildMenuBuildsAHouse_AndAPortalShortOfMaterialShowsTheError()
    {
        StartPlanet();
        var river = Sector.Tiles.Values.First(tile => tile.Config == PlanetScene.Tiles.River);
        Run("tile " + At(river));
        Assert.False(river.HasBuilding);
        Assert.IsType<MainBuildingTileSelection>(TileSelectionManager.ActiveTileSelection);

        var main = PlaceMain();
        Assert.Same(main, Sector.MainTower);
        Assert.Null(TileSelectionManager.ActiveTileSelection);

        Run("key Menus/OpenBuildMenu");
        var screen = Screen();
        Assert.Contains("BuildMenuName: House", screen);
        Assert.Contains("BuildMenuCost: 2", screen);
        Assert.Contains("Material: 20", screen);

        var houseTile = Around(main.OccupiedTile, PlanetScene.Tiles.Wood);
        Build<HouseBuilding>(0, houseTile);
        Assert.Contains("Material: 18", Screen());

        var portalTile = Around(main.OccupiedTile, PlanetScene.Tiles.Wood);
        Run("key Menus/Build5", "tile " + At(portalTile));
        screen = Screen();
        Assert.Contains("ErrorMessageText: not enough resources", screen);
        Assert.Contains("Material: 18", screen);
        Assert.False(portalTile.HasBuilding);
    }

    [Fact]
    public void ContextMenuDemolishesWithRefund_AndStopBuildingSwitchesTheHoveredBuildingOffAndOn()
    {
        StartPlanet();
        var main = PlaceMain();
        var house = Build<HouseBuilding>(0, Around(main.OccupiedTile, PlanetScene.Tiles.Wood));

        Run("hover " + At(house.OccupiedTile), "key Menus/StopBuilding", "wait 2");
        Assert.True(house.Disabled);
        Assert.Empty(house.CurrentProductionReport.Value.provided);
        Run("key Menus/StopBuilding", "wait 3");
        Assert.False(house.Disabled);
        Assert.Equal(1, house.CurrentHousedSettlers);
        Assert.Equal(1f, house.CurrentEfficiency);

        Run("tile " + At(house.OccupiedTile));
        Assert.Contains("ContextOptionText: Demolish", Screen());
        Run("click $buildings/shared/contextMenu/demolish/label", "wait 1");
        Assert.False(house);
        var screen = Screen();
        Assert.Contains("Material: 19", screen);
        Assert.Contains("FrozenSettlers: 5", screen);
        Assert.DoesNotContain("ContextOptionText", screen);
    }

    [Fact]
    public void BuildingsNeedTheirTileTagsAndTheBuildArea_WhichEachBuildingExtends()
    {
        StartPlanet();
        var main = PlaceMain(tile => Is(Offset(tile, 2, 0), PlanetScene.Tiles.Wood) && Is(Offset(tile, 4, 0), PlanetScene.Tiles.Wood)
            && Around(tile, PlanetScene.Tiles.Minerals, 4) != null);
        var far = Offset(main.OccupiedTile, 4, 0);
        var mineral = Around(main.OccupiedTile, PlanetScene.Tiles.Minerals, 4);

        Run("key Menus/Build0", "tile " + At(far), "tile " + At(mineral), "tile " + At(main.OccupiedTile));
        Assert.False(far.HasBuilding);
        Assert.False(mineral.HasBuilding);
        Assert.IsType<BuildingTileSelection>(TileSelectionManager.ActiveTileSelection);
        // The preview outlines the tiles the house shares its workers with, wherever it hovers.
        var outline = UnityEngine.Object.FindObjectsOfType<TileOutline>().Single();
        Assert.Equal(new[] { Resource.WORKERS }, outline.Resources);
        foreach (var tile in Sector.Tiles.Values)
        {
            Run("hover " + At(tile));
            AssertStripSidesSquare(outline.GetComponent<MeshFilter>().mesh.vertices);
        }

        Run("tile " + At(Offset(main.OccupiedTile, 2, 0)));
        Build<HouseBuilding>(0, far);
        Build<MiningRigBuilding>(3, mineral);
        Assert.Equal(20 - 2 - 2 - 2, Sector.GetResource(Resource.MATERIAL));
    }

    /// <summary>
    /// The outline strip has an outer and an inner vertex per point. Where it climbs or drops, the
    /// line between them stands square to the strip's way in and way out, each turned upward.
    /// </summary>
    private static void AssertStripSidesSquare(Vector3[] vertices)
    {
        int count = vertices.Length / 2 - 1;
        Vector3 Point(int i) => (vertices[(i + count) % count * 2] + vertices[(i + count) % count * 2 + 1]) / 2;
        Vector3 Upward(Vector3 way) => new Vector3(way.x, Mathf.Abs(way.y), way.z).normalized;
        for (int i = 0; i < count; i++)
        {
            var wayIn = Upward(Point(i) - Point(i - 1));
            var wayOut = Upward(Point(i + 1) - Point(i));
            var side = (vertices[i * 2] - vertices[i * 2 + 1]).normalized;
            Assert.True(wayIn.y == 0 && wayOut.y == 0 || Mathf.Abs(Vector3.Dot(side, wayIn)) < 1e-3f && Mathf.Abs(Vector3.Dot(side, wayOut)) < 1e-3f,
                $"strip side {side} at {Point(i)}");
        }
    }

    [Fact]
    public void DemolishingRefundsHalfTheCostRoundedToEven()
    {
        StartPlanet();
        var main = PlaceMain();
        // Build slot 2 costs 3: half is 1.5, rounded to 2.
        var building = Build<AbstractBuilding>(2, Around(main.OccupiedTile, PlanetScene.Tiles.Wood));
        Assert.Equal(20 - 3, Sector.GetResource(Resource.MATERIAL));

        Run("tile " + At(building.OccupiedTile), "click $buildings/shared/contextMenu/demolish/label");
        Assert.Equal(20 - 3 + 2, Sector.GetResource(Resource.MATERIAL));
    }

    [Fact]
    public void BuildMenuWaitsForTheMainBuilding_PointsClockwise_AndOffersOnlyUnlockedAndAllowedBuildings()
    {
        StartPlanet("FisherBuilding");
        Run("key Menus/OpenBuildMenu");
        Assert.DoesNotContain("BuildMenuName", Screen());
        PlaceMain();

        // Seven entries clockwise from the top: pointing right is the third, left the sixth.
        Run("key Menus/OpenBuildMenu", "key Menus/CircleMenuDirection 1,0");
        Assert.Contains("BuildMenuName: Wind turbine", Screen());
        // Entries given again while the menu shows take the old ones' place on the ring at once.
        var ring = UnityEngine.Object.FindObjectOfType<RadialMenu>();
        ring.Contents = ring.Contents;
        Run("key Menus/CircleMenuDirection -1,0");
        Assert.Contains("BuildMenuName: Portal", Screen());
        Run("key Menus/Build6");
        Assert.IsType<FisherBuilding>(((BuildingTileSelection)TileSelectionManager.ActiveTileSelection).ActiveBuildingTemplate);
        Run("key Menus/CancelBuildMode");
        Assert.Null(TileSelectionManager.ActiveTileSelection);

        try
        {
            BuildMenuVisibilityConfig.Filter = type => type == typeof(MiningRigBuilding);
            Run("key Menus/OpenBuildMenu");
            Assert.Contains("BuildMenuName: Mining rig", Screen());
            Run("key Menus/Build1");
            Assert.Null(TileSelectionManager.ActiveTileSelection);
            Run("key Menus/Build0");
            Assert.IsType<MiningRigBuilding>(((BuildingTileSelection)TileSelectionManager.ActiveTileSelection).ActiveBuildingTemplate);
        }
        finally
        {
            BuildMenuVisibilityConfig.Filter = null;
            Run("key Menus/CancelBuildMode");
        }
    }

    [Fact]
    public void AnIdleBuildingDoesNotTurnItsParts()
    {
        StartPlanet();
        var main = PlaceMain();
        var farm = Build<IndustrialFarmBuilding>(1, Around(main.OccupiedTile, PlanetScene.Tiles.Wood));
        Run("wait 0.5");
        Assert.Equal(0f, farm.CurrentEfficiency);
        Assert.Equal(90f, farm.transform.Find("Visuals/Sprinkler").localEulerAngles.y, 3);
    }
}
