/*
 * Keeps user settings as trimmed, lowercased key to text pairs in a static map. The map is loaded
 * from settings.ini under the data path and written back when the application quits. Each Setting
 * registers itself when constructed. Register applies any text already loaded for its key and
 * writes every later change back into the map as text. A line read after registration goes
 * straight through the registered parser into the setting, so the file and the settings meet
 * whichever comes first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.Audio;

public class GameSettings : MonoBehaviour
{
    private const string SettingsPath = "/User/settings.ini";
    /// <summary>
    /// Serialized values keyed by the normalized setting key; SaveToFile writes exactly these
    /// entries.
    /// </summary>
    private static Dictionary<string, string> values = new Dictionary<string, string>();
    /// <summary>
    /// One parser callback per registered key: it turns stored text into the typed value and Sets
    /// it on that setting.
    /// </summary>
    private static Dictionary<string, System.Action<string>> OnChanged = new Dictionary<string, System.Action<string>>();
    /// <summary>
    /// Static, so a later GameSettings instance skips loading again and does not add a second quit
    /// handler.
    /// </summary>
    private static bool initialized = false;
    public static StringSetting LanguageKey = new StringSetting("LanguageKey", "en", Translation.setActiveLanguage);
    /// <summary>
    /// Resolution and full-screen mode each reapply both values together, reading the other
    /// setting's current Value.
    /// </summary>
    public static ResolutionSetting Resolution = new ResolutionSetting("Resolution", new Vector2Int(1920, 1080), (Vector2Int res) =>
    {
        ChangeResolution(res, FullScreenMode.Value);
    }
    );
    public static FullScreenSetting FullScreenMode = new FullScreenSetting("FullScreenMode", UnityEngine.FullScreenMode.FullScreenWindow, (FullScreenMode mode) =>
    {
        ChangeResolution(Resolution.Value, mode);
    }
    );
    public static IntSetting QualityLevel = new IntSetting("QualityLevel", 0, QualitySettings.SetQualityLevel);
    public static BoolSetting VSyncEnabled = new BoolSetting("VSyncEnabled", false, (bool enabled) =>
    {
        QualitySettings.vSyncCount = enabled ? 1 : 0;
    }
    );
    public static BoolSetting MusicMuted;

    [SerializeField]
    private AudioMixerGroup MusicGroup;
    private const char separator = '=';

    /// <summary>
    /// Created here rather than in a static initializer because SetMute reads this instance's
    /// MusicGroup. Since this runs after InitFromFile, its Register call finds any loaded value and
    /// applies it at once.
    /// </summary>
    void LateInitSetting()
    {
        MusicMuted = new BoolSetting("MusicMuted", false, SetMute);
    }
    void Awake()
    {
        if (initialized)
        {
            return;
        }
        initialized = true;
        InitFromFile(Application.persistentDataPath);
        Application.quitting += () => { SaveToFile(Application.persistentDataPath); };
        LateInitSetting();
        
    }



    public static void Register<T>(Setting<T> setting)
    {
        // Normalized so that "LanguageKey" in code matches "languagekey" in the file.
        string key = setting.Key.Trim().ToLower();
        OnChanged[key] = s =>
        {
            setting.Set(setting.FromString(s));
        };

        // Settings constructed after the file was read pick up their stored value here.
        if (values.ContainsKey(key))
        {
            OnChanged[key](values[key]);
        }

        // Subscribed after the stored value is applied, so each later change, from any caller,
        // rewrites the map entry as text.
        setting.OnChanged += t =>
        {
            values[key] = setting.ToString(t);
        };
    }

    public static void InitFromFile(string path)
    {
        if (!File.Exists(path + SettingsPath))
        {
            SetDefaultLanguage();
            return;
        }

        // Lines without exactly one '=' are skipped, so a value containing '=' never loads. Only
        // the key is trimmed, not the value. A key appearing twice makes Add throw.
        foreach (string line in File.ReadLines(path + SettingsPath))
        {
            string[] splits = line.Split(separator);
            if (splits.Length != 2)
            {
                continue;
            }
            string key = splits[0].Trim().ToLower();
            values.Add(key, splits[1]);

            // Settings already registered get the value now; the rest get it later in Register.
            if (OnChanged.ContainsKey(key))
            {
                OnChanged[key](splits[1]);
            }
        }
    }

    private static void SetDefaultLanguage()
    {
        string language;
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Portuguese:
                language = "pt"; break;
            case SystemLanguage.Japanese:
                language = "ja"; break;
            case SystemLanguage.ChineseSimplified:
                language = "zh-hans"; break;
            case SystemLanguage.Russian:
                language = "ru"; break;
            case SystemLanguage.German:
                language = "de"; break;
            default:
                language = "en"; break;
        }
        // Only reached when no file exists. The key matches LanguageKey's normalized key, so the
        // setting is updated and the language is saved on quit.
        values["languagekey"] = language;
        if (OnChanged.ContainsKey("languagekey"))
        {
            OnChanged["languagekey"](language);
        }
    }
    /// <summary>
    /// Writes the file (making the User folder if needed), then clears both maps, so values from
    /// before this call are no longer in memory.
    /// </summary>
    public static void SaveToFile(string path)
    {
        StringBuilder sb = new StringBuilder();
        foreach (var kv in values)
        {
            // Only keys in the map are written, so a setting that was neither loaded nor changed
            // gets no line; a resolution line reads "resolution=1920, 1080".
            sb.AppendLine($"{kv.Key}{separator}{kv.Value}");
        }
        Directory.CreateDirectory(Path.GetDirectoryName(path + SettingsPath));
        File.WriteAllText(path + SettingsPath, sb.ToString());
        values.Clear();
        OnChanged.Clear();
    }

    private void SetMute(bool muted)
    {
        // Sets the mixer parameter to float.MinValue when muted and to 0 otherwise.
        MusicGroup.audioMixer.SetFloat("MusicMasterVolume", muted ? float.MinValue : 0);
    }

    /// <summary>
    /// Screen.resolutions lists a size once per refresh rate; Distinct collapses these to one
    /// width-height pair. It is recomputed on every access.
    /// </summary>
    public static Vector2Int[] AvailableResolutions => Screen.resolutions.Select(res => new Vector2Int(res.width, res.height)).Distinct().ToArray();

    private static void ChangeResolution(Vector2Int targetResolution, FullScreenMode fullScreenMode)
    {
        Vector2Int resolution = ClosestAvailableResolution(targetResolution);
        Screen.SetResolution(resolution.x, resolution.y, fullScreenMode);
    }

    public static Vector2Int ClosestAvailableResolution(Vector2Int res)
    {
        float targetAspect = Aspect(res);
        int targetPixelCount = PixelCount(res);
        // Aspect difference decides first and pixel count only breaks ties. For a 1920x1080
        // target, 1280x720 (same aspect) beats 1920x1200 (aspect 1.6), though 1920x1200 is closer
        // in pixels. First throws on an empty list.
        return AvailableResolutions.OrderBy(candidate => Mathf.Abs(Aspect(candidate) - targetAspect)).ThenBy(candidate => Mathf.Abs(PixelCount(candidate) - targetPixelCount)).First();
    }

    private static float Aspect(Vector2Int res) => (float)res.x / res.y;
    private static int PixelCount(Vector2Int res) => res.x * res.y;
    public class FullScreenSetting : Setting<FullScreenMode>
    {
        public FullScreenSetting(string key, FullScreenMode defaultValue, Action<FullScreenMode> OnChanged) : base(key, defaultValue, OnChanged) {}

        public override FullScreenMode FromString(string s)
        {
            // Expects an enum member name as ToString writes it; an unknown name throws.
            return Enum.Parse<FullScreenMode>(s);
        }

        public override string ToString(FullScreenMode value)
        {
            return value.ToString();
        }
    }

    public class ResolutionSetting : Setting<Vector2Int>
    {
        public ResolutionSetting(string key, Vector2Int defaultValue, Action<Vector2Int> OnChanged) : base(key, defaultValue, OnChanged) { }

        public override Vector2Int FromString(string s)
        {
            // Needs at least two comma-separated integers; spaces around them are trimmed, so the
            // "x, y" form from ToString round-trips.
            string[] strings = s.Split(',');
            string xString = strings[0].Trim();
            string yString = strings[1].Trim();
            return new Vector2Int(int.Parse(xString), int.Parse(yString));
        }

        public override string ToString(Vector2Int value)
        {
            return $"{value.x}, {value.y}";
        }
    }
}
