/*
 * Static event hub. Each property holds a delegate that components subscribe to with += and leave
 * with -=, and raising code invokes it to notify every subscriber at once. The delegates start out
 * null and, being static, outlive any single component, so destroyed subscribers must unsubscribe,
 * as the audio and speed components do in OnDestroy. Every property has a public setter, so
 * assigning with = instead of += replaces all existing subscribers.
 */
using System;

public class GlobalEvents{

    public static Action<string, System.Object> ShowErrorMessageCommand {get; set;}
    public static Action<PlanetSector> NewSectorDiscovered {get; set;}
    public static Action<PortalBuilding> PortalBuilt {get; set;}
    public static Action<PlanetSector, PlanetSector, Resource, int> ResourceSent {get; set;}
    public static Action<PlanetSector, Planet> SectorDestroyed {get; set;}

    public static Action<ExpeditionTarget> ExpeditionDone {get; set;}
    public static Action<ExpeditionTarget> ExpeditionBuildingDone {get; set;}
    public static Action<PlanetSector> RocketBuildStarted {get; set;}
    public static Action<PlanetSector> RocketStarted {get; set;}
    public static Action<PlanetSector> RocketReady {get; set;}
    public static Action<AbstractBuilding> BuildingToggled {get; set;}
    /// <summary>
    /// Parameterless actions carry no data; subscribers learn only that the event happened.
    /// </summary>
    public static Action ResourceDeficit {get; set;}
    public static Action<Rocket,int> RocketConsumedMaterial {get; set;}
    public static Action<int> ShipPartFound {get; set;}

    public static Action<Tile, float> FocusTileCommand {get; set;}
    public static Action<AbstractBuilding> BuildingDestroyed {get; set;}
    public static Action StopBackgroundMusic{get; set;}
    public static Action EnterBuildProcess{get; set;}

    public static Action UIButtonHovered {get; set;}
    public static Action UIMenuOpened {get; set;}
    public static Action UISubmit {get; set;}
    public static Action<bool> GameOver {get; set;}

    /// <summary>
    /// Carries the new world speed. The shown subscribers treat any value above zero as sped up and
    /// stop sounds or disable components.
    /// </summary>
    public static Action<float> SpeedChanged {get; set;}
    public static Action GamePaused {get; set;}
    public static Action GameContinued {get; set;}
    public static Action LockPlayerInput {get; set;}
    public static Action UnlockPlayerInput {get; set;}

    private static Action<Tile> tileDestroyedEvent;
    /// <summary>
    /// A property with an explicit backing field behaves the same as the auto-properties above.
    /// Using += on it reads the delegate, combines it and writes it back.
    /// </summary>
    public static Action<Tile> TileDestroyedEvent {
        get{ return tileDestroyedEvent; }
        set{ tileDestroyedEvent = value;}
    }

    private static Action<CameraShakeController.ShakeLevel> _shakeCameraCommand;
    public static Action<CameraShakeController.ShakeLevel> ShakeCameraCommand {
        get{ return _shakeCameraCommand; }
        set{ _shakeCameraCommand = value;}
    }
    
    // Camera Zoom
    private static Action<float> _publishNormalizedZoomValue;
    public static Action<float> PublishNormalizedZoomValue {
        get{ return _publishNormalizedZoomValue; }
        set{ _publishNormalizedZoomValue = value;}
    }

    // Planet Sector UI
    private static Action<SelectNextPlanetSectorUIModel> showNextPlanetSectorUI;
    public static Action<SelectNextPlanetSectorUIModel> ShowNextPlanetSectorUI {
        get{ return showNextPlanetSectorUI; }
        set{ showNextPlanetSectorUI = value;}
    }

    // Rocket Start UI
    private static Action showStartRocketConfirmationUI;
    public static Action ShowStartRocketConfirmationUI {
        get{ return showStartRocketConfirmationUI; }
        set{ showStartRocketConfirmationUI = value;}
    }

    // Game features
    private static Action<AbstractBuilding> buildingBuilt;
    public static Action<AbstractBuilding> BuildingBuilt {
        get{ return buildingBuilt; }
        set{ buildingBuilt = value;}
    }

    private static Action<PlanetSector> mainBuildingBuildModeStarted;
    public static Action<PlanetSector> MainBuildingBuildModeStarted {
        get{ return mainBuildingBuildModeStarted; }
        set{ mainBuildingBuildModeStarted = value;}
    }

}
