/*
 * Tests of which sounds play, read from the screen's single "playing:" line and from AudioSource
 * volumes. Menu music and UI sounds play in the galaxy. Each biome has its music, which starts
 * under an intro jingle. Jingles from GlobalEvents duck the music to zero until they end. Ambience
 * samples play only at normal speed.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Job 26: menu music and UI sounds, the planet's biome music, jingles that duck it, ambience.</summary>
public class MusicTests : HostTest
{
    /// <summary>Starts an excursion as the star map's launch does in the end.</summary>
    private void StartExcursion(int planet)
    {
        // Budget 3 is passed directly, which skips the star map and the intro skips.
        Object.FindObjectOfType<ExcursionStartInterface>().StartPlanetExcursion(Galaxy.ActiveGalaxy.GetPlanetInfo(planet), 3);
        Run("wait 1");
    }

    /// <summary>The "playing:" line of the screen.</summary>
    private string Playing() => Screen().Split('\n').SingleOrDefault(line => line.StartsWith("playing: ")) ?? "";

    /// <summary>
    /// Single throws unless exactly one AudioSource holds a clip of that name.
    /// </summary>
    private static float Volume(string clip) => Object.FindObjectsOfType<AudioSource>().Single(s => s.clip != null && s.clip.name == clip).volume;

    [Fact]
    public void MenuMusicAndClickSound_ForestMusicAfterItsIntroJingle_GivingUpPlaysTheGameOverJingle()
    {
        StartGame();
        Assert.Equal("playing: music_galaxy", Playing());
        Run("click VSyncButton");
        Assert.Equal("playing: music_galaxy, ui_submit", Playing());

        Run("click Difficulty_Easy", "wait 1", "key Intro/Skip", "key Intro/Skip", "wait 1");
        Run("click Planet_0", "click Launch", "key Intro/Skip", "key Intro/Skip", "wait 1");
        Assert.Equal(PlanetInfo.BIOME.FOREST, Planet.Current.Biome);
        // While the intro jingle plays, the forest music is already playing at volume 0.
        Assert.Equal("playing: jingle_intro, music_forest", Playing());
        Assert.Equal(0f, Volume("music_forest"));

        // Six seconds later the jingle has ended and the music is back near full volume.
        Run("wait 6");
        Assert.Equal("playing: music_forest", Playing());
        Assert.True(Volume("music_forest") > 0.95f);

        Run("click GiveUp", "wait 1");
        Assert.Contains("GameOverResult: Excursion failed", Screen());
        Assert.Equal("playing: jingle_game_over", Playing());
    }

    [Theory]
    [InlineData("Tutorial", 0, "music_forest")]
    [InlineData("Normal", 1, "music_desert")]
    [InlineData("Normal", 2, "music_mushrooms")]
    [InlineData("Normal", 3, "music_vulcanic_wastelands")]
    public void EachBiomePlaysItsMusic(string difficulty, int planet, string music)
    {
        OpenMenu(difficulty);
        StartExcursion(planet);
        Assert.Equal("playing: jingle_intro, " + music, Playing());
    }

    [Fact]
    public void AJingleDucksTheMusicUntilItEnds_AWonGameStopsItWithoutJingle_ALaunchHasItsOwn()
    {
        OpenMenu();
        StartExcursion(0);
        Run("wait 6");

        // As FindShipPiece, GameOverScreen.Show and Planet's rocket launch raise them.
        GlobalEvents.ShipPartFound?.Invoke(0);
        // The ship-part jingle ducks the music to 0, and 5 s later it has ended and the volume is
        // restored.
        Run("wait 1");
        Assert.Contains("music_forest, jingle_ship_part", Playing());
        Assert.Equal(0f, Volume("music_forest"));
        Run("wait 5");
        Assert.DoesNotContain("jingle", Playing());
        Assert.True(Volume("music_forest") > 0.95f);

        // A won game stops the music and plays no jingle.
        GlobalEvents.GameOver?.Invoke(true);
        Run("wait 0.1");
        Assert.DoesNotContain("music_forest", Playing());
        Assert.DoesNotContain("jingle", Playing());
        // The rocket launch plays its own jingle last, with no music under it.
        GlobalEvents.RocketStarted?.Invoke(Planet.Current.ActiveSector);
        Run("wait 0.1");
        Assert.EndsWith("jingle_rocket_launched", Playing());
        Assert.DoesNotContain("music_forest", Playing());
    }

    [Fact]
    public void AmbienceSamplesPlayOnlyAtNormalSpeed_AndStopAfterTheirLength()
    {
        OpenMenu();
        StartExcursion(0);
        var ambience = Object.FindObjectOfType<AudioFxController>();

        // As the ambience's animation event does.
        ambience.PlayRandomSample();
        Run("wait 1");
        // Either ambience sample may be picked, and it is gone 4 s later.
        Assert.Matches("ambience_(wind|birds)", Playing());
        Run("wait 4");
        Assert.DoesNotContain("ambience", Playing());

        ambience.PlayRandomSample();
        // Speeding up stops the sample that is playing, and a new one started at high speed does
        // not play.
        Run("click SpeedUpButton", "wait 0.1");
        Assert.DoesNotContain("ambience", Playing());
        ambience.PlayRandomSample();
        Run("wait 0.1");
        Assert.DoesNotContain("ambience", Playing());
    }
}
