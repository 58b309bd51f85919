using System;
using UnityEngine;

public class TutorialEventHookup : MonoBehaviour
{
	/// <summary>
	/// Subscribes each tutorial trigger to its game event. The ResourceDeficit handler is a method
	/// group, so it is the only one that OnDestroy can remove.
	/// </summary>
	private void Start()
	{
		// A second handler is added to NewSectorDiscovered below. Both run for every discovered
		// sector.
		GlobalEvents.NewSectorDiscovered = (Action<PlanetSector>)Delegate.Combine(GlobalEvents.NewSectorDiscovered, (Action<PlanetSector>)delegate
		{
			TutorialManager.ShowIfUnknownAndMemorize("MainBuildingLocation");
		});
		GlobalEvents.PortalBuilt = (Action<PortalBuilding>)Delegate.Combine(GlobalEvents.PortalBuilt, (Action<PortalBuilding>)delegate
		{
			TutorialManager.ShowIfUnknownAndMemorize("PortalFunctions");
		});
		GlobalEvents.BuildingBuilt = (Action<AbstractBuilding>)Delegate.Combine(GlobalEvents.BuildingBuilt, (Action<AbstractBuilding>)delegate(AbstractBuilding building)
		{
			if (building is WindTurbineBuilding)
			{
				TutorialManager.ShowIfUnknownAndMemorize("WindTurbineFunction");
			}
			else if (building is HouseBuilding)
			{
				TutorialManager.ShowIfUnknownAndMemorize("HouseFunction");
			}
		});
		GlobalEvents.NewSectorDiscovered = (Action<PlanetSector>)Delegate.Combine(GlobalEvents.NewSectorDiscovered, (Action<PlanetSector>)delegate(PlanetSector sector)
		{
			// Index 2 is the third sector, going by the tutorial name.
			if (sector.Index == 2)
			{
				TutorialManager.ShowIfUnknownAndMemorize("ThirdSector");
			}
		});
		TileSelectionManager.OnTileHovered += delegate(Tile tile)
		{
			// Fires only while a tile selection is active. The bool cast skips a null or destroyed
			// tile.
			if ((bool)tile && TileSelectionManager.ActiveTileSelection != null && tile.hasTag(TileTag.METARESOURCE))
			{
				TutorialManager.ShowIfUnknownAndMemorize("MetaresourceTile");
			}
		};
		TileSelectionManager.OnTileHovered += delegate(Tile tile)
		{
			if ((bool)tile && TileSelectionManager.ActiveTileSelection != null && (bool)tile.GetComponentInChildren<ExpeditionTarget>())
			{
				TutorialManager.ShowIfUnknownAndMemorize("ExpeditionTile");
			}
		};
		GlobalEvents.BuildingToggled = (Action<AbstractBuilding>)Delegate.Combine(GlobalEvents.BuildingToggled, (Action<AbstractBuilding>)delegate
		{
			TutorialManager.ShowIfUnknownAndMemorize("ToggleBuildingActivity");
		});
		GlobalEvents.ResourceDeficit = (Action)Delegate.Combine(GlobalEvents.ResourceDeficit, new Action(showResourceDeficiencyTutorial));
	}

	private void OnDestroy()
	{
		// Delegate.Remove matches by target and method. A fresh anonymous delegate, as in each
		// removal here, matches no subscribed handler.
		GlobalEvents.NewSectorDiscovered = (Action<PlanetSector>)Delegate.Remove(GlobalEvents.NewSectorDiscovered, (Action<PlanetSector>)delegate
		{
			TutorialManager.ShowIfUnknownAndMemorize("MainBuildingLocation");
		});
		GlobalEvents.PortalBuilt = (Action<PortalBuilding>)Delegate.Remove(GlobalEvents.PortalBuilt, (Action<PortalBuilding>)delegate
		{
			TutorialManager.ShowIfUnknownAndMemorize("PortalFunctions");
		});
		GlobalEvents.BuildingBuilt = (Action<AbstractBuilding>)Delegate.Remove(GlobalEvents.BuildingBuilt, (Action<AbstractBuilding>)delegate(AbstractBuilding building)
		{
			if (building is WindTurbineBuilding)
			{
				TutorialManager.ShowIfUnknownAndMemorize("WindTurbineFunction");
			}
			else if (building is HouseBuilding)
			{
				TutorialManager.ShowIfUnknownAndMemorize("HouseFunction");
			}
		});
		GlobalEvents.NewSectorDiscovered = (Action<PlanetSector>)Delegate.Remove(GlobalEvents.NewSectorDiscovered, (Action<PlanetSector>)delegate(PlanetSector sector)
		{
			if (sector.Index == 2)
			{
				TutorialManager.ShowIfUnknownAndMemorize("ThirdSector");
			}
		});
		TileSelectionManager.OnTileHovered -= delegate(Tile tile)
		{
			if (TileSelectionManager.ActiveTileSelection != null && tile.hasTag(TileTag.METARESOURCE))
			{
				TutorialManager.ShowIfUnknownAndMemorize("MetaresourceTile");
			}
		};
		TileSelectionManager.OnTileHovered -= delegate(Tile tile)
		{
			if (TileSelectionManager.ActiveTileSelection != null && (bool)tile.GetComponentInChildren<ExpeditionTarget>())
			{
				TutorialManager.ShowIfUnknownAndMemorize("ExpeditionTile");
			}
		};
		GlobalEvents.BuildingToggled = (Action<AbstractBuilding>)Delegate.Remove(GlobalEvents.BuildingToggled, (Action<AbstractBuilding>)delegate
		{
			TutorialManager.ShowIfUnknownAndMemorize("ToggleBuildingActivity");
		});
		GlobalEvents.ResourceDeficit = (Action)Delegate.Remove(GlobalEvents.ResourceDeficit, new Action(showResourceDeficiencyTutorial));
	}

	public static void showResourceDeficiencyTutorial()
	{
		TutorialManager.ShowIfUnknownAndMemorize("ResourceDeficiency");
	}
}
