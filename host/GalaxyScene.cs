/*
 * Builds the galaxy scene at run time under a root object that stays inactive until every field
 * has been assigned, so no component's Awake or OnEnable runs on half-wired objects. The
 * IntroBootstrapper is the hub: it receives each panel, the excursion start, the cheat console,
 * the skip hint and its PlayerInput, and each text panel and input action calls back into one of
 * its handlers. BuildMenu hands the galaxy menu to GalaxyMenu, and SettingsAndMusic adds its parts
 * to the same root and canvas last.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.InputSystem;

/// <summary>
/// The galaxy scene as the scene file holds it: IntroBootstrapper with its panels (saved inactive,
/// Start shows the right one), the skip hint, the cheat console, PlayerInput with the "Intro" and
/// "CheatMenu" maps, an EventSystem and the excursion start.
/// </summary>
public static class GalaxyScene
{
    public const string Name = "Galaxy";

    public static void Build()
    {
        // Everything below is created under this inactive root; it is activated only at the very
        // end of Build.
        var root = SceneBuild.Inactive("Galaxy");

        SceneBuild.Add<TranslationConfig>(SceneBuild.Create("TranslationConfig", root));
        SceneBuild.Add<EventSystem>(SceneBuild.Create("EventSystem", root));

        var excursionStart = SceneBuild.Add<ExcursionStartInterface>(SceneBuild.Create("ExcursionStart", root));
        // The excursion start is given the planet scene's name from GameHost.
        SceneBuild.Set(excursionStart, "sceneName", GameHost.PlanetSceneName);

        var bootstrapperObject = SceneBuild.Create("IntroBootstrapper", root);
        var bootstrapper = SceneBuild.Add<IntroBootstrapper>(bootstrapperObject);
        var canvas = SceneBuild.Create("Canvas", root);

        var difficulty = SceneBuild.Inactive("DifficultySelector", canvas);
        BuildDifficultySelector(difficulty);

        var intro = SceneBuild.Inactive("Intro", canvas);
        // The step numbers go to TextAnimationClip unchanged; the intro's end calls OnIntroDone,
        // and what follows it is up to that handler.
        TextPanel(intro, "IntroText", new[] { 10, 20, 24, 27, 30, 40, 50, 60, 70, 80, 90, 100, 110, 120, 130, 140, 150, 160, 170, 180, 190, 200, 210, 220, 230, 240, 250, 260 }, bootstrapper.OnIntroDone);

        var menu = SceneBuild.Inactive("Menu", canvas);
        // The canvas is passed along so GalaxyMenu can put the win screen beside the menu instead
        // of inside it.
        BuildMenu(menu, bootstrapper, canvas);

        var missionExplain = SceneBuild.Inactive("MissionExplain", canvas);
        TextPanel(missionExplain, "MissionExplainText", new[] { 500, 510, 520, 530 }, bootstrapper.OnMissionExplainDone);

        var gameOver = SceneBuild.Inactive("GameOver", canvas);
        TextPanel(gameOver, "GameOverText", new[] { 600, 610, 620 }, bootstrapper.OnGameOverDone);

        var outro = SceneBuild.Inactive("Outro", canvas);
        TextPanel(outro, "OutroText", new[] { 705, 710, 715, 720, 725, 730, 735, 740 }, bootstrapper.OnOutroDone);

        // This label is literal text, not a translation key, and it is drawn white at 20% opacity.
        var skipIndicator = SceneBuild.Text(canvas, "SkipIndicator", "Press skip twice to skip");
        skipIndicator.color = new Color(1, 1, 1, 0.2f);

        // The console is closed until OnCheatMenu opens it.
        var cheatConsole = PlanetCheats.BuildConsole(canvas);

        // The bootstrapper's references are set only after every panel exists, since each Set
        // needs the finished object.
        SceneBuild.Set(bootstrapper, "DifficultySelector", difficulty);
        SceneBuild.Set(bootstrapper, "Intro", intro);
        SceneBuild.Set(bootstrapper, "Menu", menu);
        SceneBuild.Set(bootstrapper, "MissionExplain", missionExplain);
        SceneBuild.Set(bootstrapper, "GameOver", gameOver);
        SceneBuild.Set(bootstrapper, "Outro", outro);
        SceneBuild.Set(bootstrapper, "excursionStartInterface", excursionStart);
        SceneBuild.Set(bootstrapper, "CheatConsole", cheatConsole);
        SceneBuild.Set(bootstrapper, "SkipIndicator", skipIndicator);
        // The PlayerInput sits on the bootstrapper's own object and its actions call the
        // bootstrapper directly.
        SceneBuild.Set(bootstrapper, "input", BuildPlayerInput(bootstrapperObject, bootstrapper));
        SettingsAndMusic.BuildGalaxy(root, canvas);

        // Activating the root now lets every component under it wake with its fields already set.
        root.SetActive(true);
    }

    /// <summary>One button per SelectDifficulty option, named Difficulty_&lt;Level&gt;.</summary>
    private static void BuildDifficultySelector(GameObject panel)
    {
        var select = SceneBuild.Add<SelectDifficulty>(panel);
        SceneBuild.Text(panel, "DifficultyTitle", "$UI/GalaxyView/Difficulty/Title");
        // The tutorial handler is named selectTutorial, unlike the other four, and is bound as it
        // stands.
        SceneBuild.Button(panel, "Difficulty_Tutorial", "$UI/GalaxyView/Difficulty/tutorial/text", select.selectTutorial);
        SceneBuild.Button(panel, "Difficulty_Easy", "$UI/GalaxyView/Difficulty/easy/text", select.SelectEasy);
        SceneBuild.Button(panel, "Difficulty_Normal", "$UI/GalaxyView/Difficulty/normal/text", select.SelectNormal);
        SceneBuild.Button(panel, "Difficulty_Hard", "$UI/GalaxyView/Difficulty/hard/text", select.SelectHard);
        SceneBuild.Button(panel, "Difficulty_Impossible", "$UI/GalaxyView/Difficulty/impossible/text", select.SelectImpossible);
    }

    /// <summary>
    /// The galaxy menu: its tabs (NavigatorTab, LogTab, ShipTab…), the mission plan dialogue and
    /// the settings buttons.
    /// </summary>
    public static void BuildMenu(GameObject menu, IntroBootstrapper bootstrapper, GameObject canvas)
    {
        SceneBuild.Text(menu, "MenuTitle", "$UI/GalaxyView/missionControlRoom");
        // The menu title is added before GalaxyMenu fills the rest of the panel.
        GalaxyMenu.Build(menu, bootstrapper, canvas);
    }

    /// <summary>
    /// A text panel: TextAnimation types the steps into one text; the clip plays them and its end
    /// raises OnFinished, wired to the bootstrapper's handler for this panel.
    /// </summary>
    private static void TextPanel(GameObject panel, string textName, int[] steps, UnityAction onFinished)
    {
        var text = SceneBuild.Text(panel, textName, "");
        var animation = SceneBuild.Add<TextAnimation>(panel);
        // TextAnimation takes a list of texts; each panel gives it just its one text.
        SceneBuild.Set(animation, "textMesh", new List<TMP_Text> { text });
        SceneBuild.Set(animation, "tickSound", SceneBuild.Add<AudioSource>(panel));
        // A fresh UnityEvent is assigned before adding the listener, so OnFinished is never null
        // when the handler is attached.
        animation.OnFinished = new UnityEvent();
        animation.OnFinished.AddListener(onFinished);

        var clip = SceneBuild.Add<TextAnimationClip>(panel);
        clip.target = animation;
        // The clip drives the animation built above with this panel's own step list.
        clip.steps = steps;
    }

    /// <summary>PlayerInput in Unity-events mode, with the bootstrapper's handlers as the action events.</summary>
    private static PlayerInput BuildPlayerInput(GameObject go, IntroBootstrapper bootstrapper)
    {
        var asset = ScriptableObject.CreateInstance<InputActionAsset>();
        var introMap = new InputActionMap("Intro");
        // Actions are created by name and button type only; the names must match the "Map/Action"
        // strings used for the action events below.
        introMap.AddAction("Skip", InputActionType.Button);
        introMap.AddAction("OpenCheatMenu", InputActionType.Button);
        var cheatMap = new InputActionMap("CheatMenu");
        cheatMap.AddAction("CloseCheatMenu", InputActionType.Button);
        asset.AddActionMap(introMap);
        asset.AddActionMap(cheatMap);

        var input = SceneBuild.Add<PlayerInput>(go);
        input.actions = asset;
        // PlayerInput starts on the Intro map, so Skip and OpenCheatMenu are the actions live at
        // first; CloseCheatMenu belongs to the CheatMenu map.
        input.defaultActionMap = "Intro";
        // In Unity-events mode PlayerInput calls the actionEvents list, matched by the map and
        // action names given in each entry.
        input.notificationBehavior = PlayerNotifications.InvokeUnityEvents;
        input.actionEvents = new List<PlayerInput.ActionEvent>
        {
            ActionEvent("Intro/Skip", bootstrapper.OnSkip),
            ActionEvent("Intro/OpenCheatMenu", bootstrapper.OnCheatMenu),
            ActionEvent("CheatMenu/CloseCheatMenu", bootstrapper.OnCloseCheatMenu),
        };
        return input;
    }

    private static PlayerInput.ActionEvent ActionEvent(string actionName, UnityAction<InputAction.CallbackContext> handler)
    {
        var actionEvent = new PlayerInput.ActionEvent(actionName);
        // A runtime listener, added with AddListener, and not a persistent one.
        actionEvent.AddListener(handler);
        return actionEvent;
    }
}
