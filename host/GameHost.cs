using System;
using System.Globalization;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

/// <summary>
/// The engine's part: registers the scenes built in code, loads the boot scene, runs frames and
/// turns the player's typed commands into clicks, input actions and waits.
/// </summary>
public class GameHost
{
    public const float FrameTime = 1f / 30f;
    public const string PlanetSceneName = "Planet";

    private static bool scenesRegistered;
    private readonly TextWriter output;

    public GameHost(TextWriter output = null)
    {
        this.output = output ?? Console.Out;
    }

    /// <summary>Registers the scenes (once per process), loads Boot and runs frames until the galaxy scene has started.</summary>
    public void Start()
    {
        if (!scenesRegistered)
        {
            SceneManager.AddScene(BootScene.Name, BootScene.Build);
            SceneManager.AddScene(GalaxyScene.Name, GalaxyScene.Build);
            SceneManager.AddScene(PlanetSceneName, BuildPlanet);
            scenesRegistered = true;
        }
        SceneManager.LoadScene(BootScene.Name);
        for (int frame = 0; frame < 10 && SceneManager.GetActiveScene().name != GalaxyScene.Name; frame++)
        {
            EngineLoop.RunFrame(FrameTime);
        }
        // One more frame runs the galaxy scene's Start methods.
        EngineLoop.RunFrame(FrameTime);
    }

    /// <summary>
    /// The planet scene that Planet runs. Filled by the planet issue; until then it holds only an
    /// EventSystem.
    /// </summary>
    private static void BuildPlanet()
    {
        new GameObject("EventSystem").AddComponent<EventSystem>();
    }

    public void Execute(string line)
    {
        var parts = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0)
        {
            return;
        }
        output.WriteLine("> " + line.Trim());
        switch (parts[0])
        {
            case "click" when parts.Length == 2:
                Click(parts[1]);
                break;
            case "key" when parts.Length >= 2 && parts.Length <= 3 && parts[1].Contains('/'):
                Key(parts[1], parts.Length == 3 ? parts[2] : null);
                break;
            case "hover" when parts.Length == 3 && TryGrid(parts, out int hx, out int hy):
                Hover(hx, hy);
                break;
            case "tile" when parts.Length == 3 && TryGrid(parts, out int tx, out int ty):
                SelectTile(tx, ty);
                break;
            case "wait" when parts.Length == 2 && float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds):
                Wait(seconds);
                return;
            case "screen" when parts.Length == 1:
                Screen();
                break;
            default:
                output.WriteLine("unknown command: " + line.Trim());
                break;
        }
        EngineLoop.RunFrame(FrameTime);
    }

    private static bool TryGrid(string[] parts, out int x, out int y)
    {
        y = 0;
        return int.TryParse(parts[1], out x) & int.TryParse(parts[2], out y);
    }

    /// <summary>Clicks the active GameObject NAME as a pointer would: OnPointerClick on each of its click handlers.</summary>
    private void Click(string name)
    {
        var target = GameObject.Find(name);
        var handlers = target == null
            ? new IPointerClickHandler[0]
            : target.GetComponents<Component>().OfType<IPointerClickHandler>().ToArray();
        if (handlers.Length == 0)
        {
            output.WriteLine(target == null ? $"no active object named {name}" : $"{name} cannot be clicked");
            return;
        }
        foreach (var handler in handlers)
        {
            handler.OnPointerClick(new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left });
        }
    }

    private void Key(string mapAndAction, string value)
    {
        int slash = mapAndAction.IndexOf('/');
        object parsed = null;
        if (value != null)
        {
            var xy = value.Split(',').Select(v => float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? (float?)f : null).ToArray();
            if (xy.Length > 2 || xy.Any(v => v == null))
            {
                output.WriteLine($"bad value {value}: a number or x,y");
                return;
            }
            parsed = xy.Length == 2 ? new Vector2(xy[0].Value, xy[1].Value) : (object)xy[0].Value;
        }
        int fired = InputSystem.TriggerAction(mapAndAction.Substring(0, slash), mapAndAction.Substring(slash + 1), parsed);
        if (fired == 0)
        {
            output.WriteLine($"no enabled action {mapAndAction}");
        }
    }

    /// <summary>Hovering a tile needs the planet scene's TileSelectionManager; it comes with the planet issue.</summary>
    private void Hover(int x, int y)
    {
        output.WriteLine("no sector");
    }

    /// <summary>Clicking a tile needs the planet scene's TileSelectionManager; it comes with the planet issue.</summary>
    private void SelectTile(int x, int y)
    {
        output.WriteLine("no sector");
    }

    /// <summary>Runs frames of 1/30 s until SECONDS of game time have passed (at least one frame).</summary>
    public void Wait(float seconds)
    {
        int frames = Math.Max(1, (int)Math.Ceiling(seconds / FrameTime - 0.001));
        for (int i = 0; i < frames; i++)
        {
            EngineLoop.RunFrame(FrameTime);
        }
    }

    /// <summary>Prints every active text with its GameObject name, then the selected object.</summary>
    public void Screen()
    {
        foreach (var text in UnityEngine.Object.FindObjectsOfType<TMP_Text>().Where(t => t.gameObject.activeInHierarchy))
        {
            output.WriteLine($"{text.gameObject.name}: {text.text}");
        }
        foreach (var text in UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Text>().Where(t => t.gameObject.activeInHierarchy))
        {
            output.WriteLine($"{text.gameObject.name}: {text.text}");
        }
        var selected = EventSystem.current == null ? null : EventSystem.current.currentSelectedGameObject;
        output.WriteLine("selected: " + (selected == null ? "none" : selected.name));
    }
}
