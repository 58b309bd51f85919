using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Expeditions, research deposits, meteors and missiles in the planet scene: the expedition site on
/// the POI tile's visual (its config and results: material, research, the ship part, alien
/// buildings, tile changes and reward choices), the planning menu that opens on a site's tile, the
/// choice menu, the hovered research deposit's stock and a meteor desaster on every sector prefab.
/// The research deposit sits on the research tile's visual (PlanetScene), the missile factory is
/// PlanetBuildings' prefab, the dialogue that completes an expedition is PlanetExcursionEnd's.
/// </summary>
public static class PlanetExpeditions
{
    /// <summary>The expedition results by asset name (the cheat lists them so).</summary>
    public static Dictionary<string, ScriptableExpeditionResult> Results { get; private set; }

    public static void Build(GameObject root)
    {
        var prefabs = PlanetScene.Prefabs;
        var menus = root.GetComponentInChildren<MenuManager>(true);
        var canvas = SceneBuild.Rect("ExpeditionCanvas", root);
        SceneBuild.Add<Canvas>(canvas);
        BuildChoiceMenu(canvas, prefabs, menus);
        var planning = BuildPlanningMenu(canvas, prefabs, menus);
        SceneBuild.Set(SceneBuild.Add<ExpeditionSelectionController>(SceneBuild.Create("ExpeditionSelection", root)), "UI", planning);

        // The hovered research deposit's remaining research.
        var stat = SceneBuild.Rect("MetaResourceTileStat", canvas);
        var statPanel = SceneBuild.Rect("MetaResourcePanel", stat);
        var tileStat = SceneBuild.Add<MetaResourceTileStat>(stat);
        SceneBuild.Set(tileStat, "MetaResourceTile", PlanetScene.Tiles.Research);
        SceneBuild.Set(tileStat, "UIElement", statPanel);
        SceneBuild.Set(tileStat, "text", SceneBuild.Text(statPanel, "MetaResourceCount", ""));
        statPanel.SetActive(false);

        BuildSite(prefabs, PlanetScene.Tiles.Poi.Prefabs[0], BuildConfig(prefabs));

        // Each sector has its meteors; they fall only on planets whose biome has them.
        var meteor = SceneBuild.Create("Meteor", prefabs);
        foreach (var config in PlanetScene.SectorConfigs.Values)
        {
            SceneBuild.Set(SceneBuild.Add<MeteorDesaster>(SceneBuild.Create("Meteors", config.GameworldPrefab)), "meteorPrefab", meteor);
        }
    }

    /// <summary>
    /// "expedition at (x, y): building 4/10" for every expedition site of the active sector (what
    /// its beacon and progress bar show), "finished site at (x, y): Building" for each finished
    /// one, "missile factory at (x, y): N missiles" for each factory, then
    /// "meteors falling: N, M intercepted"; null outside the planet scene.
    /// </summary>
    public static string Summary()
    {
        var sector = Planet.Current == null ? null : Planet.Current.ActiveSector;
        if (sector == null || sector.Tiles == null || sector.InterceptableObjects == null)
        {
            return null;
        }
        var lines = sector.Tiles.Values.Select(tile => tile.GetComponentInChildren<ExpeditionTarget>())
            .Where(site => site != null)
            .OrderBy(site => site.Tile.GridPosition.x).ThenBy(site => site.Tile.GridPosition.y)
            .Select(site => $"expedition at {site.Tile.GridPosition}: {site.ExpeditionState} {site.ConsumedMaterial}/{site.TotalMaterialCost}")
            .ToList();
        lines.AddRange(sector.Tiles.Values.Where(tile => tile.Config == PlanetScene.Tiles.PoiFinished)
            .OrderBy(tile => tile.GridPosition.x).ThenBy(tile => tile.GridPosition.y)
            .Select(tile => $"finished site at {tile.GridPosition}" + (tile.HasBuilding ? ": " + tile.GetBuilding().BuildingName : "")));
        lines.AddRange(sector.Buildings.OfType<AntiMeteorMissileFactoryBuilding>()
            .Select(factory => $"missile factory at {factory.OccupiedTile.GridPosition}: {factory.MissilesInStorage} missiles"));
        lines.Add($"meteors falling: {sector.InterceptableObjects.Count}, {sector.InterceptableObjects.Iterator.Count(meteor => meteor.IsIntercepted)} intercepted");
        return string.Join("\n", lines);
    }

    private static Sprite Sprite(string path) => Resources.Load<Sprite>(path);

    /// <summary>A blank effect that removes itself after the seconds.</summary>
    private static GameObject Effect(string name, GameObject prefabs, float lifetime)
    {
        var go = SceneBuild.Create(name, prefabs);
        SceneBuild.Set(SceneBuild.Add<DestroyAfterTime>(go), "lifetime", lifetime);
        return go;
    }

    // ---------------------------------------------------------------- menus

    /// <summary>ChoiceMenu: one entry (Choice_0, Choice_1…) per offered reward with its title and description.</summary>
    private static void BuildChoiceMenu(GameObject canvas, GameObject prefabs, MenuManager menus)
    {
        var entryObject = SceneBuild.Rect("ChoiceEntry", prefabs);
        var entry = SceneBuild.Add<ChoiceMenuEntry>(entryObject);
        entry.button = SceneBuild.Add<Button>(entryObject);
        SceneBuild.Add<UIButtonDefaultEvents>(entryObject);
        entry.title = SceneBuild.Translated(entryObject, "ChoiceTitle");
        entry.description = SceneBuild.Translated(entryObject, "ChoiceDescription");
        entry.Icon = SceneBuild.Add<Image>(SceneBuild.Rect("ChoiceIcon", entryObject));

        // Active, so its Start makes it the shared instance; the menu manager shows and hides it.
        var go = SceneBuild.Rect("ChoiceMenu", canvas);
        var menu = SceneBuild.Add<ChoiceMenu>(go);
        var choices = SceneBuild.Add<Canvas>(SceneBuild.Rect("ChoiceMenuCanvas", go));
        choices.enabled = false;
        SceneBuild.Set(menu, "menuManager", menus);
        SceneBuild.Set(menu, "menuEntryTemplate", entry);
        SceneBuild.Set(menu, "canvas", choices);
        SceneBuild.Add<ChoiceMenuNames>(go);
    }

    /// <summary>ExpeditionPlanningMenu: title, description, the costs (material, rounds), Build and Cancel.</summary>
    private static ExpeditionPlanningMenu BuildPlanningMenu(GameObject canvas, GameObject prefabs, MenuManager menus)
    {
        var icons = ScriptableObject.CreateInstance<GlobalIconSprites>();
        var mapping = ScriptableObject.CreateInstance<ResourceIconMapping>();
        var material = new ResourceIconMapping.MappingEntry();
        SceneBuild.Set(material, "resource", Resource.MATERIAL);
        SceneBuild.Set(material, "icon", new ResourceIconMapping.ResourceIcon
        {
            sprite = Sprite("Icons/Resources/MATERIAL"), sprite_Outlined = Sprite("Icons/Resources/MATERIAL_Outlined"), color = Color.gray,
        });
        SceneBuild.Set(mapping, "entries", new List<ResourceIconMapping.MappingEntry> { material });
        SceneBuild.Set(icons, "resourceIconMapping", mapping);
        SceneBuild.Set(icons, "timeIcon", Sprite("Icons/Time"));

        var cost = SceneBuild.Rect("ExpeditionCostEntry", prefabs);
        SceneBuild.Add<Image>(cost);
        SceneBuild.Text(cost, "ExpeditionCost", "");

        // Closed at start: the menu manager opens it, the menu shows its panel.
        var go = SceneBuild.Rect("ExpeditionPlanningMenu", canvas);
        go.SetActive(false);
        var menu = SceneBuild.Add<ExpeditionPlanningMenu>(go);
        var panel = SceneBuild.Rect("ExpeditionPlanningPanel", go);
        SceneBuild.Add<Canvas>(panel);
        panel.SetActive(false);
        SceneBuild.Set(menu, "GlobalIconSprites", icons);
        SceneBuild.Set(menu, "Canvas", panel.GetComponent<Canvas>());
        SceneBuild.Set(menu, "Title", SceneBuild.Text(panel, "ExpeditionTitle", ""));
        SceneBuild.Set(menu, "Description", SceneBuild.Text(panel, "ExpeditionDescription", ""));
        SceneBuild.Set(menu, "CostContainer", SceneBuild.Rect("ExpeditionCosts", panel).GetComponent<RectTransform>());
        SceneBuild.Set(menu, "CostEntryTemplate", cost);
        SceneBuild.Set(menu, "Confirm", SceneBuild.Button(panel, "ExpeditionBuild", "$UI/confirm", menu.Build));
        SceneBuild.Set(menu, "Cancel", SceneBuild.Button(panel, "ExpeditionCancel", "$UI/cancel", menu.Close));
        SceneBuild.Set(menu, "MenuManager", menus);
        return menu;
    }

    // ---------------------------------------------------------------- the sites

    /// <summary>
    /// The expedition: 10 material over 5 rounds; then one of material, research, the ship part,
    /// an alien mine, a choice of alien buildings or a choice of changes to the land around.
    /// </summary>
    private static ExpeditionConfig BuildConfig(GameObject prefabs)
    {
        Results = new Dictionary<string, ScriptableExpeditionResult>();
        // A choice group shows its options' titles, not its own.
        T Result<T>(string name, string key = null) where T : ScriptableExpeditionResult
        {
            var result = ScriptableObject.CreateInstance<T>();
            result.name = name;
            result.Title = key == null ? "" : "$expeditions/result/" + key + "/name";
            result.Description = key == null ? "" : "$expeditions/result/" + key + "/description";
            Results[name] = result;
            return result;
        }

        var materialCache = Result<InstantResourceReward>("Material", "Material");
        materialCache.resource = Resource.MATERIAL;
        materialCache.amount = 25;
        var artifact = Result<InstantResourceReward>("AnalyzeArtifact", "AnalyzeArtifact");
        artifact.resource = Resource.RESEARCH;
        artifact.amount = 10;
        var shipPart = Result<FindShipPiece>("ShipPiece", "puzzlePieceFound");
        SceneBuild.Set(shipPart, "puzzleTileFoundAchievementPrefab", Effect("ShipPartFoundEffect", prefabs, 3f));

        BuildAlienBuilding Alien<TBuilding>(string key) where TBuilding : AbstractBuilding
        {
            var result = Result<BuildAlienBuilding>(key, key);
            result.building = PlanetBuildings.Building<TBuilding>(prefabs);
            return result;
        }
        var mine = Alien<PassiveMaterialGeneratorBuilding>("MaterialGenerator");
        var alienTechnology = Result<RewardChoiceGroup>("AlienTechnology");
        alienTechnology.Options = new ScriptableExpeditionResult[]
        {
            Alien<PassiveEnergyGeneratorBuilding>("EnergyGenerator"), Alien<EnergyToFoodConverterBuilding>("EnergyToFoodConverter"),
            Alien<FoodToMaterialConverterBuilding>("FoodToMaterialConverter"), Alien<BuildAreaExpanderBuilding>("BuildAreaExpander"),
        };

        ModifySurroundingTiles Land(string key, TileConfig config, string heights)
        {
            var result = Result<ModifySurroundingTiles>(key, key);
            SceneBuild.Set(result, "config", config);
            var field = typeof(ModifySurroundingTiles).GetField("heightOperator", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            field.SetValue(result, Enum.Parse(field.FieldType, heights));
            // Deposits, minerals and other sites stay as they are.
            SceneBuild.Set(result, "configBlacklist", new[] { PlanetScene.Tiles.Research, PlanetScene.Tiles.Minerals, PlanetScene.Tiles.Poi, PlanetScene.Tiles.PoiFinished });
            return result;
        }
        var landscape = Result<RewardChoiceGroup>("Landscape");
        landscape.Options = new ScriptableExpeditionResult[]
        {
            Land("Blossom", PlanetScene.Tiles.Wood, "Average"), Land("Flood", PlanetScene.Tiles.River, "Min"), Land("Explosion", PlanetScene.Tiles.BlackLand, "Keep"),
        };

        var config = ScriptableObject.CreateInstance<ExpeditionConfig>();
        config.name = "Expedition";
        SceneBuild.Set(config, "<TotalRequiredMaterial>k__BackingField", 10);
        SceneBuild.Set(config, "neededRoundsToBuild", SceneBuild.Constant(5f));
        SceneBuild.Set(config, "<ExpeditionTitle>k__BackingField", "$expeditions/dialogue/title");
        SceneBuild.Set(config, "<ExpeditionDescription>k__BackingField", "$expeditions/dialogue/description");
        config.possibleResults = new List<ScriptableExpeditionResult> { materialCache, artifact, shipPart, mine, alienTechnology, landscape };
        return config;
    }

    /// <summary>
    /// The expedition site on the POI tile's visual: the tall beacon until it is built, the smoke
    /// cover and progress bar while building, the short beacon until the result; it finishes as
    /// POIFinished.
    /// </summary>
    private static void BuildSite(GameObject prefabs, GameObject visual, ExpeditionConfig config)
    {
        var site = SceneBuild.Add<ExpeditionTarget>(visual);
        site.config = config;
        var progress = SceneBuild.Create("ExpeditionProgress", visual);
        SceneBuild.Add<Canvas>(progress);
        progress.SetActive(false);
        var pause = SceneBuild.Inactive("ExpeditionPaused", visual);
        var smoke = SceneBuild.Create("SmokeCover", visual);
        SceneBuild.Add<MeshFilter>(smoke);
        SceneBuild.Add<MeshRenderer>(smoke).sharedMaterial = new Material(Shader.Find("Expedition/Smoke"));
        smoke.SetActive(false);

        SceneBuild.Set(site, "InWorldProgressCanvas", progress);
        SceneBuild.Set(site, "InWorldProgressImage", SceneBuild.Add<Image>(SceneBuild.Create("ExpeditionProgressBar", progress)));
        SceneBuild.Set(site, "PauseIcon", pause);
        SceneBuild.Set(site, "ShortBeacon", SceneBuild.Create("ShortBeacon", visual));
        SceneBuild.Set(site, "TallBeacon", SceneBuild.Create("TallBeacon", visual));
        SceneBuild.Set(site, "Visual", SceneBuild.Create("SiteRuins", visual));
        SceneBuild.Set(site, "SmokeCover", smoke.GetComponent<MeshRenderer>());
        SceneBuild.Set(site, "finishedTileConfig", PlanetScene.Tiles.PoiFinished);
        SceneBuild.Set(site, "StartIcon", Sprite("Icons/Context/ExpeditionContinue"));
        SceneBuild.Set(site, "StopIcon", Sprite("Icons/Context/ExpeditionPause"));
        SceneBuild.Set(site, "VFXPrefab", Effect("ExpeditionDrones", prefabs, 2f));
    }
}

/// <summary>
/// Host naming, no game part: the choice menu's entries, made from one template, get names a
/// player can type in `click` and tell apart on the screen (Choice_0, Choice_0_Title…).
/// </summary>
public class ChoiceMenuNames : MonoBehaviour
{
    private void LateUpdate()
    {
        int index = 0;
        foreach (var entry in GetComponentsInChildren<ChoiceMenuEntry>())
        {
            var name = "Choice_" + index++;
            entry.gameObject.name = name;
            entry.title.gameObject.name = name + "_Title";
            entry.description.gameObject.name = name + "_Description";
        }
    }
}
