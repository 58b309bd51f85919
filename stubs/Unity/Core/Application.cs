// Stand-in for the Unity engine: not the engine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Application
    {
        public static event Action quitting;

        /// <summary>
        /// Always true in this stub; in Unity it is false when code runs in the editor outside play
        /// mode.
        /// </summary>
        public static bool isPlaying => true;
        public static string version => "1.0";

        /// <summary>Host-facing setter: the language the "operating system" reports.</summary>
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

        public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');

        /// <summary>GAME_DATA_DIR if set, else ~/.local/share/ColonyGame; created when read.</summary>
        public static string persistentDataPath
        {
            get
            {
                var dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir))
                {
                    dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "ColonyGame");
                }
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        /// <summary>Raises quitting; the host decides when the program ends.</summary>
        public static void Quit() => quitting?.Invoke();

        /// <summary>
        /// Only logs the address here, while Unity opens it in the system's browser.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);

        internal static void Reset()
        {
            quitting = null;
            systemLanguage = SystemLanguage.English;
        }
    }

    /// <summary>Log lines go to Console.Out; warnings and errors carry a prefix.</summary>
    public static class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine(message ?? "Null");
        public static void Log(object message, Object context) => Log(message);
        public static void LogWarning(object message) => Console.Out.WriteLine("Warning: " + (message ?? "Null"));
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogError(object message) => Console.Out.WriteLine("Error: " + (message ?? "Null"));
        public static void LogError(object message, Object context) => LogError(message);
        /// <summary>The exception with its stack, without the frames of the engine's reflection call.</summary>
        public static void LogException(Exception exception) => Console.Out.WriteLine("Error: " + string.Join("\n",
            exception.ToString().Split('\n').Where(line => !line.TrimStart().StartsWith("at System.Reflection."))));
        public static void LogException(Exception exception, Object context) => LogException(exception);
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; private set; }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();

        /// <summary>The asset loaded before for the path; else a TextAsset from the output's Resources folder; else a blank Sprite/Texture2D named after the path.</summary>
        public static T Load<T>(string path) where T : Object
        {
            if (registered.TryGetValue(path, out var asset) && asset is T found) return found;
            if (typeof(T).IsAssignableFrom(typeof(TextAsset)))
            {
                var dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
                var file = Directory.Exists(dir)
                    ? Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path))
                    : null;
                if (file != null) return (T)(Object)new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            }
            // When nothing is found, a Sprite or Texture2D request gets a blank 1×1 asset that is
            // cached under the path; Unity's Load returns null for a missing asset. Other types
            // still give null here.
            Object blank = typeof(T) == typeof(Sprite) ? Sprite.Create(new Texture2D(1, 1), new Rect(0f, 0f, 1f, 1f), new Vector2(0.5f, 0.5f))
                : typeof(T) == typeof(Texture2D) ? new Texture2D(1, 1)
                : null;
            if (blank is null) return null;
            blank.name = path;
            registered[path] = blank;
            return (T)blank;
        }
    }

    public enum KeyCode { None = 0, N = 110 }

    /// <summary>Legacy input: the host sets the mouse position and presses no keys.</summary>
    public static class Input
    {
        public static Vector3 mousePosition { get; set; }
        /// <summary>
        /// Always false in this stub; Unity reports whether the key went down this frame.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => false;

        internal static void Reset() => mousePosition = default;
    }

    public enum FullScreenMode { ExclusiveFullScreen, FullScreenWindow, MaximizedWindow, Windowed }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static FullScreenMode fullScreenMode { get; set; } = FullScreenMode.FullScreenWindow;

        public static Resolution[] resolutions => new[]
        {
            new Resolution { width = 1280, height = 720 }, new Resolution { width = 1600, height = 900 },
            new Resolution { width = 1920, height = 1080 }, new Resolution { width = 2560, height = 1440 },
        };

        public static void SetResolution(int width, int height, FullScreenMode fullscreenMode)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreenMode = fullscreenMode;
        }

        internal static void Reset() => SetResolution(1920, 1080, FullScreenMode.FullScreenWindow);
    }

    public static class QualitySettings
    {
        private static int level;

        public static int vSyncCount { get; set; }
        public static void SetQualityLevel(int index) => level = index;
        public static int GetQualityLevel() => level;

        internal static void Reset() => level = vSyncCount = 0;
    }

    public static class SystemInfo
    {
        /// <summary>
        /// One fixed string on every machine; Unity derives the identifier from the device.
        /// </summary>
        public static string deviceUniqueIdentifier => "headless-device";
    }

    public enum SystemLanguage
    {
        English = 10, German = 15, Japanese = 22, Portuguese = 28, Russian = 30, ChineseSimplified = 40, Unknown = 42,
    }
}
