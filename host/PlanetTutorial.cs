using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The tutorial objects of the planet scene: the task list in the HUD sidebar's task panel
/// (StoryTaskUIController, one entry per active story task), TutorialEventHookup, and
/// TutorialManager with one TutorialContent per pop-up of <see cref="Tutorials"/> and the
/// TutorialPopup it opens through the scene's MenuManager (page arrows, Done).
/// </summary>
public static class PlanetTutorial
{
    /// <summary>Pages per pop-up: title key "$tutorial/NAME/title", body keys "$tutorial/NAME/pageN".</summary>
    private static readonly Dictionary<string, int> PageCounts = new()
    {
        { Tutorials.MainBuildingLocation, 1 }, { Tutorials.PortalFunctions, 2 }, { Tutorials.WindTurbineFunction, 1 },
        { Tutorials.HouseFunction, 1 }, { Tutorials.ThirdSector, 1 }, { Tutorials.MetaresourceTile, 1 },
        { Tutorials.ExpeditionTile, 1 }, { Tutorials.ToggleBuildingActivity, 1 }, { Tutorials.ResourceDeficiency, 1 },
    };

    public static void Build(GameObject root)
    {
        var canvas = root.transform.Find("HudCanvas").gameObject;
        BuildTaskList(root, PlanetScene.Prefabs);
        BuildTileHighlighter(canvas, PlanetScene.Prefabs);
        SceneBuild.Add<TutorialEventHookup>(SceneBuild.Create("TutorialEventHookup", root));

        var manager = SceneBuild.Add<TutorialManager>(SceneBuild.Create("TutorialManager", root));
        SceneBuild.Set(manager, "MenuManager", root.GetComponentInChildren<MenuManager>(true));
        SceneBuild.Set(manager, "popup", BuildPopup(canvas, PlanetScene.Prefabs));
        SceneBuild.Set(manager, "Contents", PageCounts.Select(pair => Content(pair.Key, pair.Value)).ToList());
    }

    /// <summary>The controller fills the sidebar's task panel (PlanetHud's StoryTasksUIRefresh lays it out).</summary>
    private static void BuildTaskList(GameObject root, GameObject prefabs)
    {
        var refresh = root.GetComponentInChildren<StoryTasksUIRefresh>(true);
        var panel = ((RectTransform)SceneBuild.Get(refresh, "TaskPanel")).gameObject;
        SceneBuild.Text(panel, "StoryTasksTitle", "$HUD/storyTask/Title");

        var entry = SceneBuild.Rect("StoryTaskEntry", prefabs);
        var text = SceneBuild.Translated(entry, "StoryTaskText");
        SceneBuild.Set(SceneBuild.Add<StoryTaskUIEntryController>(entry), "text", text);

        var controller = SceneBuild.Add<StoryTaskUIController>(SceneBuild.Create("StoryTasks", root));
        SceneBuild.Set(controller, "tasksPanel", panel);
        SceneBuild.Set(controller, "entryPrefab", entry);
    }

    /// <summary>TileHighlighter: one marker pinned over each tile a task points to.</summary>
    private static void BuildTileHighlighter(GameObject canvas, GameObject prefabs)
    {
        var marker = SceneBuild.Create("TileHighlight", prefabs);
        SceneBuild.Add<PinScreenspaceToWorldspaceObject>(marker);
        var highlighter = SceneBuild.Add<TileHighlighter>(SceneBuild.Create("TileHighlights", canvas));
        SceneBuild.Set(highlighter, "tileHighlighter", marker);
        SceneBuild.Set(highlighter, "tileHighlighterParent", highlighter.transform);
    }

    /// <summary>"highlighted tiles: S1 (1, -2), …" for the markers on screen; null when there are none.</summary>
    public static string Summary()
    {
        var tiles = Object.FindObjectsOfType<PinScreenspaceToWorldspaceObject>()
            .Where(pin => pin.transform.parent != null && pin.transform.parent.GetComponent<TileHighlighter>() != null)
            .Select(pin => ((Transform)SceneBuild.Get(pin, "worldSpaceObject")).GetComponent<Tile>())
            .Where(tile => tile != null)
            .OrderBy(tile => tile.Sector.Index).ThenBy(tile => tile.GridPosition.x).ThenBy(tile => tile.GridPosition.y)
            .Select(tile => $"S{tile.Sector.Index + 1} {tile.GridPosition}")
            .ToList();
        return tiles.Count == 0 ? null : "highlighted tiles: " + string.Join(", ", tiles);
    }

    /// <summary>The pop-up (hidden until the manager opens it): title, page contents, arrows and Done.</summary>
    private static TutorialPopup BuildPopup(GameObject canvas, GameObject prefabs)
    {
        var go = SceneBuild.Rect("TutorialPopup", canvas);
        var popup = SceneBuild.Add<TutorialPopup>(go);
        // Selected when the pop-up opens: left and right turn its pages.
        SceneBuild.Set(SceneBuild.Add<TutorialPopupNavigationSelectable>(go), "popup", popup);

        var renderer = SceneBuild.Add<TutorialPageRenderer>(go);
        SceneBuild.Set(renderer, "TitleText", SceneBuild.Translated(go, "TutorialTitle"));
        var content = SceneBuild.Create("TutorialContent", go);
        SceneBuild.Set(renderer, "ContentContainer", content.AddComponent<RectTransform>());
        SceneBuild.Set(renderer, "ImgTemplate", SceneBuild.Add<Image>(SceneBuild.Create("TutorialImage", prefabs)));
        SceneBuild.Set(renderer, "VideoTemplate", SceneBuild.Add<AnimatedImage>(SceneBuild.Create("TutorialVideo", prefabs)));
        SceneBuild.Set(renderer, "TextTemplate", SceneBuild.Translated(prefabs, "TutorialText"));
        SceneBuild.Set(popup, "PageRenderer", renderer);

        SceneBuild.Set(popup, "LeftArrow", SceneBuild.Button(go, "TutorialPrevious", "<", () => popup.TurnPage(-1)).gameObject);
        SceneBuild.Set(popup, "RightArrow", SceneBuild.Button(go, "TutorialNext", ">", () => popup.TurnPage(1)).gameObject);
        SceneBuild.Set(popup, "DoneButton", SceneBuild.Button(go, "TutorialDone", "$UI/tutorial/done", popup.Close));
        go.SetActive(false);
        return popup;
    }

    /// <summary>A pop-up's content asset, named as TutorialManager looks it up.</summary>
    private static TutorialContent Content(string name, int pages)
    {
        var content = ScriptableObject.CreateInstance<TutorialContent>();
        content.name = name;
        content.pages = Enumerable.Range(0, pages).Select(page => new TutorialContent.TutorialPage
        {
            TitleTranslationKey = $"$tutorial/{name}/title",
            pageBody = new List<TutorialContent.TutorialPage.Content>
            {
                new() { BodyTranslationKey = $"$tutorial/{name}/page{page}", Alignment = TextAlignmentOptions.TopLeft },
            },
        }).ToList();
        return content;
    }
}
