using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;

/// <summary>
/// The boot scene: settings are loaded here first, shaders warmed, then the galaxy scene is loaded
/// by its serialized name.
/// </summary>
public static class BootScene
{
    public const string Name = "Boot";

    public static void Build()
    {
        var root = SceneBuild.Inactive("Boot");

        SceneBuild.Add<EventSystem>(SceneBuild.Create("EventSystem", root));
        var settings = SceneBuild.Add<GameSettings>(SceneBuild.Create("GameSettings", root));
        SceneBuild.Set(settings, "MusicGroup", MusicGroup());

        var prewarm = SceneBuild.Add<PrewarmShadersController>(SceneBuild.Create("PrewarmShaders", root));
        SceneBuild.Set(prewarm, "shaders", new ShaderVariantCollection());
        SceneBuild.Set(prewarm, "galaxyOverviewSceneName", GalaxyScene.Name);

        root.SetActive(true);
    }

    private static AudioMixerGroup musicGroup;

    /// <summary>The music group of the game's audio mixer asset (one asset, kept across scenes).</summary>
    public static AudioMixerGroup MusicGroup()
    {
        return musicGroup ?? (musicGroup = new AudioMixerGroup { name = "Music", audioMixer = new AudioMixer { name = "Mixer" } });
    }
}
