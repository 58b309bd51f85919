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
            SceneManager.AddScene(PlanetSceneName, PlanetScene.Build);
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
            case "key" when parts.Length == 4 && parts[1].Contains('/') && float.TryParse(parts[3], NumberStyles.Float, CultureInfo.InvariantCulture, out float held):
                Key(parts[1], parts[2], held);
                break;
            case "point" when parts.Length == 2:
                Point(parts[1]);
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

    /// <summary>Performs MAP/ACTION with VALUE; given HOLDSECONDS, holds it that long (frames run) before releasing.</summary>
    private void Key(string mapAndAction, string value, float holdSeconds = -1f)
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
        string map = mapAndAction.Substring(0, slash), action = mapAndAction.Substring(slash + 1);
        int fired = holdSeconds < 0f ? InputSystem.TriggerAction(map, action, parsed) : InputSystem.HoldAction(map, action, parsed);
        if (holdSeconds >= 0f && fired > 0)
        {
            Wait(holdSeconds);
            InputSystem.ReleaseAction(map, action);
        }
        if (fired == 0)
        {
            output.WriteLine($"no enabled action {mapAndAction}");
        }
    }

    /// <summary>The pointer moves onto tile (X,Y) of the active sector, or off the tiles where there is none.</summary>
    private void Hover(int x, int y)
    {
        if (TileAt(x, y, out var tile))
        {
            UnityEngine.Object.FindObjectOfType<TileSelectionManager>().HoverTile(tile);
        }
    }

    /// <summary>The pointer clicks tile (X,Y) of the active sector.</summary>
    private void SelectTile(int x, int y)
    {
        if (TileAt(x, y, out var tile) && tile != null)
        {
            UnityEngine.Object.FindObjectOfType<TileSelectionManager>().SelectTile(tile);
        }
    }

    /// <summary>The tile at (X,Y) of the active sector (null and a note where it has none); false without a sector.</summary>
    private bool TileAt(int x, int y, out Tile tile)
    {
        var sector = Planet.Current == null ? null : Planet.Current.ActiveSector;
        tile = sector == null || sector.Tiles == null ? null : sector.GetTileOrDefault(new Vector2Int(x, y));
        if (tile == null)
        {
            output.WriteLine(sector == null ? "no sector" : $"no tile at {x} {y}");
        }
        return sector != null;
    }

    private GameObject pointed;

    /// <summary>Moves the pointer onto the active GameObject NAME: pointer exit on the one it was on, pointer enter on NAME.</summary>
    private void Point(string name)
    {
        var data = new PointerEventData(EventSystem.current);
        if (pointed != null)
        {
            foreach (var handler in pointed.GetComponents<Component>().OfType<IPointerExitHandler>())
            {
                handler.OnPointerExit(data);
            }
        }
        pointed = GameObject.Find(name);
        if (pointed == null)
        {
            output.WriteLine($"no active object named {name}");
            return;
        }
        data.position = pointed.transform.position;
        foreach (var handler in pointed.GetComponents<Component>().OfType<IPointerEnterHandler>())
        {
            handler.OnPointerEnter(data);
        }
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

    /// <summary>Prints every active and enabled text with its GameObject name, then the selected object.</summary>
    public void Screen()
    {
        foreach (var text in UnityEngine.Object.FindObjectsOfType<TMP_Text>().Where(t => t.isActiveAndEnabled))
        {
            output.WriteLine($"{text.gameObject.name}: {text.text}");
        }
        foreach (var text in UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Text>().Where(t => t.isActiveAndEnabled))
        {
            output.WriteLine($"{text.gameObject.name}: {text.text}");
        }
        SettingsAndMusic.PrintAudio(output);
        var camera = PlanetHud.CameraSummary();
        if (camera != null)
        {
            output.WriteLine(camera);
        }
        var sector = PlanetScene.SectorSummary();
        if (sector != null)
        {
            output.WriteLine(sector);
        }
        if (PlanetExpeditions.Summary() is string expeditions) output.WriteLine(expeditions);
        if (PlanetTutorial.Summary() is string tutorial) output.WriteLine(tutorial);
        var selected = EventSystem.current == null ? null : EventSystem.current.currentSelectedGameObject;
        output.WriteLine("selected: " + (selected == null ? "none" : selected.name));
    }
}
