/*
 * Connects game events to one-time tutorials. Each handler narrows its event down to a tutorial
 * name and passes that name to TutorialManager.ShowIfUnknownAndMemorize, which shows the tutorial
 * only while its name is not yet recorded as seen. Since that call memorizes the name, a handler
 * firing again later shows nothing. Handlers are attached in Start.
 */
using UnityEngine;

public class TutorialEventHookup : MonoBehaviour
{
	/// <summary>
	/// Subscribes each tutorial trigger to its game event. Every handler is a method group, so
	/// OnDestroy removes each one and none outlives the scene.
	/// </summary>
	private void Start()
	{
		GlobalEvents.NewSectorDiscovered += showMainBuildingLocationTutorial;
		GlobalEvents.PortalBuilt += showPortalFunctionsTutorial;
		GlobalEvents.BuildingBuilt += showBuildingTutorial;
		// Both NewSectorDiscovered handlers run on every discovery. The main-building tutorial
		// comes from the first discovery, and the third-sector one only from the sector whose
		// Index is 2.
		GlobalEvents.NewSectorDiscovered += showThirdSectorTutorial;
		TileSelectionManager.OnTileHovered += showMetaresourceTileTutorial;
		TileSelectionManager.OnTileHovered += showExpeditionTileTutorial;
		GlobalEvents.BuildingToggled += showToggleBuildingActivityTutorial;
		GlobalEvents.ResourceDeficit += showResourceDeficiencyTutorial;
	}

	private void OnDestroy()
	{
		GlobalEvents.NewSectorDiscovered -= showMainBuildingLocationTutorial;
		GlobalEvents.PortalBuilt -= showPortalFunctionsTutorial;
		GlobalEvents.BuildingBuilt -= showBuildingTutorial;
		GlobalEvents.NewSectorDiscovered -= showThirdSectorTutorial;
		TileSelectionManager.OnTileHovered -= showMetaresourceTileTutorial;
		TileSelectionManager.OnTileHovered -= showExpeditionTileTutorial;
		GlobalEvents.BuildingToggled -= showToggleBuildingActivityTutorial;
		GlobalEvents.ResourceDeficit -= showResourceDeficiencyTutorial;
	}

	private static void showMainBuildingLocationTutorial(PlanetSector sector)
	{
		TutorialManager.ShowIfUnknownAndMemorize(Tutorials.MainBuildingLocation);
	}

	private static void showPortalFunctionsTutorial(PortalBuilding portal)
	{
		TutorialManager.ShowIfUnknownAndMemorize(Tutorials.PortalFunctions);
	}

	private static void showBuildingTutorial(AbstractBuilding building)
	{
		// Only wind turbines and houses have a tutorial; any other building type shows nothing.
		if (building is WindTurbineBuilding)
		{
			TutorialManager.ShowIfUnknownAndMemorize(Tutorials.WindTurbineFunction);
		}
		else if (building is HouseBuilding)
		{
			TutorialManager.ShowIfUnknownAndMemorize(Tutorials.HouseFunction);
		}
	}

	private static void showThirdSectorTutorial(PlanetSector sector)
	{
		if (sector.Index == 2)
		{
			TutorialManager.ShowIfUnknownAndMemorize(Tutorials.ThirdSector);
		}
	}

	private static void showMetaresourceTileTutorial(Tile tile)
	{
		// The bool cast uses Unity's object check, so a null or destroyed tile is skipped. The
		// tutorial also requires an active tile selection.
		if ((bool)tile && TileSelectionManager.ActiveTileSelection != null && tile.hasTag(TileTag.METARESOURCE))
		{
			TutorialManager.ShowIfUnknownAndMemorize(Tutorials.MetaresourceTile);
		}
	}

	private static void showExpeditionTileTutorial(Tile tile)
	{
		// Same guard as above. The tile qualifies when an ExpeditionTarget component is on it or
		// on any of its children.
		if ((bool)tile && TileSelectionManager.ActiveTileSelection != null && (bool)tile.GetComponentInChildren<ExpeditionTarget>())
		{
			TutorialManager.ShowIfUnknownAndMemorize(Tutorials.ExpeditionTile);
		}
	}

	private static void showToggleBuildingActivityTutorial(AbstractBuilding building)
	{
		TutorialManager.ShowIfUnknownAndMemorize(Tutorials.ToggleBuildingActivity);
	}

	public static void showResourceDeficiencyTutorial()
	{
		TutorialManager.ShowIfUnknownAndMemorize(Tutorials.ResourceDeficiency);
	}
}
