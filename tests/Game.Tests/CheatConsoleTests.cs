/*
 * Drives the cheat console through the host's SubmitCheat and reads back what it printed, without
 * ever opening its window. Galaxy commands are tried from the menu, and planet commands after a
 * trip is launched and a main building placed, since they act on the active sector. Bad arguments
 * are checked as the error, a newline, "Usage: " and the command's own Usage text, followed by
 * proof that nothing changed. Commands that act on a tile only arm a tile selection; the next
 * "tile x y" click applies them and clears TileSelectionManager.ActiveTileSelection.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>
/// Job 11: the cheat console. Debug mode is off, so a player cannot open it; the tests type into
/// its input line (the console's start) and read its output text.
/// </summary>
public class CheatConsoleTests : HostTest
{
    /// <summary>Types LINE into the console's input line, presses Enter, returns the shown text, runs a frame.</summary>
    private string Cheat(string line)
    {
        SubmitCheat(line);
        // Inactive objects are included, so the output text is found while the console stays
        // closed; Single fails the test if there is no such text or more than one.
        var shown = Object.FindObjectsOfType<TMP_Text>(true).Single(t => t.name == "CheatConsoleOutput").text;
        // The text is read before this frame runs, so it holds what the command printed at once;
        // the wait then lets its effects, such as a scene load, take place.
        Run("wait 0.03");
        return shown;
    }

    /// <summary>Launches planet 0 from the star map and waits out the sector intro.</summary>
    private void LaunchPlanet(string difficulty = "Easy")
    {
        // The difficulty is passed by name to OpenMenu; the tests use "Easy" and "Tutorial".
        OpenMenu(difficulty);
        LaunchFirstPlanet();
    }

    private PlanetSector StartPlanetWithMainBuilding()
    {
        LaunchPlanet();
        return PlaceMainBuilding();
    }

    private PlanetSector PlaceMainBuilding()
    {
        var sector = Planet.Current.ActiveSector;
        // The list is taken before the main building stands, so its first entry is the free wood
        // tile nearest the centre; later calls to WoodTiles leave that tile out because it then
        // has a building.
        var site = WoodTiles(sector).First().GridPosition;
        // Clicks the tile and gives the placement a second; the assertion stops the test here if
        // no main tower resulted.
        Run($"tile {site.x} {site.y}", "wait 1");
        Assert.True(sector.HasMainTower);
        return sector;
    }

    /// <summary>Free wood tiles, the nearest to the sector's centre first.</summary>
    private static List<Tile> WoodTiles(PlanetSector sector) => sector.Tiles.Values
        .Where(tile => tile.Config == PlanetScene.Tiles.Wood && !tile.HasBuilding)
        .OrderBy(tile => tile.GridPosition.sqrMagnitude).ThenBy(tile => tile.GridPosition.x).ToList();

    [Fact]
    public void ClosedConsoleRunsTypedLineByAliasInAnyCase_UnknownAliasSaysSo()
    {
        OpenMenu();
        // The key that would open the console leaves it off the screen, yet the typed lines below
        // still run.
        Run("key Intro/OpenCheatMenu");
        Assert.DoesNotContain("CheatConsole", Screen());

        // Leading, trailing and repeated spaces are dropped, and the alias S is matched regardless
        // of case.
        Assert.Equal("Settler contingent set to 9", Cheat("  S   9 "));
        Assert.Equal(9, Galaxy.ActiveGalaxy.SettlerContingent);
        // An unknown alias is reported and leaves the contingent at 9, as does a blank line, which
        // prints nothing.
        Assert.Equal("Unknown command 'bogus'. Type help for the list of commands.", Cheat("bogus 9"));
        Assert.Equal("", Cheat("   "));
        Assert.Equal(9, Galaxy.ActiveGalaxy.SettlerContingent);
    }

    [Fact]
    public void HelpListsEachCommandOnce_OrOneByAnyAlias_OrSaysItIsUnknown()
    {
        OpenMenu();

        var all = Cheat("help").Split('\n');
        // Every line of the full list is distinct, so no command appears twice although several
        // have aliases.
        Assert.Equal(all.Length, all.Distinct().Count());
        foreach (var alias in new[] { "help", "difficulty", "settler", "startplanet", "globalvalues", "rocket", "meteor", "placemeteor" })
        {
            // The trailing space keeps a name from matching a longer one: meteor does not match
            // the placemeteor line, which begins with place.
            Assert.Single(all, line => line.StartsWith(alias + " "));
        }
        // Both the help word and the alias are matched regardless of case, and the answer gives
        // the command's full name.
        Assert.Equal("startplanet - startplanet <index (optional)> <budget (optional)>", Cheat("HELP Sp"));
        Assert.Equal("settler - usage: settler <amount>", Cheat("help s"));
        Assert.Equal("placemeteor - usage: placemeteor", Cheat("help pm"));
        Assert.Equal("difficulty - difficulty <difficulty (0-3)>", Cheat("help diff"));
        // Two arguments are too many for help; an unknown name gets help's own usage line.
        Assert.StartsWith("invalid amount of arguments!", Cheat("help a b"));
        Assert.Equal("unknown command 'bogus'!\nUsage: usage: help [command]", Cheat("help bogus"));
    }

    [Fact]
    public void DifficultyStartsANewGalaxyAtThatLevel_FromTheBootScene()
    {
        OpenMenu();
        // Raising the contingent first shows that the value checked below comes from a new galaxy.
        Cheat("settler 12");

        Assert.Equal("Done.", Cheat("difficulty 3"));
        // A second of waiting lets the new galaxy take over; level 3 gives Hard.
        Run("wait 1");
        Assert.Equal(Difficulty.HARD, Galaxy.ActiveGalaxy.Difficulty);
        Assert.Equal(GlobalValues.Galaxy_StartSettlers, Galaxy.ActiveGalaxy.SettlerContingent);
        // No galaxy save file is written at the test path, and the screen is back at the intro.
        Assert.False(File.Exists(Galaxy.GalaxySaveFileTestPath));
        Assert.Contains("IntroText", Screen());
    }

    [Theory]
    [InlineData("difficulty", "invalid amount of arguments!")]
    [InlineData("difficulty x", "Argument is not an int!")]
    [InlineData("difficulty 5", "Invalid difficulty! (0-3)")]
    [InlineData("settler", "invalid amount of arguments!")]
    [InlineData("settler x", "invalid argument!")]
    [InlineData("settler -1", "amount must be positive!")]
    [InlineData("startplanet 0 1 2", "invalid amount of arguments! Usage: startplanet <index (optional)> <budget (optional)>")]
    [InlineData("startplanet x", "First argument is not an int!")]
    [InlineData("startplanet 4", "Invalid index!")]
    [InlineData("startplanet 0 x", "Second argument is not an int!")]
    [InlineData("startplanet 0 -1", "Invalid budget!")]
    [InlineData("globalvalues", "invalid amount of arguments!")]
    [InlineData("globalvalues load", "invalid argument!")]
    public void GalaxyCommandsRefuseBadArgumentsWithTheirUsage_AndChangeNothing(string line, string error)
    {
        OpenMenu();

        // AvailableCommands is indexed by the first word of the line, and its Usage text completes
        // the expected message.
        var command = CheatConsole.AvailableCommands[line.Split(' ')[0]];
        Assert.Equal(error + "\nUsage: " + command.Usage, Cheat(line));
        // A second of waiting gives any scene load or excursion started by mistake time to show
        // before the checks.
        Run("wait 1");
        Assert.Equal(Difficulty.EASY, Galaxy.ActiveGalaxy.Difficulty);
        // The Easy galaxy's starting contingent of 5 is left untouched.
        Assert.Equal(5, Galaxy.ActiveGalaxy.SettlerContingent);
        Assert.Null(Galaxy.CurrentExcursion);
        Assert.False(File.Exists(ExternalGlobalValueReader.ExternalGlobalValuesFile));
    }

    [Fact]
    public void GlobalValuesWriteTheTuningFile_ReadItBack_AndReset()
    {
        OpenMenu();
        try
        {
            // The tuning file holds name;value; lines, and showpath prints its path, which lies
            // directly in DataDir.
            var file = ExternalGlobalValueReader.ExternalGlobalValuesFile;
            Assert.Equal(file, Cheat("globalvalues showpath"));
            Assert.Equal(DataDir, Path.GetDirectoryName(file));

            Assert.Equal("writing global values...", Cheat("globalvalues write"));
            // The first write leaves the defaults in the file: a RocketCost of 20, a research
            // multiplier of 1 and a refund of 0.5.
            var csv = File.ReadAllText(file);
            Assert.Contains("RocketCost;20;", csv);
            Assert.Contains("ResearchBuildingResearchMultiplier;1;", csv);
            Assert.Contains("DemolishBuildingOptionRefundAmount;0.5;", csv);

            // A whole number for a float field, as the file itself writes 1.0.
            File.WriteAllText(file, csv.Replace("RocketCost;20;", "RocketCost;7;")
                .Replace("ResearchBuildingResearchMultiplier;1;", "ResearchBuildingResearchMultiplier;2;")
                .Replace("DemolishBuildingOptionRefundAmount;0.5;", "DemolishBuildingOptionRefundAmount;0.25;"));
            // The subcommand is matched regardless of case, and read sets each BaseValue from the
            // edited lines: 7, 2 and 0.25.
            Assert.Equal("reading global values...", Cheat("GlobalValues READ"));
            Assert.Equal(7, GlobalValues.RocketCost.BaseValue);
            Assert.Equal(2f, GlobalValues.ResearchBuildingResearchMultiplier.BaseValue);
            Assert.Equal(0.25f, GlobalValues.DemolishBuildingOptionRefundAmount.BaseValue);

            Cheat("globalvalues write");
            // Writing over the existing file keeps exactly one backup copy beside it in DataDir,
            // and the new file holds the values read, such as RocketCost 7.
            Assert.Single(Directory.GetFiles(DataDir, "AutarkisGlobalValues.csv.backup.*"));
            Assert.Contains("RocketCost;7;", File.ReadAllText(file));

            // Reset brings back the defaults that were written first, 20 and 1.
            Assert.Equal("resetting global values to default...", Cheat("globalvalues reset"));
            Assert.Equal(20, GlobalValues.RocketCost.BaseValue);
            Assert.Equal(1f, GlobalValues.ResearchBuildingResearchMultiplier.BaseValue);
        }
        finally
        {
            // Runs even when an assertion fails, so later tests start from the default values.
            ExternalGlobalValueReader.ResetValues();
        }
    }

    [Fact]
    public void StartPlanetOnThePlanetAbortsTheTripAndReloadsWithTheNewOne()
    {
        StartPlanetWithMainBuilding();
        var first = Planet.Current;
        // The settlers left in the galaxy plus those on the current trip; aborting the trip
        // returns its budget before the new one is taken.
        int settlers = Galaxy.ActiveGalaxy.SettlerContingent + Galaxy.CurrentExcursion.SettlerBudget;

        // sp is startplanet with index 1 and a budget of 4; with 0 in the galaxy and 5 on the
        // trip, for example, settlers is 5 and the galaxy keeps 5 - 4 = 1.
        Assert.Equal("Starting planet excursion!", Cheat("sp 1 4"));
        Run("wait 1");
        Assert.NotEqual(first, Planet.Current);
        Assert.Equal(1, Galaxy.CurrentExcursion.TargetPlanetIndex);
        Assert.Equal(4, Galaxy.CurrentExcursion.SettlerBudget);
        Assert.Equal(settlers - 4, Galaxy.ActiveGalaxy.SettlerContingent);
        // The new planet is the galaxy's planet 1, recognised by its biome.
        Assert.Equal(Galaxy.ActiveGalaxy.DEMOPlanets[1].Biome, Planet.Current.Biome);
    }

    [Fact]
    public void RocketSetsProgressOverTheWholeRocket_AndHundredCompletesIt()
    {
        var sector = StartPlanetWithMainBuilding();
        // The percentage is of the whole rocket, not of one part.
        Assert.Equal("Set rocket progress to 60%", Cheat("rocket 60"));
        // Of 4 parts, 60% of the rocket is 2 parts done and 40% of the third.
        var rocket = sector.RocketManager.Rocket;
        Assert.Equal(4, rocket.PartConfigs.Count);
        Assert.Equal(2, rocket.CompletedParts);
        // FloorToInt rounds the part's share down: a cost of 23 gives 0.4 × 23 = 9.2, taken as 9.
        Assert.Equal(Mathf.FloorToInt(0.4f * rocket.TotalMaterialCost), rocket.ConsumedMaterial);

        Assert.Equal("Set rocket progress to 100%", Cheat("rocket 100"));
        // At 100 every part is done and the rocket manager reports the rocket finished.
        Assert.True(sector.RocketManager.RocketDone);
    }

    [Fact]
    public void MeteorSendsOneOntoARandomTileOfTheActiveSector_AnyIntensityGivenIsIgnoredThen()
    {
        LaunchPlanet();
        var sector = Planet.Current.ActiveSector;
        Assert.True(sector.GetComponentInChildren<MeteorDesaster>().enabled);
        // Meteors may already be falling from the sector's own desaster, so the counts below are
        // relative to this start.
        int falling = sector.InterceptableObjects.Count;

        // The argument is accepted and ignored: 1 and 5 each add exactly one falling object.
        Assert.Equal("Done", Cheat("meteor 1"));
        Assert.Equal(falling + 1, sector.InterceptableObjects.Count);
        Assert.Equal("Done", Cheat("meteor 5"));
        Assert.Equal(falling + 2, sector.InterceptableObjects.Count);
    }

    [Fact]
    public void MeteorOnAPlanetWithoutMeteorsSwitchesThemOnFirst()
    {
        // The tutorial planet has no meteors, so its desaster switches itself off.
        LaunchPlanet("Tutorial");
        var sector = Planet.Current.ActiveSector;
        var meteors = sector.GetComponentInChildren<MeteorDesaster>();
        Assert.False(meteors.enabled);

        // The command switches the desaster on, and with nothing falling before, its one meteor is
        // the only interceptable object.
        Assert.Equal("Done", Cheat("meteor 2"));
        Assert.True(meteors.enabled);
        Assert.Equal(1, sector.InterceptableObjects.Count);
    }

    [Fact]
    public void PlaceMeteorSendsOneOntoTheClickedTile()
    {
        var sector = StartPlanetWithMainBuilding();

        // Last is the free wood tile farthest from the centre, away from the main building; at
        // equal distance the larger x comes last, as (2,0) after (-2,0).
        var target = WoodTiles(sector).Last().GridPosition;
        // pm is placemeteor; it answers at once and waits for a tile click.
        Assert.Equal("spawning meteor...", Cheat("pm"));
        Run($"tile {target.x} {target.y}");
        // The click ends the selection, and one meteor aims at that tile alone.
        Assert.Null(TileSelectionManager.ActiveTileSelection);
        Assert.Contains(sector.InterceptableObjects.Iterator, meteor => meteor.TargetPositions.Single() == target);
    }

    [Fact]
    public void TileSetsTheClickedTilesConfigOrHeight_FromTheScenesTileList()
    {
        var sector = StartPlanetWithMainBuilding();
        Assert.Equal("tile - usage: tile <CONFIG TILECONFIG|HEIGHT 0-1|LIST>", Cheat("help tile"));
        // The names come from the scene's SetTileCheat, in the order of its Tiles array.
        var names = PlanetCheatTiles().Select(config => config.name).ToList();
        // Carriage returns are dropped so the comparison holds whatever line endings the output
        // uses; each name ends with a newline.
        Assert.Equal("Options:\n" + string.Join("", names.Select(name => "- " + name + "\n")), Cheat("tile list").Replace("\r", ""));
        // An unknown name gets the list in lower case, one name per line, with no newline after
        // the last.
        Assert.Equal("tile 'lava' not found. available tiles are:\n" + string.Join("\n", names.Select(name => " - " + name.ToLower())), Cheat("tile config lava"));

        var tile = WoodTiles(sector).Last();
        // The word config and the tile name are matched regardless of case; the reply spells the
        // name as the scene does.
        Assert.Equal("setting tile to Minerals...", Cheat("tile CONFIG minerals"));
        Run($"tile {tile.GridPosition.x} {tile.GridPosition.y}");
        Assert.Equal(PlanetScene.Tiles.Minerals, tile.Config);

        // A height is armed the same way and set by the next click on that tile.
        Assert.Equal("setting tile height to 0.9...", Cheat("tile height 0.9"));
        Run($"tile {tile.GridPosition.x} {tile.GridPosition.y}");
        Assert.Equal(0.9f, tile.NormalizedHeight);
        Assert.Null(TileSelectionManager.ActiveTileSelection);
    }

    [Fact]
    public void ExpeditionTurnsTheClickedTileIntoAPoi_OrAppliesAChosenRewardThere()
    {
        var sector = StartPlanetWithMainBuilding();
        // The last two entries are the two farthest free wood tiles, so the POI and the reward
        // land on different tiles, away from the main building.
        var tiles = WoodTiles(sector);

        Assert.Equal("spawning expedition POI tile...", Cheat("expedition tile"));
        Run($"tile {tiles[^1].GridPosition.x} {tiles[^1].GridPosition.y}");
        Assert.Equal(PlanetScene.Tiles.Poi, tiles[^1].Config);

        // Every result of the site, a choice group's options before the group.
        var list = Cheat("expedition LIST").Replace("\r", "");
        Assert.StartsWith("Options:\n- Material\n", list);
        Assert.Contains("- EnergyGenerator\n- EnergyToFoodConverter\n- FoodToMaterialConverter\n- BuildAreaExpander\n- AlienTechnology\n", list);
        // An unknown reward gets the reward names in lower case, starting with material and
        // analyzeartifact.
        Assert.StartsWith("reward 'gold' not found. available rewards are:\n - material\n - analyzeartifact\n", Cheat("expedition reward gold"));
        int material = sector.GetResource(Resource.MATERIAL);
        Assert.Equal("triggering reward...", Cheat("expedition reward MATERIAL"));
        // The reward is applied on a plain wood tile: 25 material are added and the tile becomes a
        // finished POI.
        Run($"tile {tiles[^2].GridPosition.x} {tiles[^2].GridPosition.y}");
        Assert.Equal(material + 25, sector.GetResource(Resource.MATERIAL));
        Assert.Equal(PlanetScene.Tiles.PoiFinished, tiles[^2].Config);
    }

    [Theory]
    [InlineData("rocket", "invalid amount of arguments!")]
    [InlineData("rocket 5%", "expected an integer but found '5%'")]
    [InlineData("meteor 1 2", "invalid amount of arguments!")]
    [InlineData("placemeteor now", "too many arguments!")]
    [InlineData("tile", "too few arguments!")]
    [InlineData("tile paint", "expected an operator but found 'paint'")]
    [InlineData("expedition", "invalid amount of arguments!")]
    [InlineData("expedition dig", "expected an operator but found 'dig'")]
    public void PlanetCommandsRefuseBadArgumentsWithTheirUsage_AndChangeNothing(string line, string error)
    {
        var sector = StartPlanetWithMainBuilding();
        // A baseline, as meteors may already be falling.
        int falling = sector.InterceptableObjects.Count;

        var command = CheatConsole.AvailableCommands[line.Split(' ')[0]];
        // The wording differs by command: rocket wants an integer, tile and expedition an
        // operator, and placemeteor no argument at all.
        Assert.Equal(error + "\nUsage: " + command.Usage, Cheat(line));
        // A refused command arms no tile selection, starts no rocket and sends no meteor.
        Assert.Null(TileSelectionManager.ActiveTileSelection);
        Assert.False(sector.RocketManager.HasRocket);
        Assert.Equal(falling, sector.InterceptableObjects.Count);
    }

    [Theory]
    [InlineData("tile config", "no tile provided. available tiles are:\n - wood")]
    [InlineData("tile height", "no height provided. provide a number in the range of 0-1")]
    [InlineData("tile height high", "high is not a number")]
    public void TileWithoutAUsableValueSaysWhatItNeeds_AndWaitsForNoClick(string line, string start)
    {
        StartPlanetWithMainBuilding();

        // Only the start is compared, as the list of tiles may go on after wood.
        Assert.StartsWith(start, Cheat(line));
        // The command stops at the missing or unreadable value instead of waiting for a click.
        Assert.Null(TileSelectionManager.ActiveTileSelection);
    }

    /// <summary>
    /// Finds an active SetTileCheat in the loaded scenes; its Tiles array is what the tile command
    /// offers.
    /// </summary>
    private static TileConfig[] PlanetCheatTiles() => Object.FindObjectOfType<SetTileCheat>().Tiles;
}
