using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Portal, rocket and the end of an excursion in the planet scene: the choice of the next sector
/// (cards of generation modifiers, when the planet's choice count is above 0), the rocket's parts
/// and their models on every sector, the launch with its confirmation and animation, the result
/// screen that leads back to the galaxy, the give-up button and the confirmation dialogue the main
/// building's "give up colony" asks through.
/// </summary>
public static class PlanetExcursionEnd
{
    /// <summary>Parts of the rocket, built one after the other (the rocket cheat counts in quarters).</summary>
    public const int RocketParts = 4;

    public static void Build(GameObject root)
    {
        var prefabs = PlanetScene.Prefabs;
        var menus = SceneBuild.Add<MenuManager>(SceneBuild.Create("ExcursionMenus", root));
        var canvas = SceneBuild.Rect("ExcursionCanvas", root);
        SceneBuild.Add<Canvas>(canvas);

        BuildRocketParts(prefabs);
        BuildModifierGroups();
        BuildNextSectorMenu(canvas, prefabs, menus);
        BuildRocketPanel(root, canvas);
        BuildLaunch(root, canvas, prefabs, menus);
        BuildGameOverScreen(root, canvas);
        BuildConfirmDialogue(canvas, menus);

        var planet = root.GetComponentInChildren<Planet>(true);
        SceneBuild.Button(canvas, "GiveUp", "$buildings/main/contextMenu/surrenderSector/label", null).onClick.AddPersistentListener(planet.GiveUp);
    }

    /// <summary>
    /// Each part takes RocketCost material at one unit per RocketTicksPerMaterial ticks; every
    /// sector's rocket manager builds these parts and its visualizer shows one model per part on
    /// the sector's main building.
    /// </summary>
    private static void BuildRocketParts(GameObject prefabs)
    {
        var parts = Enumerable.Range(0, RocketParts).Select(i =>
        {
            var part = ScriptableObject.CreateInstance<RocketPartConfig>();
            part.name = "RocketPart" + i;
            SceneBuild.Set(part, "materialNeeded", SceneBuild.Constant(GlobalValues.RocketCost.BaseValue));
            SceneBuild.Set(part, "timeNeeded", SceneBuild.Constant(GlobalValues.RocketCost.BaseValue * GlobalValues.RocketTicksPerMaterial.BaseValue));
            return part;
        }).ToList();
        var models = Enumerable.Range(0, RocketParts).Select(i =>
        {
            var model = new RocketVisualizer.RocketPartVisualization();
            SceneBuild.Set(model, "RocketPartVisualizationPrefab", SceneBuild.Create("RocketPartModel" + i, prefabs));
            SceneBuild.Set(model, "Offset", new Vector3(0f, 2f * i, 0f));
            return model;
        }).ToList();

        foreach (var config in PlanetScene.SectorConfigs.Values)
        {
            var sector = config.GameworldPrefab;
            var manager = sector.GetComponent<RocketManager>();
            SceneBuild.Set(manager, "partsToBuild", parts);
            var visualizer = SceneBuild.Add<RocketVisualizer>(sector);
            SceneBuild.Set(visualizer, "RocketManager", manager);
            SceneBuild.Set(visualizer, "VisualizableParts", models);
        }
    }

    /// <summary>
    /// RocketBuilderUIPanelController: while a sector holds the rocket, the current part's progress
    /// and the parts built, or that the rocket is ready.
    /// </summary>
    private static void BuildRocketPanel(GameObject root, GameObject canvas)
    {
        var panel = SceneBuild.Create("RocketPanel", canvas);
        SceneBuild.Text(panel, "RocketPanelTitle", "$HUD/Events/BuilingRocket/Title");
        var progress = SceneBuild.Create("RocketBuilding", panel);
        var finished = SceneBuild.Create("RocketFinished", panel);
        SceneBuild.Text(finished, "RocketReady", "$HUD/Events/BuildingRocket/RocketDone");
        var controller = SceneBuild.Add<RocketBuilderUIPanelController>(panel);
        SceneBuild.Set(controller, "eventUIController", root.GetComponentInChildren<EventLogUI>(true));
        SceneBuild.Set(controller, "Progress", progress);
        SceneBuild.Set(controller, "PauseIndicator", SceneBuild.Add<Image>(SceneBuild.Create("RocketPauseIndicator", progress)));
        SceneBuild.Set(controller, "progressText", SceneBuild.Text(progress, "RocketProgress", ""));
        SceneBuild.Set(controller, "partsText", SceneBuild.Text(progress, "RocketParts", ""));
        SceneBuild.Set(controller, "Finished", finished);
        SceneBuild.Set(controller, "StartIcon", Resources.Load<Sprite>("Icons/Context/RocketBuild"));
        SceneBuild.Set(controller, "StopIcon", Resources.Load<Sprite>("Icons/Context/RocketStop"));
    }

    /// <summary>
    /// The modifiers a next sector's card can carry, in groups of one kind each, on every biome's
    /// sector config; one group per card.
    /// </summary>
    private static void BuildModifierGroups()
    {
        var plusMinerals = Modifier("PlusMinerals", PlanetScene.Speckle(PlanetScene.Tiles.Minerals, 10, 1));
        var plusFertility = Modifier("PlusFertility", PlanetScene.Speckle(PlanetScene.Tiles.Wood, 8, 1));
        var moreDesert = Modifier("IncreasedDesertTiles", PlanetScene.Speckle(PlanetScene.Tiles.Desert, 6, 1));
        var lessDesert = Modifier("DecreasedDesertTiles", PlanetScene.Step<ReplaceTiles>("TilesToReplace", new List<TileConfig> { PlanetScene.Tiles.Desert }));
        var groups = new[] { Group(plusMinerals), Group(plusFertility), Group(moreDesert, lessDesert) }.ToList();

        foreach (var config in PlanetScene.SectorConfigs.Values)
        {
            SceneBuild.Set(config, "amountOfModsToSelectPerCard", SceneBuild.Constant(1f));
            SceneBuild.Set(config, "availableGroups", groups);
        }
    }

    private static SectorGenerationModifier Modifier(string key, ScriptableWorldGenerationStep step)
    {
        var modifier = ScriptableObject.CreateInstance<SectorGenerationModifier>();
        modifier.name = key;
        modifier.Name = key;
        modifier.Description = "$generationModifier/" + key;
        modifier.InsertionPoint = PipelinedScriptableWorldGenerator.PipelinePass.SingleTileFeatures;
        modifier.Steps = new List<ScriptableWorldGenerationStep> { step };
        return modifier;
    }

    private static SectorGenerationModifierGroup Group(params SectorGenerationModifier[] entries)
    {
        var group = ScriptableObject.CreateInstance<SectorGenerationModifierGroup>();
        SceneBuild.Set(group, "groupEntries", entries.ToList());
        return group;
    }

    /// <summary>
    /// SelectNextGameworldUIController: one card per option (its name, one line per modifier); a
    /// click on a card (SectorCard(Clone)) opens that sector.
    /// </summary>
    private static void BuildNextSectorMenu(GameObject canvas, GameObject prefabs, MenuManager menus)
    {
        var entry = SceneBuild.Create("SectorCardModifier", prefabs);
        var entryController = SceneBuild.Add<SelectNextGameworldCardEntryController>(entry);
        var entryText = SceneBuild.Translated(entry, "SectorCardModifierText");
        ((UnityEvent<string>)SceneBuild.Get(entryController, "publishDescription")).AddPersistentListener(new UnityAction<string>(entryText.setText));

        var card = SceneBuild.Rect("SectorCard", prefabs);
        var cardController = SceneBuild.Add<SelectNextGameworldCardController>(card);
        SceneBuild.Set(cardController, "entryPrefab", entryController);
        SceneBuild.Set(cardController, "advantageParent", SceneBuild.Create("SectorCardModifiers", card).transform);
        SceneBuild.Set(cardController, "text", SceneBuild.Text(card, "SectorCardName", ""));
        SceneBuild.Set(cardController, "button", SceneBuild.Add<EventButton>(card));

        // The menu object stays active so it hears the event; its canvas shows while it is open.
        var menuObject = SceneBuild.Create("NextSectorMenu", canvas);
        var cardsCanvas = SceneBuild.Create("NextSectorCanvas", menuObject);
        var menuCanvas = SceneBuild.Add<Canvas>(cardsCanvas);
        var cards = SceneBuild.Create("NextSectorCards", cardsCanvas);
        cardsCanvas.SetActive(false);
        var menu = SceneBuild.Add<SelectNextGameworldUIController>(menuObject);
        SceneBuild.Set(menu, "cardPrefab", card);
        SceneBuild.Set(menu, "cardParent", cards.transform);
        SceneBuild.Set(menu, "canvas", menuCanvas);
        SceneBuild.Set(menu, "menuManager", menus);
    }

    /// <summary>
    /// The launch: StartRocketConfirmationUIController's yes/no menu (RocketLaunchConfirm,
    /// RocketLaunchCancel), and the planet's RocketStarted that plays the 15 s launch.
    /// </summary>
    private static void BuildLaunch(GameObject root, GameObject canvas, GameObject prefabs, MenuManager menus)
    {
        var ui = SceneBuild.Create("RocketConfirmationUI", canvas);
        var menuObject = SceneBuild.Create("RocketConfirmation", ui);
        var menu = SceneBuild.Add<DefaultConfirmationMenuController>(menuObject);
        SceneBuild.Set(menu, "promptText", SceneBuild.Translated(menuObject, "RocketLaunchPrompt"));
        SceneBuild.Button(menuObject, "RocketLaunchConfirm", "$UI/confirm", menu.Confirm, uiSounds: false);
        SceneBuild.Set(menu, "cancelButtonGO", SceneBuild.Button(menuObject, "RocketLaunchCancel", "$UI/cancel", menu.Cancel, uiSounds: false).gameObject);
        var controller = SceneBuild.Add<StartRocketConfirmationUIController>(ui);
        SceneBuild.Set(controller, "defaultConfirmationMenuPrefab", menu);
        SceneBuild.Set(controller, "menuManager", menus);

        var launch = SceneBuild.Create("RocketLaunch", root);
        var started = SceneBuild.Add<RocketStarted>(launch);
        SceneBuild.Set(started, "unityEventsToTriggerInPreparation", new List<UnityEvent>());
        SceneBuild.Set(started, "moveAndLockPlayerToBuildingGameObjectGameEvent", ScriptableObject.CreateInstance<GameObjectGameEvent>());
        SceneBuild.Set(started, "rocketPrefab", SceneBuild.Create("LaunchingRocket", prefabs));
        SceneBuild.Set(started, "tileWaveConfig", PlanetScene.Wave(range: 4, strength: 1f, duration: 2f, timingShift: 0.5f));
        SceneBuild.Set(started, "rocketStartAudioFx", SceneBuild.Add<AudioSource>(launch));
        SceneBuild.Set(root.GetComponentInChildren<Planet>(true), "rocketStartAnimationPlayer", started);
    }

    /// <summary>
    /// GameOverScreen (saved hidden): result, reason, settlers returned of those sent, research,
    /// ship part and seconds; any button pressed a second after it shows loads the galaxy.
    /// </summary>
    private static void BuildGameOverScreen(GameObject root, GameObject canvas)
    {
        var panel = SceneBuild.Rect("GameOverScreen", canvas);
        var screen = SceneBuild.Add<GameOverScreen>(panel);
        SceneBuild.Text(panel, "GameOverHeader", "$UI/Excursion/GameOver/MissionHeader");
        SceneBuild.Set(screen, "Result", SceneBuild.Translated(panel, "GameOverResult"));
        SceneBuild.Set(screen, "Reason", SceneBuild.Translated(panel, "GameOverReason"));
        foreach (var (field, label) in new[] { ("Settlers", "Settlers"), ("Research", "Research"), ("PartFound", "PartFound"), ("Duration", "Duration") })
        {
            SceneBuild.Text(panel, "GameOver" + field + "Label", "$UI/Excursion/GameOver/Stats/" + label);
            SceneBuild.Set(screen, field, SceneBuild.Translated(panel, "GameOver" + field));
        }
        SceneBuild.Text(panel, "GameOverContinue", "$UI/Excursion/GameOver/ContinuePrompt");
        SceneBuild.Set(screen, "panel", panel);
        SceneBuild.Set(screen, "galaxyOverviewSceneName", GalaxyScene.Name);
        panel.SetActive(false);
        SceneBuild.Set(root.GetComponentInChildren<Planet>(true), "gameOverScreen", screen);
    }

    /// <summary>
    /// GenericConfirmDialogue (hides itself at start): title, description, DialogueConfirm and
    /// DialogueCancel; the main building's "give up colony" asks through it.
    /// </summary>
    private static void BuildConfirmDialogue(GameObject canvas, MenuManager menus)
    {
        var go = SceneBuild.Create("ConfirmDialogue", canvas);
        var dialogue = SceneBuild.Add<GenericConfirmDialogue>(go);
        SceneBuild.Set(dialogue, "TitleText", SceneBuild.Translated(go, "DialogueTitle"));
        SceneBuild.Set(dialogue, "DescriptionText", SceneBuild.Translated(go, "DialogueDescription"));
        var confirm = SceneBuild.Button(go, "DialogueConfirm", "$UI/confirm", dialogue.Confirm, uiSounds: false);
        var cancel = SceneBuild.Button(go, "DialogueCancel", "$UI/cancel", dialogue.Hide, uiSounds: false);
        SceneBuild.Set(dialogue, "confirmationButtonGO", confirm.gameObject);
        SceneBuild.Set(dialogue, "cancelButtonGO", cancel.gameObject);
        SceneBuild.Set(dialogue, "ConfirmText", confirm.GetComponentInChildren<TranslateTextmeshPro>(true));
        SceneBuild.Set(dialogue, "CancelText", cancel.GetComponentInChildren<TranslateTextmeshPro>(true));
        SceneBuild.Set(dialogue, "menuManager", menus);
    }

}
