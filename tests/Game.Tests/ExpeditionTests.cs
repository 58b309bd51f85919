using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 18 (expeditions at POI tiles and their results) and 19 (research from a deposit reaches
/// the galaxy), and the rules they rest on: the result filter and streak, the deposit's yield.
/// </summary>
public class ExpeditionTests : ExcursionHostTest
{
    /// <summary>The result filter is static (the tutorial steers it), so no test leaves one behind.</summary>
    protected override void ResetProgram()
    {
        base.ResetProgram();
        ExpeditionTarget.ResultFilter = null;
    }

    /// <summary>The active sector's expedition sites, in grid order.</summary>
    private static List<ExpeditionTarget> Sites => Sector.Tiles.Values.Select(tile => tile.GetComponentInChildren<ExpeditionTarget>())
        .Where(site => site != null).OrderBy(site => site.Tile.GridPosition.x).ThenBy(site => site.Tile.GridPosition.y).ToList();

    /// <summary>Lets only the named results be drawn, as the tutorial does with its filter.</summary>
    private static void Only(params string[] results) => ExpeditionTarget.ResultFilter = result => results.Contains(result.name);

    private void Plan(ExpeditionTarget site) => Run("tile " + At(site.Tile), "click ExpeditionBuild");

    /// <summary>Selects the built site, confirms the completion and waits out the drones.</summary>
    private string Complete(ExpeditionTarget site) => Run("tile " + At(site.Tile), "click DialogueConfirm", "wait 2.5", "screen");

    /// <summary>Types LINE into the cheat console's input line and presses Enter.</summary>
    private void Cheat(string line)
    {
        SubmitCheat(line);
        Run("wait 0.1");
    }

    [Fact]
    public void ASiteIsPlannedBuiltAndCompleted_ThenItsResultApplies()
    {
        StartTrip();
        Only("Material");
        PlaceMain();
        var site = Sites.First();
        var tile = site.Tile;
        var screen = Run("tile " + At(tile), "screen");
        Assert.Matches("ExpeditionTitle: Expedition\\s+ExpeditionDescription: Send workers", screen);
        Assert.Matches("ExpeditionCost: 10\\s+ExpeditionCost: 5", screen);

        int material = Sector.GetResource(Resource.MATERIAL);
        Run("click ExpeditionBuild", "wait 3");
        Assert.DoesNotContain("ExpeditionTitle", Screen());
        Assert.Equal(ExpeditionTarget.State.building, site.ExpeditionState);
        // What the site took (the main building may have refined one more in the meantime).
        Assert.InRange(Sector.GetResource(Resource.MATERIAL) - (material - site.ConsumedMaterial), 0, 1);
        WaitFor(() => site.ExpeditionState == ExpeditionTarget.State.droneTravelling, 10);
        Assert.Contains($"expedition at {tile.GridPosition}: droneTravelling 10/10", Screen());

        Assert.Matches("DialogueTitle: Complete expedition\\s+DialogueDescription: Finish the expedition", Run("tile " + At(tile), "screen"));
        material = Sector.GetResource(Resource.MATERIAL);
        Run("click DialogueConfirm", "wait 2.5");
        Assert.InRange(Sector.GetResource(Resource.MATERIAL) - material, 25, 26);
        // The site is gone: the tile is a finished site now.
        Assert.Equal(PlanetScene.Tiles.PoiFinished, tile.Config);
        Assert.Null(tile.GetComponentInChildren<ExpeditionTarget>());
        Assert.Contains($"finished site at {tile.GridPosition}", Screen());
    }

    /// <summary>
    /// The results with rules of their own, each applied to a site as its completion applies it: an
    /// artifact gives research, the mine is placed, a group offers two of its options and applies
    /// the one picked (an alien building, or the land around the site).
    /// </summary>
    [Fact]
    public void ResultsGiveResearch_PlaceTheirBuilding_OrOfferTwoChoices()
    {
        StartTrip();
        var main = PlaceMain();
        var tiles = Sector.Tiles.Values.Where(tile => Is(tile, PlanetScene.Tiles.Wood) && !tile.N8Neighbours.Contains(main.OccupiedTile))
            .OrderBy(tile => tile.GridPosition.x).ThenBy(tile => tile.GridPosition.y).ToList();
        string Reward(string result, Tile tile)
        {
            Cheat("expedition reward " + result);
            return Run("tile " + At(tile), "wait 0.5", "screen");
        }

        Reward("AnalyzeArtifact", tiles[0]);
        Assert.Equal(10, Galaxy.CurrentExcursion.CollectedResources);
        Reward("MaterialGenerator", tiles[^1]);
        Assert.IsType<PassiveMaterialGeneratorBuilding>(tiles[^1].GetBuilding());

        foreach (var (result, tile) in new[] { ("AlienTechnology", tiles[tiles.Count / 3]), ("Landscape", tiles[2 * tiles.Count / 3]) })
        {
            var screen = Reward(result, tile);
            var group = (RewardChoiceGroup)PlanetExpeditions.Results[result];
            var offered = group.Options.Where(option => screen.Contains(option.Title.Translate())).ToList();
            Assert.Equal(2, offered.Count);
            var picked = offered.Single(option => screen.Contains("Choice_1_Title: " + option.Title.Translate()));
            Run("click Choice_1", "wait 1");
            Assert.DoesNotContain("Choice_", Screen());
            Assert.Equal(PlanetScene.Tiles.PoiFinished, tile.Config);
            if (picked is BuildAlienBuilding alien)
            {
                Assert.Equal(alien.building.GetType(), tile.GetBuilding().GetType());
            }
            else
            {
                var config = (TileConfig)SceneBuild.Get(picked, "config");
                Assert.All(tile.N8Neighbours.Where(n => n.Config != PlanetScene.Tiles.Poi && n.Config != PlanetScene.Tiles.Minerals && n.Config != PlanetScene.Tiles.Research),
                    n => Assert.Equal(config, n.Config));
            }
        }
    }

    /// <summary>After two draws of the same result in a row, the next draw is another one.</summary>
    [Fact]
    public void NoResultIsDrawnMoreThanTwiceInARow()
    {
        StartTrip();
        Only("Material", "AnalyzeArtifact");
        var main = PlaceMain();
        var tiles = Sector.Tiles.Values.Where(tile => Is(tile, PlanetScene.Tiles.Wood) && tile != main.OccupiedTile).Take(9 - Sites.Count).ToList();
        foreach (var tile in tiles)
        {
            Cheat("expedition tile");
            Run("tile " + At(tile));
        }
        var sites = Sites;
        Assert.Equal(9, sites.Count);
        Sector.AddResource(Resource.MATERIAL, 10 * sites.Count);
        sites.ForEach(Plan);
        WaitFor(() => sites.All(site => site.ExpeditionState == ExpeditionTarget.State.droneTravelling), 20);

        var drawn = "";
        foreach (var site in sites)
        {
            int research = Galaxy.CurrentExcursion.CollectedResources;
            Complete(site);
            drawn += Galaxy.CurrentExcursion.CollectedResources > research ? "R" : "M";
        }
        Assert.DoesNotContain("RRR", drawn);
        Assert.DoesNotContain("MMM", drawn);
    }

    /// <summary>
    /// A generated research deposit with the main building beside it, a house between them for a
    /// worker, and the alien generator of an expedition on another side for energy.
    /// </summary>
    private LocalMetaResourceExtractorBuilding PoweredResearchStation()
    {
        var (deposit, main, house, generator) = Sector.Tiles.Values.Where(tile => tile.Config == PlanetScene.Tiles.Research)
            .SelectMany(deposit => deposit.N8Neighbours.Where(main => Is(main, PlanetScene.Tiles.Wood)).SelectMany(main =>
                deposit.N8Neighbours.Where(house => Is(house, PlanetScene.Tiles.Wood) && house != main && main.N8Neighbours.Contains(house)).SelectMany(house =>
                    deposit.N8Neighbours.Where(generator => Is(generator, PlanetScene.Tiles.Wood) && generator != main && generator != house)
                        .Select(generator => (deposit, main, house, generator)))))
            .First();
        Run("tile " + At(main));
        Build<HouseBuilding>(0, house);
        Cheat("expedition reward energygenerator");
        Run("tile " + At(generator));
        Assert.IsType<PassiveEnergyGeneratorBuilding>(generator.GetBuilding());
        Sector.AddResource(Resource.MATERIAL, GlobalValues.MetaResourceExtractorConstructionCost);
        return Build<LocalMetaResourceExtractorBuilding>(4, deposit);
    }

    [Fact]
    public void AResearchStationOnADepositGathersResearch_WhichTheGalaxyKeepsAfterTheTrip()
    {
        StartTrip();
        var station = PoweredResearchStation();
        var deposit = station.OccupiedTile.GetComponentInChildren<ResearchDeposit>();
        int full = deposit.RemainingResources;
        WaitFor(() => Galaxy.CurrentExcursion.CollectedResources >= 3, 60);
        // Each research point refined is taken from the deposit.
        int research = Galaxy.CurrentExcursion.CollectedResources;
        Assert.Contains($"ExcursionResearchCount: {research}", Run("wait 0.1", "screen"));
        Assert.Equal(full - research, deposit.RemainingResources);
        Assert.Equal((full - research, full), station.StoredResources[Resource.RESEARCH]);
        Assert.Contains($"MetaResourceCount: {deposit.RemainingResources}", Run("hover " + At(Sector.MainTower.OccupiedTile), "hover " + At(station.OccupiedTile), "screen"));

        Cheat("rocket 100");
        Run("tile " + At(Sector.MainTower.OccupiedTile), "click $buildings/main/contextMenu/rocket/launch/label", "click RocketLaunchConfirm", "wait 16");
        research = Galaxy.ActiveGalaxy.CollectedResources[Resource.RESEARCH];
        Assert.True(research >= 3);
        Assert.Contains($"GameOverResearch: {research}", Screen());
        Run("key Menus/Spacebar", "wait 2");
        Restart();
        Assert.Equal(research, Galaxy.ActiveGalaxy.CollectedResources[Resource.RESEARCH]);
    }

    /// <summary>A deposit holds what its tile's seed gives (30 to 49); an empty one yields no more research.</summary>
    [Fact]
    public void ADepositHoldsItsTilesSeededYield_AndOnceEmptyItsStationGathersNoMore()
    {
        StartTrip();
        Assert.All(Sector.Tiles.Values.Where(tile => tile.Config == PlanetScene.Tiles.Research), tile =>
            Assert.Equal(new System.Random(tile.GridPosition.GetHashCode()).Next(30, 50), tile.GetComponentInChildren<ResearchDeposit>().RemainingResources));
        var station = PoweredResearchStation();
        var deposit = station.OccupiedTile.GetComponentInChildren<ResearchDeposit>();
        int full = deposit.RemainingResources;
        Faster();
        WaitFor(() => deposit.TileExhausted, 120);
        Assert.Equal(full, Galaxy.CurrentExcursion.CollectedResources);
        Run("wait 20");
        Assert.Equal(full, Galaxy.CurrentExcursion.CollectedResources);
        Assert.Equal((0, full), station.StoredResources[Resource.RESEARCH]);
    }

    /// <summary>The plan can be cancelled; a building site pauses from its context menu and takes only the material there is.</summary>
    [Fact]
    public void APlanCanBeCancelled_ABuildingSitePauses_AndTakesOnlyTheMaterialThereIs()
    {
        StartTrip();
        PlaceMain();
        var site = Sites.First();
        Run("tile " + At(site.Tile), "click ExpeditionCancel");
        Assert.DoesNotContain("ExpeditionTitle", Screen());
        Assert.Equal(ExpeditionTarget.State.available, site.ExpeditionState);

        Sector.RemoveResource(Resource.MATERIAL, Sector.GetResource(Resource.MATERIAL) - 4);
        Plan(site);
        Run("wait 4");
        Assert.Equal(4, site.ConsumedMaterial);
        Assert.Equal(0, Sector.GetResource(Resource.MATERIAL));
        Assert.Equal(ExpeditionTarget.State.building, site.ExpeditionState);

        Run("tile " + At(site.Tile), "click $expeditions/context/pause");
        Assert.Equal(ExpeditionTarget.State.paused, site.ExpeditionState);
        Sector.AddResource(Resource.MATERIAL, 20);
        Run("wait 3");
        Assert.Equal(4, site.ConsumedMaterial);
        Run("tile " + At(site.Tile), "click $expeditions/context/continue");
        WaitFor(() => site.ExpeditionState == ExpeditionTarget.State.droneTravelling, 10);
        Assert.InRange(Sector.GetResource(Resource.MATERIAL), 14, 15);
    }

    /// <summary>
    /// The ship part can be drawn only from the third sector on (on Easy) and only once a trip;
    /// until then and afterwards the filter's other result comes.
    /// </summary>
    [Fact]
    public void TheShipPartIsFoundFromTheThirdSectorOn_OnceATrip_AndStopsTheWorldForItsMessage()
    {
        StartTrip();
        Only("ShipPiece");
        var (_, _, main2) = OpenSecondSector();
        var site = Sites.First();
        Plan(site);
        WaitFor(() => site.ExpeditionState == ExpeditionTarget.State.droneTravelling, 10);
        // With no result to draw nothing comes, and the site can be completed again.
        Complete(site);
        Assert.Equal(ExpeditionTarget.State.droneTravelling, site.ExpeditionState);
        Only("ShipPiece", "Material");
        int material = Sector.GetResource(Resource.MATERIAL);
        Complete(site);
        Assert.InRange(Sector.GetResource(Resource.MATERIAL) - material, 25, 26);

        Run("key CameraControls/CycleSectors 1", "wait 1");
        Sector.AddResource(Resource.MATERIAL, GlobalValues.PortalBuildingConstructionCost + 20);
        Build<PortalBuilding>(5, Around(main2.OccupiedTile, PlanetScene.Tiles.Wood));
        Run("wait 8", "key CameraControls/CycleSectors 1", "wait 1");
        Assert.Equal(2, Sector.Index);
        PlaceMain();
        Sector.AddResource(Resource.MATERIAL, 20);
        var sites = Sites;
        sites.Take(2).ToList().ForEach(Plan);
        WaitFor(() => sites[1].ExpeditionState == ExpeditionTarget.State.droneTravelling, 10);

        Only("ShipPiece");
        var screen = Complete(sites[0]);
        Assert.True(Galaxy.CurrentExcursion.PieceCollected);
        Assert.Contains("Ship part found!", screen);
        int tick = Planet.GameTick;
        Assert.DoesNotContain("DialogueTitle", Run("wait 6", "screen"));
        Assert.Equal(tick, Planet.GameTick);
        screen = Run("wait 4", "screen");
        Assert.Matches("DialogueTitle: Ship part found!\\s+DialogueDescription: Your workers found a lost part of the ship.", screen);
        Assert.DoesNotContain("DialogueCancel", screen);
        Run("click DialogueConfirm", "wait 2");
        Assert.True(Planet.GameTick > tick);

        Only("ShipPiece", "Material");
        material = Sector.GetResource(Resource.MATERIAL);
        Complete(sites[1]);
        Assert.InRange(Sector.GetResource(Resource.MATERIAL) - material, 25, 26);
    }
}
