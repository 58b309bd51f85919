/*
 * Saves a Hard galaxy, changes the save's version mark and restarts; the difficulty buttons
 * showing again means a new galaxy began.
 */
using System.IO;
using Xunit;

/// <summary>The galaxy save (CSVGalaxySerializer): a file of another version.</summary>
public class GalaxySaveTests : HostTest
{
    [Fact]
    public void ASaveOfAnotherVersionStartsANewGalaxy()
    {
        OpenMenu("Hard");
        var save = File.ReadAllText(Galaxy.GalaxySaveFileTestPath);
        // Only the version mark differs, so nothing else explains the rejection.
        File.WriteAllText(Galaxy.GalaxySaveFileTestPath, save.Replace("version:0", "version:1"));
        Restart();
        Assert.Contains("Difficulty_Hard", Screen());
    }
}
