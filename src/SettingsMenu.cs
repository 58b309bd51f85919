using System;
using System.Linq;
using TMPro;
using UnityEngine;

/// <summary>
/// The settings menu's cycle buttons for resolution, full screen mode, quality and vsync: each
/// shows the saved setting and writes the option chosen back to GameSettings, which applies it.
/// </summary>
public class SettingsMenu : MonoBehaviour
{
    /// <summary>The full screen modes in the order of the full screen button's options.</summary>
    private static readonly FullScreenMode[] FullScreenModes = { FullScreenMode.ExclusiveFullScreen, FullScreenMode.FullScreenWindow, FullScreenMode.Windowed };

    [SerializeField] private CycleOptionsButton resolutionButton;
    /// <summary>Copied once for each resolution the screen offers, as the resolution button's options.</summary>
    [SerializeField] private TMP_Text resolutionOptionTemplate;
    [SerializeField] private CycleOptionsButton fullScreenButton;
    [SerializeField] private CycleOptionsButton qualityButton;
    [SerializeField] private CycleOptionsButton vSyncButton;

    /// <summary>
    /// Runs in Start, after GameSettings has read the saved settings in its Awake. Quality options
    /// are in level order, vsync's are off and on.
    /// </summary>
    private void Start()
    {
        var resolutions = GameSettings.AvailableResolutions;
        resolutionButton.SetOptions(resolutions.Select(resolution =>
        {
            var option = Instantiate(resolutionOptionTemplate, resolutionButton.transform);
            option.name = resolutionOptionTemplate.name;
            option.text = $"{resolution.x} x {resolution.y}";
            return option.gameObject;
        }).ToArray());
        Show(resolutionButton, Array.IndexOf(resolutions, GameSettings.ClosestAvailableResolution(GameSettings.Resolution.Value)));
        Show(fullScreenButton, Array.IndexOf(FullScreenModes, GameSettings.FullScreenMode.Value));
        Show(qualityButton, GameSettings.QualityLevel.Value);
        Show(vSyncButton, GameSettings.VSyncEnabled.Value ? 1 : 0);

        resolutionButton.OnSelectionChanged += i => GameSettings.Resolution.Value = resolutions[i];
        fullScreenButton.OnSelectionChanged += i => GameSettings.FullScreenMode.Value = FullScreenModes[i];
        qualityButton.OnSelectionChanged += i => GameSettings.QualityLevel.Value = i;
        vSyncButton.OnSelectionChanged += i => GameSettings.VSyncEnabled.Value = i == 1;
    }

    /// <summary>A saved value the button has no option for shows its first option.</summary>
    private static void Show(CycleOptionsButton button, int index) => button.SetIndexNoNotify(Math.Max(0, index));
}
