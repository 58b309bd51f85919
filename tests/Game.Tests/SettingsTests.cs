/*
 * Drives the game through HostTest's StartGame, Run, Screen and Restart to check that the galaxy
 * scene's setting buttons are applied and persisted. Each button click is checked in three places:
 * the button and title labels on screen, the music mixer volume, and the Screen and
 * QualitySettings values. Settings are also checked after a restart and when written back to
 * User/settings.ini. The parsing tests write the ini file before StartGame, so the first load
 * reads it. ResetProgram clears GameSettings, Translation and BootScene statics by reflection and
 * re-registers every setting at its default, so each test starts like a freshly launched program.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>Job 10: settings from the galaxy scene's buttons, kept in User/settings.ini across runs.</summary>
public class SettingsTests : HostTest
{
    /// <summary>
    /// Lies under a User folder that may not exist yet, so tests that write the file first create
    /// its directory.
    /// </summary>
    private string SettingsFile => Path.Combine(DataDir, "User", "settings.ini");

    [Fact]
    public void SettingsChangedWithTheButtons_AreAppliedAndBackAfterARestart()
    {
        StartGame();
        Assert.Contains("DifficultyTitle: Choose a difficulty", Screen());

        // From the defaults set in ResetProgram, one click moves each setting to its next option:
        // en to de, unmuted to muted, 1920x1080 to 2560x1440, full screen window to windowed,
        // quality 0 to 1 and VSync off to on.
        Run("click LanguageButton", "click MuteButton", "click ResolutionButton", "click FullScreenButton", "click QualityButton", "click VSyncButton");
        var screen = Screen();
        Assert.Contains("DifficultyTitle: Wähle einen Schwierigkeitsgrad", screen);
        Assert.Contains("LanguageButton_Label: de", screen);
        Assert.Contains("FullScreenButton_Label: Fenster", screen);
        Assert.Contains("QualityButton_Label: Qualität: mittel", screen);
        Assert.Contains("VSyncButton_Label: VSync an", screen);
        AssertApplied(muted: true, 2560, 1440, FullScreenMode.Windowed, quality: 1, vSync: 1);

        // After the restart the same values must be on screen and applied again, so they come back
        // from what was saved and not from the previous run's memory.
        Restart();
        screen = Screen();
        Assert.Contains("DifficultyTitle: Wähle einen Schwierigkeitsgrad", screen);
        Assert.Contains("ResolutionButton_Label: 2560 x 1440", screen);
        Assert.Contains("VSyncButton_Label: VSync an", screen);
        AssertApplied(muted: true, 2560, 1440, FullScreenMode.Windowed, quality: 1, vSync: 1);

        // Mute is a toggle: a second click sets the mixer volume back to 0 from float.MinValue.
        Run("click MuteButton");
        Assert.True(MusicMixer().GetFloat("MusicMasterVolume", out float volume));
        Assert.Equal(0f, volume);
    }

    [Fact]
    public void SettingsFile_KeysIgnoreCaseAndSpaces_BadLinesAreSkipped_UnknownKeysAreKept()
    {
        Directory.CreateDirectory(Path.GetDirectoryName(SettingsFile));
        // Each line covers one parsing rule: spaces around the key and value, a line without '=',
        // a line with two '=', a blank line, a bool value and a key no setting knows.
        File.WriteAllLines(SettingsFile, new[]
        {
            "  LanguageKey =de",
            "no separator here",
            "fullscreenmode=Windowed=1",
            "",
            "VSyncEnabled=true",
            "futuresetting=42",
        });

        StartGame();
        Assert.Contains("DifficultyTitle: Wähle einen Schwierigkeitsgrad", Screen());
        Assert.Equal(1, QualitySettings.vSyncCount);
        // The line with two '=' is skipped as a whole, so full-screen mode keeps its
        // FullScreenWindow default instead of becoming Windowed.
        Assert.Equal(FullScreenMode.FullScreenWindow, UnityEngine.Screen.fullScreenMode);

        Application.Quit();
        // On quit only loaded or known entries are written, in load order: keys lowercased, the
        // bool as True, the unknown key unchanged, and the skipped and blank lines dropped.
        Assert.Equal(new[] { "languagekey=de", "vsyncenabled=True", "futuresetting=42" }, File.ReadAllLines(SettingsFile));
    }

    [Fact]
    public void SavedResolutionTheScreenLacks_GivesTheNearestOne()
    {
        Directory.CreateDirectory(Path.GetDirectoryName(SettingsFile));
        // 2000x1100 is not one of the offered resolutions, so loading must pick the closest one
        // instead.
        File.WriteAllText(SettingsFile, "resolution=2000,1100\n");

        StartGame();
        Assert.Contains("ResolutionButton_Label: 1920 x 1080", Screen());
        Assert.Equal("1920 x 1080", $"{UnityEngine.Screen.width} x {UnityEngine.Screen.height}");
    }

    [Fact]
    public void OptionsReplacedByAShorterList_StillShowOneOption_AndCycle()
    {
        StartGame();
        Run("click ResolutionButton");
        Assert.Contains("ResolutionButton_Label: 2560 x 1440", Screen());

        // A monitor with fewer modes: the settings menu replaces the options with a shorter list.
        var button = GameObject.Find("ResolutionButton");
        var options = button.transform.Cast<Transform>().Select(t => t.gameObject).ToArray();
        // Destroys the two later children, including the one being shown, before the button is
        // given only the first two.
        UnityEngine.Object.Destroy(options[2]);
        UnityEngine.Object.Destroy(options[3]);
        button.GetComponent<CycleOptionsButton>().SetOptions(options.Take(2).ToArray());
        // The wait lets the destroyed objects go away before the label is read; the button then
        // falls back to a kept option.
        Assert.Contains("ResolutionButton_Label: 1600 x 900", Run("wait 0.1", "screen"));

        Assert.Contains("ResolutionButton_Label: 1280 x 720", Run("click ResolutionButton", "screen"));
    }

    [Fact]
    public void Translations_EveryKeyInEveryLanguage_MissingOnesShowTheKey()
    {
        foreach (var language in Translation.Languages)
        {
            Translation.setActiveLanguage(language);
            // A translation counts as missing when it has the unknown-key marker or starts with
            // the no-value marker.
            var missing = Translation.Keys.Select(Translation.Translate).Where(t => t.Contains("UNKNOWN") || t.StartsWith("NO VALUE")).ToArray();
            Assert.Empty(missing);
        }

        Translation.setActiveLanguage("de");
        // Key lookup ignores case after the leading '$'.
        Assert.Equal("Vollbild", Translation.Translate("$ui/MAINMENU/exclusivefullscreen"));
        // A missing key is echoed without its '$' along with the active language.
        Assert.Equal("KEY 'UI/nothing' FOR LANGUAGE de UNKNOWN", Translation.Translate("$UI/nothing"));
        Assert.Equal("plain text", Translation.Translate("plain text"));
        // An unknown language code leaves the active language unchanged.
        Translation.setActiveLanguage("xx");
        Assert.Equal("de", Translation.ActiveLanguage);
    }

    private static void AssertApplied(bool muted, int width, int height, FullScreenMode mode, int quality, int vSync)
    {
        Assert.True(MusicMixer().GetFloat("MusicMasterVolume", out float volume));
        // Muting drives MusicMasterVolume to float.MinValue rather than to a finite decibel floor.
        Assert.Equal(muted ? float.MinValue : 0f, volume);
        Assert.Equal((width, height, mode), (UnityEngine.Screen.width, UnityEngine.Screen.height, UnityEngine.Screen.fullScreenMode));
        Assert.Equal(quality, QualitySettings.GetQualityLevel());
        Assert.Equal(vSync, QualitySettings.vSyncCount);
    }

    private static UnityEngine.Audio.AudioMixer MusicMixer() => BootScene.MusicGroup().audioMixer;

    /// <summary>
    /// A new program's static state besides the base's: GameSettings' maps empty and not yet
    /// loaded, each setting at its default and registered, English active, a new mixer asset.
    /// </summary>
    protected override void ResetProgram()
    {
        base.ResetProgram();
        const BindingFlags Static = BindingFlags.NonPublic | BindingFlags.Static;
        ((System.Collections.IDictionary)typeof(GameSettings).GetField("values", Static).GetValue(null)).Clear();
        ((System.Collections.IDictionary)typeof(GameSettings).GetField("OnChanged", Static).GetValue(null)).Clear();
        // With initialized cleared, the next settings access loads settings.ini again, as a fresh
        // start would.
        typeof(GameSettings).GetField("initialized", Static).SetValue(null, false);
        Default(GameSettings.LanguageKey, "en");
        Default(GameSettings.Resolution, new Vector2Int(1920, 1080));
        Default(GameSettings.FullScreenMode, FullScreenMode.FullScreenWindow);
        Default(GameSettings.QualityLevel, 0);
        Default(GameSettings.VSyncEnabled, false);
        typeof(Translation).GetField("_activeLanguage", Static).SetValue(null, "en");
        // Clearing the cached group makes MusicMixer find a new mixer, so no volume carries over
        // from an earlier test.
        typeof(BootScene).GetField("musicGroup", Static).SetValue(null, null);
    }

    private static void Default<T>(Setting<T> setting, T value)
    {
        // Writes the backing field directly, so setting the default fires no change handler and
        // saves nothing before Register.
        typeof(Setting<T>).GetField("m_Value", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(setting, value);
        GameSettings.Register(setting);
    }
}
