using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>Job 16 (the portal: a new sector, its cards, sending through it) and the rules of sending.</summary>
public class PortalTests : ExcursionHostTest
{
    [Fact]
    public void APortalOpensASecondSectorBesideTheFirst_SettlersAndMaterialGoThroughIt()
    {
        StartTrip();
        var (_, portal, _) = OpenSecondSector();
        var (first, second) = Sectors;
        Assert.Equal(first.transform.position + new Vector3(36f, 0f, 0f), second.transform.position);
        var log = File.ReadAllText(Path.Combine(Application.persistentDataPath, "AutarkisLog.txt"));
        Assert.Contains($"SectorGenerated seed={first.Seed} sector=0", log);
        Assert.Contains($"SectorGenerated seed={second.Seed} sector=1", log);

        Run("wait 10", "click PauseButton");
        int energy = PortalEnergy(portal), material = first.GetResource(Resource.MATERIAL), received = second.GetResource(Resource.MATERIAL);
        Menu(portal, "$buildings/portal/contextMenu/Settler/Send1");
        Menu(portal, "$buildings/portal/contextMenu/Material/Send1");
        Assert.Equal((4, 1), (first.AmountSettlersOnSector(), second.AmountSettlersOnSector()));
        Assert.Equal((material - 1, received + 1), (first.GetResource(Resource.MATERIAL), second.GetResource(Resource.MATERIAL)));
        Assert.Equal(energy - 2 * GlobalValues.PortalBuildingEnergyCostPerResource, PortalEnergy(portal));
        Assert.Matches("FrozenSettlers: 1\\s+Material: \\d+\\s+MaterialCapacity: \\d+\\s+SectorNumber: S2", Screen());
    }

    [Fact]
    public void WithChoicesTheWorldWaitsForACard_TheChosenCardsModifiersShapeTheSector()
    {
        StartTrip();
        var main = PlaceMain();
        Planet.NewSectorChoiceCount.Add(1, Planet.Current);
        Sector.AddResource(Resource.MATERIAL, GlobalValues.PortalBuildingConstructionCost);
        Build<PortalBuilding>(5, Around(main.OccupiedTile, PlanetScene.Tiles.Wood));
        var screen = Run("wait 3", "screen");
        Assert.Equal(0f, Time.timeScale);
        Assert.Single(Planet.Current.PlanetSectors);
        // One random card, one with every modifier of the first group, one without modifiers.
        Assert.Equal(3, Regex.Matches(screen, "SectorCardName: [0-9.]+° [NS], [0-9.]+° [EW]").Count);
        Assert.Equal(2, Regex.Matches(screen, "SectorCardModifierText: ").Count);
        Assert.Equal(2, Regex.Matches(screen, "SectorCardModifierText: More minerals").Count);

        Run("click SectorCard(Clone)", "wait 6");
        Assert.DoesNotContain("SectorCard", Screen());
        Assert.Equal(1f, Time.timeScale);
        int Minerals(PlanetSector sector) => sector.Tiles.Values.Count(tile => tile.Config == PlanetScene.Tiles.Minerals);
        // The base generation speckles one mineral per 14 tiles, the card one more per 10.
        Assert.True(Minerals(Planet.Current.PlanetSectors[1]) > Minerals(Planet.Current.PlanetSectors[0]) + 5);
    }

    /// <summary>Each option checks the portal's energy (20 a unit) and the sector's stock; only the sending portal pays.</summary>
    [Fact]
    public void SendingNeedsEnergyForEveryUnitAndTheUnits_OnlyTheSendingPortalPays()
    {
        StartTrip();
        var (_, portal, _) = OpenSecondSector();
        var (first, second) = Sectors;
        Run("wait 12", "click PauseButton");
        int energy = PortalEnergy(portal);
        Assert.InRange(energy, 40, 199);

        Menu(portal, "$buildings/portal/contextMenu/Settler/Send10");
        Menu(portal, "$buildings/portal/contextMenu/Material/Send10");
        Assert.Equal((5, 0), (first.AmountSettlersOnSector(), second.AmountSettlersOnSector()));
        Assert.Equal(energy, PortalEnergy(portal));

        first.RemoveResource(Resource.MATERIAL, first.GetResource(Resource.MATERIAL));
        Menu(portal, "$buildings/portal/contextMenu/Material/Send1");
        Assert.Equal(energy, PortalEnergy(portal));

        Menu(portal, "$buildings/portal/contextMenu/Settler/Send1");
        Menu(portal, "$buildings/portal/contextMenu/Settler/Send1");
        Assert.Equal((3, 2), (first.AmountSettlersOnSector(), second.AmountSettlersOnSector()));
        Assert.Equal(energy - 40, PortalEnergy(portal));
    }

    /// <summary>The bought upgrade lets a portal send material by itself each tick: 10 while it has the energy, else 1.</summary>
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void AutomaticSendingNeedsItsUpgrade_ThenSendsTenOrOneEachTick(bool bought)
    {
        StartTrip(0, bought ? new[] { "PortalAutomaticMaterialSending" } : new string[0]);
        var (_, portal, _) = OpenSecondSector();
        var (first, second) = Sectors;
        first.AddResource(Resource.MATERIAL, 30);
        Faster();
        Run("wait 12");
        Assert.True(PortalEnergy(portal) >= 200);
        int received = second.GetResource(Resource.MATERIAL);

        // The pointer rests on the fifth of six slots while the option is chosen; the menu that
        // opens again focuses the slot under the pointer as soon as it moves.
        Run("tile " + At(portal.OccupiedTile));
        var menu = Object.FindObjectOfType<HalfRadialMenuController>();
        var pointer = new PointerEventData(EventSystem.current) { position = menu.transform.TransformPoint(new Vector3(200f, 200f, 0f)) };
        menu.OnPointerMove(pointer);
        Run("click $buildings/portal/contextMenu/Material/autoSendStart");
        menu.OnPointerMove(pointer);
        Assert.Contains("selected: $buildings/portal/contextMenu/Material/autoSend", Screen());
        Run("wait 2");
        // Ten at once, then one a tick while the energy lasts (20 a unit, about 4 gained a tick).
        Assert.InRange(second.GetResource(Resource.MATERIAL) - received, bought ? 11 : 0, bought ? 21 : 1);
        Assert.Equal(bought, PortalEnergy(portal) < 20);
    }
}
