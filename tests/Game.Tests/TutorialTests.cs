using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Job 22: the tutorial's story tasks steer the player from the first main building to the rocket,
/// its pop-ups show once and are remembered; and the trigger rules the tasks rest on.
/// </summary>
public class TutorialTests : HostTest
{
    /// <summary>Titles of the pop-ups closed so far, in order.</summary>
    private readonly List<string> popups = new();

    private static PlanetSector Sector => Planet.Current.ActiveSector;

    private void StartTutorial()
    {
        OpenMenu("Tutorial");
        LaunchFirstPlanet();
    }

    private static string Line(string screen, string name) =>
        screen.Split('\n').Select(line => line.Trim()).FirstOrDefault(line => line.StartsWith(name + ": "))?.Substring(name.Length + 2);

    /// <summary>Reads the pop-up on screen to its last page and closes it, as long as one is open.</summary>
    private void ClosePopups()
    {
        for (var screen = Screen(); screen.Contains("TutorialTitle: "); screen = Screen())
        {
            if (screen.Contains("TutorialNext_Label"))
            {
                Run("click TutorialNext");
                continue;
            }
            popups.Add(Line(screen, "TutorialTitle"));
            Run("click TutorialDone");
        }
    }

    /// <summary>Plays on (pop-ups closed, one second at a time) until the condition holds.</summary>
    private void WaitFor(Func<bool> condition, int seconds = 120)
    {
        for (int i = 0; i < seconds && !condition(); i++)
        {
            ClosePopups();
            Run("wait 1");
        }
        Assert.True(condition());
    }

    /// <summary>Waits until the task list shows exactly the task KEY.</summary>
    private void Expect(string key)
    {
        var text = "StoryTaskText: " + key.Translate();
        WaitFor(() => Screen().Split('\n').Where(line => line.StartsWith("StoryTaskText: ")).SequenceEqual(new[] { text }), 300);
    }

    /// <summary>The build menu slot of T among the buildings it offers now.</summary>
    private static int Slot<T>() => PlanetBuildings.MenuOrder
        .Where(type => Planet.Current.UnlockedBuildingTypes.Contains(type) && (BuildMenuVisibilityConfig.Filter?.Invoke(type) ?? true)).ToList().IndexOf(typeof(T));

    /// <summary>Waits for the material, then builds T from the menu on tile (X, Y) of the active sector.</summary>
    private T Build<T>(int x, int y, int material) where T : AbstractBuilding
    {
        WaitFor(() => Sector.GetResource(Resource.MATERIAL) >= material, 300);
        ClosePopups();
        Run("key Menus/CancelBuildMode", "key Menus/CloseActiveCircleMenu", "key Menus/Build" + Slot<T>(), $"tile {x} {y}");
        return Assert.IsType<T>(Sector.Tiles[new Vector2Int(x, y)].GetBuilding());
    }

    private void Menu(int x, int y, string option)
    {
        ClosePopups();
        Run($"tile {x} {y}", "click " + option);
    }

    private void GoTo(int index)
    {
        while (Sector.Index != index)
        {
            Run("key CameraControls/CycleSectors " + (Sector.Index < index ? "1" : "-1"), "wait 0.5");
        }
    }

    /// <summary>Sends settlers through the portal on (X, Y), one at a time, once it has the energy.</summary>
    private void SendSettlers(int x, int y, int count)
    {
        var portal = (PortalBuilding)Sector.Tiles[new Vector2Int(x, y)].GetBuilding();
        for (int i = 0; i < count; i++)
        {
            WaitFor(() => portal.CheckSendResourceValidity(Resource.FROZEN_SETTLERS, 1));
            Menu(x, y, "$buildings/portal/contextMenu/Settler/Send1");
        }
    }

    private void Demolish(params (int x, int y)[] tiles)
    {
        foreach (var (x, y) in tiles)
        {
            Menu(x, y, "$buildings/shared/contextMenu/demolish/label");
        }
    }

    /// <summary>Plans the expedition on (X, Y), waits for it and completes it.</summary>
    private void Expedition(int x, int y)
    {
        var site = Sector.Tiles[new Vector2Int(x, y)].GetComponentInChildren<ExpeditionTarget>();
        WaitFor(() => Sector.GetResource(Resource.MATERIAL) >= site.TotalMaterialCost, 300);
        Menu(x, y, "ExpeditionBuild");
        WaitFor(() => site.ExpeditionState == ExpeditionTarget.State.droneTravelling);
        Menu(x, y, "DialogueConfirm");
        Run("wait 3");
        if (Screen().Contains("Choice_0"))
        {
            Run("click Choice_0");
        }
    }

    [Fact]
    public void TheTasksLeadFromTheFirstMainBuildingToTheRocket_EachOnScreen_PopupsOnce()
    {
        // Trigger rules on this play: the first mining rig gives its neighbours; the last sector
        // discovered with research tiles stays when an earlier sector is destroyed.
        var rigBuilt = new BuildingBuiltSingleTimeTrigger(typeof(MiningRigBuilding), BuildingBuiltSingleTimeTrigger.TilesToRetrieve.Neighbors);
        var researchFound = new SectorWithResourceDiscoveredTrigger(TileTag.METARESOURCE, SectorWithResourceDiscoveredTrigger.TilesToRetrieve.All);
        StartTutorial();
        Expect("$HUD/storyTask/BuildMainBuilding");
        // Only the tile the task points to is taken, and it is highlighted.
        Assert.Contains("highlighted tiles: S1 (1, -2)", Screen());
        Run("tile 2 -2");
        Assert.Empty(Sector.Buildings);
        Run("tile 1 -2");
        Assert.IsType<MainBuilding>(Sector.Tiles[new Vector2Int(1, -2)].GetBuilding());

        Expect("$HUD/storyTask/PlaceMineOnMineralTiles");
        Assert.Contains("highlighted tiles: S1 (3, -2)", Screen());
        // The menu offers the mining rig alone, in its first slot.
        Assert.Equal(0, Slot<MiningRigBuilding>());
        Build<MiningRigBuilding>(3, -2, 2);
        Assert.True(rigBuilt.check(out var rig));
        Assert.Equal(Sector.Tiles[new Vector2Int(3, -2)].N8Neighbours, rig.Tiles);
        Expect("$HUD/storyTask/PlaceHouseToSupplyMineWithWorkers");
        Build<HouseBuilding>(2, -2, 2);
        Expect("$HUD/storyTask/PlaceFarmToSupplyHouseWithFood");
        Build<IndustrialFarmBuilding>(3, -1, 2);
        Expect("$HUD/storyTask/PlaceTurbineToSupplyEnergyForYourBuildings");
        Build<WindTurbineBuilding>(2, -1, 3);
        Expect("$HUD/storyTask/SpeedupAndWaitForEnoughMaterialToBuildAPortal");
        Faster();
        Expect("$HUD/storyTask/BuildASecondHouseToFullySupplyTheMine");
        Build<HouseBuilding>(4, -2, 2);
        Expect("$HUD/storyTask/BuildAnotherTurbineToSupplyTheHouse");
        Build<WindTurbineBuilding>(4, -1, 3);
        Expect("$HUD/storyTask/WaitForTheRemainingMaterial");
        Faster();
        WaitFor(() => Sector.GetResource(Resource.MATERIAL) >= GlobalValues.PortalBuildingConstructionCost, 300);
        Expect("$HUD/storyTask/BuildPortalToVentureForth");
        var portal = Build<PortalBuilding>(0, -2, GlobalValues.PortalBuildingConstructionCost);

        Expect("$HUD/storyTask/PlaceTheNewMainBuildingAtASuitableLocation");
        WaitFor(() => Sector.Index == 1 && TileSelectionManager.ActiveTileSelection is MainBuildingTileSelection);
        Run("tile 0 0");
        Expect("$HUD/storyTask/ReturnToTheFirstColony");
        GoTo(0);
        Expect("$HUD/storyTask/ThePortalNeedsEnergy");
        Faster();
        Build<WindTurbineBuilding>(-1, -1, 3);
        Build<WindTurbineBuilding>(-1, -2, 3);
        Expect("$HUD/storyTask/SupplyTheTurbinesWithWorkers");
        Build<HouseBuilding>(0, -1, 2);
        Expect("$HUD/storyTask/WorkersNeedFood");
        Build<IndustrialFarmBuilding>(1, -1, 2);

        Expect("$HUD/storyTask/TransferYourSettlersToTheNextSectorViaThePortal");
        SendSettlers(0, -2, Galaxy.CurrentExcursion.SettlerBudget - 3);
        Expect("$HUD/storyTask/SomeSettlersAreStuckInYourHouses");
        Demolish((2, -2), (4, -2), (0, -1));
        SendSettlers(0, -2, 3);
        Assert.Equal(Galaxy.CurrentExcursion.SettlerBudget, Planet.Current.GetSectorByIndex(1).AmountSettlersOnSector());

        Expect("$HUD/storyTask/BuildAnotherPortalAndAdvanceToTheNextIsland");
        GoTo(1);
        Build<PortalBuilding>(1, 0, GlobalValues.PortalBuildingConstructionCost);
        Expect("$HUD/storyTask/GatherSomeResearchPointsByBuildingAResearchStationOnAResearchTile");
        WaitFor(() => Sector.Index == 2 && TileSelectionManager.ActiveTileSelection is MainBuildingTileSelection);
        Run("tile -1 0");
        // The research tiles are highlighted, and the portal is not offered until research is in.
        Assert.Contains("highlighted tiles: S3 (-2, -1), S3 (-1, 4)", Screen());
        Assert.Equal(-1, Slot<PortalBuilding>());
        Build<LocalMetaResourceExtractorBuilding>(-2, -1, GlobalValues.MetaResourceExtractorConstructionCost);
        // The station needs energy and two workers: two settlers through the portal and two houses
        // the main building feeds. No turbine fits beside it, so the main building's energy runs it
        // at 0.4.
        GoTo(1);
        SendSettlers(1, 0, 2);
        GoTo(2);
        Build<HouseBuilding>(-2, 0, 2);
        Build<HouseBuilding>(-1, -1, 2);

        Expect("$HUD/storyTask/BuildAnotherPortalAndAdvanceToTheNextIsland");
        // Three colonies: trying the portal opens no placement, it points to the cap.
        Run("key Menus/CancelBuildMode", "key Menus/Build" + Slot<PortalBuilding>());
        Assert.Null(TileSelectionManager.ActiveTileSelection);
        Expect("$HUD/storyTask/YouCannotBuildANewPortalWhileYouHaveThreeActiveColonies");
        GoTo(0);
        Menu(1, -2, "$buildings/shared/contextMenu/demolish/label");
        Run("click DialogueConfirm");
        WaitFor(() => Planet.Current.GetSectorByIndex(0) == null, 10);
        Assert.True(researchFound.check(out var found));
        Assert.Same(Planet.Current.GetSectorByIndex(2), found.Sector);
        researchFound.reset();
        Expect("$HUD/storyTask/NowBuildAnotherPortalToAdvanceToTheNextIsland");
        GoTo(2);
        Build<PortalBuilding>(0, 0, GlobalValues.PortalBuildingConstructionCost);

        Expect("$HUD/storyTask/ClickOnAnyExpeditionTarget");
        WaitFor(() => Sector.Index == 3 && TileSelectionManager.ActiveTileSelection is MainBuildingTileSelection);
        Run("tile -2 0");
        Assert.Contains("highlighted tiles: S4 (-4, -1), S4 (2, -1)", Screen());
        Expedition(-4, -1);
        Assert.False(Galaxy.CurrentExcursion.PieceCollected);
        Expect("$HUD/storyTask/DoMoreExpeditions");
        Expedition(2, -1);
        Assert.True(Galaxy.CurrentExcursion.PieceCollected);
        Run("wait 12", "click DialogueConfirm");

        Expect("$HUD/storyTask/BuildARocketToEscape");
        Faster();
        while (!Planet.Current.IsRocketBuilt)
        {
            Menu(-2, 0, "$buildings/main/contextMenu/rocket/build/label");
            WaitFor(() => !Sector.RocketManager.Rocket.Active, 300);
        }
        Expect("$HUD/storyTask/GatherAllYourSettlers");
        GoTo(1);
        SendSettlers(1, 0, Galaxy.CurrentExcursion.SettlerBudget - 2);
        GoTo(2);
        Demolish((-2, 0), (-1, -1));
        SendSettlers(0, 0, Galaxy.CurrentExcursion.SettlerBudget);

        Expect("$HUD/storyTask/LaunchTheRocket");
        GoTo(3);
        Menu(-2, 0, "$buildings/main/contextMenu/rocket/launch/label");
        Run("click RocketLaunchConfirm", "wait 16");
        var screen = Screen();
        Assert.Contains("GameOverResult: Excursion successful", screen);
        Assert.Contains("GameOverSettlers: 5 / 5", screen);

        // Each pop-up once, though houses, turbines and portals were built again.
        Assert.Equal(popups.Distinct(), popups);
        Assert.Subset(popups.ToHashSet(), new[] { "MainBuildingLocation", "HouseFunction", "WindTurbineFunction", "PortalFunctions", "ThirdSector", "MetaresourceTile" }
            .Select(name => $"$tutorial/{name}/title".Translate()).ToHashSet());
    }

    [Fact]
    public void APopupSeenOnceIsRemembered_ANewRunDoesNotShowItAgain()
    {
        StartTutorial();
        Run("wait 3");
        ClosePopups();
        Assert.Equal(new[] { "$tutorial/MainBuildingLocation/title".Translate() }, popups);
        var tutorials = Path.Combine(Application.persistentDataPath, "User", "Tutorials");

        Restart();
        Assert.Equal(new[] { "MainBuildingLocation" }, File.ReadAllLines(tutorials));
        Run("wait 1", "key Intro/Skip", "key Intro/Skip", "wait 1");
        LaunchFirstPlanet();
        Run("wait 3");
        var screen = Screen();
        Assert.Contains("StoryTaskText: " + "$HUD/storyTask/BuildMainBuilding".Translate(), screen);
        Assert.DoesNotContain("TutorialTitle", screen);

        // A name without content opens the pop-up with no page, and Done closes it.
        TutorialManager.ShowIfUnknownAndMemorize("NoSuchTutorial");
        Assert.Contains("PausedIcon", Run("wait 3", "screen"));
        Run("click TutorialDone");
        Assert.DoesNotContain("PausedIcon", Screen());
    }

    [Fact]
    public void AHighlightAskedForBeforeItsSectorIsAdded_IsKeptWhenTheSectorIsAdded()
    {
        StartTutorial();
        // A tile of a sector not added yet: TileHighlighter.Add takes it and makes the sector's set.
        var sector = SceneBuild.Create("Sector").AddComponent<PlanetSector>();
        var tile = SceneBuild.Create("Tile").AddComponent<Tile>();
        SceneBuild.Set(tile, "_gameWorld", sector);
        TileHighlighter.Add(tile);
        Planet.Current.RegisterSector(sector);

        var asked = (Dictionary<PlanetSector, HashSet<Vector2Int>>)typeof(TileHighlighter)
            .GetField("HighlightedTiles", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
        Assert.Contains(tile.GridPosition, asked[sector]);
    }

    /// <summary>Ticks the task list as Planet.Update does.</summary>
    private static void Tick(int frames = 3)
    {
        for (int i = 0; i < frames; i++)
        {
            StoryTaskManager.Instance.UpdateTasks();
        }
    }

    [Fact]
    public void ChainedTasksActivateInOrder_OnTheirOwnTriggerToo_AndReportEachChangeOnce()
    {
        bool firstDone = false, secondReady = false, secondDone = false;
        var tasks = new StoryTask("first", completionTrigger: () => firstDone)
            .Chain("second", completionTrigger: () => secondDone, activationTrigger: () => secondReady)
            .Chain(new StoryTask("third", null, null, false));
        var events = new List<string>();
        Action<StoryTask> activated = task => events.Add("+" + task.translationKey), completed = task => events.Add("-" + task.translationKey);
        StoryTaskManager.StoryTaskActivated += activated;
        StoryTaskManager.StoryTaskCompleted += completed;
        try
        {
            StoryTaskManager.Instance.SetTasks(tasks);
            secondReady = true;
            Tick(5);
            // The second waits for the first, though its own trigger has passed.
            Assert.Equal(new[] { "+first" }, events);
            firstDone = true;
            Tick();
            Assert.Equal(new[] { "+first", "-first", "+second" }, events);
            secondDone = true;
            // A task without triggers passes straight through once the earlier ones are done.
            Tick(5);
            Assert.Equal(new[] { "+first", "-first", "+second", "-second", "+third", "-third" }, events);
            Assert.All(tasks, task => Assert.Equal(StoryTask.TaskState.done, task.State));
            Assert.Empty(StoryTaskManager.Instance.ActiveStoryTasks);
        }
        finally
        {
            StoryTaskManager.StoryTaskActivated -= activated;
            StoryTaskManager.StoryTaskCompleted -= completed;
            StoryTaskManager.Instance.SetTasks(new List<StoryTask>());
        }
    }

    [Fact]
    public void PlusKeepsOrderAndProgress_AmpersandNeedsAll_BarAny_EventStepsCountOnlyInTheirTurn()
    {
        bool a = false, b = false;
        var first = new GameplayTrigger(() => a);
        var second = new GameplayTrigger(() => b);
        var sequence = first + second;
        var all = first & second;
        var any = first | second;
        foreach (var trigger in new[] { sequence, all, any })
        {
            trigger.Initialize();
        }
        b = true;
        Assert.Equal((false, false, true), ((bool)sequence, (bool)all, (bool)any));
        a = true;
        Assert.Equal((true, true, true), ((bool)sequence, (bool)all, (bool)any));
        a = false;
        // The sequence keeps what was passed; the others look again.
        Assert.Equal((true, false, true), ((bool)sequence, (bool)all, (bool)any));

        // Two houses in a row: each step listens only from its turn on.
        var house = new GameObject("House").AddComponent<HouseBuilding>();
        var twoHouses = new SequentialGameplayTrigger(GameplayTriggerFactory.BuildingBuiltTrigger<HouseBuilding>(), GameplayTriggerFactory.BuildingBuiltTrigger<HouseBuilding>());
        GlobalEvents.BuildingBuilt?.Invoke(house);
        twoHouses.Initialize();
        GlobalEvents.BuildingBuilt?.Invoke(new GameObject("Turbine").AddComponent<WindTurbineBuilding>());
        Assert.False(twoHouses);
        GlobalEvents.BuildingBuilt?.Invoke(house);
        Assert.False(twoHouses);
        GlobalEvents.BuildingBuilt?.Invoke(house);
        Assert.True(twoHouses);
        twoHouses.Dispose();
    }
}
