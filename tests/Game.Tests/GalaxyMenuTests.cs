/*
 * End-to-end tests of the galaxy menu driven through the host's text commands. Run sends clicks,
 * key presses, pointer moves and waits, and Screen returns the visible UI as "Name: text" lines.
 * Each test opens the menu at a difficulty and then either drives the UI or edits
 * Galaxy.ActiveGalaxy directly. It then checks the galaxy state, the save file at
 * GalaxySaveFileTestPath and the screen text. Launch and ReturnFromExcursion make up one trip, and
 * they are always used as a pair. GalaxyRuleTests calls the Galaxy methods directly to check seeds
 * and planet locks.
 */
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Jobs 4-9: star map, excursion start, upgrades, new game, mission log, ship and resources.</summary>
public class GalaxyMenuTests : HostTest
{
    /// <summary>
    /// This replaces the research total rather than adding to it, so SetResearch(50) after a
    /// purchase leaves exactly 50 to spend.
    /// </summary>
    private static void SetResearch(int amount) => Galaxy.ActiveGalaxy.CollectedResources[Resource.RESEARCH] = amount;

    /// <summary>Plans and launches an excursion from the menu; the planet scene loads.</summary>
    private void Launch(int planet, int budgetDown)
    {
        Run("click Planet_" + planet);
        Run(Enumerable.Repeat("click BudgetLess", budgetDown).ToArray());
        Run("click Launch", "key Intro/Skip", "key Intro/Skip", "wait 1");
    }

    /// <summary>
    /// Ends the running excursion as a rocket extraction does (no planet passed: nobody returns),
    /// then goes back to the galaxy as the result screen does.
    /// </summary>
    private void ReturnFromExcursion(int research, bool piece)
    {
        // The trip's research, part flag and success flag are set on CurrentExcursion before
        // CompletePlanetExcursion, because the tests below find these values back in the galaxy
        // afterwards.
        var trip = Galaxy.CurrentExcursion;
        trip.CollectedResources = research;
        trip.PieceCollected = piece;
        trip.ExtractionSuccessful = true;
        Galaxy.ActiveGalaxy.CompletePlanetExcursion(null);
        // After the galaxy scene is reloaded, the one-second wait gives the menu time to build
        // before Screen is read.
        SceneManager.LoadScene(GalaxyScene.Name);
        Run("wait 1");
    }

    [Fact]
    public void StarMapShowsNamesAndBiomes_AndHardBuysALockedPlanetWithResearch()
    {
        // Hard is used because planet 1 starts locked there, while planet 0 starts open.
        OpenMenu("Hard");
        var screen = Screen();
        string[] biomes = { "Forest", "Desert", "Mushroom fields", "Volcanic wastelands" };
        for (int i = 0; i < 4; i++)
        {
            Assert.Contains($"Planet_{i}_Name: {Galaxy.ActiveGalaxy.GetPlanetInfo(i).Name}", screen);
            Assert.Contains($"Planet_{i}_Biome: {biomes[i]}", screen);
        }
        Assert.DoesNotContain("WinText", screen);

        // Pointing at the locked planet shows its cost of 40 in red and plays the hover sound. The
        // open planet 0 shows no cost at all.
        screen = Run("point Planet_1", "screen");
        Assert.Contains("UnlockCost: <color=red><mspace=.6em>-40</mspace></color>", screen);
        Assert.Contains("ui_hover", screen);
        Assert.DoesNotContain("UnlockCost", Run("point Planet_0", "screen"));
        // With no research, the click neither unlocks the planet nor opens the mission plan.
        Run("click Planet_1");
        Assert.DoesNotContain(1, Galaxy.ActiveGalaxy.UnlockedPlanets);
        Assert.DoesNotContain("MissionPlanTitle", Screen());

        // 45 research covers the cost of 40 and leaves 5. This click only unlocks the planet, and
        // the next click opens its plan.
        SetResearch(45);
        Run("click Planet_1");
        Assert.Contains(1, Galaxy.ActiveGalaxy.UnlockedPlanets);
        Assert.Contains("ResearchCount: <mspace=.6em>5</mspace>", Screen());

        Run("click Planet_1");
        Assert.Contains("MissionPlanTitle: " + Galaxy.ActiveGalaxy.GetPlanetInfo(1).Name, Screen());
    }

    [Fact]
    public void PlanTheBudgetWithinItsBounds_LaunchTakesTheSettlersToThePlanet()
    {
        OpenMenu("Easy");
        Run("click Planet_2");
        // The budget already sits at its top here, so BudgetMore leaves it at 5. Five presses of
        // BudgetLess stop at 1, never at 0, and two presses of BudgetMore then give 3.
        Assert.Contains("BudgetValue: 5", Screen());
        Run("click BudgetMore");
        Assert.Contains("BudgetValue: 5", Screen());
        Run("click BudgetLess", "click BudgetLess", "click BudgetLess", "click BudgetLess", "click BudgetLess");
        Assert.Contains("BudgetValue: 1", Screen());
        Run("click BudgetMore", "click BudgetMore");
        Assert.Contains("BudgetValue: 3", Screen());

        Run("click Launch");
        Assert.Contains("MissionExplainText", Screen());
        Run("key Intro/Skip", "key Intro/Skip", "wait 1");

        Assert.Equal(GameHost.PlanetSceneName, SceneManager.GetActiveScene().name);
        // Launching takes the 3 budgeted settlers out of the contingent of 5, which leaves 2.
        Assert.Equal(2, Galaxy.ActiveGalaxy.SettlerContingent);
        Assert.Equal(2, Galaxy.CurrentExcursion.TargetPlanetIndex);
        Assert.Equal(3, Galaxy.CurrentExcursion.SettlerBudget);
    }

    [Fact]
    public void BudgetStopsAtTheMaximum_AndTheTutorialHidesTheBudgetButtons()
    {
        OpenMenu("Easy");
        // The contingent is raised to 40 so that the cap the budget meets is
        // Galaxy_MaxSettlersPerExcursion and not the contingent.
        Galaxy.ActiveGalaxy.SettlerContingent = 40;
        Run("click Planet_0", "click BudgetMore");
        Assert.Contains($"BudgetValue: {(int)GlobalValues.Galaxy_MaxSettlersPerExcursion}", Screen());

        // This deletes the save and starts a Tutorial galaxy. Its planet 0 is a training ground,
        // and its plan offers no budget buttons.
        Run("click MissionPlanCancel", "click DeleteSaveButton", "click ConfirmDelete_Yes", "wait 1", "click Difficulty_Tutorial", "wait 1", "key Intro/Skip", "key Intro/Skip", "wait 1", "click Planet_0");
        var screen = Screen();
        Assert.Contains("MissionPlanSurface: Surface: Training ground", screen);
        Assert.DoesNotContain("BudgetMore", screen);
    }

    [Fact]
    public void UpgradeIsRefusedWithoutResearch_AndBoughtWithEnough()
    {
        OpenMenu("Easy");
        Run("click Tab_Upgrades");
        var screen = Screen();
        Assert.Contains("Upgrade_PortalAutomaticMaterialSending_Name: Automatic sending", screen);
        // The cost reads as research held over research needed, here 0 of 10.
        Assert.Contains("Upgrade_PortalAutomaticMaterialSending_Cost: 0 / 10 (RESEARCH)", screen);
        Assert.DoesNotContain("Planet_0_Name", screen);

        // With 0 of 10 research, the click buys nothing.
        Run("click Upgrade_PortalAutomaticMaterialSending");
        Assert.Empty(Galaxy.ActiveGalaxy.UnlockedUpgrades);

        SetResearch(30);
        // The tab is left and reopened after research changes, and then the upgrade is bought. 30
        // - 10 leaves 20, the bought upgrade leaves the list, and the next one shows 20 / 50.
        Run("click Tab_Starmap", "click Tab_Upgrades", "click Upgrade_PortalAutomaticMaterialSending");
        Assert.Contains("PortalAutomaticMaterialSending", Galaxy.ActiveGalaxy.UnlockedUpgrades);
        screen = Screen();
        Assert.Contains("ResearchCount: <mspace=.6em>20</mspace>", screen);
        Assert.DoesNotContain("Upgrade_PortalAutomaticMaterialSending", screen);
        Assert.Contains("Upgrade_OffshoreTurbineBuilding_Cost: 20 / 50 (RESEARCH)", screen);

        SetResearch(50);
        Run("click Tab_Starmap", "click Tab_Upgrades", "click Upgrade_OffshoreTurbineBuilding", "click Tab_Starmap");
        // The planet's building types follow the galaxy's upgrades: the turbine is bought, the
        // fisher is not.
        Launch(0, 0);
        Assert.Contains(typeof(WaterTurbineBuilding), Planet.Current.UnlockedBuildingTypes);
        Assert.DoesNotContain(typeof(FisherBuilding), Planet.Current.UnlockedBuildingTypes);
    }

    [Fact]
    public void UpgradesComeInGroupOrder_TheListRefusesWhatItCannotPay_AndTheLastPurchaseEmptiesTheMenu()
    {
        OpenMenu("Easy");
        SetResearch(5);
        // The list tab refuses the purchase too, because 5 research is below the cost of 10.
        Run("click Tab_UpgradeList", "click UpgradeList_PortalAutomaticMaterialSending");
        Assert.Empty(Galaxy.ActiveGalaxy.UnlockedUpgrades);

        // 210 is exactly what the five upgrades cost together, which is why the research count
        // ends at 0.
        SetResearch(210);
        Run("wait 0.1", "click UpgradeList_PortalAutomaticMaterialSending", "click Tab_Upgrades");
        // FisherBuilding is not offered until OffshoreTurbineBuilding from the group before it has
        // been bought.
        Assert.DoesNotContain("Upgrade_FisherBuilding", Screen());
        Run("click Upgrade_OffshoreTurbineBuilding", "click Upgrade_FisherBuilding", "click Upgrade_MissileDefBuilding", "click Upgrade_GeyserBuilding");

        Assert.Equal(5, Galaxy.ActiveGalaxy.UnlockedUpgrades.Count);
        Assert.Equal(0, Galaxy.ActiveGalaxy.CollectedResources[Resource.RESEARCH]);
        Assert.DoesNotContain("Upgrade_", Screen());
    }

    [Fact]
    public void DeleteSaveAsksFirst_ThenStartsANewGame()
    {
        OpenMenu("Easy");
        Run("click DeleteSaveButton");
        Assert.Contains("ConfirmDeleteTitle: Delete save?", Screen());
        Run("click ConfirmDelete_No");
        Assert.DoesNotContain("ConfirmDeleteTitle", Screen());
        // Answering No keeps the save file in place.
        Assert.True(File.Exists(Galaxy.GalaxySaveFileTestPath));

        Run("click DeleteSaveButton", "click ConfirmDelete_Yes", "wait 1");
        // Answering Yes removes the file and returns to the difficulty choice with DifficultySet
        // false.
        Assert.Contains("Difficulty_Easy", Screen());
        Assert.False(File.Exists(Galaxy.GalaxySaveFileTestPath));
        Assert.False(Galaxy.ActiveGalaxy.DifficultySet);
    }

    [Fact]
    public void AllShipPartsShowTheOutroAndWinScreen_TheOutroWipesTheSave()
    {
        OpenMenu("Easy");
        for (int planet = 0; planet < 4; planet++)
        {
            // Each Easy trip sends 1 of the 5 settlers and none return. After four trips 1 settler
            // remains, so the galaxy is not lost, and every trip brings back its planet's part.
            Launch(planet, 4);
            ReturnFromExcursion(0, true);
        }
        // The save still exists after the last part; only watching the outro removes it.
        Assert.True(File.Exists(Galaxy.GalaxySaveFileTestPath));

        Restart();
        var screen = Screen();
        Assert.Contains("OutroText", screen);
        Assert.Contains("WinText", screen);
        // The outro opens with NewGame as the selected button.
        Assert.Contains("selected: NewGame", screen);

        Run("key Intro/Skip", "key Intro/Skip", "wait 1");
        Assert.Contains("Difficulty_Easy", Screen());
        Assert.False(File.Exists(Galaxy.GalaxySaveFileTestPath));
    }

    [Fact]
    public void AfterAnExcursionTheLogShipAndResourcesShowIt()
    {
        OpenMenu("Easy");
        Run("click Tab_Log");
        // Before any trip, the log shows its placeholder and the ship lists part 1 as missing on
        // planet 1.
        Assert.Contains("LogPlaceholder: No excursions yet.", Screen());
        var target = Galaxy.ActiveGalaxy.GetPlanetInfo(1).Name;
        Run("click Tab_Ship");
        Assert.Contains($"ShipPart_1_Status: missing on {target}", Screen());

        Run("click Tab_Starmap");
        // 5 - 2 presses sends 3 settlers, none return and 2 remain. The trip brings 25 research
        // and part 1.
        Launch(1, 2);
        ReturnFromExcursion(25, true);

        var screen = Screen();
        Assert.Contains("SettlerCount: <mspace=.6em>2</mspace>", screen);
        Assert.Contains("ResearchCount: <mspace=.6em>25</mspace>", screen);
        Run("click Tab_Ship");
        Assert.Contains($"ShipPart_1_Status: recovered on {target}", Screen());

        // The six-second wait gives the log time to show its entry text before the screen is read.
        Run("click Tab_Log", "wait 6");
        screen = Screen();
        Assert.DoesNotContain("LogPlaceholder", screen);
        Assert.Contains("- Mission 0 -", screen);
        // " +" in these patterns allows for the space padding between label and value.
        Assert.Matches($"Target +: {target}", screen);
        Assert.Matches("Ship part +: Yes", screen);
        Assert.Matches("Settlers sent +: 3", screen);
        Assert.Matches("Settlers returned +: 0", screen);
        Assert.Matches("Research +: 25", screen);

        // A language change while the log is hidden builds nothing; showing it builds each entry once.
        Run("click Tab_Starmap", "click LanguageButton", "click Tab_Log", "wait 6");
        // LanguageButton switched the menu to German, which is why the entry reads "Forschung".
        // Exactly one MissionLogEntry(Clone) line must exist.
        screen = Screen();
        // English is restored only after the screen was captured, so the assertions below still
        // check the German text.
        GameSettings.LanguageKey.Value = "en";
        Assert.Single(screen.Split('\n'), line => line.StartsWith("MissionLogEntry(Clone): "));
        Assert.Matches("Forschung +: 25", screen);
    }

    [Fact]
    public void ATextAnimationStartedWhenTheLastEnds_IsStoppedByTheNextText()
    {
        OpenMenu();
        var go = SceneBuild.Create("AnimatedText");
        var animated = SceneBuild.Add<AnimatedTextMeshPro>(go);
        SceneBuild.Set(animated, "textMesh", SceneBuild.Add<TextMeshProUGUI>(go));
        // When "ab" finishes, its callback starts "second text". After 0.3 s that second animation
        // is running, and SetText("third") must stop it so that "third" is what remains.
        animated.SetText("ab", OnFinished: () => animated.SetText("second text"));
        Run("wait 0.3");
        animated.SetText("third");
        Assert.Contains("AnimatedText: third", Run("wait 1", "screen"));
    }

    [Fact]
    public void ANewRunRestoresTheGalaxy()
    {
        // Hard with one fewer settler and a trip without a part, so planets 1 to 3 stay locked.
        OpenMenu("Hard");
        Launch(0, 1);
        ReturnFromExcursion(12, false);
        var before = Screen();

        Restart();
        var after = Screen();
        // Only the planet, seed and counter lines must survive the restart unchanged.
        foreach (var line in before.Split('\n').Where(l => l.StartsWith("Planet_") || l.StartsWith("SeedValue") || l.Contains("Count:")))
        {
            Assert.Contains(line, after);
        }
        Assert.Contains("ResearchCount: <mspace=.6em>12</mspace>", after);
        Assert.Equal(Difficulty.HARD, Galaxy.ActiveGalaxy.Difficulty);
        // The trip to planet 0 is restored as the single entry of its explored list.
        Assert.Single(Galaxy.ActiveGalaxy.ExploredPlanets[0]);
        Assert.Equal(new[] { 0 }, Galaxy.ActiveGalaxy.UnlockedPlanets);
    }
}

/// <summary>Rules under the galaxy menu: planet seeds, locks and the end of a trip by difficulty.</summary>
public class GalaxyRuleTests : HostTest
{
    [Fact]
    public void PlanetSeedsFollowTheGalaxySeed_AndATripChangesOnlyThatPlanetsSeed()
    {
        // Seed is set after generation, so the planet seeds below come from 1234.
        var galaxy = Galaxy.GenerateNewAndSetActive(Difficulty.EASY);
        galaxy.Seed = 1234;
        var seeds = Enumerable.Range(0, 4).Select(galaxy.GetPlanetSeed).ToArray();
        // A fresh HARD galaxy with the same Seed yields the same planet seeds, so the seeds do not
        // depend on difficulty.
        Assert.Equal(seeds, Enumerable.Range(0, 4).Select(new Galaxy(Difficulty.HARD) { Seed = 1234 }.GetPlanetSeed));
        Assert.Equal(4, seeds.Distinct().Count());
        var before = galaxy.GetPlanetInfo(1);

        // A trip to planet 1 that ends without a result still gives that planet a new seed. Its
        // name and biome stay the same, and the other three planets keep their seeds.
        galaxy.StartPlanetExcursion(before, 1);
        galaxy.CompletePlanetExcursion(null);

        var after = galaxy.GetPlanetInfo(1);
        Assert.NotEqual(before.Seed, after.Seed);
        Assert.Equal((before.Name, before.Biome), (after.Name, after.Biome));
        Assert.Equal(new[] { seeds[0], seeds[2], seeds[3] }, new[] { 0, 2, 3 }.Select(galaxy.GetPlanetSeed));
    }

    [Theory]
    [InlineData(Difficulty.MID, false, 4)]
    [InlineData(Difficulty.HARD, false, 1)]
    [InlineData(Difficulty.HARD, true, 4)]
    public void LockedPlanetsOpenWhenAShipPartIsFound(Difficulty difficulty, bool pieceFound, int unlocked)
    {
        // MID opens all four planets after any trip. HARD opens them only once a ship part is
        // found and otherwise keeps just planet 0.
        var galaxy = Galaxy.GenerateNewAndSetActive(difficulty);
        galaxy.StartPlanetExcursion(galaxy.GetPlanetInfo(0), 1);
        Galaxy.CurrentExcursion.PieceCollected = pieceFound;
        galaxy.CompletePlanetExcursion(null);
        Assert.Equal(unlocked, Galaxy.ActiveGalaxy.UnlockedPlanets.Count);
    }

    [Fact]
    public void TheTutorialGalaxyIsDiscardedAfterItsTrip()
    {
        OpenMenu("Tutorial");
        Run("click Planet_0", "click Launch", "key Intro/Skip", "key Intro/Skip", "wait 1");
        // After giving up, the result screen is closed with the spacebar.
        Run("click GiveUp", "wait 1.5", "key Menus/Spacebar", "wait 1");

        Assert.Contains("Difficulty_Easy", Screen());
        Assert.False(File.Exists(Galaxy.GalaxySaveFileTestPath));
        // The tutorial galaxy leaves no save behind, and the new galaxy starts with
        // Galaxy_StartSettlers.
        Assert.Equal(GlobalValues.Galaxy_StartSettlers, Galaxy.ActiveGalaxy.SettlerContingent);
    }
}
