/*
 * Assembles the galaxy menu's object tree at run time through SceneBuild. Build makes a template
 * holder, the tooltip manager, the resource readout and the mission plan dialogue first, then the
 * five tabs, then the tab bar whose buttons call each tab's Select, then the delete-save controls
 * and the win screen on the canvas. Components are wired by field name strings through
 * SceneBuild.Set, so the compiler does not check a field name against the component it names.
 * GalaxyMenuNames then renames, every frame, the objects the game instantiates from the templates.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The galaxy scene's menu as the scene file holds it: the tab bar and its tabs (star map, mission
/// log, ship, upgrades, upgrade list), the mission plan dialogue, the galaxy resources and seed, the
/// delete-save button with its confirmation, the tooltip manager, and (beside the panels, since
/// the menu is hidden once the game is won) the win screen. Templates the game instantiates sit
/// under an inactive holder, as prefabs would.
/// </summary>
public static class GalaxyMenu
{
    /// <summary>
    /// Order matters here: the mission plan dialogue must exist before the navigator tab that holds
    /// it, and the tab bar comes after the tabs because its buttons bind each tab's Select method.
    /// The canvas is passed in only for the win screen, which is built beside the menu rather than
    /// inside it.
    /// </summary>
    public static void Build(GameObject menu, IntroBootstrapper bootstrapper, GameObject canvas)
    {
        // Parent of every template the game later instantiates (planet button, log entry, upgrade
        // entry and cost, upgrade list button); because the holder is inactive, the templates
        // under it never run Update or show.
        var templates = SceneBuild.Inactive("Templates", menu);

        // The tooltip object and its text are created here, but only TooltipManager holds them,
        // through its TooltipRect and text fields.
        var tooltip = SceneBuild.Inactive("Tooltip", menu);
        var tooltipManager = SceneBuild.Add<TooltipManager>(SceneBuild.Create("TooltipManager", menu));
        // Adding a RectTransform turns the plain tooltip object into a UI rect, which is the type
        // the TooltipRect field takes.
        SceneBuild.Set(tooltipManager, "TooltipRect", SceneBuild.Add<RectTransform>(tooltip));
        SceneBuild.Set(tooltipManager, "text", SceneBuild.Translated(tooltip, "TooltipText"));

        BuildResources(menu);
        // The returned dialogue is kept because the navigator tab needs it to open the mission
        // plan when a planet is chosen.
        var missionPlan = BuildMissionPlan(menu, bootstrapper);

        var tabs = SceneBuild.Create("Tabs", menu);
        // Only the navigator tab is built active; the other tabs are built inactive, so the star
        // map is the one visible when the menu first shows.
        var navigator = BuildNavigatorTab(tabs, templates, missionPlan);
        var log = BuildLogTab(tabs, templates);
        var ship = BuildShipTab(tabs);
        var upgrades = BuildUpgradesTab(tabs, templates);
        var upgradeList = BuildUpgradeListTab(tabs, templates);

        var tabBar = SceneBuild.Create("TabBar", menu);
        SceneBuild.Button(tabBar, "Tab_Starmap", "$UI/GalaxyView/planetSystemStartMissionButton", navigator.Select);
        SceneBuild.Button(tabBar, "Tab_Log", "$UI/GalaxyView/MissionLog/Entry/Title", log.Select);
        SceneBuild.Button(tabBar, "Tab_Ship", "$UI/GalaxyView/Ship/Title", ship.Select);
        SceneBuild.Button(tabBar, "Tab_Upgrades", "$PermUpgrades/UntitledGroupName", upgrades.Select);
        SceneBuild.Button(tabBar, "Tab_UpgradeList", "$UI/GalaxyView/Research/Title", upgradeList.Select);

        BuildDeleteSave(menu);
        BuildWinScreen(canvas);

        // Added to the menu root, so its GetComponentsInChildren calls reach every tab; those
        // calls skip inactive objects, so the inactive template holder's templates keep their
        // names and instances in a hidden tab are renamed once it is shown.
        SceneBuild.Add<GalaxyMenuNames>(menu);
    }

    /// <summary>Settlers and research (GalaxyResourceUI) and the galaxy seed (PublishGalaxySeed).</summary>
    private static void BuildResources(GameObject menu)
    {
        var resources = SceneBuild.Create("GalaxyResources", menu);
        // GalaxyResourceUI gets the two empty value texts below and fills them; the label texts
        // beside them are fixed translation keys it does not hold.
        var resourceUI = SceneBuild.Add<GalaxyResourceUI>(resources);
        SceneBuild.Text(resources, "SettlerLabel", "$Resource/Settlers");
        SceneBuild.Set(resourceUI, "settlerValue", SceneBuild.Text(resources, "SettlerCount", ""));
        SceneBuild.Text(resources, "ResearchLabel", "$Resource/Research");
        SceneBuild.Set(resourceUI, "metaResourceValue", SceneBuild.Text(resources, "ResearchCount", ""));

        SceneBuild.Text(resources, "SeedLabel", "$UI/GalaxyView/seedText");
        var seedText = SceneBuild.Text(resources, "SeedValue", "");
        var publishSeed = SceneBuild.Add<PublishGalaxySeed>(resources);
        // A runtime listener copies each published seed string into the SeedValue text;
        // PublishGalaxySeed never holds that text itself.
        publishSeed.publishGalaxySeed.AddListener(seed => seedText.text = seed);
    }

    /// <summary>
    /// The mission plan dialogue (hidden until a planet is clicked): budget buttons and the
    /// BudgetControllerUI (hidden in the tutorial), launch wired to the bootstrapper, cancel.
    /// </summary>
    private static MissionPlanDialogue BuildMissionPlan(GameObject menu, IntroBootstrapper bootstrapper)
    {
        // The whole dialogue, its budget row and buttons included, is a child of this inactive
        // panel, so none of it shows until the panel is activated.
        var panel = SceneBuild.Inactive("MissionPlan", menu);
        var dialogue = SceneBuild.Add<MissionPlanDialogue>(panel);
        SceneBuild.Text(panel, "MissionPlanHeading", "$UI/GalaxyView/MissionStart/Title");
        SceneBuild.Set(dialogue, "planetRenderer", SceneBuild.Add<PlanetRenderer>(SceneBuild.Create("MissionPlanPlanet", panel)));
        SceneBuild.Set(dialogue, "Title", SceneBuild.Text(panel, "MissionPlanTitle", ""));
        SceneBuild.Set(dialogue, "PlanetSurfaceDescr", SceneBuild.Translated(panel, "MissionPlanSurface"));
        var partText = SceneBuild.Text(panel, "MissionPlanPart", "$UI/GalaxyView/MissionStart/PieceNotCollected");
        // A text made with a translation key carries a TranslateTextmeshPro, and the dialogue
        // takes that translator component rather than the text itself.
        SceneBuild.Set(dialogue, "PartFoundText", partText.GetComponent<TranslateTextmeshPro>());
        SceneBuild.Set(dialogue, "PartFoundTooltip", SceneBuild.Add<TooltipTarget>(partText.gameObject));
        // The dialogue receives both tooltip keys, one for a part found and one for a part not
        // found.
        dialogue.partFoundTooltipTranslationKey = "$UI/GalaxyView/MissionStart/Tooltip/PartFound";
        dialogue.partNotFoundTooltipTranslationKey = "$UI/GalaxyView/MissionStart/Tooltip/PartNotFound";

        var budget = SceneBuild.Create("MissionPlanBudget", panel);
        SceneBuild.Text(budget, "BudgetLabel", "$UI/GalaxyView/MissionStart/SettlerBudget");
        SceneBuild.Set(dialogue, "BudgetText", SceneBuild.Text(budget, "BudgetValue", ""));
        var budgetController = SceneBuild.Add<BudgetControllerUI>(budget);
        SceneBuild.Set(budgetController, "MissionPlanDialogue", dialogue);
        var budgetButtons = SceneBuild.Create("BudgetButtons", panel);
        // The two buttons step the budget by exactly one settler, down with -1 and up with +1,
        // through ModifyBudget.
        SceneBuild.Button(budgetButtons, "BudgetLess", "-", () => dialogue.ModifyBudget(-1));
        SceneBuild.Button(budgetButtons, "BudgetMore", "+", () => dialogue.ModifyBudget(1));
        // Only the BudgetButtons object is listed, so the budget label and value under
        // MissionPlanBudget stay outside that list.
        SceneBuild.Set(dialogue, "deactivateOnTutorialMode", new List<GameObject> { budgetButtons });

        // The launch button is both wired to Launch and kept by the dialogue in its LaunchButton
        // field.
        SceneBuild.Set(dialogue, "LaunchButton", SceneBuild.Button(panel, "Launch", "$UI/GalaxyView/MissionStart/Launch", dialogue.Launch));
        SceneBuild.Button(panel, "MissionPlanCancel", "$UI/Generic/no", dialogue.OnCancel);
        // This runtime listener is the only link from a launched mission plan to the
        // bootstrapper's excursion start.
        dialogue.OnStartExcursion.AddListener(bootstrapper.OnStartExcursion);
        return dialogue;
    }

    /// <summary>The star map: planet buttons made from the template into the container, the unlock cost text.</summary>
    private static NavigatorTab BuildNavigatorTab(GameObject tabs, GameObject templates, MissionPlanDialogue missionPlan)
    {
        var tab = SceneBuild.Create("NavigatorTab", tabs);
        var navigator = SceneBuild.Add<NavigatorTab>(tab);
        var container = SceneBuild.Add<RectTransform>(SceneBuild.Create("PlanetButtons", tab));
        // The container that receives the instantiated planet buttons has a fixed size of 1600 by
        // 900 units.
        container.sizeDelta = new Vector2(1600, 900);
        SceneBuild.Set(navigator, "MissionPlanDialogue", missionPlan);
        SceneBuild.Set(navigator, "planetButtonContainer", container);
        var cost = SceneBuild.Text(tab, "UnlockCost", "");
        // The unlock cost text starts disabled; the navigator holds the component through
        // ResearchCostText.
        cost.enabled = false;
        SceneBuild.Set(navigator, "ResearchCostText", cost);
        // The template lives under the inactive holder; the navigator instantiates copies into
        // planetButtonContainer.
        SceneBuild.Set(navigator, "planetUIButtonTemplate", PlanetButtonTemplate(templates));
        return navigator;
    }

    /// <summary>A planet button: planet image, lock icon, name and biome on the left or the right side.</summary>
    private static PlanetUIButton PlanetButtonTemplate(GameObject templates)
    {
        var go = SceneBuild.Create("PlanetButton", templates);
        SceneBuild.Add<RectTransform>(go);
        var button = SceneBuild.Add<Button>(go);
        SceneBuild.Add<UIButtonDefaultEvents>(go);
        var planetButton = SceneBuild.Add<PlanetUIButton>(go);
        // Registered as a persistent call rather than with AddListener, because Instantiate copies
        // only serialized listeners; each copy of the template then calls back into its own
        // PlanetUIButton.
        button.onClick.AddPersistentListener(planetButton.OnClickButtonCallback);
        SceneBuild.Set(planetButton, "button", button);
        SceneBuild.Set(planetButton, "planetRenderer", SceneBuild.Add<PlanetRenderer>(SceneBuild.Create("PlanetGraphic", go)));
        SceneBuild.Set(planetButton, "Icon", SceneBuild.Add<Image>(SceneBuild.Create("LockIcon", go)));
        // A locked planet is shown in gray with the lock sprite loaded from Resources.
        SceneBuild.Set(planetButton, "LockedColor", Color.gray);
        SceneBuild.Set(planetButton, "LockedIcon", Resources.Load<Sprite>("Icons/Lock"));
        // Both info sides are built the same way; side "L" fills LeftInfo, NameTextL and
        // BiomeTextL, side "R" fills RightInfo, NameTextR and BiomeTextR.
        foreach (var side in new[] { "L", "R" })
        {
            var info = SceneBuild.Create(side == "L" ? "LeftInfo" : "RightInfo", go);
            SceneBuild.Set(planetButton, side == "L" ? "LeftInfo" : "RightInfo", info);
            SceneBuild.Set(planetButton, "NameText" + side, SceneBuild.Text(info, "PlanetName", ""));
            // The biome text starts with a forest key as its initial text; the button keeps the
            // translator so it can change the key.
            SceneBuild.Set(planetButton, "BiomeText" + side, SceneBuild.Text(info, "PlanetBiome", "$Biome/Forest").GetComponent<TranslateTextmeshPro>());
        }
        return planetButton;
    }

    /// <summary>The mission log: placeholder, and one animated text per finished excursion.</summary>
    private static LogTab BuildLogTab(GameObject tabs, GameObject templates)
    {
        var tab = SceneBuild.Inactive("LogTab", tabs);
        var logTab = SceneBuild.Add<LogTab>(tab);
        SceneBuild.Text(tab, "LogTitle", "$UI/GalaxyView/MissionLog/Entry/Title");
        var placeholder = SceneBuild.Text(tab, "LogPlaceholder", "$UI/GalaxyView/MissionLog/Placeholder");
        // The placeholder is handed over as a RectTransform, the type the log tab's placeholder
        // field takes.
        SceneBuild.Set(logTab, "placeholder", SceneBuild.Add<RectTransform>(placeholder.gameObject));

        var entry = SceneBuild.Create("MissionLogEntry", templates);
        var animated = SceneBuild.Add<AnimatedTextMeshPro>(entry);
        SceneBuild.Set(animated, "textMesh", SceneBuild.Add<TextMeshProUGUI>(entry));
        // Entries instantiated from this template type out at 0.01 seconds per letter.
        SceneBuild.Set(animated, "timePerLetter", 0.01f);
        SceneBuild.Set(logTab, "runLogTemplate", animated);
        return logTab;
    }

    /// <summary>
    /// Array position is the ship part's index and the last segment of its title translation key.
    /// </summary>
    private static readonly string[] ShipPartKeys = { "EnergySource", "Thruster", "NavigatorComputer", "OxygenSource" };

    /// <summary>The ship: one ShipPart per DEMO planet, found or missing.</summary>
    private static ShipTab BuildShipTab(GameObject tabs)
    {
        var tab = SceneBuild.Inactive("ShipTab", tabs);
        var shipTab = SceneBuild.Add<ShipTab>(tab);
        SceneBuild.Text(tab, "ShipName", "$UI/GalaxyView/Ship/ShipName");
        SceneBuild.Text(tab, "ShipMission", "$UI/GalaxyView/Ship/Mission/Subtitle");
        // Two materials are made once and shared by all four parts, one for a collected part and
        // one for a missing part.
        var collected = new Material(Shader.Find("Ship/PartCollected")) { name = "PartCollected" };
        var missing = new Material(Shader.Find("Ship/PartMissing")) { name = "PartMissing" };
        for (int i = 0; i < ShipPartKeys.Length; i++)
        {
            var go = SceneBuild.Create("ShipPart_" + i, tab);
            var part = SceneBuild.Add<ShipPart>(go);
            // For i = 2 this yields ShipPart_2 with index 2 and the title key ending in
            // NavigatorComputer.
            part.index = i;
            SceneBuild.Set(part, "Collected", collected);
            SceneBuild.Set(part, "Missing", missing);
            SceneBuild.Set(part, "mr", SceneBuild.Add<MeshRenderer>(go));
            SceneBuild.Set(part, "title", SceneBuild.Text(go, $"ShipPart_{i}_Title", "$UI/GalaxyView/Ship/Parts/" + ShipPartKeys[i]).GetComponent<TranslateTextmeshPro>());
            // Every part starts with the missing status text; the format, found and missing keys
            // below are what ShipPart gets to change it.
            SceneBuild.Set(part, "status", SceneBuild.Text(go, $"ShipPart_{i}_Status", "$UI/GalaxyView/Ship/Parts/Status/Missing").GetComponent<TranslateTextmeshPro>());
            SceneBuild.Set(part, "statusText", "$UI/GalaxyView/Ship/Parts/Status/Format");
            SceneBuild.Set(part, "statusFound", "$UI/GalaxyView/Ship/Parts/Status/Found");
            SceneBuild.Set(part, "statusMissing", "$UI/GalaxyView/Ship/Parts/Status/Missing");
        }
        return shipTab;
    }

    /// <summary>The upgrade menu: one entry (name, description, costs, button) per available upgrade.</summary>
    private static Tab BuildUpgradesTab(GameObject tabs, GameObject templates)
    {
        var tab = SceneBuild.Inactive("UpgradesTab", tabs);
        var upgradesTab = SceneBuild.Add<Tab>(tab);
        var controller = SceneBuild.Add<UpgradeMenuUIController>(tab);
        // Instantiated upgrade entries go under UpgradeEntries, a child of this tab.
        SceneBuild.Set(controller, "menuEntriesRoot", SceneBuild.Create("UpgradeEntries", tab).transform);

        var entry = SceneBuild.Create("UpgradeEntry", templates);
        var entryController = SceneBuild.Add<UpgradeMenuEntryUIController>(entry);
        var button = SceneBuild.Add<Button>(entry);
        SceneBuild.Add<UIButtonDefaultEvents>(entry);
        // The image is the button's target graphic, which Selectable colour transitions act on.
        button.targetGraphic = SceneBuild.Add<Image>(entry);
        SceneBuild.Set(entryController, "button", button);
        // Name and description both start on the same placeholder key; the entry holds their
        // translators to set its own keys.
        SceneBuild.Set(entryController, "nameText", SceneBuild.Text(entry, "UpgradeName", "$PermUpgrades/UntitledGroupName").GetComponent<TranslateTextmeshPro>());
        SceneBuild.Set(entryController, "descriptionText", SceneBuild.Text(entry, "UpgradeDescription", "$PermUpgrades/UntitledGroupName").GetComponent<TranslateTextmeshPro>());
        // The cost text template sits directly under the template holder, not inside the entry,
        // and the entry holds it as costTextTemplate.
        SceneBuild.Set(entryController, "costTextTemplate", SceneBuild.Text(templates, "UpgradeCost", ""));
        SceneBuild.Set(controller, "menuEntryPrefab", entryController);
        return upgradesTab;
    }

    /// <summary>The plain upgrade list (PermUpgradeMenu): one button per available upgrade.</summary>
    private static Tab BuildUpgradeListTab(GameObject tabs, GameObject templates)
    {
        var tab = SceneBuild.Inactive("UpgradeListTab", tabs);
        var listTab = SceneBuild.Add<Tab>(tab);
        var list = SceneBuild.Create("UpgradeList", tab);
        var menu = SceneBuild.Add<PermUpgradeMenu>(list);
        // The list button template has an empty label and no click handler; PermUpgradeMenu holds
        // it as buttonTemplate.
        SceneBuild.Set(menu, "buttonTemplate", SceneBuild.Button(templates, "UpgradeListButton", "", null));
        return listTab;
    }

    /// <summary>The delete-save button and its confirmation dialogue (hidden until asked).</summary>
    private static void BuildDeleteSave(GameObject menu)
    {
        // Built inactive, so the confirmation stays hidden until something activates it.
        var dialogueObject = SceneBuild.Inactive("ConfirmDelete", menu);
        var dialogue = SceneBuild.Add<ConfirmDialogue>(dialogueObject);
        SceneBuild.Text(dialogueObject, "ConfirmDeleteTitle", "$UI/GalaxyView/DeleteSaveFile/Title");
        SceneBuild.Text(dialogueObject, "ConfirmDeleteDescription", "$UI/GalaxyView/DeleteSaveFile/Description");
        // Yes calls Confirm and No calls Hide; the No button's object is also handed over as
        // cancelButtonGO.
        SceneBuild.Button(dialogueObject, "ConfirmDelete_Yes", "$UI/Generic/yes", dialogue.Confirm);
        var cancel = SceneBuild.Button(dialogueObject, "ConfirmDelete_No", "$UI/Generic/no", dialogue.Hide);
        SceneBuild.Set(dialogue, "cancelButtonGO", cancel.gameObject);

        var deleteObject = SceneBuild.Create("DeleteSave", menu);
        var deleteSavefile = SceneBuild.Add<DeleteSavefile>(deleteObject);
        SceneBuild.Set(deleteSavefile, "dialogue", dialogue);
        // The visible button only calls DeletePrompt; DeleteSavefile reaches the confirmation
        // through its dialogue field.
        SceneBuild.Button(deleteObject, "DeleteSaveButton", "$UI/GalaxyView/MenuButtonTooltips/DeleteSavefile", deleteSavefile.DeletePrompt);
    }

    /// <summary>
    /// The win screen beside the panels: GalaxyGameplayController raises the win at start and
    /// WinConditionUIController (on the screen it shows, so it runs only while shown) shows it with
    /// the new-game button.
    /// </summary>
    private static void BuildWinScreen(GameObject canvas)
    {
        // The gameplay controller sits on its own object under the canvas, outside the menu, and
        // is the winConditionController the win screen watches.
        var gameplay = SceneBuild.Add<GalaxyGameplayController>(SceneBuild.Create("GalaxyGameplay", canvas));
        var screen = SceneBuild.Create("WinScreen", canvas);
        SceneBuild.Text(screen, "WinText", "$UI/GalaxyView/youwinfinaltext");
        // New game calls the static DeleteSavefile.DeleteAndReload directly, with no confirmation
        // dialogue in between.
        var newGame = SceneBuild.Button(screen, "NewGame", "$UI/GalaxyView/youwinresetgamebutton", DeleteSavefile.DeleteAndReload);
        var winUI = SceneBuild.Add<WinConditionUIController>(screen);
        SceneBuild.Set(winUI, "winConditionController", gameplay);
        // The screen is its own rootToActivate, the same object that carries the controller.
        SceneBuild.Set(winUI, "rootToActivate", screen.transform);
        SceneBuild.Set(winUI, "newGameButton", newGame.transform);
    }
}

/// <summary>
/// Host naming, no game part: gives the objects the game makes from templates names a player can
/// type in `click` and tell apart on the screen (Planet_0, Planet_0_Name, Upgrade_GeyserBuilding,
/// UpgradeList_GeyserBuilding).
/// </summary>
public class GalaxyMenuNames : MonoBehaviour
{
    /// <summary>
    /// Runs after every Update each frame, so objects instantiated during the frame are renamed
    /// before the next frame; names are reassigned every frame, not once.
    /// </summary>
    private void LateUpdate()
    {
        foreach (var planetButton in GetComponentsInChildren<PlanetUIButton>())
        {
            // Buttons without a planet assigned yet are skipped and picked up in a later frame.
            if (planetButton.Planet == null)
            {
                continue;
            }
            // A planet with Index 3 gives Planet_3, with texts named Planet_3_Name and
            // Planet_3_Biome.
            var name = "Planet_" + planetButton.Planet.Index;
            planetButton.gameObject.name = name;
            // Includes inactive texts, so both info sides are named; the text with a translator is
            // the biome, the other the name, and the left and right sides end up with the same
            // names.
            foreach (var text in planetButton.GetComponentsInChildren<TMP_Text>(true))
            {
                text.gameObject.name = name + (text.GetComponent<TranslateTextmeshPro>() != null ? "_Biome" : "_Name");
            }
        }
        foreach (var entry in GetComponentsInChildren<UpgradeMenuEntryUIController>())
        {
            // Reads the entry's node field through SceneBuild.Get and names the entry after its
            // upgrade Key, for example Upgrade_GeyserBuilding.
            var name = "Upgrade_" + ((PermUpgrades.Upgrade)SceneBuild.Get(entry, "node")).Key;
            entry.gameObject.name = name;
            ((Component)SceneBuild.Get(entry, "nameText")).gameObject.name = name + "_Name";
            ((Component)SceneBuild.Get(entry, "descriptionText")).gameObject.name = name + "_Description";
            // Every cost text of one entry gets the same name, ending in _Cost.
            foreach (var cost in (List<TMP_Text>)SceneBuild.Get(entry, "costTexts"))
            {
                cost.gameObject.name = name + "_Cost";
            }
        }
        foreach (var list in GetComponentsInChildren<PermUpgradeMenu>())
        {
            // Each list entry is an (upgrade, button) pair read from PermUpgradeMenu's
            // buttonInstances.
            foreach (var (upgrade, button) in (List<(PermUpgrades.Upgrade, Button)>)SceneBuild.Get(list, "buttonInstances"))
            {
                // Unity's overloaded comparison also treats a destroyed button as null, so such
                // entries are skipped.
                if (button != null)
                {
                    button.gameObject.name = "UpgradeList_" + upgrade.Key;
                    button.GetComponentInChildren<TMP_Text>().gameObject.name = "UpgradeList_" + upgrade.Key + "_Label";
                }
            }
        }
    }
}
