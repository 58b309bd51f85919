/*
 * Tests of planet production run in a live planet scene. They place the main building and others
 * on chosen tiles and let game ticks pass. Then they check what each building was provided, its
 * efficiency and the refinement progress. Some tests call the IProductionMember methods directly
 * with fixed inputs to pin down the efficiency rules apart from distribution.
 */
using System.Collections.Generic;
using Xunit;

/// <summary>Job 14: production each tick, and the rules of efficiency, distribution and refinement.</summary>
public class ProductionTests : PlanetHostTest
{
    [Fact]
    public void MainBuildingFeedsAHouse_WhichWakesASettler_AndMaterialDustIsRefinedEachTick()
    {
        StartPlanet();
        // The main building takes part from the first tick after the click.
        int firstTick = Planet.GameTick;
        var main = PlaceMain();
        var house = Build<HouseBuilding>(0, Around(main.OccupiedTile, PlanetScene.Tiles.Wood));

        Run("wait 30");
        // The tick count is measured so that the expected dust and material can be computed from
        // it.
        int ticks = Planet.GameTick - firstTick;
        Assert.Equal(1, house.CurrentHousedSettlers);
        Assert.Equal(new Dictionary<Resource, int> { { Resource.ENERGY, 4 }, { Resource.FOOD, 4 } }, house.CurrentProductionReport.Value.provided);
        Assert.Equal(1f, house.CurrentEfficiency);
        // 2 dust a tick, 25 dust make 1 material; the rest is kept for the next batch.
        Assert.Equal(2 * ticks % 25, main.RefinedResourceProgress[Resource.MATERIAL_DUST]);
        var screen = Screen();
        // Material starts at 18 here, and each 25 dust adds one. After 30 ticks, 60 dust gives 18
        // + 2 = 20 material and leaves 60 % 25 = 10 dust in progress.
        Assert.Contains($"Material: {18 + 2 * ticks / 25}", screen);
        // The fed house has woken one of the five settlers, and four stay frozen.
        Assert.Contains("FrozenSettlers: 4", screen);
        Assert.Contains("AllSettlers: 5", screen);
    }

    [Fact]
    public void SharedResourcesReachOnlyMembersWithinTheProducersRadius()
    {
        StartPlanet();
        var main = PlaceMain(tile => Is(Offset(tile, 2, 0), PlanetScene.Tiles.Wood) && Is(Offset(tile, 1, 1), PlanetScene.Tiles.Wood));
        // Registered first, but two tiles away while the main building reaches one.
        var outside = Build<HouseBuilding>(0, Offset(main.OccupiedTile, 2, 0));
        var inside = Build<HouseBuilding>(0, Offset(main.OccupiedTile, 1, 1));

        Run("wait 3");
        // The house outside the radius still houses a settler but is provided no energy, so its
        // efficiency is 0.
        Assert.Equal(1, outside.CurrentHousedSettlers);
        Assert.Equal(0, outside.CurrentProductionReport.Value.provided[Resource.ENERGY]);
        Assert.Equal(0f, outside.CurrentEfficiency);
        Assert.Equal(4, inside.CurrentProductionReport.Value.provided[Resource.ENERGY]);
        Assert.Equal(1f, inside.CurrentEfficiency);
    }

    [Fact]
    public void BinaryMinNeedsEveryInput_LinearMinScalesWithTheScarcest_TileAndSwitchScaleTheResult()
    {
        StartPlanet();
        var main = PlaceMain(tile => Around(tile, PlanetScene.Tiles.Minerals) != null);
        var house = Build<HouseBuilding>(0, Around(main.OccupiedTile, PlanetScene.Tiles.Wood));
        var rig = Build<MiningRigBuilding>(3, Around(main.OccupiedTile, PlanetScene.Tiles.Minerals));
        var farm = Build<IndustrialFarmBuilding>(1, Around(main.OccupiedTile, PlanetScene.Tiles.Wood));
        Run("wait 2");
        Assert.Equal(1, house.CurrentHousedSettlers);
        // Casting to IProductionMember lets the efficiency rules be called through the interface
        // with made-up inputs.
        IProductionMember Member(AbstractBuilding building) => building;

        // The house needs all of its inputs: 3 of 4 food drops it to 0, and 4 of 4 gives 1.
        Assert.Equal(0f, Member(house).CalcEfficiency(Inputs(Resource.ENERGY, 4, Resource.FOOD, 3)));
        Assert.Equal(1f, Member(house).CalcEfficiency(Inputs(Resource.ENERGY, 4, Resource.FOOD, 4)));
        // The rig scales with its scarcest input at one half, times the tile's minerals. The farm
        // does the same with fertility and is compared to five decimal places.
        Assert.Equal(0.5f * rig.OccupiedTile.GetAttributeValue(TileAttribute.Minerals), Member(rig).CalcEfficiency(Inputs(Resource.ENERGY, 10, Resource.WORKERS, 1)));
        Assert.Equal(0.5f * farm.OccupiedTile.GetAttributeValue(TileAttribute.Fertility), Member(farm).CalcEfficiency(Inputs(Resource.ENERGY, 3, Resource.WORKERS, 1)), 5);
        // With energy 5 and workers 1, the rig's output comes to 3 material dust.
        Assert.Equal(new Dictionary<Resource, int> { { Resource.MATERIAL_DUST, 3 } }, Member(rig).EffectiveOutput(Inputs(Resource.ENERGY, 5, Resource.WORKERS, 1)));

        // The StopBuilding key on the hovered rig switches it off, so its efficiency is 0 even
        // with inputs.
        Run("hover " + At(rig.OccupiedTile), "key Menus/StopBuilding");
        Assert.Equal(0f, Member(rig).CalcEfficiency(Inputs(Resource.ENERGY, 5, Resource.WORKERS, 2)));
    }

    [Fact]
    public void ResearchStationMirrorsItsDeposit_AndTheTickGoesOn()
    {
        StartPlanet();
        var main = PlaceMain();
        var tile = Around(main.OccupiedTile, PlanetScene.Tiles.Wood);
        // The tile is turned into a research deposit, and 50 material is added so the station can
        // be paid for.
        tile.Config = PlanetScene.Tiles.Research;
        Sector.AddResource(Resource.MATERIAL, 50);
        var station = Build<LocalMetaResourceExtractorBuilding>(4, tile);
        int firstTick = Planet.GameTick;

        Run("wait 3");
        var deposit = tile.GetComponentInChildren<ResearchDeposit>();
        // The station's stored research equals its deposit's remaining resources and tile yield as
        // a pair.
        Assert.Equal((deposit.RemainingResources, deposit.TileYield), station.StoredResources[Resource.RESEARCH]);
        Assert.True(Planet.GameTick - firstTick >= 2);
    }

    /// <summary>
    /// This builds the two-entry input table for the direct efficiency and output calls.
    /// </summary>
    private static Dictionary<Resource, int> Inputs(Resource first, int firstAmount, Resource second, int secondAmount) =>
        new() { { first, firstAmount }, { second, secondAmount } };
}
