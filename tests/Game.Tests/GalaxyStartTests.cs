/*
 * Tests of how the game opens, run from a fresh start or a restart. With no saved difficulty the
 * player chooses one, then watches or skips the intro, and then reaches the menu. The save file is
 * written only once the intro ends, so a restart then opens straight on the menu. A galaxy with no
 * settlers opens on game over instead, and leaving that screen discards it.
 */
using System.IO;
using Xunit;

/// <summary>Jobs 1-3: the start screen's routing, choosing a difficulty, watching or skipping the intro.</summary>
public class GalaxyStartTests : HostTest
{
    [Fact]
    public void NewGalaxyAsksForDifficulty_ThenIntro_ThenMenu_AndNextRunOpensOnMenu()
    {
        StartGame();
        Assert.Contains("Difficulty_Easy", Screen());

        // Choosing a difficulty writes no save yet; the file only appears after the intro.
        Run("click Difficulty_Easy", "wait 1");
        Assert.Equal(Difficulty.EASY, Galaxy.ActiveGalaxy.Difficulty);
        Assert.Equal(GlobalValues.Galaxy_StartSettlers, Galaxy.ActiveGalaxy.SettlerContingent);
        Assert.Contains("IntroText", Screen());
        Assert.False(File.Exists(Galaxy.GalaxySaveFileTestPath));

        Run("key Intro/Skip", "key Intro/Skip", "wait 1");
        Assert.Contains("MenuTitle", Screen());
        Assert.True(File.Exists(Galaxy.GalaxySaveFileTestPath));

        Restart();
        var screen = Screen();
        Assert.Contains("MenuTitle", screen);
        Assert.DoesNotContain("Difficulty_Easy", screen);
        Assert.Equal(Difficulty.EASY, Galaxy.ActiveGalaxy.Difficulty);
    }

    [Fact]
    public void SkipNeedsTwoPressesWithinTwoSeconds()
    {
        StartGame();
        Run("click Difficulty_Hard", "wait 1");

        // The second press comes 3 s after the first, too late to count. It starts a new window,
        // so the press below completes the skip.
        Run("key Intro/Skip", "wait 3", "key Intro/Skip", "wait 1");
        Assert.DoesNotContain("MenuTitle", Screen());

        Run("key Intro/Skip");
        Assert.Contains("MenuTitle", Screen());
    }

    [Fact]
    public void IntroPlayedToItsEndReachesTheMenu()
    {
        StartGame();
        // A wait of 200 s lets the intro play through, which also marks it as seen.
        Run("click Difficulty_Normal", "wait 200");
        Assert.Contains("MenuTitle", Screen());
        Assert.True(Galaxy.ActiveGalaxy.SeenIntro);
    }

    /// <summary>Loss wins over victory: with every part recovered too, no win screen shows.</summary>
    [Fact]
    public void GalaxyWithoutSettlersOpensOnGameOver_EvenWithAllParts_AndItWipesTheSave()
    {
        OpenMenu();
        // No settlers and all four parts are written to the save, so the restart must choose
        // between the loss and the win.
        Galaxy.ActiveGalaxy.SettlerContingent = 0;
        for (int planet = 0; planet < 4; planet++)
        {
            Galaxy.ActiveGalaxy.ExploredPlanets[planet] = new System.Collections.Generic.List<PlanetExcursion> { new PlanetExcursion { TargetPlanetIndex = planet, PieceCollected = true } };
        }
        Galaxy.SaveActiveToFile(Galaxy.GalaxySaveFileTestPath);

        Restart();
        var screen = Screen();
        Assert.Contains("GameOverText", screen);
        Assert.DoesNotContain("WinText", screen);
        Run("key Intro/Skip", "key Intro/Skip", "wait 1");
        Assert.Contains("Difficulty_Easy", Screen());
        Assert.False(Galaxy.ActiveGalaxy.DifficultySet);
    }
}
