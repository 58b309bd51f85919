/*
 * Builds the planet scene's building parts at run time. Build first makes the resource icon
 * mapping and the refined-resource text template, which every later helper uses through static
 * fields, then the building prefabs into Prefabs, which the sector configs and the build menu look
 * up by type, so the prefabs must exist before those lookups. A local cache hands out one
 * FloatValueGameEvent per field name, so the build menu, PlayerCommands and the building toggle
 * that name the same field share one event asset; that shared asset is how a key press handled by
 * PlayerCommands reaches the build menu.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norrevel.UI.BuildMenu;
using Systems.general.audio;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.InputSystem;
using UnityEngine.UI;

/// <summary>
/// The planet scene's buildings: a prefab for the main building and every building the build menu
/// offers (plain data, blank art, under the scene's inactive prefab holder), the build menu with
/// PlayerCommands and its PlayerInput (Menus map), the tile selection that places buildings, the
/// tile context menu, the on/off toggle of the hovered building and the HUD texts (sector stocks,
/// hovered tile attributes, the placement preview's production). Error messages are shown by the
/// messages HUD (PlanetHud's ErrorMessageManager).
/// </summary>
public static class PlanetBuildings
{
    /// <summary>
    /// The build menu's buildings in slot order: the six always unlocked, then those of the
    /// permanent upgrades in the upgrade groups' order. Keys Build0..6 pick among those offered.
    /// </summary>
    public static readonly Type[] MenuOrder =
    {
        typeof(HouseBuilding), typeof(IndustrialFarmBuilding), typeof(WindTurbineBuilding), typeof(MiningRigBuilding),
        typeof(LocalMetaResourceExtractorBuilding), typeof(PortalBuilding), typeof(WaterTurbineBuilding), typeof(FisherBuilding),
        typeof(AntiMeteorMissileFactoryBuilding), typeof(GeyserPowerplantBuilding),
    };

    /// <summary>The building prefabs by type, the main building's included.</summary>
    public static Dictionary<Type, AbstractBuilding> Prefabs { get; private set; }

    /// <summary>
    /// Set once at the start of Build and read by Icon and by the outline and production UI;
    /// helpers that use it must run after Build has set it.
    /// </summary>
    private static ResourceIconMapping mapping;
    /// <summary>
    /// Shared refined-resource text template; Building&lt;T&gt; gives it to every prefab, so it is
    /// made before BuildPrefabs.
    /// </summary>
    private static ResourceText refinedVfx;

    public static void Build(GameObject root)
    {
        // The scene's prefab holder; everything made under it serves as a template, not as a live
        // object.
        var prefabs = PlanetScene.Prefabs;
        mapping = IconMapping();
        refinedVfx = ResourceTextTemplate(prefabs, "ResourceRefinedVFX", "Refined");
        // The refined text template carries DestroyAfterTime with a lifetime of 1.5.
        SceneBuild.Set(SceneBuild.Add<DestroyAfterTime>(refinedVfx.gameObject), "lifetime", 1.5f);
        // Fills Prefabs, which the sector loop and the build menu read next.
        BuildPrefabs(prefabs);

        // The sectors ask for this main building.
        foreach (var config in PlanetScene.SectorConfigs.Values)
        {
            // Every sector config's gameworld prefab gets the same main building prefab; Prefabs
            // must already hold MainBuilding or this lookup throws.
            SceneBuild.Set(config.GameworldPrefab.GetComponent<MainBuildingTileSelection>(), "mainBuilding", Prefabs[typeof(MainBuilding)]);
        }

        // Details between neighbouring buildings of different heights.
        var details = new ColonyDetailGenerator();
        // The detail generator is a plain object, not a component; its single detail template sits
        // under the prefab holder.
        SceneBuild.Set(details, "colonyDetailPrefabs", new List<GameObject> { SceneBuild.Create("ColonyDetail", prefabs) });
        SceneBuild.Set(details, "scaleFactor", SceneBuild.Constant(1f));
        // The Planet is searched among inactive children too, since it may still be inactive at
        // this point.
        SceneBuild.Set(root.GetComponentInChildren<Planet>(true), "detailGenerator", details);

        var canvas = SceneBuild.Rect("BuildingsCanvas", root);
        SceneBuild.Add<Canvas>(canvas);
        var events = new Dictionary<string, FloatValueGameEvent>();
        // Returns the event stored under the name or creates and stores a new one; for example,
        // the first request for "buildGameEvent" creates the asset and every later request returns
        // that same asset.
        FloatValueGameEvent Event(string name) => events.TryGetValue(name, out var e) ? e : events[name] = ScriptableObject.CreateInstance<FloatValueGameEvent>();

        var tileSelectionManager = root.GetComponentInChildren<TileSelectionManager>(true);
        // The tile selection is built before the build menu because the menu holds it to place the
        // chosen building.
        var selection = BuildTileSelection(root, tileSelectionManager);
        BuildBuildMenu(canvas, prefabs, selection, tileSelectionManager, Event);
        BuildPlayerCommands(root, Event);
        BuildContextMenu(canvas, prefabs);
        BuildStats(canvas, prefabs);

        var toggle = SceneBuild.Add<StartStopBuildingToggleController>(SceneBuild.Create("BuildingToggle", root));
        // Shares the stopBuildingGameEvent asset that PlayerCommands raises, which is how the
        // StopBuilding action reaches the toggle.
        SceneBuild.Set(toggle, "stopBuildingGameEvent", Event("stopBuildingGameEvent"));

        // The portal's build process asks it whether the sector cap is reached.
        SceneBuild.Add<PortalDialogueEventController>(SceneBuild.Create("PortalDialogue", root));
    }

    /// <summary>Icon and colour per resource (blank sprites).</summary>
    private static ResourceIconMapping IconMapping()
    {
        // One colour per resource; the icon sprites are loaded by the enum name, e.g.
        // Icons/Resources/ENERGY and Icons/Resources/ENERGY_Outlined.
        var colors = new Dictionary<Resource, Color>
        {
            { Resource.FROZEN_SETTLERS, new Color(0.6f, 0.8f, 1f) }, { Resource.WORKERS, new Color(1f, 0.8f, 0.4f) },
            { Resource.ENERGY, new Color(1f, 0.9f, 0.2f) }, { Resource.FOOD, new Color(0.4f, 0.8f, 0.3f) },
            { Resource.MATERIAL, new Color(0.6f, 0.6f, 0.6f) }, { Resource.MATERIAL_DUST, new Color(0.5f, 0.5f, 0.5f) },
            { Resource.RESEARCH, new Color(0.5f, 0.3f, 0.9f) }, { Resource.RESEARCH_PARTICLES, new Color(0.4f, 0.3f, 0.7f) },
        };
        var asset = ScriptableObject.CreateInstance<ResourceIconMapping>();
        // The dictionary becomes the mapping's entries list, one MappingEntry per resource.
        SceneBuild.Set(asset, "entries", colors.Select(pair =>
        {
            var entry = new ResourceIconMapping.MappingEntry();
            SceneBuild.Set(entry, "resource", pair.Key);
            SceneBuild.Set(entry, "icon", new ResourceIconMapping.ResourceIcon
            {
                sprite = Sprite("Icons/Resources/" + pair.Key),
                sprite_Outlined = Sprite("Icons/Resources/" + pair.Key + "_Outlined"),
                color = pair.Value,
            });
            return entry;
        }).ToList());
        return asset;
    }

    private static Sprite Sprite(string path) => Resources.Load<Sprite>(path);

    private static ResourceIcon Icon(GameObject parent, string name)
    {
        var go = SceneBuild.Rect(name, parent);
        SceneBuild.Add<Image>(go);
        // Every icon points at the same shared mapping asset.
        var icon = SceneBuild.Add<ResourceIcon>(go);
        SceneBuild.Set(icon, "mapping", mapping);
        return icon;
    }

    /// <summary>A resource icon with an amount text named TEXTNAME.</summary>
    private static ResourceText ResourceTextTemplate(GameObject parent, string name, string textName)
    {
        // For ("Input", "BuildInput") this makes an Input object holding a BuildInputIcon icon and
        // a BuildInput text.
        var go = SceneBuild.Rect(name, parent);
        var text = SceneBuild.Add<ResourceText>(go);
        SceneBuild.Set(text, "icon", Icon(go, textName + "Icon"));
        SceneBuild.Set(text, "text", SceneBuild.Text(go, textName, ""));
        return text;
    }

    /// <summary>
    /// Each call makes a new material instance; nothing is shared between callers.
    /// </summary>
    private static Material BlankMaterial() => new Material(Shader.Find("Blank"));

    // ---------------------------------------------------------------- building prefabs

    private static void BuildPrefabs(GameObject prefabs)
    {
        // A fresh dictionary on every call, so prefabs from an earlier build are never mixed in.
        Prefabs = new Dictionary<Type, AbstractBuilding>();

        var transportFx = SceneBuild.Create("PortalTransportFX", prefabs);
        // One transport effect template, with a lifetime of 2, is shared by the main building and
        // the portal.
        SceneBuild.Set(SceneBuild.Add<DestroyAfterTime>(transportFx), "lifetime", 2f);

        var main = Building<MainBuilding>(prefabs);
        // VisualsRoot was set inside Building<T>, so building parts can be parented to it straight
        // away.
        SceneBuild.Set(main, "MainFlag", SceneBuild.Create("MainFlag", main.VisualsRoot));
        SceneBuild.Set(main, "portalTransportFX", transportFx);
        // Two separate rocket anchors are given to the main building, one beside the flag and one
        // without it.
        SceneBuild.Set(main, "RocketParentWithMainFlag", SceneBuild.Create("RocketAnchorBesideFlag", main.gameObject));
        SceneBuild.Set(main, "RocketParentWithoutMainFlag", SceneBuild.Create("RocketAnchor", main.gameObject));
        // Three context icons in the order given: Rocket, RocketBuild, RocketStop.
        SceneBuild.Set(main, "ContextIcons", ContextIcons("Rocket", "RocketBuild", "RocketStop"));
        SceneBuild.Set(main, "PersistentResourceGeneratedVFX", refinedVfx);

        Building<HouseBuilding>(prefabs);
        Building<LocalMetaResourceExtractorBuilding>(prefabs);
        Building<WaterTurbineBuilding>(prefabs);
        Building<FisherBuilding>(prefabs);
        Building<GeyserPowerplantBuilding>(prefabs);

        // The farm's sprinkler turns with the farm's activity; it stands turned a quarter at rest.
        var farm = Building<IndustrialFarmBuilding>(prefabs);
        var sprinkler = SceneBuild.Create("Sprinkler", farm.VisualsRoot);
        // The sprinkler's rest pose is a 90-degree turn about the Y axis.
        sprinkler.transform.localRotation = Quaternion.Euler(0f, 90f, 0f);
        // One rotation config drives the sprinkler about Y with a multiplier of 90, smoothed by
        // SmoothFloatMovement.
        var turn = new BuildingMovementController.MovementConfig();
        SceneBuild.Set(turn, "target", sprinkler.transform);
        SceneBuild.Set(turn, "axis", BuildingMovementController.MovementConfig.AxisType.Y);
        SceneBuild.Set(turn, "multiplier", 90f);
        var smooth = new SmoothFloatMovement(0.5f, 1000f, false);
        SceneBuild.Set(turn, "_smoothMovement", smooth);
        var movement = SceneBuild.Add<BuildingMovementController>(farm.gameObject);
        SceneBuild.Set(movement, "_rotations", new List<BuildingMovementController.MovementConfig> { turn });
        // The scales list is set to an empty list rather than left without one.
        SceneBuild.Set(movement, "_scales", new List<BuildingMovementController.MovementConfig>());

        var wind = Building<WindTurbineBuilding>(prefabs);
        SceneBuild.Set(wind, "rotor", SceneBuild.Create("Rotor", wind.VisualsRoot).transform);
        // The linear curve from (0,0) to (1,1) returns its input, so efficiency maps to rotor
        // speed unchanged over 0 to 1.
        SceneBuild.Set(wind, "efficiencyToRotSpeedMappingCurve", AnimationCurve.Linear(0f, 0f, 1f, 1f));

        var rig = Building<MiningRigBuilding>(prefabs);
        SceneBuild.Set(rig, "drill", SceneBuild.Create("Drill", rig.VisualsRoot).transform);
        // The progress image is a child of the building object, not of its visuals.
        SceneBuild.Set(rig, "ProgressImage", SceneBuild.Add<Image>(SceneBuild.Create("Progress", rig.gameObject)));

        // Named explicitly; the default rule would produce the same PortalPrefab name.
        var portal = Building<PortalBuilding>(prefabs, "PortalPrefab");
        var particles = SceneBuild.Create("PortalParticles", portal.gameObject);
        var spline = SceneBuild.Add<SplineParticleFx>(particles);
        SceneBuild.Set(spline, "particleSystem", SceneBuild.Add<ParticleSystem>(particles));
        // A flat curve at 0, so the spline particles get no vertical offset at any point.
        SceneBuild.Set(spline, "offsetStrengthCurveY", AnimationCurve.Linear(0f, 0f, 1f, 0f));
        var particleController = SceneBuild.Add<PortalParticleFxController>(particles);
        SceneBuild.Set(particleController, "portal", portal);
        SceneBuild.Set(particleController, "fx", spline);
        var audio = SceneBuild.Create("PortalSound", portal.gameObject);
        var audioConfig = ScriptableObject.CreateInstance<AudioFxConfig>();
        // Volume falls linearly from 1 to 0 over the curve.
        SceneBuild.Set(audioConfig, "volumeCurve", AnimationCurve.Linear(0f, 1f, 1f, 0f));
        var audioFx = SceneBuild.Add<AudioFxController>(audio);
        SceneBuild.Set(audioFx, "config", audioConfig);
        SceneBuild.Set(audioFx, "audioSources", new List<AudioSource> { SceneBuild.Add<AudioSource>(audio) });
        var sample = new AudioFxController.Sample();
        SceneBuild.Set(sample, "duration", 1f);
        // A single sample with a duration of 1 is the controller's whole sample list.
        SceneBuild.Set(audioFx, "samples", new List<AudioFxController.Sample> { sample });
        SceneBuild.Set(portal, "portalTransportFX", transportFx);
        SceneBuild.Set(portal, "portalParticleFxController", particleController);
        SceneBuild.Set(portal, "portalFxPulseDuration", 1f);
        SceneBuild.Set(portal, "portalFxPulseAmount", 5f);
        SceneBuild.Set(portal, "ProgressImage", SceneBuild.Add<Image>(SceneBuild.Create("EnergyBar", portal.gameObject)));
        SceneBuild.Set(portal, "audioFxController", audioFx);
        // Slots 0, 1, 4, 5 are the send options; 2 and 3 the auto-send and rocket part.
        SceneBuild.Set(portal, "ContextIcons", ContextIcons("Settler1", "Settler10", "MaterialAutoSend", "RocketPart", "Material1", "Material10"));

        var factory = Building<AntiMeteorMissileFactoryBuilding>(prefabs);
        // The missile template sits under the prefab holder, not under the factory, and the
        // factory holds it as missileTemplate.
        var missile = SceneBuild.Create("DefenseMissile", prefabs);
        var missileController = SceneBuild.Add<DefenseMissileController>(missile);
        SceneBuild.Set(missileController, "xzInfluenceCurve", AnimationCurve.Linear(0f, 0f, 1f, 1f));
        SceneBuild.Set(missileController, "speedCurve", AnimationCurve.Linear(0f, 0f, 1f, 1f));
        // The engine trail has its particles: on arrival the missile leaves the trail behind and
        // stops its emission.
        var engine = SceneBuild.Create("Engine", missile);
        SceneBuild.Add<ParticleSystem>(engine);
        // The controller is given the engine's transform, not the particle system component.
        SceneBuild.Set(missileController, "engineParticleSystem", engine.transform);
        SceneBuild.Set(factory, "missileTemplate", missileController);
        // One visual per unit of factory capacity; a capacity of 3 would make Missile0, Missile1
        // and Missile2 under the visuals root.
        factory.MissileVisuals = Enumerable.Range(0, GlobalValues.MissileFactoryCapacity)
            .Select(i => SceneBuild.Create("Missile" + i, factory.VisualsRoot)).ToArray();
        foreach (var visual in factory.MissileVisuals)
        {
            // All missile visuals start hidden.
            visual.SetActive(false);
        }
        factory.ProgressCanvasRoot = SceneBuild.Create("MissileProgress", factory.gameObject);
        factory.ProgressImage = SceneBuild.Add<Image>(factory.ProgressCanvasRoot);
    }

    /// <summary>A building prefab named after its building (e.g. HousePrefab) with its icons, refined-resource text and visuals.</summary>
    public static T Building<T>(GameObject prefabs, string name = null) where T : AbstractBuilding
    {
        // Without a name, the type name loses "Building" and gains "Prefab": HouseBuilding becomes
        // HousePrefab and MainBuilding becomes MainPrefab.
        var go = SceneBuild.Create(name ?? typeof(T).Name.Replace("Building", "") + "Prefab", prefabs);
        var building = SceneBuild.Add<T>(go);
        // The icon path comes from the building's BuildingName, read after the component is added.
        SceneBuild.Set(building, "icon", Sprite("Icons/Buildings/" + building.BuildingName));
        SceneBuild.Set(building, "AbandonIcon", Sprite("Icons/Context/Demolish"));
        SceneBuild.Set(building, "ResourceRefinedVFX", refinedVfx);
        // Set before returning so callers can attach their parts to the visuals root.
        building.VisualsRoot = SceneBuild.Create("Visuals", go);
        // Keyed by T; building the same type twice keeps only the last prefab.
        Prefabs[typeof(T)] = building;
        return building;
    }

    /// <summary>
    /// Sprites come back in the order of the names, which is the slot order the buildings read.
    /// </summary>
    private static Sprite[] ContextIcons(params string[] names) => names.Select(n => Sprite("Icons/Context/" + n)).ToArray();

    // ---------------------------------------------------------------- placing buildings

    /// <summary>
    /// BuildingTileSelection: the building's preview follows the hovered tile with the outline of
    /// the tiles it shares its output with and the production it would have there.
    /// </summary>
    private static BuildingTileSelection BuildTileSelection(GameObject root, TileSelectionManager tileSelectionManager)
    {
        var go = SceneBuild.Create("BuildingTileSelection", root);

        // Particles for an invalid tile; the emitter is handed its own ParticleSystem.
        var invalid = SceneBuild.Create("InvalidTileParticles", go);
        var emitter = SceneBuild.Add<EmitParticleController>(invalid);
        SceneBuild.Set(emitter, "ps", SceneBuild.Add<ParticleSystem>(invalid));

        var outlineObject = SceneBuild.Create("DistributionOutline", go);
        var outline = SceneBuild.Add<TileOutline>(outlineObject);
        // The renderer is fetched rather than added; it gets the blank material.
        outlineObject.GetComponent<MeshRenderer>().sharedMaterial = BlankMaterial();
        SceneBuild.Set(outline, "mapping", mapping);

        var selection = SceneBuild.Add<BuildingTileSelection>(go);
        SceneBuild.Set(selection, "tileSelectionManager", tileSelectionManager);
        SceneBuild.Set(selection, "particleEmitter", emitter);
        SceneBuild.Set(selection, "errorMessageGameEvent", PlanetScene.ErrorEvent);
        // River tiles are the only entry in the invisible indicator list.
        SceneBuild.Set(selection, "invisibleIndicatorList", new List<TileConfig> { PlanetScene.Tiles.River });
        SceneBuild.Set(selection, "distributionRadiusOutline", outline);
        // The production UI is built as a child of the selection object and handed to it.
        SceneBuild.Set(selection, "productionUI", BuildProductionUI(go));
        return selection;
    }

    /// <summary>
    /// SingleTileProductionUI over the hovered tile: inputs (BuildInput), outputs (BuildOutput),
    /// stored levels, refinements and the output floor. Each list ends with its label, which stays last.
    /// </summary>
    private static SingleTileProductionUI BuildProductionUI(GameObject parent)
    {
        var go = SceneBuild.Rect("TileProductionUI", parent);
        var ui = SceneBuild.Add<SingleTileProductionUI>(go);
        var highlight = SceneBuild.Create("TileHighlight", go);
        SceneBuild.Add<MeshFilter>(highlight);
        var highlightRenderer = SceneBuild.Add<MeshRenderer>(highlight);
        // The highlight uses a new blank material.
        highlightRenderer.sharedMaterial = BlankMaterial();
        SceneBuild.Set(ui, "tileHighlight", highlightRenderer);
        SceneBuild.Set(ui, "canvas", SceneBuild.Add<Canvas>(go));
        SceneBuild.Set(ui, "mapping", mapping);

        var details = SceneBuild.Rect("HoverDetails", go);
        SceneBuild.Set(ui, "hoverDetailsContainer", details.GetComponent<RectTransform>());
        var templates = SceneBuild.Inactive("Templates", go);

        // Each list is a rect under the hover details with its label text made first, so the label
        // is its first child when built.
        RectTransform List(string name, string label)
        {
            var list = SceneBuild.Rect(name, details);
            SceneBuild.Text(list, name + "Label", label);
            return list.GetComponent<RectTransform>();
        }

        SceneBuild.Set(ui, "InputTemplate", ResourceTextTemplate(templates, "Input", "BuildInput"));
        SceneBuild.Set(ui, "InputContainer", List("Inputs", "$buildings/shared/stats/consumption"));
        SceneBuild.Set(ui, "OutputTemplate", ResourceTextTemplate(templates, "Output", "BuildOutput"));
        SceneBuild.Set(ui, "OutputContainer", List("Outputs", "$buildings/shared/stats/production"));
        SceneBuild.Set(ui, "StoredResourceLevelTemplate", ResourceTextTemplate(templates, "Level", "StoredLevel"));
        // The stored levels list gets an empty label.
        SceneBuild.Set(ui, "StoredResourceLevelContainer", List("Levels", ""));

        var floor = SceneBuild.Rect("Floor", templates);
        SceneBuild.Set(ui, "OutputFloorTemplate", SceneBuild.Add<Image>(floor));
        // The floor template lives under the templates, while its container is a child of the UI
        // root outside the hover details.
        SceneBuild.Set(ui, "OutputFloorContainer", SceneBuild.Rect("OutputFloor", go).GetComponent<RectTransform>());

        var status = SceneBuild.Rect("RefinementStatus", templates);
        var statusUi = SceneBuild.Add<ProductionStatusUI>(status);
        // A refinement row shows the source resource icon, the target resource icon and a progress
        // text.
        SceneBuild.Set(statusUi, "inputIcon", Icon(status, "RefinedFromIcon"));
        SceneBuild.Set(statusUi, "outputIcon", Icon(status, "RefinedToIcon"));
        SceneBuild.Set(statusUi, "progressText", SceneBuild.Text(status, "RefinementProgress", ""));
        SceneBuild.Set(ui, "productionStatusTemplate", statusUi);
        SceneBuild.Set(ui, "refinedProductionContainer", SceneBuild.Rect("Refinements", details).GetComponent<RectTransform>());

        // Hidden until a building's preview hovers a tile.
        go.SetActive(false);
        return ui;
    }

    // ---------------------------------------------------------------- build menu and keys

    /// <summary>
    /// The build menu: the visibility config lists the menu's buildings, the ring holds one icon per
    /// offered building, the details show the highlighted one's name, description and costs.
    /// </summary>
    private static void BuildBuildMenu(GameObject canvas, GameObject prefabs, BuildingTileSelection selection,
        TileSelectionManager tileSelectionManager, Func<string, FloatValueGameEvent> events)
    {
        var config = ScriptableObject.CreateInstance<BuildMenuVisibilityConfig>();
        // The menu's Buildings property is filled through its backing field with MenuOrder's
        // prefabs in slot order; every type in MenuOrder must be in Prefabs or this lookup throws.
        SceneBuild.Set(config, "<Buildings>k__BackingField", MenuOrder.Select(type => Prefabs[type]).ToList());

        var entry = SceneBuild.Rect("BuildMenuEntry", prefabs);
        SceneBuild.Add<Image>(entry);
        var entryButton = SceneBuild.Add<RadialMenuIconButton>(entry);
        SceneBuild.Set(entryButton, "ActiveTint", Color.white);
        // Entries the menu marks inactive are drawn at 30% opacity, active ones untinted.
        SceneBuild.Set(entryButton, "InactiveTint", new Color(1f, 1f, 1f, 0.3f));

        var menuObject = SceneBuild.Create("BuildMenu", canvas);
        var ring = SceneBuild.Rect("BuildMenuRing", menuObject);
        // The ring is 600 by 600 units.
        ring.GetComponent<RectTransform>().sizeDelta = new Vector2(600f, 600f);
        var radialMenu = SceneBuild.Add<RadialMenu>(ring);
        // The ring instantiates this entry button for each offered building.
        SceneBuild.Set(radialMenu, "Template", entryButton);

        // A plain transform, so the ring's layout does not count it as an entry.
        var details = SceneBuild.Create("BuildMenuDetails", ring);

        // Saved closed: the menu opens it.
        ring.SetActive(false);

        var menu = SceneBuild.Add<BuildMenuController>(menuObject);
        SceneBuild.Set(menu, "visibilityConfig", config);
        SceneBuild.Set(menu, "radialMenu", radialMenu);
        SceneBuild.Set(menu, "buildingTileSelection", selection);
        SceneBuild.Set(menu, "tileSelectionManager", tileSelectionManager);
        SceneBuild.Set(menu, "buildingName", SceneBuild.Translated(details, "BuildMenuName"));
        SceneBuild.Set(menu, "buildingDescription", SceneBuild.Translated(details, "BuildMenuDescription"));
        SceneBuild.Set(menu, "costTemplate", ResourceTextTemplate(prefabs, "BuildCost", "BuildMenuCost"));
        SceneBuild.Set(menu, "costContainer", SceneBuild.Rect("BuildMenuCosts", details).transform);
        // These six field names fetch the same event assets PlayerCommands gets below;
        // circleMenuNoDirection and stopBuildingGameEvent go only to PlayerCommands.
        foreach (var field in new[] { "openBuildMenuGameEvent", "buildGameEvent", "closeActiveCircleMenu",
                     "selectHighlightedAndCloseCircleMenuGameEvent", "circleMenuDirection", "cancelBuildMode" })
        {
            SceneBuild.Set(menu, field, events(field));
        }

        // The HUD's build menu button.
        var button = SceneBuild.Button(canvas, "BuildMenuButton", "$UI/BuildMenu/Tooltips/Button", null);
        button.onClick.AddPersistentListener(menu.Open);
    }

    /// <summary>
    /// PlayerCommands with a PlayerInput of its own GameplayInput asset (Menus map), every Menus
    /// action bound to its handler; the events the build menu and the on/off toggle listen to.
    /// </summary>
    private static void BuildPlayerCommands(GameObject root, Func<string, FloatValueGameEvent> events)
    {
        var go = SceneBuild.Create("PlayerCommands", root);
        var commands = SceneBuild.Add<PlayerCommands>(go);
        // Eight events are fetched by field name, so each is the same asset as the matching field
        // on the build menu or the toggle.
        foreach (var field in new[] { "buildGameEvent", "stopBuildingGameEvent", "openBuildMenuGameEvent",
                     "selectHighlightedAndCloseCircleMenuGameEvent", "circleMenuDirection", "circleMenuNoDirection",
                     "closeActiveCircleMenu", "cancelBuildMode" })
        {
            SceneBuild.Set(commands, field, events(field));
        }

        var input = SceneBuild.Add<PlayerInput>(go);
        // A new GameplayInput instance supplies the action asset for this PlayerInput alone.
        input.actions = new GameplayInput().asset;
        // Every handler below is in the Menus map, which is the map PlayerInput starts on.
        input.defaultActionMap = "Menus";
        input.notificationBehavior = PlayerNotifications.InvokeUnityEvents;
        // Action names are bare here; "Menus/" is prefixed when each ActionEvent is made.
        var handlers = new List<(string action, UnityAction<InputAction.CallbackContext> handler)>
        {
            ("OpenBuildMenu", commands.OpenBuildMenu), ("CircleMenuDirection", commands.CircleMenuDirection),
            ("OpenShiftMenu", commands.OpenShiftMenu), ("CancelBuildMode", commands.CancelBuildMode),
            ("CloseActiveCircleMenu", commands.CloseActiveCircleMenu), ("StopBuilding", commands.StopBuilding),
            ("ToggleRocketBuild", commands.ToggleRocketBuild), ("Build0", commands.Build0), ("Build1", commands.Build1),
            ("Build2", commands.Build2), ("Build3", commands.Build3), ("Build4", commands.Build4), ("Build5", commands.Build5),
            ("Build6", commands.Build6), ("Spacebar", commands.Spacebar), ("ActivatePanoramaMode", commands.ActivatePanoramaMode),
        };
        input.actionEvents = handlers.Select(pair =>
        {
            var actionEvent = new PlayerInput.ActionEvent("Menus/" + pair.action);
            // Persistent listeners, so the bindings are stored with the PlayerInput component.
            actionEvent.AddPersistentListener(pair.handler);
            return actionEvent;
        }).ToList();
    }

    // ---------------------------------------------------------------- context menu

    /// <summary>
    /// TileContextMenu: a half ring of icon buttons (named after their options), the highlighted
    /// option's text, description and costs.
    /// </summary>
    private static void BuildContextMenu(GameObject canvas, GameObject prefabs)
    {
        // Option button template under the prefab holder; the half ring instantiates it into
        // ContextOptions.
        var option = SceneBuild.Rect("ContextOption", prefabs);
        SceneBuild.Add<Image>(option);
        var optionButton = SceneBuild.Add<IconButton>(option);

        var go = SceneBuild.Create("TileContextMenu", canvas);
        var ring = SceneBuild.Rect("ContextMenu", go);
        // The context ring is 700 by 700 units.
        ring.GetComponent<RectTransform>().sizeDelta = new Vector2(700f, 700f);
        var half = SceneBuild.Add<HalfRadialMenuController>(ring);

        var indicatorObject = SceneBuild.Rect("ContextMenuIndicator", ring);
        var indicator = SceneBuild.Add<HalfRadialSelectionIndicator>(indicatorObject);
        // The indicator has a transform and a fill image for each side, left and right.
        SceneBuild.Set(indicator, "left", SceneBuild.Rect("IndicatorLeft", indicatorObject).transform);
        SceneBuild.Set(indicator, "right", SceneBuild.Rect("IndicatorRight", indicatorObject).transform);
        SceneBuild.Set(indicator, "fillLeft", SceneBuild.Add<Image>(SceneBuild.Rect("IndicatorFillLeft", indicatorObject)));
        SceneBuild.Set(indicator, "fillRight", SceneBuild.Add<Image>(SceneBuild.Rect("IndicatorFillRight", indicatorObject)));

        SceneBuild.Set(half, "iconButtonTemplate", optionButton);
        SceneBuild.Set(half, "buttonContainer", SceneBuild.Rect("ContextOptions", ring).transform);
        SceneBuild.Set(half, "indicator", indicator);

        var menu = SceneBuild.Add<TileContextMenu>(go);
        SceneBuild.Set(menu, "radialMenu", half);
        SceneBuild.Set(menu, "optionText", SceneBuild.Translated(ring, "ContextOptionText"));
        SceneBuild.Set(menu, "optionDescription", SceneBuild.Translated(ring, "ContextOptionDescription"));
        // Cost rows are made from their own resource text template into ContextOptionCosts.
        SceneBuild.Set(menu, "costTemplate", ResourceTextTemplate(prefabs, "ContextCost", "ContextOptionCost"));
        SceneBuild.Set(menu, "costContainer", SceneBuild.Rect("ContextOptionCosts", ring).transform);
    }

    // ---------------------------------------------------------------- HUD texts

    /// <summary>
    /// GameWorldStatsController: one panel per sector with its settlers and material stock;
    /// TileStatsMainPanelController: the hovered tile's attributes in percent; the research
    /// collected on this trip.
    /// </summary>
    private static void BuildStats(GameObject canvas, GameObject prefabs)
    {
        // One sector panel template; GameWorldStatsController instantiates it per sector under the
        // SectorStats object.
        var panel = SceneBuild.Rect("SectorStatsPanel", prefabs);
        var panelController = SceneBuild.Add<GameWorldStatPanelController>(panel);
        panelController.publishSettlers = SceneBuild.Text(panel, "AllSettlers", "");
        // The available-settlers value is published to the text named FrozenSettlers.
        panelController.publishAvailableSettlers = SceneBuild.Text(panel, "FrozenSettlers", "");
        panelController.publishMaterial = SceneBuild.Text(panel, "Material", "");
        panelController.publishMaterialCapacity = SceneBuild.Text(panel, "MaterialCapacity", "");
        var sectorNumber = SceneBuild.Text(panel, "SectorNumber", "");
        SceneBuild.Set(panelController, "sectorNumberText", sectorNumber);
        SceneBuild.Set(panelController, "coloredImages", new[] { SceneBuild.Add<Image>(panel) });
        // The sector number text and the panel's image take white for the active sector and gray
        // for the others.
        SceneBuild.Set(panelController, "coloredTexts", new TMP_Text[] { sectorNumber });
        SceneBuild.Set(panelController, "activeSectorColor", Color.white);
        SceneBuild.Set(panelController, "inActiveSectorColor", Color.gray);

        var stats = SceneBuild.Rect("SectorStats", canvas);
        var statsController = SceneBuild.Add<GameWorldStatsController>(stats);
        SceneBuild.Set(statsController, "statsPanelPrefab", panelController);
        // The stats object is its own parent for the panels it creates.
        SceneBuild.Set(statsController, "parent", stats.transform);

        var tileStats = SceneBuild.Rect("TileStats", canvas);
        var tileStatsController = SceneBuild.Add<TileStatsMainPanelController>(tileStats);
        // Four rows, one per attribute, each with a text named after it, such as TileFertility or
        // TileWind.
        SceneBuild.Set(tileStatsController, "publishPropertyValues", new[] { TileAttribute.Fertility, TileAttribute.Minerals, TileAttribute.Wind, TileAttribute.Sun }
            .Select(attribute =>
            {
                var row = new TileStatsMainPanelController.PropertyToEvent();
                SceneBuild.Set(row, "attribute", attribute);
                row.percentage = SceneBuild.Text(tileStats, "Tile" + attribute, "");
                return row;
            }).ToList());

        var research = SceneBuild.Rect("ExcursionResearch", canvas);
        // The count of research collected on this trip goes into the ExcursionResearchCount text.
        SceneBuild.Set(SceneBuild.Add<PlanetExcursionCollectedMetaResourceDisplay>(research), "numberText", SceneBuild.Text(research, "ExcursionResearchCount", ""));
    }
}
