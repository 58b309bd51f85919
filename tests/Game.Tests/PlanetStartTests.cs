using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Job 12: an excursion starts the planet scene, which generates its first sector and asks for the main building.</summary>
public class PlanetStartTests : HostTest
{
    /// <summary>
    /// Starts an excursion as the star map's launch does in the end, then waits out the first
    /// sector's intro (5 s of rising tiles).
    /// </summary>
    private void StartExcursion(int planet, int budget = 3)
    {
        Object.FindObjectOfType<ExcursionStartInterface>().StartPlanetExcursion(Galaxy.ActiveGalaxy.GetPlanetInfo(planet), budget);
        Run("wait 6");
    }

    /// <summary>Every tile of the active sector: position, kind and height.</summary>
    private static string SectorLayout() => string.Join(" ", Planet.Current.ActiveSector.Tiles.Values
        .OrderBy(tile => tile.GridPosition.x).ThenBy(tile => tile.GridPosition.y)
        .Select(tile => $"{tile.GridPosition}:{tile.Config.name}:{tile.NormalizedHeight:F3}"));

    [Fact]
    public void LaunchGeneratesTheFirstSector_IntroPausesTheWorld_ThenTheMainBuildingIsAskedFor()
    {
        OpenMenu();
        Run("click Planet_0", "click Launch", "key Intro/Skip", "key Intro/Skip", "wait 1");
        var sector = Planet.Current.ActiveSector;
        Assert.Equal(0, sector.Index);
        Assert.Equal(0f, Time.timeScale);
        Assert.Null(TileSelectionManager.ActiveTileSelection);

        Run("wait 5");
        var screen = Screen();
        var tiles = sector.Tiles.Values.ToList();
        int width = tiles.Max(t => t.GridPosition.x) - tiles.Min(t => t.GridPosition.x) + 1;
        int length = tiles.Max(t => t.GridPosition.y) - tiles.Min(t => t.GridPosition.y) + 1;
        // Forest of 9 x 9 tiles, 3 more each way on Easy, one tile in six eroded.
        Assert.Equal(12 * 12 - 12 * 12 / 6, tiles.Count);
        Assert.Contains($"sector 1 (FOREST): {width} x {length}, Wood ", screen);
        Assert.Contains($"Minerals {tiles.Count(t => t.Config.name == "Minerals")}", screen);
        Assert.Contains($"River {tiles.Count(t => t.Config.name == "River")}", screen);
        Assert.Contains("tile selection: MainBuildingTileSelection", screen);
        Assert.Equal(1f, Time.timeScale);
        // Each tile shows one visual of its kind, those with a negative position hash too.
        Assert.All(tiles, tile => Assert.Single(tile.GetComponentsInChildren<Transform>(), t => t.name.StartsWith(tile.Config.name + "Visual")));
        Assert.Equal(Galaxy.CurrentExcursion.SettlerBudget, sector.AvailableSettlersOnSector());
        Assert.Equal((int)GlobalValues.NewSectorStartingMaterial, sector.GetResource(Resource.MATERIAL));

        // The world ticks (production included) while the player picks the tile.
        int tick = Planet.GameTick;
        Run("wait 2");
        Assert.True(Planet.GameTick >= tick + 1);

        var somewhere = tiles[tiles.Count / 2].GridPosition;
        Run($"hover {somewhere.x} {somewhere.y}");
        Assert.Equal(somewhere, TileSelectionManager.HoveredTile.GridPosition);
        Assert.Contains("no tile at 40 40", Run("hover 40 40"));
        Assert.Null(TileSelectionManager.HoveredTile);
    }

    [Fact]
    public void SameSeedGivesTheSameSector_AnotherSeedAnother()
    {
        OpenMenu();
        StartExcursion(0);
        var first = SectorLayout();

        Restart();
        StartExcursion(0);
        Assert.Equal(first, SectorLayout());

        Galaxy.ActiveGalaxy.ResetPlanetExcursion();
        Galaxy.ActiveGalaxy.Seed++;
        SceneManager.LoadScene(GalaxyScene.Name);
        Run("wait 1");
        StartExcursion(0);
        Assert.NotEqual(first, SectorLayout());
    }

    /// <summary>Each biome's sector config: a valid world (land, minerals) with the biome's own land and feature.</summary>
    [Fact]
    public void ABiomeGeneratesItsOwnValidSector()
    {
        OpenMenu("Normal");
        // Planet 3 is volcanic: black land and geysers.
        StartExcursion(3);
        var kinds = Planet.Current.ActiveSector.Tiles.Values.GroupBy(tile => tile.Config.name).ToDictionary(kind => kind.Key, kind => kind.Count());
        Assert.True(kinds["BlackLand"] >= 3);
        Assert.True(kinds["Minerals"] >= 2);
        Assert.True(kinds["Geysir"] >= 1);
        Assert.Equal(typeof(MainBuildingTileSelection), TileSelectionManager.ActiveTileSelection?.GetType());
    }

    [Fact]
    public void BuildingsOfAPermanentUpgradeAreLockedUntilItIsBought_AllOthersAreUnlocked()
    {
        OpenMenu();
        Galaxy.ActiveGalaxy.UnlockedUpgrades.Add("FisherBuilding");
        StartExcursion(0);
        var unlocked = Planet.Current.UnlockedBuildingTypes;
        Assert.Contains(typeof(FisherBuilding), unlocked);
        Assert.DoesNotContain(typeof(WaterTurbineBuilding), unlocked);
        Assert.DoesNotContain(typeof(GeyserPowerplantBuilding), unlocked);
        Assert.DoesNotContain(typeof(AntiMeteorMissileFactoryBuilding), unlocked);
        Assert.Contains(typeof(HouseBuilding), unlocked);
        Assert.Contains(typeof(PortalBuilding), unlocked);
        Assert.Contains(typeof(MiningRigBuilding), unlocked);
    }
}
