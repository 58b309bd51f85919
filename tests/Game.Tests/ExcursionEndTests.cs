/*
 * Plays whole excursions through the host to test how one ends: the rocket built and moved between
 * sectors, the launch, giving up, running out of settlers and resetting a trip. ExcursionHostTest
 * starts a repeatable trip and provides the steps the tests share. OpenSecondSector leaves the
 * camera on the first sector, so a test cycles sectors before it uses the second main building's
 * menu. Results are read first from the game-over screen and then from the galaxy's log tab, which
 * shows what came back to the galaxy.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// A trip to the forest planet on Easy (5 settlers) with a fixed galaxy seed, so the sectors and
/// their meteors repeat; the portal, the second sector and the context menus.
/// </summary>
public abstract class ExcursionHostTest : PlanetHostTest
{
    /// <summary>Sends the settlers less the ones taken off the budget; the player has seen the tutorial pop-ups.</summary>
    protected void StartTrip(int budgetLess = 0, params string[] unlockedUpgrades) => StartTripTo(0, budgetLess, unlockedUpgrades);

    /// <summary>The same trip to another planet of the galaxy.</summary>
    protected void StartTripTo(int planet, int budgetLess, params string[] unlockedUpgrades)
    {
        OpenMenu();
        // The seed, the upgrades and the seen tutorials are all set while the menu is open, before
        // the planet is clicked.
        Galaxy.ActiveGalaxy.Seed = 4242;
        Galaxy.ActiveGalaxy.UnlockedUpgrades.UnionWith(unlockedUpgrades);
        MarkTutorialsSeen();
        Run("click Planet_" + planet);
        // One click per settler held back, none when budgetLess is 0; on Easy, budgetLess 2 sends
        // 3 of the 5 settlers.
        Run(Enumerable.Repeat("click BudgetLess", budgetLess).ToArray());
        // The intro is skipped twice, then given six seconds before the test acts on the planet.
        Run("click Launch", "key Intro/Skip", "key Intro/Skip", "wait 6");
    }

    /// <summary>
    /// The main building, a portal beside it (its material given), the second sector's main
    /// building after its intro; back on the first sector.
    /// </summary>
    protected (MainBuilding main, PortalBuilding portal, MainBuilding main2) OpenSecondSector()
    {
        var main = PlaceMain();
        // Exactly the portal's cost is added, so the build does not rest on the sector's own
        // stock.
        Sector.AddResource(Resource.MATERIAL, GlobalValues.PortalBuildingConstructionCost);
        var portal = Build<PortalBuilding>(5, Around(main.OccupiedTile, PlanetScene.Tiles.Wood));
        // Eight seconds for the portal to open the second sector, then the camera moves there so
        // its main building can be placed.
        Run("wait 8", "key CameraControls/CycleSectors 1", "wait 1");
        Assert.Equal(2, Planet.Current.SectorCount);
        var main2 = PlaceMain();
        // The camera goes back to the first sector before the method returns.
        Run("key CameraControls/CycleSectors -1", "wait 1");
        return (main, portal, main2);
    }

    /// <summary>Opens the building's context menu and clicks the option.</summary>
    protected void Menu(AbstractBuilding building, string option) => Run("tile " + At(building.OccupiedTile), "click " + option);

    /// <summary>
    /// The energy the portal holds now; moving a rocket part needs
    /// PortalBuildingEnergyCostPerRocketPart of it.
    /// </summary>
    protected static int PortalEnergy(PortalBuilding portal) => portal.StoredResources[Resource.ENERGY].current;

    protected void WaitFor(Func<bool> done, int seconds = 60)
    {
        // Checks once per simulated second, up to the given number, and stops as soon as the
        // condition holds; the last check fails the test if it never did.
        for (int i = 0; i < seconds && !done(); i++)
        {
            Run("wait 1");
        }
        Assert.True(done());
    }

    /// <summary>
    /// Expects two sectors, as OpenSecondSector leaves them.
    /// </summary>
    protected static (PlanetSector first, PlanetSector second) Sectors => (Planet.Current.PlanetSectors[0], Planet.Current.PlanetSectors[1]);
}

/// <summary>Jobs 17 (the rocket, the end of the trip) and 21 (losing), and the rules they rest on.</summary>
public class ExcursionEndTests : ExcursionHostTest
{
    /// <summary>
    /// Context menu options of the main building, given by their text keys.
    /// </summary>
    private const string BuildRocket = "$buildings/main/contextMenu/rocket/build/label", Launch = "$buildings/main/contextMenu/rocket/launch/label";

    [Fact]
    public void TheRocketIsBuiltPartByPart_MovedOn_Launched_AndTheTripIsLoggedInTheGalaxy()
    {
        StartTrip();
        var (main, portal, main2) = OpenSecondSector();
        var (first, second) = Sectors;
        Run("wait 10");
        // Two settlers go through the portal to the second sector, where the rocket will be
        // launched.
        Menu(portal, "$buildings/portal/contextMenu/Settler/Send1");
        Menu(portal, "$buildings/portal/contextMenu/Settler/Send1");
        // Material for three parts, as the fourth is paid on the second sector with one
        // RocketCost.
        first.AddResource(Resource.MATERIAL, 3 * GlobalValues.RocketCost);
        Faster();
        for (int part = 1; part <= 3; part++)
        {
            // Each part needs its own build order: the rocket is active while building and stops
            // once the part is done.
            Menu(main, BuildRocket);
            Assert.True(first.RocketManager.Rocket.Active);
            WaitFor(() => first.RocketManager.Rocket.CompletedParts == part);
            Assert.False(first.RocketManager.Rocket.Active);
        }
        var rocket = first.RocketManager.Rocket;
        // The rocket moves only when the portal holds the energy for a part.
        WaitFor(() => PortalEnergy(portal) >= GlobalValues.PortalBuildingEnergyCostPerRocketPart);
        Menu(portal, "$buildings/portal/contextMenu/Rocket/Send");
        // The same rocket object passes to the second sector, and its three finished parts show at
        // that main building's tile.
        Assert.Same(rocket, second.RocketManager.Rocket);
        Assert.False(first.RocketManager.HasRocket);
        Assert.Equal(3, main2.OccupiedTile.GetComponentsInChildren<Transform>().Count(t => t.name.StartsWith("RocketPartModel")));

        second.AddResource(Resource.MATERIAL, GlobalValues.RocketCost);
        Run("key CameraControls/CycleSectors 1", "wait 1");
        Menu(main2, BuildRocket);
        WaitFor(() => rocket.IsDone);
        // What a research station would have gathered on this trip.
        Galaxy.CurrentExcursion.CollectedResources = 12;
        Menu(main2, Launch);
        Assert.Contains("RocketLaunchPrompt: Launch the rocket now? The excursion ends.", Screen());
        // Launching asks first; confirming ends the trip.
        Run("click RocketLaunchConfirm", "wait 4");
        var screen = Screen();
        Assert.Contains("GameOverResult: Excursion successful", screen);
        // The two settlers sent to the rocket's sector escape, of the five that set out, with the
        // research set above.
        Assert.Contains("GameOverReason: 2 settlers escaped with the rocket.", screen);
        Assert.Contains("GameOverSettlers: 2 / 5", screen);
        Assert.Contains("GameOverResearch: 12", screen);

        // Spacebar leaves the result screen; the log tab then shows the galaxy with 2 settlers and
        // 12 research returned.
        Run("key Menus/Spacebar", "wait 1", "click Tab_Log", "wait 6");
        screen = Screen();
        Assert.Contains("SettlerCount: <mspace=.6em>2</mspace>", screen);
        Assert.Contains("ResearchCount: <mspace=.6em>12</mspace>", screen);
        // The columns are padded with spaces, hence the + after each label and \s+ between lines.
        Assert.Matches("Settlers sent +: 5\\s+Settlers returned +: 2\\s+Research +: 12", screen);
    }

    [Fact]
    public void GivingUpEndsTheTripAsAFailure_NothingComesBack_AndTheGalaxyLogsIt()
    {
        StartTrip(budgetLess: 2);
        PlaceMain();
        // Set as in the successful trip, to show that a failure brings no research back.
        Galaxy.CurrentExcursion.CollectedResources = 12;
        Run("wait 2", "click GiveUp", "wait 1");
        var screen = Screen();
        Assert.Contains("GameOverResult: Excursion failed", screen);
        Assert.Contains("GameOverReason: gave up", screen);
        // Three were sent, as two were held back.
        Assert.Contains("GameOverSettlers: 0 / 3", screen);
        Assert.Contains("GameOverResearch: 0", screen);

        Run("key Menus/Spacebar", "wait 1", "click Tab_Log", "wait 6");
        screen = Screen();
        // The two settlers held back stay in the galaxy; none of the three sent return.
        Assert.Contains("SettlerCount: <mspace=.6em>2</mspace>", screen);
        Assert.Matches("Settlers sent +: 3\\s+Settlers returned +: 0\\s+Research +: 0", screen);
    }

    /// <summary>
    /// Giving up a colony (its main building) loses its sector, and the newest sector's main
    /// building stays the capitol (flag, rocket beside it); the trip ends with the last one.
    /// </summary>
    [Fact]
    public void GivingUpAColonyLosesItsSector_TheRemainingSectorIsTheCapitol_TheTripIsLostWithTheLastSector()
    {
        StartTrip();
        var (main, portal, main2) = OpenSecondSector();
        var second = Sectors.second;
        // The newest sector's main building is the capitol from the start.
        Assert.True(main2.IsCapitol);
        Assert.False(main.IsCapitol);
        Run("wait 6");
        Menu(portal, "$buildings/portal/contextMenu/Settler/Send1");
        Menu(main, "$buildings/shared/contextMenu/demolish/label");
        Assert.Contains("DialogueTitle: Give up colony", Screen());
        // Confirming removes the first sector; the trip goes on with the second, whose main
        // building keeps the flag and the rocket anchor beside it.
        Run("click DialogueConfirm", "wait 8");
        Assert.Same(second, Planet.Current.PlanetSectors.Single());
        Assert.NotNull(Galaxy.CurrentExcursion);
        Assert.True(main2.transform.Find("Visuals/MainFlag").gameObject.activeSelf);
        Assert.True(main2.IsCapitol);
        Assert.Equal("RocketAnchorBesideFlag", main2.GetPositionForRocket().name);

        Menu(main2, "$buildings/shared/contextMenu/demolish/label");
        // Giving up the last colony ends the trip with no settlers saved, 0 of 5.
        Run("click DialogueConfirm", "wait 8");
        var screen = Screen();
        Assert.Contains("GameOverResult: Excursion failed", screen);
        Assert.Contains("GameOverReason: Your main building was destroyed.", screen);
        Assert.Contains("GameOverSettlers: 0 / 5", screen);
    }

    [Fact]
    public void WithoutSettlersTheTripIsLost()
    {
        StartTrip();
        PlaceMain();
        // As when the houses holding them are hit.
        Sector.RemoveResource(Resource.FROZEN_SETTLERS, 5);
        // All five settlers of the Easy trip are gone; two seconds later the trip is lost and no
        // excursion remains.
        Run("wait 2");
        Assert.Contains("GameOverReason: All your settlers are gone.", Screen());
        Assert.Null(Galaxy.CurrentExcursion);
    }

    /// <summary>One material every two ticks while building; each part stops the building; cancelling the launch keeps the trip.</summary>
    [Fact]
    public void TheRocketTakesAMaterialEveryTwoTicksWhileBuilding_EachPartStopsIt()
    {
        StartTrip();
        var main = PlaceMain();
        // The build order is given while the game is paused, so material use begins only after the
        // game resumes and the start tick is read.
        Run("click PauseButton");
        Menu(main, BuildRocket);
        var rocket = Sector.RocketManager.Rocket;
        Run("click PauseButton");
        int start = Planet.GameTick;
        WaitTicks(start + 9);
        // Nine ticks at one material every two give 4, the odd tick giving none.
        Assert.Equal(4, rocket.ConsumedMaterial);

        Menu(main, "$buildings/main/contextMenu/rocket/stop/label");
        WaitTicks(start + 13);
        // Stopped, the rocket uses nothing over four more ticks.
        Assert.Equal(4, rocket.ConsumedMaterial);

        Menu(main, BuildRocket);
        // One material short of a part, so the next material consumed completes it.
        Sector.RocketManager.CheatSetProgress(GlobalValues.RocketCost - 1);
        WaitTicks(start + 16);
        // On completing a part the rocket counts it, empties its material for the next one and
        // stops.
        Assert.Equal((1, 0, false), (rocket.CompletedParts, rocket.ConsumedMaterial, rocket.Active));
        Menu(main, Launch);
        // With one part of four done, the launch option shows no prompt.
        Assert.DoesNotContain("RocketLaunchPrompt", Screen());

        // The other three parts are marked done directly, making four.
        rocket.MarkCurrentPartDone();
        rocket.MarkCurrentPartDone();
        rocket.MarkCurrentPartDone();
        Run("wait 1");
        Menu(main, Launch);
        Assert.Contains("RocketLaunchPrompt", Screen());
        // Cancelling closes the prompt and keeps the trip running.
        Run("click RocketLaunchCancel", "wait 16");
        Assert.DoesNotContain("RocketLaunchPrompt", Screen());
        Assert.NotNull(Galaxy.CurrentExcursion);
    }

    [Fact]
    public void TheRocketMovesOnlyBetweenParts_WhenThePortalHasTheEnergy()
    {
        StartTrip();
        var (main, portal, main2) = OpenSecondSector();
        var (first, second) = Sectors;
        Menu(main, BuildRocket);
        // While the rocket is building its first part, sending it moves nothing.
        Menu(portal, "$buildings/portal/contextMenu/Rocket/Send");
        Assert.False(second.RocketManager.HasRocket);

        Faster();
        // Waits until a part is done and the portal has the energy to move it.
        WaitFor(() => PortalEnergy(portal) >= GlobalValues.PortalBuildingEnergyCostPerRocketPart && first.RocketManager.Rocket.CompletedParts == 1);
        // Building again makes the rocket active, and the send is refused once more.
        Menu(main, BuildRocket);
        Menu(portal, "$buildings/portal/contextMenu/Rocket/Send");
        Assert.False(second.RocketManager.HasRocket);

        Menu(main, "$buildings/main/contextMenu/rocket/stop/label");
        // Stopped between parts, the rocket moves, and its one part model now stands at the second
        // main building only.
        Menu(portal, "$buildings/portal/contextMenu/Rocket/Send");
        Assert.True(second.RocketManager.HasRocket);
        Assert.Single(main2.OccupiedTile.GetComponentsInChildren<Transform>(), t => t.name.StartsWith("RocketPartModel"));
        Assert.DoesNotContain(main.OccupiedTile.GetComponentsInChildren<Transform>(), t => t.name.StartsWith("RocketPartModel"));
    }

    /// <summary>The settlers of the rocket's sector return, wherever the launch was chosen.</summary>
    [Fact]
    public void LaunchedFromAnotherSector_TheRocketsSettlersReturnAndTheReasonCountsThem()
    {
        StartTrip();
        var (main, portal, main2) = OpenSecondSector();
        Run("wait 6");
        // One of the five goes to the second sector, so four stay with the rocket in the first.
        Menu(portal, "$buildings/portal/contextMenu/Settler/Send1");
        Menu(main, BuildRocket);
        var rocket = main.Sector.RocketManager.Rocket;
        // The parts are marked done directly until the rocket is done.
        while (!rocket.IsDone)
        {
            rocket.MarkCurrentPartDone();
        }
        Run("wait 2", "key CameraControls/CycleSectors 1", "wait 1");
        // The launch is chosen at the second main building, yet the rocket and the settlers who
        // escape are the first sector's.
        Menu(main2, Launch);
        Run("click RocketLaunchConfirm", "wait 16");
        var screen = Screen();
        Assert.Contains("GameOverReason: 4 settlers escaped with the rocket.", screen);
        Assert.Contains("GameOverSettlers: 4 / 5", screen);
    }

    [Fact]
    public void AResetTripReturnsItsSettlers_TheGalaxyKeepsItsResearch()
    {
        // A galaxy made directly, without the host's menu.
        var galaxy = Galaxy.GenerateNewAndSetActive(Difficulty.EASY);
        galaxy.CollectedResources[Resource.RESEARCH] = 30;
        // Three of the five settlers go on the trip, and the trip then collects 12.
        galaxy.StartPlanetExcursion(galaxy.GetPlanetInfo(0), 3);
        Galaxy.CurrentExcursion.CollectedResources = 12;
        galaxy.ResetPlanetExcursion();
        // The three return to make 5, and research stays 30, so the trip's 12 are not added.
        Assert.Equal((30, 5), (galaxy.CollectedResources[Resource.RESEARCH], galaxy.SettlerContingent));
        Assert.Null(Galaxy.CurrentExcursion);
        Assert.Empty(galaxy.ExploredPlanets);
    }

    private void WaitTicks(int tick)
    {
        // Polls every tenth of a second so it stops close to the tick; it returns only once the
        // tick is reached, so the game must not be paused.
        while (Planet.GameTick < tick)
        {
            Run("wait 0.1");
        }
    }
}
