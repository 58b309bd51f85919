/*
 * Declares a flat set of string constants whose values are lookup keys, not display text. Each
 * value starts with "$" and continues as a slash-separated path, such as
 * "$UI/GalaxyView/Ship/Title". Most constant names are that path with the "$" dropped and each "/"
 * turned into "_". Callers therefore reference a compile-checked identifier instead of retyping
 * the raw key. A misspelled name fails the build, while a misspelled value only fails wherever the
 * key is looked up. The class holds no mutable state, has no methods, and needs no call order.
 */
using UnityEngine;

/// <summary>
/// Being static, the class cannot be instantiated or derived from, and every member is a const,
/// which is implicitly static, so access is always Translations.Name. C# copies a const value into
/// each place that uses it at compile time. Editing a value here therefore reaches only code that
/// is recompiled against it. Any separately built assembly that uses these constants must be
/// rebuilt after a key changes.
/// </summary>
public static class Translations {
	/// <summary>
	/// The string value is the real contract, and the constant name is only a handle for it.
	/// Renaming the constant is a compile-checked change. Editing the value silently changes which
	/// key is requested. Worked mapping: "$UI/Generic/yes" drops its "$" and turns each "/" into
	/// "_", giving UI_Generic_yes. The lowercase "yes" stays exactly as written.
	/// </summary>
	public const string UI_Generic_yes = "$UI/Generic/yes";
	public const string UI_Generic_no = "$UI/Generic/no";
	/// <summary>
	/// These Confirm and Cancel keys sit under UI/Generic. UI_confirm and UI_cancel further down
	/// hold "$UI/confirm" and "$UI/cancel" instead. The values differ in both path depth and
	/// casing, so code that switches between the two constants requests a different key even though
	/// the names look alike.
	/// </summary>
	public const string UI_Generic_Confirm = "$UI/Generic/Confirm";
	public const string UI_Generic_Cancel = "$UI/Generic/Cancel";


	/// <summary>
	/// Three numbered GameOver parts come first, then four numbered Intro parts. The digit is
	/// literal text at the end of the key, not an index the class computes. A further part
	/// therefore needs its own constant whose value ends in the next number.
	/// </summary>
	public const string UI_Excursion_GameOver_part1 = "$UI/Excursion/GameOver/part1";
	public const string UI_Excursion_GameOver_part2 = "$UI/Excursion/GameOver/part2";
	public const string UI_Excursion_GameOver_part3 = "$UI/Excursion/GameOver/part3";
	/// <summary>
	/// Spaces or tabs between a name and its "=" have no effect on the value. The uneven padding in
	/// these declarations can be realigned without changing any key.
	/// </summary>
	public const string UI_Excursion_Intro_part1    = "$UI/Excursion/Intro/part1";
	public const string UI_Excursion_Intro_part2    = "$UI/Excursion/Intro/part2";
	public const string UI_Excursion_Intro_part3	= "$UI/Excursion/Intro/part3";
	public const string UI_Excursion_Intro_part4	= "$UI/Excursion/Intro/part4";
	/// <summary>
	/// ObjectiveLine sits under the same Intro path as the numbered parts but carries no digit. It
	/// is a separate key, not a fifth part.
	/// </summary>
	public const string UI_Excursion_Intro_ObjectiveLine = "$UI/Excursion/Intro/ObjectiveLine";

	/// <summary>
	/// This GameOver block continues the path used by part1 to part3 above. The Stats keys nest one
	/// level deeper: "$UI/Excursion/GameOver/Stats/Settlers" becomes
	/// UI_Excursion_GameOver_Stats_Settlers, with one more underscore for the extra segment.
	/// </summary>
	public const string UI_Excursion_GameOver_ContinuePrompt          = "$UI/Excursion/GameOver/ContinuePrompt";
	public const string UI_Excursion_GameOver_MissionHeader           = "$UI/Excursion/GameOver/MissionHeader";
	public const string UI_Excursion_GameOver_Success                 = "$UI/Excursion/GameOver/Success";
	public const string UI_Excursion_GameOver_Fail                    = "$UI/Excursion/GameOver/Fail";
	public const string UI_Excursion_GameOver_Stats_Settlers          = "$UI/Excursion/GameOver/Stats/Settlers";
	public const string UI_Excursion_GameOver_Stats_Research          = "$UI/Excursion/GameOver/Stats/Research";
	public const string UI_Excursion_GameOver_Stats_PartFound         = "$UI/Excursion/GameOver/Stats/PartFound";
	public const string UI_Excursion_GameOver_Stats_Duration          = "$UI/Excursion/GameOver/Stats/Duration";
	/// <summary>
	/// These are four separate reason keys. ReasonRocketExtracted and ReasonRocketExtractedNumbered
	/// share a prefix but are distinct strings, and nothing here relates one to the other. Which
	/// one applies is decided wherever the constants are used.
	/// </summary>
	public const string UI_Excursion_GameOver_ReasonMainBuildingDied  = "$UI/Excursion/GameOver/ReasonMainBuildingDied";
	public const string UI_Excursion_GameOver_ReasonAllSettlersDied   = "$UI/Excursion/GameOver/ReasonAllSettlersDied";
	public const string UI_Excursion_GameOver_ReasonRocketExtracted   = "$UI/Excursion/GameOver/ReasonRocketExtracted";
	public const string UI_Excursion_GameOver_ReasonRocketExtractedNumbered = "$UI/Excursion/GameOver/ReasonRocketExtractedNumbered";

	/// <summary>
	/// This is a single tooltip key for the build menu button. A further button tooltip would
	/// follow the same "$UI/&lt;Area&gt;/Tooltips/&lt;Item&gt;" shape as the groups below.
	/// </summary>
	public const string UI_BuildMenu_Tooltips_Button = "$UI/BuildMenu/Tooltips/Button";
	


	/// <summary>
	/// Four tile tooltips live under UI/Tiles. The words Research and Material recur under
	/// UI/Resources and under the top-level Resource segment, each with its own path. The same word
	/// therefore resolves to a different key depending on its prefix.
	/// </summary>
	public const string UI_Tiles_Tooltips_Wind = "$UI/Tiles/Tooltips/Wind";
	public const string UI_Tiles_Tooltips_Fertility = "$UI/Tiles/Tooltips/Fertility";
	public const string UI_Tiles_Tooltips_Research = "$UI/Tiles/Tooltips/Research";
	public const string UI_Tiles_Tooltips_Material = "$UI/Tiles/Tooltips/Material";
	
	/// <summary>
	/// Four world-speed controls each get a tooltip key: Slow, Speed, Stop and Start. Each value is
	/// independent of the others.
	/// </summary>
	public const string UI_WorldSpeed_Tooltips_Slow = "$UI/WorldSpeed/Tooltips/Slow";
	public const string UI_WorldSpeed_Tooltips_Speed = "$UI/WorldSpeed/Tooltips/Speed";
	public const string UI_WorldSpeed_Tooltips_Stop = "$UI/WorldSpeed/Tooltips/Stop";
	public const string UI_WorldSpeed_Tooltips_Start = "$UI/WorldSpeed/Tooltips/Start";

	/// <summary>
	/// Three resource tooltips cover Research, Material and Settlers. The GalaxyView sidebar group
	/// further down has only Research and Settlers, so the two sets do not match one for one.
	/// </summary>
	public const string UI_Resources_Tooltips_Research = "$UI/Resources/Tooltips/Research";
	public const string UI_Resources_Tooltips_Material = "$UI/Resources/Tooltips/Material";
	public const string UI_Resources_Tooltips_Settlers = "$UI/Resources/Tooltips/Settlers";

	/// <summary>
	/// Events and Tasks each have one button tooltip key, following the same "Tooltips/Button"
	/// ending as UI_BuildMenu_Tooltips_Button.
	/// </summary>
	public const string UI_Events_Tooltips_Button = "$UI/Events/Tooltips/Button";
	public const string UI_Tasks_Tooltips_Button = "$UI/Tasks/Tooltips/Button";

	/// <summary>
	/// These keys start with "$Resource" and not "$UI", so their names start with Resource_. The
	/// first name segment always follows the first path segment, whatever part of the interface
	/// uses the key.
	/// </summary>
	public const string Resource_Research = "$Resource/Research";
	public const string Resource_Settlers = "$Resource/Settlers";
	public const string Resource_Material = "$Resource/Material";
	
	/// <summary>
	/// There are five biome keys. "Biome_Vulcanic_Wastelands" shows that a name cannot always be
	/// turned back into its path by replacing every "_": its value holds one "/" and keeps one
	/// literal "_" inside the last segment.
	/// </summary>
	public const string Biome_Onboarding    = "$Biome/Onboarding";
	public const string Biome_Desert    = "$Biome/Desert";
	public const string Biome_Forest    = "$Biome/Forest";
	public const string Biome_Mushrooms = "$Biome/Mushrooms";
	public const string Biome_Vulcanic_Wastelands = "$Biome/Vulcanic_Wastelands";

	/// <summary>
	/// The research panel has a title and a tooltip key. The pair repeats for the Ship and
	/// MissionLog panels below, each under its own GalaxyView segment.
	/// </summary>
	public const string UI_GalaxyView_Research_Title = "$UI/GalaxyView/Research/Title";
	public const string UI_GalaxyView_Research_Tooltip = "$UI/GalaxyView/Research/Tooltip";

	/// <summary>
	/// The ship panel starts with a title, a tooltip and a ship-name key. These are followed by the
	/// part and mission keys that share the "$UI/GalaxyView/Ship" prefix.
	/// </summary>
	public const string UI_GalaxyView_Ship_Title = "$UI/GalaxyView/Ship/Title";
	public const string UI_GalaxyView_Ship_Tooltip = "$UI/GalaxyView/Ship/Tooltip";
	public const string UI_GalaxyView_Ship_ShipName = "$UI/GalaxyView/Ship/ShipName";
	/// <summary>
	/// There are four part keys: EnergySource, Thruster, NavigatorComputer and OxygenSource. The
	/// status keys sit one level deeper under Parts/Status. There is a single Missing, Found and
	/// Format key rather than one set per part.
	/// </summary>
	public const string UI_GalaxyView_Ship_Parts_EnergySource = "$UI/GalaxyView/Ship/Parts/EnergySource";
	public const string UI_GalaxyView_Ship_Parts_Thruster = "$UI/GalaxyView/Ship/Parts/Thruster";
	public const string UI_GalaxyView_Ship_Parts_NavigatorComputer = "$UI/GalaxyView/Ship/Parts/NavigatorComputer";
	public const string UI_GalaxyView_Ship_Parts_OxygenSource = "$UI/GalaxyView/Ship/Parts/OxygenSource";
	public const string UI_GalaxyView_Ship_Parts_Status_Missing = "$UI/GalaxyView/Ship/Parts/Status/Missing";
	public const string UI_GalaxyView_Ship_Parts_Status_Found = "$UI/GalaxyView/Ship/Parts/Status/Found";
	public const string UI_GalaxyView_Ship_Parts_Status_Format = "$UI/GalaxyView/Ship/Parts/Status/Format";
	/// <summary>
	/// The Mission keys are nested under Ship rather than being a sibling panel, so their path is
	/// "$UI/GalaxyView/Ship/Mission/...". They are distinct from the MissionLog and MissionStart
	/// groups that follow.
	/// </summary>
	public const string UI_GalaxyView_Ship_Mission_Title = "$UI/GalaxyView/Ship/Mission/Title";
	public const string UI_GalaxyView_Ship_Mission_Subtitle = "$UI/GalaxyView/Ship/Mission/Subtitle";


	
	/// <summary>
	/// MissionLog has its own Title, Tooltip and Placeholder, and then six Entry keys.
	/// "$UI/GalaxyView/MissionLog/Title" and "$UI/GalaxyView/MissionLog/Entry/Title" differ only by
	/// the Entry segment. Confusing the two constants requests the wrong key without any compile
	/// error.
	/// </summary>
	public const string UI_GalaxyView_MissionLog_Title = "$UI/GalaxyView/MissionLog/Title";
	public const string UI_GalaxyView_MissionLog_Tooltip = "$UI/GalaxyView/MissionLog/Tooltip";
	public const string UI_GalaxyView_MissionLog_Placeholder = "$UI/GalaxyView/MissionLog/Placeholder";
	public const string UI_GalaxyView_MissionLog_Entry_Title = "$UI/GalaxyView/MissionLog/Entry/Title";
	public const string UI_GalaxyView_MissionLog_Entry_Target = "$UI/GalaxyView/MissionLog/Entry/Target";
	public const string UI_GalaxyView_MissionLog_Entry_Part = "$UI/GalaxyView/MissionLog/Entry/Part";
	public const string UI_GalaxyView_MissionLog_Entry_Sent = "$UI/GalaxyView/MissionLog/Entry/Sent";
	public const string UI_GalaxyView_MissionLog_Entry_Returned = "$UI/GalaxyView/MissionLog/Entry/Returned";
	public const string UI_GalaxyView_MissionLog_Entry_Research = "$UI/GalaxyView/MissionLog/Entry/Research";
	

	/// <summary>
	/// "$UI/GalaxyView/MissionStart/Tooltip" is a full key here. The same path is also the prefix
	/// of six longer keys below: SettlerBudgetLess, SettlerBudgetMore, Launch,
	/// PlanetSurfaceDescription, PartFound and PartNotFound. A path can therefore be both a key and
	/// a parent segment.
	/// </summary>
	public const string UI_GalaxyView_MissionStart_Title = "$UI/GalaxyView/MissionStart/Title";
	public const string UI_GalaxyView_MissionStart_Tooltip = "$UI/GalaxyView/MissionStart/Tooltip";
	/// <summary>
	/// PieceNotCollected and PieceWasCollected sit directly under MissionStart. The tooltip pair
	/// PartFound and PartNotFound lives under MissionStart/Tooltip. These are four separate keys,
	/// not two names for the same text.
	/// </summary>
	public const string UI_GalaxyView_MissionStart_PieceNotCollected = "$UI/GalaxyView/MissionStart/PieceNotCollected";
	public const string UI_GalaxyView_MissionStart_PieceWasCollected = "$UI/GalaxyView/MissionStart/PieceWasCollected";
	public const string UI_GalaxyView_MissionStart_SurfaceDescrText = "$UI/GalaxyView/MissionStart/SurfaceDescrText";
	/// <summary>
	/// SettlerBudget is the label key, and its two tooltip keys end in Less and More. They differ
	/// from it by the extra Tooltip segment in both the name and the value.
	/// </summary>
	public const string UI_GalaxyView_MissionStart_SettlerBudget = "$UI/GalaxyView/MissionStart/SettlerBudget";
	public const string UI_GalaxyView_MissionStart_Tooltip_SettlerBudgetLess = "$UI/GalaxyView/MissionStart/Tooltip/SettlerBudgetLess";
	public const string UI_GalaxyView_MissionStart_Tooltip_SettlerBudgetMore = "$UI/GalaxyView/MissionStart/Tooltip/SettlerBudgetMore";
	/// <summary>
	/// Launch and Tooltip_Launch differ only by the inserted Tooltip segment. Worked mapping:
	/// "$UI/GalaxyView/MissionStart/Tooltip/Launch" gives
	/// UI_GalaxyView_MissionStart_Tooltip_Launch, the same rule applied to one more "/".
	/// </summary>
	public const string UI_GalaxyView_MissionStart_Launch = "$UI/GalaxyView/MissionStart/Launch";
	public const string UI_GalaxyView_MissionStart_Tooltip_Launch  = "$UI/GalaxyView/MissionStart/Tooltip/Launch";
	public const string UI_GalaxyView_MissionStart_Tooltip_PlanetSurfaceDescription = "$UI/GalaxyView/MissionStart/Tooltip/PlanetSurfaceDescription";
	public const string UI_GalaxyView_MissionStart_Tooltip_PartFound = "$UI/GalaxyView/MissionStart/Tooltip/PartFound";
	public const string UI_GalaxyView_MissionStart_Tooltip_PartNotFound = "$UI/GalaxyView/MissionStart/Tooltip/PartNotFound";

	/// <summary>
	/// The sidebar resource tooltips nest under Sidebar/Resources/Tooltip, using singular Tooltip.
	/// The UI/Resources group above uses plural Tooltips. Each value must be kept exactly as
	/// declared.
	/// </summary>
	public const string UI_GalaxyView_Sidebar_Resources_Tooltip_Research = "$UI/GalaxyView/Sidebar/Resources/Tooltip/Research";
	public const string UI_GalaxyView_Sidebar_Resources_Tooltip_Settlers = "$UI/GalaxyView/Sidebar/Resources/Tooltip/Settlers";

	/// <summary>
	/// There are four menu-button tooltip keys. DeleteSavefile here has a lowercase "f", while the
	/// DeleteSaveFile group below uses an uppercase "F". Each constant's value has to be used as
	/// its own exact text.
	/// </summary>
	public const string UI_GalaxyView_MenuButtonTooltips_Quit = "$UI/GalaxyView/MenuButtonTooltips/Quit";
	public const string UI_GalaxyView_MenuButtonTooltips_DeleteSavefile = "$UI/GalaxyView/MenuButtonTooltips/DeleteSavefile";
	public const string UI_GalaxyView_MenuButtonTooltips_Language = "$UI/GalaxyView/MenuButtonTooltips/Language";
	public const string UI_GalaxyView_MenuButtonTooltips_Mute = "$UI/GalaxyView/MenuButtonTooltips/Mute";

	/// <summary>
	/// Title and description keys for the delete-save prompt share the
	/// "$UI/GalaxyView/DeleteSaveFile" prefix. Their capitalisation differs from the matching menu
	/// tooltip key above.
	/// </summary>
	public const string UI_GalaxyView_DeleteSaveFile_Title = "$UI/GalaxyView/DeleteSaveFile/Title";
	public const string UI_GalaxyView_DeleteSaveFile_Description = "$UI/GalaxyView/DeleteSaveFile/Description";

	/// <summary>
	/// One Title key is followed by five difficulty levels: tutorial, easy, normal, hard and
	/// impossible. Each level has a text key and a tooltip key, for ten keys in total. Level
	/// segments are lowercase in both the names and the values.
	/// </summary>
	public const string UI_GalaxyView_Difficulty_Title = "$UI/GalaxyView/Difficulty/Title";
	public const string UI_GalaxyView_Difficulty_tutorial_text  = "$UI/GalaxyView/Difficulty/tutorial/text";
	public const string UI_GalaxyView_Difficulty_tutorial_tooltip  = "$UI/GalaxyView/Difficulty/tutorial/tooltip";
	public const string UI_GalaxyView_Difficulty_easy_text  = "$UI/GalaxyView/Difficulty/easy/text";
	public const string UI_GalaxyView_Difficulty_easy_tooltip  = "$UI/GalaxyView/Difficulty/easy/tooltip";
	public const string UI_GalaxyView_Difficulty_normal_text  = "$UI/GalaxyView/Difficulty/normal/text";
	public const string UI_GalaxyView_Difficulty_normal_tooltip  = "$UI/GalaxyView/Difficulty/normal/tooltip";
	public const string UI_GalaxyView_Difficulty_hard_text  = "$UI/GalaxyView/Difficulty/hard/text";
	public const string UI_GalaxyView_Difficulty_hard_tooltip  = "$UI/GalaxyView/Difficulty/hard/tooltip";
	public const string UI_GalaxyView_Difficulty_impossible_text  = "$UI/GalaxyView/Difficulty/impossible/text";
	public const string UI_GalaxyView_Difficulty_impossible_tooltip  = "$UI/GalaxyView/Difficulty/impossible/tooltip";

	/// <summary>
	/// From here to planetSystemUnlockPlanetButton, the keys sit directly under GalaxyView with
	/// camelCase leaf names and no subgroup. The name simply appends that leaf after
	/// UI_GalaxyView_.
	/// </summary>
	public const string UI_GalaxyView_planetSystemStartMissionButton  = "$UI/GalaxyView/planetSystemStartMissionButton";
	
	public const string UI_GalaxyView_settlerBudgetDescription  = "$UI/GalaxyView/settlerBudgetDescription";
	
	/// <summary>
	/// youwinfinaltext and youwinresetgamebutton are separate, all-lowercase leaf keys. Their
	/// spelling in the value must match their spelling in the name, and here it does.
	/// </summary>
	public const string UI_GalaxyView_youwinfinaltext  = "$UI/GalaxyView/youwinfinaltext";

	public const string UI_GalaxyView_youwinresetgamebutton  = "$UI/GalaxyView/youwinresetgamebutton";
	
	public const string UI_GalaxyView_missionControlRoom  = "$UI/GalaxyView/missionControlRoom";
	
	public const string UI_GalaxyView_missionControlRoomDescription  = "$UI/GalaxyView/missionControlRoomDescription";
	
	public const string UI_GalaxyView_missionFullDescription  = "$UI/GalaxyView/missionFullDescription";
	
	
	public const string UI_GalaxyView_seedText  = "$UI/GalaxyView/seedText";

	/// <summary>
	/// This key is declared apart from planetSystemStartMissionButton but shares its planetSystem
	/// prefix. Declaration order within the class has no effect on either value.
	/// </summary>
	public const string UI_GalaxyView_planetSystemUnlockPlanetButton = "$UI/GalaxyView/planetSystemUnlockPlanetButton";

	
	/// <summary>
	/// There are twenty-eight Intro keys with snake_case leaf names, from booting_control_system
	/// through entering_mission_control_mode. Their order in this file is not an order anything
	/// here enforces. Any display sequence comes from the code that uses them.
	/// </summary>
	public const string UI_GalaxyView_Intro_booting_control_system  = "$UI/GalaxyView/Intro/booting_control_system";
	public const string UI_GalaxyView_Intro_checking_ship_state  = "$UI/GalaxyView/Intro/checking_ship_state";
	public const string UI_GalaxyView_Intro_ship_name  = "$UI/GalaxyView/Intro/ship_name";
	public const string UI_GalaxyView_Intro_ship_type  = "$UI/GalaxyView/Intro/ship_type";
	public const string UI_GalaxyView_Intro_settlers_on_board  = "$UI/GalaxyView/Intro/settlers_on_board";
	public const string UI_GalaxyView_Intro_checking_route  = "$UI/GalaxyView/Intro/checking_route";
	public const string UI_GalaxyView_Intro_time_to_target  = "$UI/GalaxyView/Intro/time_to_target";
	public const string UI_GalaxyView_Intro_alert  = "$UI/GalaxyView/Intro/alert";
	public const string UI_GalaxyView_Intro_collision  = "$UI/GalaxyView/Intro/collision";
	public const string UI_GalaxyView_Intro_impact  = "$UI/GalaxyView/Intro/impact";
	public const string UI_GalaxyView_Intro_damage_text  = "$UI/GalaxyView/Intro/damage_text";
	public const string UI_GalaxyView_Intro_rebooting  = "$UI/GalaxyView/Intro/rebooting";	
	/// <summary>
	/// rebooting and rebooting_complete are unrelated keys as far as this class goes. The second is
	/// not a child path of the first, because the suffix is joined with "_" inside the same
	/// segment.
	/// </summary>
	public const string UI_GalaxyView_Intro_rebooting_complete = "$UI/GalaxyView/Intro/rebooting_complete";
	public const string UI_GalaxyView_Intro_scanning_damage  = "$UI/GalaxyView/Intro/scanning_damage";
	public const string UI_GalaxyView_Intro_registered_massive_overheating  = "$UI/GalaxyView/Intro/registered_massive_overheating";
	/// <summary>
	/// The overheating text is split into four numbered keys. The digit is part of the leaf name,
	/// so the parts are four independent strings and not one key with an index.
	/// </summary>
	public const string UI_GalaxyView_Intro_overheating_part1  = "$UI/GalaxyView/Intro/overheating_part1";
	public const string UI_GalaxyView_Intro_overheating_part2  = "$UI/GalaxyView/Intro/overheating_part2";
	public const string UI_GalaxyView_Intro_overheating_part3  = "$UI/GalaxyView/Intro/overheating_part3";
	public const string UI_GalaxyView_Intro_overheating_part4  = "$UI/GalaxyView/Intro/overheating_part4";
	/// <summary>
	/// There are four ejecting keys: reactor, sensors, reproduction and navigation. They are
	/// followed by tracking_ejected_parts, with each leaf spelled exactly as the name shows.
	/// </summary>
	public const string UI_GalaxyView_Intro_ejecting_reactor  = "$UI/GalaxyView/Intro/ejecting_reactor";
	public const string UI_GalaxyView_Intro_ejecting_sensors  = "$UI/GalaxyView/Intro/ejecting_sensors";
	public const string UI_GalaxyView_Intro_ejecting_reproduction  = "$UI/GalaxyView/Intro/ejecting_reproduction";
	public const string UI_GalaxyView_Intro_ejecting_navigation  = "$UI/GalaxyView/Intro/ejecting_navigation";
	public const string UI_GalaxyView_Intro_tracking_ejected_parts  = "$UI/GalaxyView/Intro/tracking_ejected_parts";
	public const string UI_GalaxyView_Intro_awaking_emergency_crew  = "$UI/GalaxyView/Intro/awaking_emergency_crew";
	public const string UI_GalaxyView_Intro_task  = "$UI/GalaxyView/Intro/task";
	public const string UI_GalaxyView_Intro_booting_mission_control  = "$UI/GalaxyView/Intro/booting_mission_control";
	public const string UI_GalaxyView_Intro_entering_mission_control_mode = "$UI/GalaxyView/Intro/entering_mission_control_mode";
	

	//outro
	public const string outro_mission_successful  = "$outro/mission_successful";
	/// <summary>
	/// "$outro/credits" is a full key and also the parent of six role keys: productionLead,
	/// programming, publishing, music, models and gameDesign. Each of those adds one "/" segment
	/// after credits.
	/// </summary>
	public const string outro_credits  = "$outro/credits";
	public const string outro_credits_productionLead  = "$outro/credits/productionLead";
	public const string outro_credits_programming  = "$outro/credits/programming";
	public const string outro_credits_publishing  = "$outro/credits/publishing";
	public const string outro_credits_music  = "$outro/credits/music";
	public const string outro_credits_models  = "$outro/credits/models";
	public const string outro_credits_gameDesign  = "$outro/credits/gameDesign";
	/// <summary>
	/// The value "$outro/credits_honorable_mentions_title" keeps an underscore where the name
	/// suggests a slash. The key is therefore a sibling of credits directly under outro, not a
	/// child of it. The name cannot be mapped back to the value by replacing every "_".
	/// </summary>
	public const string outro_credits_honorable_mentions_title  = "$outro/credits_honorable_mentions_title";
	/// <summary>
	/// democode sits directly under outro, alongside mission_successful and credits, with no
	/// further nesting.
	/// </summary>
	public const string outro_democode = "$outro/democode";

	// Perm Upgrades
	public const string PermUpgrades_UntitledGroupName                             = "$PermUpgrades/UntitledGroupName";
	/// <summary>
	/// Upgrade keys follow "$PermUpgrades/&lt;Group&gt;/&lt;Upgrade&gt;/Name" and
	/// ".../Description". This group's own title key ends in Name, while later groups use
	/// GroupName. UntitledGroupName above sits directly under PermUpgrades with no group segment.
	/// </summary>
	public const string PermUpgrades_Expeditions_Name                               = "$PermUpgrades/Expeditions/Name";
	/// <summary>
	/// The tier digit is text inside the upgrade segment. ExpeditionMoreOutcomes1 and
	/// ExpeditionMoreOutcomes2 each need both a Name and a Description constant.
	/// </summary>
	public const string PermUpgrades_Expeditions_ExpeditionMoreOutcomes1_Name       = "$PermUpgrades/Expeditions/ExpeditionMoreOutcomes1/Name";
	public const string PermUpgrades_Expeditions_ExpeditionMoreOutcomes1_Description= "$PermUpgrades/Expeditions/ExpeditionMoreOutcomes1/Description";
	public const string PermUpgrades_Expeditions_ExpeditionMoreOutcomes2_Name       = "$PermUpgrades/Expeditions/ExpeditionMoreOutcomes2/Name";
	public const string PermUpgrades_Expeditions_ExpeditionMoreOutcomes2_Description= "$PermUpgrades/Expeditions/ExpeditionMoreOutcomes2/Description";
	/// <summary>
	/// RocketCost has a GroupName key and three tiers, CheaperRocket1 to CheaperRocket3. Each tier
	/// has its own Name and Description pair, for six keys besides the group title.
	/// </summary>
	public const string PermUpgrades_RocketCost_GroupName                           = "$PermUpgrades/RocketCost/GroupName";
	public const string PermUpgrades_RocketCost_CheaperRocket1_Name                 = "$PermUpgrades/RocketCost/CheaperRocket1/Name";
	public const string PermUpgrades_RocketCost_CheaperRocket1_Description          = "$PermUpgrades/RocketCost/CheaperRocket1/Description";
	public const string PermUpgrades_RocketCost_CheaperRocket2_Name                 = "$PermUpgrades/RocketCost/CheaperRocket2/Name";
	public const string PermUpgrades_RocketCost_CheaperRocket2_Description          = "$PermUpgrades/RocketCost/CheaperRocket2/Description";
	public const string PermUpgrades_RocketCost_CheaperRocket3_Name                 = "$PermUpgrades/RocketCost/CheaperRocket3/Name";
	public const string PermUpgrades_RocketCost_CheaperRocket3_Description          = "$PermUpgrades/RocketCost/CheaperRocket3/Description";
	/// <summary>
	/// NewSectorChoices holds two upgrades, Unlock and MoreOptions, each with a Name and a
	/// Description key.
	/// </summary>
	public const string PermUpgrades_NewSectorChoices_GroupName                     = "$PermUpgrades/NewSectorChoices/GroupName";
	public const string PermUpgrades_NewSectorChoices_Unlock_Name                   = "$PermUpgrades/NewSectorChoices/Unlock/Name";
	public const string PermUpgrades_NewSectorChoices_Unlock_Description            = "$PermUpgrades/NewSectorChoices/Unlock/Description";
	public const string PermUpgrades_NewSectorChoices_MoreOptions_Name              = "$PermUpgrades/NewSectorChoices/MoreOptions/Name";
	public const string PermUpgrades_NewSectorChoices_MoreOptions_Description       = "$PermUpgrades/NewSectorChoices/MoreOptions/Description";
	/// <summary>
	/// PortalUpgrades has one upgrade, PortalAutomaticMaterialSending. Its path is four segments
	/// deep after "$", like every upgrade key in this block.
	/// </summary>
	public const string PermUpgrades_PortalUpgrades_GroupName                             = "$PermUpgrades/PortalUpgrades/GroupName";
	public const string PermUpgrades_PortalUpgrades_PortalAutomaticMaterialSending_Name                    = "$PermUpgrades/PortalUpgrades/PortalAutomaticMaterialSending/Name";
	public const string PermUpgrades_PortalUpgrades_PortalAutomaticMaterialSending_Description             = "$PermUpgrades/PortalUpgrades/PortalAutomaticMaterialSending/Description";
	/// <summary>
	/// The water group holds two building upgrades, OffshoreTurbineBuilding and FisherBuilding.
	/// Each upgrade segment keeps the Building suffix exactly as written.
	/// </summary>
	public const string PermUpgrades_WaterBuildingGroup_GroupName                         = "$PermUpgrades/WaterBuildingGroup/GroupName";
	public const string PermUpgrades_WaterBuildingGroup_OffshoreTurbineBuilding_Name            = "$PermUpgrades/WaterBuildingGroup/OffshoreTurbineBuilding/Name";
	public const string PermUpgrades_WaterBuildingGroup_OffshoreTurbineBuilding_Description     = "$PermUpgrades/WaterBuildingGroup/OffshoreTurbineBuilding/Description";
	public const string PermUpgrades_WaterBuildingGroup_FisherBuilding_Name                     = "$PermUpgrades/WaterBuildingGroup/FisherBuilding/Name";
	public const string PermUpgrades_WaterBuildingGroup_FisherBuilding_Description              = "$PermUpgrades/WaterBuildingGroup/FisherBuilding/Description";
	/// <summary>
	/// The MissileDef group and the Geyser group each hold a single building upgrade with a Name
	/// and a Description key, following the same four-segment shape.
	/// </summary>
	public const string PermUpgrades_MissileDefBuildingGroup_GroupName                      = "$PermUpgrades/MissileDefBuildingGroup/GroupName";
	public const string PermUpgrades_MissileDefBuildingGroup_MissileDefBuilding_Name               = "$PermUpgrades/MissileDefBuildingGroup/MissileDefBuilding/Name";
	public const string PermUpgrades_MissileDefBuildingGroup_MissileDefBuilding_Description        = "$PermUpgrades/MissileDefBuildingGroup/MissileDefBuilding/Description";
	public const string PermUpgrades_GeyserBuildingGroup_GroupName                         = "$PermUpgrades/GeyserBuildingGroup/GroupName";
	public const string PermUpgrades_GeyserBuildingGroup_GeyserBuilding_Name               = "$PermUpgrades/GeyserBuildingGroup/GeyserBuilding/Name";
	public const string PermUpgrades_GeyserBuildingGroup_GeyserBuilding_Description        = "$PermUpgrades/GeyserBuildingGroup/GeyserBuilding/Description";
	/// <summary>
	/// There are twelve hint keys directly under "$hints", from JumpToEvent through BuildRocket.
	/// The values have no UI prefix, so the names start with hints_.
	/// </summary>
	public const string hints_JumpToEvent  = "$hints/JumpToEvent";
	public const string hints_MoveCam  = "$hints/MoveCam";
	public const string hints_BuildMenu  = "$hints/BuildMenu";
	public const string hints_SwitchBetweenSectors  = "$hints/SwitchBetweenSectors";
	public const string hints_ExtendBuildRadius  = "$hints/ExtendBuildRadius";
	public const string hints_RotateCam  = "$hints/RotateCam";
	public const string hints_MetaResources  = "$hints/MetaResources";
	public const string hints_MiningRigs  = "$hints/MiningRigs";
	public const string hints_BuildPortal  = "$hints/BuildPortal";
	public const string hints_SendSettlers  = "$hints/SendSettlers";
	public const string hints_FreezeSettlers  = "$hints/FreezeSettlers";
	public const string hints_BuildRocket  = "$hints/BuildRocket";
	/// <summary>
	/// "$UI/confirm" and "$UI/cancel" are two segments deep and lowercase. They differ from
	/// UI_Generic_Confirm and UI_Generic_Cancel near the top, and from the UI/Controls/General keys
	/// below.
	/// </summary>
	public const string UI_confirm = "$UI/confirm";
	public const string UI_cancel = "$UI/cancel";

	/// <summary>
	/// There are four HUD stats keys: framerate, buildversion, time and resolution. These are keys
	/// for labels only. The values shown beside them are not held in this class.
	/// </summary>
	public const string HUD_stats_framerate  = "$HUD/stats/framerate";
	public const string HUD_stats_buildversion  = "$HUD/stats/buildversion";
	public const string HUD_stats_time  = "$HUD/stats/time";
	public const string HUD_stats_resolution  = "$HUD/stats/resolution";
	/// <summary>
	/// There are nine HUD warning keys. The digits or words in a leaf name, such as
	/// onlyThreeWorldsAllowed, are just text inside the key. Nothing in this class checks or
	/// enforces the rule that the name describes.
	/// </summary>
	public const string HUD_warning_portalAlreadyBuilt  = "$HUD/warning/portalAlreadyBuilt";
	public const string HUD_warning_onlyThreeWorldsAllowed  = "$HUD/warning/onlyThreeWorldsAllowed";
	public const string HUD_warning_notEnoughMaterial  = "$HUD/warning/notEnoughMaterial";
	public const string HUD_warning_notAllowedToBuildHere  = "$HUD/warning/notAllowedToBuildHere";
	public const string HUD_warning_notInBuildArea  = "$HUD/warning/notInBuildArea";
	public const string HUD_warning_missingPortal  = "$HUD/warning/missingPortal";
	public const string HUD_warning_inactivePortal  = "$HUD/warning/inactivePortal";
	public const string HUD_warning_notEnoughEnergyInPortal  = "$HUD/warning/notEnoughEnergyInPortal";
	public const string HUD_warning_noFrozenSettlersAvailable  = "$HUD/warning/noFrozenSettlersAvailable";
	
	
	
	/// <summary>
	/// There are fifteen hover keys for tile kinds. POI and POIFinished are separate keys, so a
	/// finished point of interest uses its own key rather than a changed form of the first.
	/// </summary>
	public const string HUD_hover_tile_POI  = "$HUD/hover/tile/POI";
	public const string HUD_hover_tile_POIFinished  = "$HUD/hover/tile/POIFinished";
	public const string HUD_hover_tile_MetaResourceTile  = "$HUD/hover/tile/MetaResourceTile";
	public const string HUD_hover_tile_Minerals  = "$HUD/hover/tile/Minerals";
	public const string HUD_hover_tile_BlackLand  = "$HUD/hover/tile/BlackLand";
	public const string HUD_hover_tile_Blossom  = "$HUD/hover/tile/Blossom";
	public const string HUD_hover_tile_Wood  = "$HUD/hover/tile/Wood";
	public const string HUD_hover_tile_Geysir  = "$HUD/hover/tile/Geysir";
	public const string HUD_hover_tile_River  = "$HUD/hover/tile/River";
	public const string HUD_hover_tile_DesertWithPlants  = "$HUD/hover/tile/DesertWithPlants";
	public const string HUD_hover_tile_Desert  = "$HUD/hover/tile/Desert";
	public const string HUD_hover_tile_DesertWithPalms  = "$HUD/hover/tile/DesertWithPalms";
	public const string HUD_hover_tile_DesertWithOasis  = "$HUD/hover/tile/DesertWithOasis";
	public const string HUD_hover_tile_FungusDesert  = "$HUD/hover/tile/FungusDesert";
	public const string HUD_hover_tile_FungusForest  = "$HUD/hover/tile/FungusForest";
	/// <summary>
	/// There are ten hover keys for interface elements. The last four concern the rocket:
	/// BuildRocket, BuildNextRocketPart, ContinueRocketBuild and PauseRocketBuild. Each needs its
	/// own value under "$HUD/hover/UI".
	/// </summary>
	public const string HUD_hover_UI_FrozenSettlers  = "$HUD/hover/UI/FrozenSettlers";
	public const string HUD_hover_UI_AvailableWorkers  = "$HUD/hover/UI/AvailableWorkers";
	public const string HUD_hover_UI_Food  = "$HUD/hover/UI/Food";
	public const string HUD_hover_UI_Energy  = "$HUD/hover/UI/Energy";
	public const string HUD_hover_UI_Material  = "$HUD/hover/UI/Material";
	public const string HUD_hover_UI_AmountOfAllSettlers  = "$HUD/hover/UI/AmountOfAllSettlers";
	public const string HUD_hover_UI_BuildRocket  = "$HUD/hover/UI/BuildRocket";
	public const string HUD_hover_UI_BuildNextRocketPart  = "$HUD/hover/UI/BuildNextRocketPart";
	public const string HUD_hover_UI_ContinueRocketBuild  = "$HUD/hover/UI/ContinueRocketBuild";
	public const string HUD_hover_UI_PauseRocketBuild  = "$HUD/hover/UI/PauseRocketBuild";
	
	
	
	
	
	
	
	// Buildings
	public const string buildings_shared_contextMenu_demolish_label  = "$buildings/shared/contextMenu/demolish/label";
	/// <summary>
	/// The shared building keys are not tied to one building: the demolish context-menu label and
	/// description, and the consumption and production stat labels. Per-building keys below use the
	/// building's own segment instead of shared.
	/// </summary>
	public const string buildings_shared_contextMenu_demolish_description  = "$buildings/shared/contextMenu/demolish/description";
	public const string buildings_shared_stats_consumption  = "$buildings/shared/stats/consumption";
	public const string buildings_shared_stats_production  = "$buildings/shared/stats/production";
	/// <summary>
	/// The main building has name and description keys, and a context menu with three rocket
	/// actions. The launch action alone adds a confirmationPrompt key next to its label and
	/// description.
	/// </summary>
	public const string buildings_main_name  = "$buildings/main/name";
	public const string buildings_main_description  = "$buildings/main/description";
	public const string buildings_main_contextMenu_rocket_launch_label  = "$buildings/main/contextMenu/rocket/launch/label";
	public const string buildings_main_contextMenu_rocket_launch_description  = "$buildings/main/contextMenu/rocket/launch/description";
	public const string buildings_main_contextMenu_rocket_launch_confirmationPrompt  = "$buildings/main/contextMenu/rocket/launch/confirmationPrompt";
	public const string buildings_main_contextMenu_rocket_build_label  = "$buildings/main/contextMenu/rocket/build/label";
	public const string buildings_main_contextMenu_rocket_build_description  = "$buildings/main/contextMenu/rocket/build/description";

	/// <summary>
	/// The rocket stop action has only a label and a description key, with no prompt key. Build has
	/// the same shape.
	/// </summary>
	public const string buildings_main_contextMenu_rocket_stop_label  = "$buildings/main/contextMenu/rocket/stop/label";
	public const string buildings_main_contextMenu_rocket_stop_description  = "$buildings/main/contextMenu/rocket/stop/description";
	
	/// <summary>
	/// surrenderSector nests its prompt one level deeper, giving
	/// "$buildings/main/contextMenu/surrenderSector/prompt/title". The name gains an extra
	/// underscore for that prompt segment.
	/// </summary>
	public const string buildings_main_contextMenu_surrenderSector_label  = "$buildings/main/contextMenu/surrenderSector/label";
	public const string buildings_main_contextMenu_surrenderSector_description  = "$buildings/main/contextMenu/surrenderSector/description";
	public const string buildings_main_contextMenu_surrenderSector_prompt_title  = "$buildings/main/contextMenu/surrenderSector/prompt/title";
	public const string buildings_main_contextMenu_surrenderSector_prompt_description  = "$buildings/main/contextMenu/surrenderSector/prompt/description";
	/// <summary>
	/// Each building from here on gets a name key and a description key. The building segment keeps
	/// its own casing (House, industrialFarm, windTurbine), so names and values follow that casing
	/// letter for letter.
	/// </summary>
	public const string buildings_House_name  = "$buildings/House/name";
	public const string buildings_House_description  = "$buildings/House/description";
	public const string buildings_industrialFarm_name  = "$buildings/industrialFarm/name";
	public const string buildings_industrialFarm_description  = "$buildings/industrialFarm/description";
	public const string buildings_windTurbine_name  = "$buildings/windTurbine/name";
	public const string buildings_windTurbine_description  = "$buildings/windTurbine/description";
	public const string buildings_miningRig_name  = "$buildings/miningRig/name";
	public const string buildings_miningRig_description  = "$buildings/miningRig/description";
	public const string buildings_portal_name  = "$buildings/portal/name";
	public const string buildings_portal_description  = "$buildings/portal/description";
	/// <summary>
	/// The portal's Send1 and Send10 keys exist for both Material and Settler. The digits are text
	/// inside the key, not amounts stored as numbers. autoSendStart and autoSendStop are separate
	/// keys rather than one toggled value.
	/// </summary>
	public const string buildings_portal_contextMenu_Material_Send1  = "$buildings/portal/contextMenu/Material/Send1";
	public const string buildings_portal_contextMenu_Material_Send10  = "$buildings/portal/contextMenu/Material/Send10";
	public const string buildings_portal_contextMenu_Settler_Send1  = "$buildings/portal/contextMenu/Settler/Send1";
	public const string buildings_portal_contextMenu_Settler_Send10  = "$buildings/portal/contextMenu/Settler/Send10";
	public const string buildings_portal_contextMenu_Rocket_Send  = "$buildings/portal/contextMenu/Rocket/Send";
	public const string buildings_portal_contextMenu_Material_autoSendStart  = "$buildings/portal/contextMenu/Material/autoSendStart";
	public const string buildings_portal_contextMenu_Material_autoSendStop  = "$buildings/portal/contextMenu/Material/autoSendStop";
	public const string buildings_localMetaResourceExtractor_name  = "$buildings/localMetaResourceExtractor/name";
	public const string buildings_localMetaResourceExtractor_description  = "$buildings/localMetaResourceExtractor/description";
	public const string buildings_antimeteormissilefactory_name  = "$buildings/antimeteormissilefactory/name";
	public const string buildings_antimeteormissilefactory_description  = "$buildings/antimeteormissilefactory/description";
	public const string buildings_fisher_name  = "$buildings/fisher/name";
	public const string buildings_fisher_description  = "$buildings/fisher/description";
	public const string buildings_waterTurbine_name  = "$buildings/waterTurbine/name";
	public const string buildings_waterTurbine_description  = "$buildings/waterTurbine/description";
	public const string buildings_geyserPowerplant_name  = "$buildings/geyserPowerplant/name";
	public const string buildings_geyserPowerplant_description  = "$buildings/geyserPowerplant/description";
	/// <summary>
	/// Five POI building keys use a camelCase segment, such as areaExpander. The expedition result
	/// keys below use PascalCase stems, such as BuildAreaExpander. These are different strings even
	/// where the words overlap.
	/// </summary>
	public const string buildings_POI_areaExpander_name  = "$buildings/POI/areaExpander/name";
	public const string buildings_POI_areaExpander_description  = "$buildings/POI/areaExpander/description";
	public const string buildings_POI_energyGenerator_name  = "$buildings/POI/energyGenerator/name";
	public const string buildings_POI_energyGenerator_description  = "$buildings/POI/energyGenerator/description";
	public const string buildings_POI_materialGenerator_name  = "$buildings/POI/materialGenerator/name";
	public const string buildings_POI_materialGenerator_description  = "$buildings/POI/materialGenerator/description";
	public const string buildings_POI_energyToFoodConverter_name  = "$buildings/POI/energyToFoodConverter/name";
	public const string buildings_POI_energyToFoodConverter_description  = "$buildings/POI/energyToFoodConverter/description";
	public const string buildings_POI_foodToMaterialConverter_name  = "$buildings/POI/foodToMaterialConverter/name";
	public const string buildings_POI_foodToMaterialConverter_description  = "$buildings/POI/foodToMaterialConverter/description";


	/// <summary>
	/// "$UI/mainMenu/Tutorial" has a capital T, while the three how-to-play keys use a lowercase
	/// "tutorial" segment. These are different paths, so copying a neighbour's prefix must keep its
	/// exact casing.
	/// </summary>
	public const string UI_mainMenu_Tutorial = "$UI/mainMenu/Tutorial";
	public const string UI_mainMenu_tutorial_howToPlayBuildColony  = "$UI/mainMenu/tutorial/howToPlayBuildColony";
	public const string UI_mainMenu_tutorial_howToPlayBuildPortals  = "$UI/mainMenu/tutorial/howToPlayBuildPortals";
	public const string UI_mainMenu_tutorial_howToPlayBuildRocket  = "$UI/mainMenu/tutorial/howToPlayBuildRocket";
	public const string UI_mainMenu_QuitGame  = "$UI/mainMenu/QuitGame";
	/// <summary>
	/// Music and Vsync each have separate Off and On keys. Vsync nests them one level deeper,
	/// giving "$UI/mainMenu/Vsync/Off", while the music keys put the state in the leaf name.
	/// </summary>
	public const string UI_mainMenu_MusicOff  = "$UI/mainMenu/MusicOff";
	public const string UI_mainMenu_MusicOn  = "$UI/mainMenu/MusicOn";
	public const string UI_mainMenu_Vsync_Off  = "$UI/mainMenu/Vsync/Off";
	public const string UI_mainMenu_Vsync_On  = "$UI/mainMenu/Vsync/On";
	public const string UI_mainMenu_ShowKeyboardControls  = "$UI/mainMenu/ShowKeyboardControls";
	public const string UI_mainMenu_ShowControllerControls  = "$UI/mainMenu/ShowControllerControls";
	public const string UI_mainMenu_ShowHowToPlay  = "$UI/mainMenu/ShowHowToPlay";
	/// <summary>
	/// There are three quality keys, Low, Mid and High, followed by Restart. Each is a plain leaf
	/// under mainMenu.
	/// </summary>
	public const string UI_mainMenu_QualityLow  = "$UI/mainMenu/QualityLow";
	public const string UI_mainMenu_QualityMid  = "$UI/mainMenu/QualityMid";
	public const string UI_mainMenu_QualityHigh  = "$UI/mainMenu/QualityHigh";
	public const string UI_mainMenu_Restart  = "$UI/mainMenu/Restart";
	/// <summary>
	/// Six language keys each use a suffix after Lang: En, De, Pt, Ja, Ru and ZhHans. Adding a
	/// language here adds only a key constant, with no other code in this class.
	/// </summary>
	public const string UI_mainMenu_LangEn  = "$UI/mainMenu/LangEn";
	public const string UI_mainMenu_LangDe  = "$UI/mainMenu/LangDe";
	public const string UI_mainMenu_LangPt  = "$UI/mainMenu/LangPt";
	public const string UI_mainMenu_LangJa  = "$UI/mainMenu/LangJa";
	public const string UI_mainMenu_LangRu  = "$UI/mainMenu/LangRu";
	public const string UI_mainMenu_LangZhHans  = "$UI/mainMenu/LangZhHans";
	/// <summary>
	/// Three window-mode keys follow: Windowed, WindowedFullscreen and ExclusiveFullscreen. The
	/// longer names are separate leaves, not children of Windowed.
	/// </summary>
	public const string UI_mainMenu_Windowed  = "$UI/mainMenu/Windowed";
	public const string UI_mainMenu_WindowedFullscreen  = "$UI/mainMenu/WindowedFullscreen";
	public const string UI_mainMenu_ExclusiveFullscreen  = "$UI/mainMenu/ExclusiveFullscreen";
	/// <summary>
	/// The section label keys use General, Camera and Menus. The per-action keys below use a
	/// singular Menu segment. UI_Controls_Menus_Label and UI_Controls_Menu_BuildMenu therefore
	/// differ by one letter in both the name and the value.
	/// </summary>
	public const string UI_Controls_General_Label = "$UI/Controls/General/Label";
	public const string UI_Controls_Camera_Label = "$UI/Controls/Camera/Label";
	public const string UI_Controls_Menus_Label = "$UI/Controls/Menus/Label";
	public const string UI_Controls_General_Confirm = "$UI/Controls/General/Confirm";
	public const string UI_Controls_General_Cancel = "$UI/Controls/General/Cancel";
	public const string UI_Controls_General_Speedup = "$UI/Controls/General/Speedup";
	public const string UI_Controls_Camera_Move = "$UI/Controls/Camera/Move";
	public const string UI_Controls_Camera_Rotate = "$UI/Controls/Camera/Rotate";
	public const string UI_Controls_Camera_Zoom = "$UI/Controls/Camera/Zoom";
	public const string UI_Controls_Camera_CenterSector = "$UI/Controls/Camera/CenterSector";
	public const string UI_Controls_Camera_ChangeSector = "$UI/Controls/Camera/ChangeSector";
	public const string UI_Controls_Camera_FocusEvent = "$UI/Controls/Camera/FocusEvent";
	public const string UI_Controls_Menu_BuildMenu = "$UI/Controls/Menu/BuildMenu";
	public const string UI_Controls_Menu_PauseMenu = "$UI/Controls/Menu/PauseMenu";
	public const string UI_Controls_Menu_ToggleHUD = "$UI/Controls/Menu/ToggleHUD";
	public const string UI_Controls_Menu_ShowCheats = "$UI/Controls/Menu/ShowCheats";

	/// <summary>
	/// Disaster keys follow the top-level segment exactly as written. The generic
	/// destroyed-building message and the meteor warning sit one level above the sector-destruction
	/// group.
	/// </summary>
	public const string desasters_generic_buildingDestroyedMessage  = "$desasters/generic/buildingDestroyedMessage";
	public const string desasters_meteor_warningMessage  = "$desasters/meteor/warningMessage";
	

	/// <summary>
	/// There are four sector-destruction warning keys: initial, lowPrio, mediumPrio and highPrio.
	/// Nothing here ranks them; any ordering between them is up to their callers.
	/// </summary>
	public const string desasters_sectorDestruction_warnings_initial  = "$desasters/sectorDestruction/warnings/initial";
	public const string desasters_sectorDestruction_warnings_lowPrio  = "$desasters/sectorDestruction/warnings/lowPrio";
	public const string desasters_sectorDestruction_warnings_mediumPrio  = "$desasters/sectorDestruction/warnings/mediumPrio";
	public const string desasters_sectorDestruction_warnings_highPrio  = "$desasters/sectorDestruction/warnings/highPrio";
	/// <summary>
	/// Expedition interface keys come next: a dialogue title and description, context continue and
	/// pause, and a complete-expedition menu label and description. Each is a separate leaf under
	/// "$expeditions".
	/// </summary>
	public const string expeditions_dialogue_title  = "$expeditions/dialogue/title";
	public const string expeditions_dialogue_description  = "$expeditions/dialogue/description";
	public const string expeditions_context_continue  = "$expeditions/context/continue";
	public const string expeditions_context_pause  = "$expeditions/context/pause";
	public const string expeditions_contextMenu_completeExpedition_label  = "$expeditions/contextMenu/completeExpedition/label";
	public const string expeditions_contextMenu_completeExpedition_description  = "$expeditions/contextMenu/completeExpedition/description";
	/// <summary>
	/// There are eleven expedition results, from BuildAreaExpander through puzzlePieceFound. Each
	/// has a name key and a description key, giving twenty-two constants that all follow
	/// "$expeditions/result/&lt;Result&gt;/&lt;name|description&gt;".
	/// </summary>
	public const string expeditions_result_BuildAreaExpander_name  = "$expeditions/result/BuildAreaExpander/name";
	public const string expeditions_result_BuildAreaExpander_description  = "$expeditions/result/BuildAreaExpander/description";
	public const string expeditions_result_EnergyGenerator_name  = "$expeditions/result/EnergyGenerator/name";
	public const string expeditions_result_EnergyGenerator_description  = "$expeditions/result/EnergyGenerator/description";
	public const string expeditions_result_EnergyToFoodConverter_name  = "$expeditions/result/EnergyToFoodConverter/name";
	public const string expeditions_result_EnergyToFoodConverter_description  = "$expeditions/result/EnergyToFoodConverter/description";
	public const string expeditions_result_MaterialGenerator_name  = "$expeditions/result/MaterialGenerator/name";
	public const string expeditions_result_MaterialGenerator_description  = "$expeditions/result/MaterialGenerator/description";
	public const string expeditions_result_FoodToMaterialConverter_name  = "$expeditions/result/FoodToMaterialConverter/name";
	public const string expeditions_result_FoodToMaterialConverter_description  = "$expeditions/result/FoodToMaterialConverter/description";
	public const string expeditions_result_AnalyzeArtifact_name  = "$expeditions/result/AnalyzeArtifact/name";
	public const string expeditions_result_AnalyzeArtifact_description  = "$expeditions/result/AnalyzeArtifact/description";
	public const string expeditions_result_Material_name  = "$expeditions/result/Material/name";
	public const string expeditions_result_Material_description  = "$expeditions/result/Material/description";
	public const string expeditions_result_Blossom_name  = "$expeditions/result/Blossom/name";
	public const string expeditions_result_Blossom_description  = "$expeditions/result/Blossom/description";
	public const string expeditions_result_Explosion_name  = "$expeditions/result/Explosion/name";
	public const string expeditions_result_Explosion_description  = "$expeditions/result/Explosion/description";
	public const string expeditions_result_Flood_name  = "$expeditions/result/Flood/name";
	public const string expeditions_result_Flood_description  = "$expeditions/result/Flood/description";
	public const string expeditions_result_puzzlePieceFound_name  = "$expeditions/result/puzzlePieceFound/name";
	public const string expeditions_result_puzzlePieceFound_description  = "$expeditions/result/puzzlePieceFound/description";
	/// <summary>
	/// There are eight generation-modifier keys in four pairs. Wind, Minerals and Fertility each
	/// have a Plus and a Minus key. Desert tiles use Decreased and Increased instead, so the
	/// Plus/Minus pattern does not cover every pair.
	/// </summary>
	public const string generationModifier_PlusWind  = "$generationModifier/PlusWind";
	public const string generationModifier_MinusWind  = "$generationModifier/MinusWind";
	public const string generationModifier_PlusMinerals  = "$generationModifier/PlusMinerals";
	public const string generationModifier_MinusMinerals  = "$generationModifier/MinusMinerals";
	public const string generationModifier_PlusFertility  = "$generationModifier/PlusFertility";
	public const string generationModifier_MinusFertility  = "$generationModifier/MinusFertility";
	public const string generationModifier_DecreasedDesertTiles = "$generationModifier/DecreasedDesertTiles";
	public const string generationModifier_IncreasedDesertTiles = "$generationModifier/IncreasedDesertTiles";


	/// <summary>
	/// HUD event keys cover an events title, a rocket-building group and a portal group. Each
	/// value's path is used exactly as written, even where its segment wording differs from a
	/// neighbouring key.
	/// </summary>
	public const string HUD_Events_Title = "$HUD/Events/Title";
	public const string HUD_Events_BuilingRocket_Title = "$HUD/Events/BuilingRocket/Title";
	public const string HUD_Events_BuildingRocket_RocketDone = "$HUD/Events/BuildingRocket/RocketDone";
	public const string HUD_Events_Portal_PortalBuilt = "$HUD/Events/Portal/PortalBuilt";
	public const string HUD_Events_Portal_PortalBuiltFinal = "$HUD/Events/Portal/PortalBuiltFinal";
	public const string HUD_Events_Portal_DestroyFirstToProgress = "$HUD/Events/Portal/DestroyFirstToProgress";

	/// <summary>
	/// The story-task keys are a Title plus twenty-six tasks whose leaf names are full PascalCase
	/// phrases. The long leaf is still just key text. Shortening a name does not change its value
	/// unless the string is edited too.
	/// </summary>
	public const string HUD_storyTask_Title  = "$HUD/storyTask/Title";
	public const string HUD_storyTask_BuildMainBuilding  = "$HUD/storyTask/BuildMainBuilding";
	public const string HUD_storyTask_PlaceMineOnMineralTiles  = "$HUD/storyTask/PlaceMineOnMineralTiles";
	public const string HUD_storyTask_PlaceHouseToSupplyMineWithWorkers  = "$HUD/storyTask/PlaceHouseToSupplyMineWithWorkers";
	public const string HUD_storyTask_PlaceFarmToSupplyHouseWithFood  = "$HUD/storyTask/PlaceFarmToSupplyHouseWithFood";
	public const string HUD_storyTask_PlaceTurbineToSupplyEnergyForYourBuildings  = "$HUD/storyTask/PlaceTurbineToSupplyEnergyForYourBuildings";
	public const string HUD_storyTask_SpeedupAndWaitForEnoughMaterialToBuildAPortal  = "$HUD/storyTask/SpeedupAndWaitForEnoughMaterialToBuildAPortal";
	public const string HUD_storyTask_BuildASecondHouseToFullySupplyTheMine  = "$HUD/storyTask/BuildASecondHouseToFullySupplyTheMine";
	public const string HUD_storyTask_BuildAnotherTurbineToSupplyTheHouse  = "$HUD/storyTask/BuildAnotherTurbineToSupplyTheHouse";
	public const string HUD_storyTask_WaitForTheRemainingMaterial  = "$HUD/storyTask/WaitForTheRemainingMaterial";
	public const string HUD_storyTask_BuildPortalToVentureForth  = "$HUD/storyTask/BuildPortalToVentureForth";
	public const string HUD_storyTask_PlaceTheNewMainBuildingAtASuitableLocation  = "$HUD/storyTask/PlaceTheNewMainBuildingAtASuitableLocation";
	public const string HUD_storyTask_ReturnToTheFirstColony  = "$HUD/storyTask/ReturnToTheFirstColony";
	public const string HUD_storyTask_ThePortalNeedsEnergy  = "$HUD/storyTask/ThePortalNeedsEnergy";
	public const string HUD_storyTask_SupplyTheTurbinesWithWorkers  = "$HUD/storyTask/SupplyTheTurbinesWithWorkers";
	public const string HUD_storyTask_WorkersNeedFood  = "$HUD/storyTask/WorkersNeedFood";
	public const string HUD_storyTask_TransferYourSettlersToTheNextSectorViaThePortal  = "$HUD/storyTask/TransferYourSettlersToTheNextSectorViaThePortal";
	public const string HUD_storyTask_SomeSettlersAreStuckInYourHouses  = "$HUD/storyTask/SomeSettlersAreStuckInYourHouses";
	public const string HUD_storyTask_BuildAnotherPortalAndAdvanceToTheNextIsland  = "$HUD/storyTask/BuildAnotherPortalAndAdvanceToTheNextIsland";
	public const string HUD_storyTask_GatherSomeResearchPointsByBuildingAResearchStationOnAResearchTile  = "$HUD/storyTask/GatherSomeResearchPointsByBuildingAResearchStationOnAResearchTile";
	public const string HUD_storyTask_YouCannotBuildANewPortalWhileYouHaveThreeActiveColonies  = "$HUD/storyTask/YouCannotBuildANewPortalWhileYouHaveThreeActiveColonies";
	public const string HUD_storyTask_NowBuildAnotherPortalToAdvanceToTheNextIsland  = "$HUD/storyTask/NowBuildAnotherPortalToAdvanceToTheNextIsland";
	public const string HUD_storyTask_ClickOnAnyExpeditionTarget  = "$HUD/storyTask/ClickOnAnyExpeditionTarget";
	public const string HUD_storyTask_DoMoreExpeditions  = "$HUD/storyTask/DoMoreExpeditions";
	/// <summary>
	/// The last three story-task keys cover building the rocket, gathering settlers and launching
	/// the rocket. Like every task key, each is independent of the others, with no sequence kept by
	/// this class.
	/// </summary>
	public const string HUD_storyTask_BuildARocketToEscape  = "$HUD/storyTask/BuildARocketToEscape";
	public const string HUD_storyTask_GatherAllYourSettlers  = "$HUD/storyTask/GatherAllYourSettlers";
	public const string HUD_storyTask_LaunchTheRocket  = "$HUD/storyTask/LaunchTheRocket";
}
