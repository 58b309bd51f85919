/*
 * Holds the program's tunable numbers as shared static ModifyableInt and ModifyableFloat objects,
 * each created with its default. Reading one where an int or float is expected goes through the
 * implicit conversion to GlobalValue. That applies any modifiers attached to Planet.Current and
 * its parent scopes, so upgrades can change a number for one scope without touching the default.
 * SetBaseValue and ResetBaseValue change or restore the number that all scopes start from.
 */
using UnityEngine;
using Systems.general.upgrades;

/// <summary>
/// The fields are not readonly, so assigning a new object to one drops every modifier added to the
/// old one.
/// </summary>
public static class GlobalValues
{
    /// <summary>
    /// The constructor argument is both the default and the starting base value, so 5 here reads as
    /// 5 until a modifier applies.
    /// </summary>
    public static ModifyableInt Galaxy_StartSettlers = new(5);
    public static ModifyableInt Galaxy_MinSettlersPerExcursion = new(1);
    public static ModifyableInt Galaxy_MaxSettlersPerExcursion = new(15);

    /// <summary>
    /// Example of combined modifiers: after Add(1, ctx) and Multiply(2, ctx) on this radius,
    /// reading it for ctx gives (2 + 1) * 2 = 6. Additive modifiers run before multiplicative ones,
    /// whatever order they were added in.
    /// </summary>
    public static ModifyableInt MissileFactoryInterceptionRadius = new(2);
    public static ModifyableInt MissileFactoryTimePerMissile = new(10);
    public static ModifyableInt MissileFactoryCapacity = new(4);
    public static ModifyableInt MissileFactoryMaterialCostPerMissile = new(20);
    public static ModifyableInt MaxSectorCount = new(3);


    // Upgrade costs
    public static ModifyableInt UpgradeWaterBuildings = new(50);
    /// <summary>
    /// The upgrade costs are plain numbers like the rest; nothing in this class spends them or ties
    /// them to a resource.
    /// </summary>
    public static ModifyableInt UpgradeLavaBuildings = new(50);
    public static ModifyableInt UpgradeGeyserBuilding = new(50);

    public static ModifyableInt UpgradeMissileDefBuilding = new(50);

    public static ModifyableInt UpgradeNewSectorChoicesUnlock = new(50);
    public static ModifyableInt UpgradeNewSectorChoicesMoreOutcomes = new(75);

    public static ModifyableInt UpgradeExpeditionUnlock = new(100);
    public static ModifyableInt UpgradeExpeditionMoreOutcomes1 = new(50);
    public static ModifyableInt UpgradeExpeditionMoreOutcomes2 = new(100);

    public static ModifyableInt UpgradeCheaperRocket1 = new(25);
    public static ModifyableInt UpgradeCheaperRocket2 = new(50);
    public static ModifyableInt UpgradeCheaperRocket3 = new(100);

    public static ModifyableInt UpgradePortalAutomaticMaterialSending = new(10);
    /// <summary>
    /// This one is a float, so Multiply(0.5f, ctx) would halve it. The int values can only be
    /// multiplied by whole numbers.
    /// </summary>
    public static ModifyableFloat DemolishBuildingOptionRefundAmount = new(0.5f);

    // Rocket
    public static ModifyableInt RocketCost = new(20);
    /// <summary>
    /// Int modifiers use C#'s default unchecked arithmetic, so a large multiply wraps around
    /// instead of throwing.
    /// </summary>
    public static ModifyableInt RocketTicksPerMaterial = new(2);

    // MetaResource
    public static ModifyableInt MetaResourceMinYield = new(30);
    /// <summary>
    /// Min and max are independent variables, and a modifier on one leaves the other unchanged.
    /// </summary>
    public static ModifyableInt MetaResourceMaxYield = new(50);

    // ResearchBuilding
    public static ModifyableInt ResearchBuildingCyclesPerResearchPoint = new(15);
    /// <summary>
    /// Defaults to 1.0, the neutral factor for multiplication. Add(0.5f, ctx) would raise it to 1.5
    /// for that scope.
    /// </summary>
    public static ModifyableFloat ResearchBuildingResearchMultiplier = new(1.0f);

    // Buildings
    public static ModifyableInt DefaultAreaExpansion = new(2);

    public static ModifyableInt NewSectorStartingMaterial = new(20);

    // MainBuidling
    public static ModifyableInt MainBuildingOutMaterial = new(2);
    public static ModifyableInt MainBuildingOutEnergy = new(4);
    public static ModifyableInt MainBuildingOutFood = new(4);

    // World Buildings

    // House
    public static ModifyableInt HouseBuildingConstructionCost = new(2);
    public static ModifyableInt HouseBuildingInputFood = new(4);
    public static ModifyableInt HouseBuildingInputEnergy = new(4);
    public static ModifyableInt HouseBuildingOutputWorker = new(1);

    // Fisher
    public static ModifyableInt FisherBuildingConstructionCost = new(1);
    public static ModifyableInt FisherBuildingInputEnergy = new(5);
    public static ModifyableInt FisherBuildingInputWorker = new(1);
    public static ModifyableInt FisherBuildingOutputFood = new(10);   

    // Farm
    public static ModifyableInt FarmBuildingConstructionCost = new(2);
    public static ModifyableInt FarmBuildingInputEnergy = new(6);
    public static ModifyableInt FarmBuildingInputWorker = new(1);
    public static ModifyableInt FarmBuildingOutputFood = new(10);

    // Mining
    public static ModifyableInt MiningBuildingConstructionCost = new(2);
    public static ModifyableInt MiningBuildingInputEnergy = new(5);
    public static ModifyableInt MiningBuildingInputWorker = new(2);
    public static ModifyableInt MiningBuildingOutputMaterialDust = new(5);

    // Portal
    public static ModifyableInt PortalBuildingConstructionCost = new(60);
    public static ModifyableInt PortalBuildingInputEnergy = new(15);

    /// <summary>
    /// At the defaults this store equals 300 / 20 = 15 times the per-resource cost below, or one
    /// rocket-part cost of 250 with 50 to spare.
    /// </summary>
    public static ModifyableInt PortalBuildingEnergyStorageSize = new(300);
    public static ModifyableInt PortalBuildingEnergyCostPerResource = new(20); // Diese kosten gelten für Ein- und Ausgang (gleich 40 pro Eingang-Ausgang-Paar)
    public static ModifyableInt PortalBuildingEnergyCostPerRocketPart = new(250);
    public static ModifyableInt PortalBuildingEnergyStorageThresholdForActivation = new(5); // Gilt für Ein- und Ausgang

    // WaterTurbine
    public static ModifyableInt WaterTurbineBuildingConstructionCost = new(1);
    public static ModifyableInt WaterTurbineBuildingInputWorker = new(1);
    public static ModifyableInt WaterTurbineBuildingOutputEnergy = new(5);

    // WindTurbine
    public static ModifyableInt WindTurbineBuildingConstructionCost = new(3);
    public static ModifyableInt WindTurbineBuildingInputWorker = new(1);
    public static ModifyableInt WindTurbineBuildingOutputEnergy = new(10);

    // Geyser
    public static ModifyableInt GeyserBuildingConstructionCost = new(8);
    public static ModifyableInt GeyserBuildingOutputEnergy = new(10);
    public static ModifyableInt GeyserBuildingOutputRange = new(2);

    // MetaResourceExtractor
    public static ModifyableInt MetaResourceExtractorInputEnergy = new(10);
    public static ModifyableInt MetaResourceExtractorInputWorker = new(2);
    public static ModifyableInt MetaResourceExtractorConstructionCost = new(50);

    // POIBuildings
    public static ModifyableInt AIAssistantMessageDuration = new(7);

    // POIBuildAreaExpander
    public static ModifyableInt POIBuildAreaExpanderRadius = new(5);

    // POIEnergyToFoodConverter
    public static ModifyableInt POIEnergyToFoodConverterInput = new(3);
    public static ModifyableInt POIEnergyToFoodConverterOutput = new(10);

    // POIFoodToMaterialConverter
    public static ModifyableInt POIFoodToMaterialConverterInput = new(10);
    public static ModifyableInt POIFoodToMaterialConverterOutput = new(5);

    // POIPassiveEnergyGenerator
    public static ModifyableInt POIPassiveEnergyGeneratorOutput = new(6);

    // POIPassiveFoodGenerator
    public static ModifyableInt POIPassiveFoodGeneratorOutput = new(5);

    // POIPassiveMaterialGenerator
    public static ModifyableInt POIPassiveMaterialGeneratorOutput = new(5);
    /// <summary>
    /// Only an int, so any ratio stays whole; Multiply(2, ctx) would make it 60.
    /// </summary>
    public static ModifyableInt POIPassiveMaterialGeneratorMaterialDustPerMaterial = new(30);

    // Planets
    public static ModifyableInt PlanetSectorDestructionCycle = new(10);

}
