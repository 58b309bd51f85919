using System;
using System.Collections.Generic;
using System.Globalization;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The planet scene's world speed, camera and message objects: speed controls with the game clock,
/// the camera rig (PlayerMovement, focus, shake) driven by GameplayInputHandler's CameraControls,
/// error toasts, the event log, tooltips, the tile hover text and hint toasts.
/// </summary>
public static class PlanetHud
{
    private const float MinZoom = 10f, MaxZoom = 80f, DefaultZoom = 40f;

    public static void Build(GameObject root)
    {
        var prefabs = PlanetScene.Prefabs;

        var canvasObject = SceneBuild.Create("HudCanvas", root);
        var canvasRect = canvasObject.AddComponent<RectTransform>();
        canvasRect.sizeDelta = new Vector2(1920, 1080);
        canvasRect.position = new Vector3(960, 540, 0);
        var canvas = SceneBuild.Add<Canvas>(canvasObject);

        BuildSpeedControls(canvasObject);
        BuildCamera(root);
        BuildErrorMessages(canvasObject, prefabs);
        BuildEventLog(root, canvasObject, prefabs);
        BuildTooltips(canvasObject, canvas);
        BuildHints(canvasObject);
    }

    /// <summary>Pause, faster and slower buttons; the pause icon and four speed icons; the game clock.</summary>
    private static void BuildSpeedControls(GameObject canvas)
    {
        var panel = SceneBuild.Create("SpeedControls", canvas);
        var ui = SceneBuild.Add<SpeedControlsUI>(panel);

        var pause = SceneBuild.Button(panel, "PauseButton", "||", ui.PauseButtonPressed);
        var pauseTooltip = Tooltip(pause.gameObject, "$UI/WorldSpeed/Tooltips/Stop");
        Tooltip(SceneBuild.Button(panel, "SpeedUpButton", ">>", ui.IncreaseSpeedButtonPressed).gameObject, "$UI/WorldSpeed/Tooltips/Speed");
        Tooltip(SceneBuild.Button(panel, "SlowDownButton", "<<", ui.DecreaseSpeedButtonPressed).gameObject, "$UI/WorldSpeed/Tooltips/Slow");

        var icons = new List<GameObject>();
        for (int i = 0; i < 4; i++)
        {
            icons.Add(SceneBuild.Text(panel, "SpeedIcon" + i, ">").gameObject);
        }
        SceneBuild.Set(ui, "PauseHoverText", "$UI/WorldSpeed/Tooltips/Stop");
        SceneBuild.Set(ui, "PlayHoverText", "$UI/WorldSpeed/Tooltips/Start");
        SceneBuild.Set(ui, "tooltip", pauseTooltip);
        SceneBuild.Set(ui, "_pauseButtonImage", SceneBuild.Add<Image>(pause.gameObject));
        SceneBuild.Set(ui, "pauseIcon", SceneBuild.Text(panel, "PausedIcon", "PAUSED").gameObject);
        SceneBuild.Set(ui, "playIcons", icons);

        var clock = SceneBuild.Add<PublishGameTimeController>(panel);
        ((UnityEvent<string>)SceneBuild.Get(clock, "publishSeconds")).AddPersistentListener(Setter(SceneBuild.Text(panel, "GameTime", "0")));
    }

    /// <summary>
    /// The camera rig: PlayerMovement moves and turns the rig, the camera child sits currentZoom
    /// behind it and shakes. The scene's GameplayInputHandler routes CameraControls to PlayerMovement.
    /// </summary>
    private static void BuildCamera(GameObject root)
    {
        var inputHandler = root.GetComponentInChildren<GameplayInputHandler>(true);

        var rig = SceneBuild.Create("CameraRig", root);
        rig.transform.localRotation = Quaternion.Euler(45, 45, 0);
        var cameraObject = SceneBuild.Create("Main Camera", rig);
        cameraObject.tag = "MainCamera";
        cameraObject.transform.localPosition = new Vector3(0, 0, -DefaultZoom);
        var camera = SceneBuild.Add<Camera>(cameraObject);
        // The normalized zoom goes to the post effect material (PlayerMovement publishes it every frame).
        SceneBuild.Set(SceneBuild.Add<CameraPostFXMaterialController>(cameraObject), "material", new Material((Shader)null));

        var shake = SceneBuild.Add<CameraShakeController>(cameraObject);
        SceneBuild.Set(shake, "shakeDistance", 0.5f);
        SceneBuild.Set(shake, "shakeDuration", 1f);
        SceneBuild.Set(shake, "shakeSpeed", 0.25f);
        SceneBuild.Set(shake, "shakeDistanceMultiplierOverTime", AnimationCurve.Linear(0, 1, 1, 0));
        var smooth = new SmoothVector3Movement(0.05f, 1000);
        SceneBuild.Set(shake, "smooth", smooth);

        var movement = SceneBuild.Add<PlayerMovement>(rig);
        SceneBuild.Set(movement, "movementSpeed", SceneBuild.Constant(20));
        SceneBuild.Set(movement, "movementSpeedMappingCurve", AnimationCurve.Linear(0, 0, 1, 1));
        var zoom = new SmoothFloatMovement(0.2f, 1000, true);
        SceneBuild.Set(movement, "zoomMovement", zoom);
        SceneBuild.Set(movement, "minZoomValue", SceneBuild.Constant(MinZoom));
        SceneBuild.Set(movement, "maxZoomValue", SceneBuild.Constant(MaxZoom));
        SceneBuild.Set(movement, "defaultZoomValue", SceneBuild.Constant(DefaultZoom));
        SceneBuild.Set(movement, "zoomSpeedFactor", SceneBuild.Constant(5));
        SceneBuild.Set(movement, "blockSpeedControl", ScriptableObject.CreateInstance<FloatValueGameEvent>());
        SceneBuild.Set(movement, "unblockSpeedControl", ScriptableObject.CreateInstance<FloatValueGameEvent>());
        SceneBuild.Set(movement, "publishMoveToNextGameworldGameEvent", ScriptableObject.CreateInstance<FloatValueGameEvent>());
        SceneBuild.Set(movement, "publishMoveToPreviousGameworldGameEvent", ScriptableObject.CreateInstance<FloatValueGameEvent>());
        SceneBuild.Set(movement, "cam", camera);
        SceneBuild.Set(movement, "focusController", SceneBuild.Add<EventFocusController>(rig));

        var focus = SceneBuild.Add<FocusTileController>(rig);
        SceneBuild.Set(focus, "playerMovement", movement);
        SceneBuild.Set(focus, "inputHandler", inputHandler);
    }

    /// <summary>ErrorMessageManager: one toast per message under the panel, gone after its time.</summary>
    private static void BuildErrorMessages(GameObject canvas, GameObject prefabs)
    {
        var entry = SceneBuild.Rect("ErrorMessage", prefabs);
        var controller = SceneBuild.Add<ErrorMessageEntryController>(entry);
        ((UnityEvent<string>)SceneBuild.Get(controller, "publishMessageToShow")).AddPersistentListener(Setter(SceneBuild.Text(entry, "ErrorMessageText", "")));

        var panel = SceneBuild.Rect("ErrorMessages", canvas);
        var manager = SceneBuild.Add<ErrorMessageManager>(panel);
        SceneBuild.Set(manager, "panelParent", panel.transform);
        SceneBuild.Set(manager, "errorMessageEntryPrefab", entry);
        // The scene's listener of the error event asset the planet objects raise: it shows the message the same way.
        PlanetScene.ErrorEvent.register(payload => GlobalEvents.ShowErrorMessageCommand?.Invoke(payload.Value, payload.Sender));
    }

    /// <summary>
    /// PlanetaryEventLog and EventLogUI: one button per event in the events panel, a click jumps the
    /// camera there. The sidebar's StoryTasksUIRefresh lays out the task and event panels.
    /// </summary>
    private static void BuildEventLog(GameObject root, GameObject canvas, GameObject prefabs)
    {
        SceneBuild.Add<PlanetaryEventLog>(SceneBuild.Create("PlanetaryEventLog", root));

        var sidebar = SceneBuild.Rect("Sidebar", canvas);
        var refresh = SceneBuild.Add<StoryTasksUIRefresh>(sidebar);
        SceneBuild.Set(refresh, "UIPanel", sidebar.transform);
        SceneBuild.Set(refresh, "TaskPanel", SceneBuild.Rect("TaskPanel", sidebar).transform);

        // EventLogUI stays enabled while it hides and shows its panel.
        var eventLog = SceneBuild.Rect("EventLog", sidebar);
        var panel = SceneBuild.Rect("EventsPanel", eventLog);
        SceneBuild.Set(refresh, "EventPanel", panel.transform);
        var template = SceneBuild.Button(prefabs, "EventButton", "", null);
        SceneBuild.Add<TranslateTextmeshPro>(template.transform.GetChild(0).gameObject);
        var log = SceneBuild.Add<EventLogUI>(eventLog);
        SceneBuild.Set(log, "eventsPanel", panel);
        SceneBuild.Set(log, "EventButtonTemplate", template);
    }

    /// <summary>TooltipManager: one tooltip box on the HUD canvas, text from the hovered TooltipTarget's key.</summary>
    private static void BuildTooltips(GameObject canvas, Canvas canvasComponent)
    {
        var box = SceneBuild.Create("Tooltip", canvas);
        var rect = box.AddComponent<RectTransform>();
        rect.sizeDelta = new Vector2(300, 60);
        rect.pivot = Vector2.zero;
        var text = SceneBuild.Translated(box, "TooltipText");
        box.SetActive(false);

        var manager = SceneBuild.Add<TooltipManager>(SceneBuild.Create("TooltipManager", canvas));
        SceneBuild.Set(manager, "TooltipRect", rect);
        SceneBuild.Set(manager, "text", text);
        SceneBuild.Set(manager, "canvas", canvasComponent);
        SceneBuild.Set(manager, "canvasScaler", SceneBuild.Add<CanvasScaler>(canvas));

        // The hovered tile's description (TileSelectionManager.OnTileHovered); hides itself in Start.
        var tileTooltip = SceneBuild.Create("TileTooltip", canvas);
        var tileText = SceneBuild.Translated(tileTooltip, "TileTooltipText");
        SceneBuild.Set(SceneBuild.Add<TileTooltipController>(tileTooltip), "text", tileText);
    }

    /// <summary>hints_Controller: the toast (saved hidden) with its text and progress bar.</summary>
    private static void BuildHints(GameObject canvas)
    {
        var hints = SceneBuild.Create("Hints", canvas);
        var toast = SceneBuild.Create("HintToast", hints);
        var text = SceneBuild.Translated(toast, "HintText");
        var progress = SceneBuild.Add<Image>(SceneBuild.Create("HintProgress", toast));
        toast.SetActive(false);

        var controller = SceneBuild.Add<hints_Controller>(hints);
        SceneBuild.Set(controller, "publishText", text);
        SceneBuild.Set(controller, "ProgressBar", progress);
        SceneBuild.Set(controller, "ToastContainer", toast);
    }

    /// <summary>
    /// "camera: at (x, z), zoom Z, pitch P, yaw Y" for the planet's camera rig (", shaking" while the
    /// camera is off its rest point); null outside the planet scene.
    /// </summary>
    public static string CameraSummary()
    {
        var movement = PlayerMovement.Instance;
        if (movement == null)
        {
            return null;
        }
        var position = movement.transform.position;
        var angles = movement.transform.localEulerAngles;
        var shaking = ((Vector2)movement.GetComponentInChildren<Camera>().transform.localPosition).magnitude > 0.01f;
        return string.Format(CultureInfo.InvariantCulture, "camera: at ({0:0.0}, {1:0.0}), zoom {2:0.0}, pitch {3:0}, yaw {4:0}{5}",
            Round(position.x), Round(position.z), movement.CurrentZoom, angles.x, angles.y, shaking ? ", shaking" : "");
    }

    /// <summary>To one decimal, without a "-0.0".</summary>
    private static float Round(float value) => (float)Math.Round(value, 1) + 0f;

    private static TooltipTarget Tooltip(GameObject go, string key)
    {
        var target = SceneBuild.Add<TooltipTarget>(go);
        target.TranslationKey = key;
        return target;
    }

    /// <summary>The text's setter as a persistent UnityEvent call (kept by Instantiate, bound to the copy).</summary>
    private static UnityAction<string> Setter(TMP_Text text)
    {
        return (UnityAction<string>)Delegate.CreateDelegate(typeof(UnityAction<string>), text, typeof(TMP_Text).GetProperty("text").GetSetMethod());
    }
}
