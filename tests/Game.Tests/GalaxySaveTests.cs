using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Xunit;

/// <summary>The galaxy save (CSVGalaxySerializer): round trip across cultures, and a damaged file.</summary>
public class GalaxySaveTests : HostTest
{
    [Fact]
    public void RoundTripKeepsEverything_EvenWhenTheCultureChangesBetweenRuns()
    {
        var galaxy = new Galaxy(Difficulty.HARD) { Seed = 77, SettlerContingent = 9, SeenIntro = true };
        galaxy.UnlockedUpgrades.Add("GeyserBuilding");
        galaxy.UnlockedPlanets.Add(2);
        galaxy.CollectedResources[Resource.RESEARCH] = 31;
        galaxy.ExploredPlanets[2] = new List<PlanetExcursion>
        {
            new PlanetExcursion { TargetPlanetIndex = 2, SettlerBudget = 4, ReturnedSettlers = 3, CollectedResources = 31, PieceCollected = true, ExtractionSuccessful = true, Duration = 179.5f, RunID = 0 },
        };
        var culture = CultureInfo.CurrentCulture;
        try
        {
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            var written = Galaxy.Serializer.Serialize(galaxy);
            CultureInfo.CurrentCulture = new CultureInfo("en-US");
            var read = Galaxy.Serializer.Deserialize(written);

            Assert.Equal(179.5f, read.ExploredPlanets[2][0].Duration);
            Assert.Equal(Encoding.UTF8.GetString(written), Encoding.UTF8.GetString(Galaxy.Serializer.Serialize(read)));
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void ASaveCutShortStillOpensTheGalaxyItHolds_AnotherVersionStartsANewOne()
    {
        OpenMenu("Hard");
        var seed = Galaxy.ActiveGalaxy.Seed;
        var save = File.ReadAllText(Galaxy.GalaxySaveFileTestPath);
        File.WriteAllText(Galaxy.GalaxySaveFileTestPath, save.Substring(0, save.IndexOf("CollectedResources") + 12));

        Restart();
        Assert.Contains("MenuTitle", Screen());
        Assert.Equal((seed, Difficulty.HARD), (Galaxy.ActiveGalaxy.Seed, Galaxy.ActiveGalaxy.Difficulty));

        File.WriteAllText(Galaxy.GalaxySaveFileTestPath, save.Replace("version:0", "version:1"));
        Restart();
        Assert.Contains("Difficulty_Hard", Screen());
    }
}
