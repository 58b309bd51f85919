/*
 * Builds the settings controls and the music and sound objects of the galaxy and planet scenes in
 * code. BuildGalaxy puts the settings bar under the canvas and the looping menu music under the
 * root; BuildPlanet adds the biome music player with its jingle prefabs and an ambient sound loop.
 * Both go through the same private helpers, which create a child object with SceneBuild, add a
 * component and pass its member names as strings to SceneBuild.Set, and both end with an identical
 * UISounds object. Every clip is a silent stereo AudioClip with only a name and a length, and
 * music sources output to BootScene.MusicGroup(). PrintAudio reads the result back at run time.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Systems.general.audio;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>Settings buttons and the music and sound objects of both scenes.</summary>
public static class SettingsAndMusic
{
    /// <summary>
    /// Sample rate of every clip Clip creates, so a length in seconds times this gives the sample
    /// count per channel.
    /// </summary>
    private const int Frequency = 44100;

    /// <summary>
    /// The settings bar on the galaxy canvas (language, music, resolution, full screen, quality,
    /// vsync), the menu music and the UI sounds.
    /// </summary>
    public static void BuildGalaxy(GameObject root, GameObject canvas)
    {
        var settings = SceneBuild.Create("Settings", canvas);

        var languageButton = SettingsButton(settings, "LanguageButton");
        var language = SceneBuild.Add<LanguageButton>(languageButton.gameObject);
        // The label starts with empty text; LanguageButton gets this Text as its "Text" member.
        SceneBuild.Set(language, "Text", SceneBuild.Text(languageButton.gameObject, "LanguageButton_Label", ""));
        languageButton.onClick.AddListener(language.Cycle);

        var muteButton = SettingsButton(settings, "MuteButton");
        SceneBuild.Text(muteButton.gameObject, "MuteButton_Label", "$UI/GalaxyView/MenuButtonTooltips/Mute");
        var mute = SceneBuild.Add<MuteButton>(muteButton.gameObject);
        // The Image is added to the button's own object, so MuteButton swaps the sprite shown on
        // the button itself.
        SceneBuild.Set(mute, "image", SceneBuild.Add<Image>(muteButton.gameObject));
        // The two states are 1×1 placeholder sprites told apart only by their names.
        SceneBuild.Set(mute, "muted", Placeholder("MusicOff"));
        SceneBuild.Set(mute, "unmuted", Placeholder("MusicOn"));
        muteButton.onClick.AddListener(mute.Cycle);

        // The settings menu and the options of its cycle buttons, in the order it reads them.
        var menu = SceneBuild.Add<SettingsMenu>(settings);
        SceneBuild.Set(menu, "resolutionButton", CycleButton(settings, "ResolutionButton"));
        // The template object is created inactive, so its label is never shown as it stands.
        SceneBuild.Set(menu, "resolutionOptionTemplate", SceneBuild.Text(SceneBuild.Inactive("ResolutionOptionTemplate", settings), "ResolutionButton_Label", ""));
        // Options are listed in the order CycleOptionsButton receives them, so the first string is
        // the first option in optionContents.
        SceneBuild.Set(menu, "fullScreenButton", CycleButton(settings, "FullScreenButton", "$UI/mainMenu/ExclusiveFullscreen", "$UI/mainMenu/WindowedFullscreen", "$UI/mainMenu/Windowed"));
        SceneBuild.Set(menu, "qualityButton", CycleButton(settings, "QualityButton", "$UI/mainMenu/QualityLow", "$UI/mainMenu/QualityMid", "$UI/mainMenu/QualityHigh"));
        SceneBuild.Set(menu, "vSyncButton", CycleButton(settings, "VSyncButton", "$UI/mainMenu/Vsync/Off", "$UI/mainMenu/Vsync/On"));

        var music = SceneBuild.Create("Music", root);
        var menuMusic = SceneBuild.Create("MenuMusic", music);
        var menuController = SceneBuild.Add<MusicController>(menuMusic);
        // The only source built here with loop set, so the 120-second menu track repeats;
        // autoStart is set on the next line.
        SceneBuild.Set(menuController, "audioSource", Source(menuMusic, Clip("music_galaxy", 120f), true, BootScene.MusicGroup()));
        SceneBuild.Set(menuController, "autoStart", true);
        UISounds(music);
    }

    /// <summary>
    /// BackgroundMusic with its track and jingle prefabs, the UI sounds and the ambient sounds of
    /// the planet scene.
    /// </summary>
    public static void BuildPlanet(GameObject root)
    {
        var music = SceneBuild.Create("Music", root);
        // Prefabs hang under an inactive parent so their MusicControllers do not start jingles
        // while they wait to be used.
        var prefabs = SceneBuild.Inactive("MusicPrefabs", root);

        var background = SceneBuild.Add<BackgroundMusic>(SceneBuild.Create("BackgroundMusic", music));
        // The biome player gets no clip; the four biome tracks below are handed to BackgroundMusic
        // separately.
        SceneBuild.Set(background, "musicPrefab", MusicPrefab(prefabs, "BiomeMusic", null));
        SceneBuild.Set(background, "introMusicPrefab", MusicPrefab(prefabs, "IntroJingle", Clip("jingle_intro", 6f)));
        SceneBuild.Set(background, "rocketReadyMusicPrefab", MusicPrefab(prefabs, "RocketReadyJingle", Clip("jingle_rocket_ready", 5f)));
        SceneBuild.Set(background, "eventHappenedMusicPrefab", MusicPrefab(prefabs, "EventJingle", Clip("jingle_event", 5f)));
        SceneBuild.Set(background, "rocketLaunchedMusicPrefab", MusicPrefab(prefabs, "RocketLaunchedJingle", Clip("jingle_rocket_launched", 8f)));
        SceneBuild.Set(background, "gameOverMusicPrefab", MusicPrefab(prefabs, "GameOverJingle", Clip("jingle_game_over", 6f)));
        SceneBuild.Set(background, "shipPartFoundMusicPrefab", MusicPrefab(prefabs, "ShipPartJingle", Clip("jingle_ship_part", 5f)));
        SceneBuild.Set(background, "backgroundMusicMixerGroup", BootScene.MusicGroup());
        SceneBuild.Set(background, "backgroundMusicForestBiome", Clip("music_forest", 180f));
        SceneBuild.Set(background, "backgroundMusicMushroomBiome", Clip("music_mushrooms", 180f));
        SceneBuild.Set(background, "backgroundMusicDesertBiome", Clip("music_desert", 180f));
        SceneBuild.Set(background, "backgroundMusicVulcanicWastelandBiome", Clip("music_vulcanic_wastelands", 180f));

        UISounds(music);

        var ambience = SceneBuild.Create("AmbientSound", music);
        var config = ScriptableObject.CreateInstance<AudioFxConfig>();
        // Volume falls linearly from 1 at time 0 to 0 at time 1.
        SceneBuild.Set(config, "volumeCurve", AnimationCurve.Linear(0f, 1f, 1f, 0f));
        var fx = SceneBuild.Add<AudioFxController>(ambience);
        SceneBuild.Set(fx, "config", config);
        // Two sources for the ambience, created with no clip, no loop and no mixer group, so they
        // play straight to the listener.
        SceneBuild.Set(fx, "audioSources", new List<AudioSource> { Source(ambience, null, false, null), Source(ambience, null, false, null) });
        // Wind plays from 0 s for 4 s; birds play from 5 s for 3 s, both taken from 20-second
        // clips.
        SceneBuild.Set(fx, "samples", new List<AudioFxController.Sample> { Sample(Clip("ambience_wind", 20f), 0f, 4f), Sample(Clip("ambience_birds", 20f), 5f, 3f) });
        // Target is set right after AddComponent; the first PlaySample call comes only after one
        // interval, so it is in place before it is needed.
        SceneBuild.Add<AudioFxClip>(ambience).target = fx;
    }

    /// <summary>For the host's screen: the clips now playing and the music mixer's volume once set.</summary>
    public static void PrintAudio(TextWriter output)
    {
        // Only sources that are playing and have a clip are listed, by clip name, so the clipless
        // ambient and UI sources never show.
        var playing = UnityEngine.Object.FindObjectsOfType<AudioSource>().Where(s => s.isPlaying && s.clip != null).Select(s => s.clip.name).ToArray();
        if (playing.Length > 0)
        {
            output.WriteLine("playing: " + string.Join(", ", playing));
        }
        // The volume line is written only when GetFloat returns true for the exposed parameter.
        if (BootScene.MusicGroup().audioMixer.GetFloat("MusicMasterVolume", out float volume))
        {
            output.WriteLine("MusicMasterVolume: " + volume);
        }
    }

    /// <summary>
    /// Every settings button gets UIButtonDefaultEvents next to its Button.
    /// </summary>
    private static Button SettingsButton(GameObject parent, string name)
    {
        var go = SceneBuild.Create(name, parent);
        var button = SceneBuild.Add<Button>(go);
        SceneBuild.Add<UIButtonDefaultEvents>(go);
        return button;
    }

    /// <summary>A CycleOptionsButton with one text child per option.</summary>
    private static CycleOptionsButton CycleButton(GameObject parent, string name, params string[] options)
    {
        var go = SettingsButton(parent, name).gameObject;
        var cycle = SceneBuild.Add<CycleOptionsButton>(go);
        // One label child per option, all named name + "_Label"; with no options, as for
        // ResolutionButton, optionContents is an empty array.
        SceneBuild.Set(cycle, "optionContents", options.Select(text => SceneBuild.Text(go, name + "_Label", text).gameObject).ToArray());
        return cycle;
    }

    private static void UISounds(GameObject parent)
    {
        var go = SceneBuild.Create("UISounds", parent);
        var ui = SceneBuild.Add<UISoundFxController>(go);
        // Three sources for UISounds, none looping and none routed to a mixer group.
        SceneBuild.Set(ui, "audioSources", new List<AudioSource> { Source(go, null, false, null), Source(go, null, false, null), Source(go, null, false, null) });
        SceneBuild.Set(ui, "buttonHoveredSound", Clip("ui_hover", 0.3f));
        SceneBuild.Set(ui, "menuSubmitSound", Clip("ui_submit", 0.5f));
        SceneBuild.Set(ui, "menuOpenSound", Clip("ui_open", 0.5f));
    }

    /// <summary>
    /// A music prefab: the biome track's player (no clip, started by BackgroundMusic), or a jingle
    /// that starts itself and fades out in its last second and a half, before the clip ends.
    /// </summary>
    private static GameObject MusicPrefab(GameObject prefabs, string name, AudioClip jingle)
    {
        var go = SceneBuild.Create(name, prefabs);
        var controller = SceneBuild.Add<MusicController>(go);
        // The source never loops, so each jingle plays once.
        SceneBuild.Set(controller, "audioSource", Source(go, jingle, false, BootScene.MusicGroup()));
        if (jingle != null)
        {
            SceneBuild.Set(controller, "autoStart", true);
            SceneBuild.Set(controller, "fadeOut", true);
            // Fade starts 2 s and ends 0.5 s before the clip's end: for the 6-second intro jingle,
            // from 4 s to 5.5 s.
            SceneBuild.Set(controller, "startFadeOutTime", jingle.length - 2f);
            SceneBuild.Set(controller, "endFadeOutTime", jingle.length - 0.5f);
        }
        return go;
    }

    private static AudioSource Source(GameObject go, AudioClip clip, bool loop, AudioMixerGroup group)
    {
        var source = SceneBuild.Add<AudioSource>(go);
        source.clip = clip;
        source.loop = loop;
        // A null group sends the source straight to the audio listener, skipping the mixer.
        source.outputAudioMixerGroup = group;
        return source;
    }

    private static AudioFxController.Sample Sample(AudioClip clip, float startFrom, float duration)
    {
        var sample = new AudioFxController.Sample();
        SceneBuild.Set(sample, "clip", clip);
        SceneBuild.Set(sample, "startFrom", startFrom);
        SceneBuild.Set(sample, "duration", duration);
        return sample;
    }

    /// <summary>A blank placeholder clip of the given length.</summary>
    private static AudioClip Clip(string name, float seconds)
    {
        // Stereo and not streamed: 6 s gives (int)(6 × 44100) = 264600 samples per channel, so the
        // clip's length reads back as 6 s.
        return AudioClip.Create(name, (int)(seconds * Frequency), 2, Frequency, false);
    }

    private static Sprite Placeholder(string name)
    {
        // A fresh 1×1 texture for each call, with the pivot at the centre.
        var sprite = UnityEngine.Sprite.Create(new Texture2D(1, 1), new Rect(0f, 0f, 1f, 1f), new Vector2(0.5f, 0.5f));
        sprite.name = name;
        return sprite;
    }
}

/// <summary>
/// Stands for the ambience's animation clip (the engine's Animator): its event calls
/// AudioFxController.PlayRandomSample every few seconds of game time.
/// </summary>
public class AudioFxClip : MonoBehaviour
{
    public AudioFxController target;
    /// <summary>
    /// Seconds between calls, and also the delay before the first one.
    /// </summary>
    public float interval = 8f;

    private void OnEnable()
    {
        // InvokeRepeating uses scaled time, so pausing with timeScale 0 also pauses the ambience.
        InvokeRepeating(nameof(PlaySample), interval, interval);
    }

    private void OnDisable()
    {
        // Cancels every pending invoke on this behaviour, so disabling and enabling again restarts
        // the schedule instead of adding a second one.
        CancelInvoke();
    }

    private void PlaySample()
    {
        // Target must be set by the time the first call fires.
        target.PlayRandomSample();
    }
}
