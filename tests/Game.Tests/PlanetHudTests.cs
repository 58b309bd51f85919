using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Jobs 23-25 on the planet: pause and world speed, the camera, and messages (error toasts, the
/// event log, tooltips, hover and hint texts).
/// </summary>
public class PlanetHudTests : HostTest
{
    /// <summary>
    /// Easy galaxy, the first planet launched, the first sector's intro (5 s, the world paused) over
    /// and the tutorial pop-up on the main building's place (2.5 s later) closed; without meteors,
    /// the sector's random strikes are switched off during the intro.
    /// </summary>
    private void StartPlanet(bool meteors = true)
    {
        OpenMenu();
        Run("click Planet_0", "click Launch", "key Intro/Skip", "key Intro/Skip", "wait 1");
        if (!meteors)
        {
            Planet.Current.ActiveSector.GetComponentInChildren<MeteorDesaster>().activate(0);
        }
        Run("wait 8", "click TutorialDone");
    }


    private static int Lines(string screen, string start) => screen.Split('\n').Count(line => line.StartsWith(start));

    private string CameraLine() => Screen().Split('\n').Single(line => line.StartsWith("camera:")).Trim();

    /// <summary>The first wood tile (no tutorial pop-up on hovering it) that takes the building.</summary>
    private static Vector2Int SiteFor<T>() where T : AbstractBuilding =>
        Planet.Current.ActiveSector.Tiles.Values.First(t => t.Config.name == "Wood" && t.CanBuildBuilding(PlanetBuildings.Prefabs[typeof(T)])).GridPosition;

    /// <summary>Places the main building; that ends the placement state.</summary>
    private void PlaceMainBuilding()
    {
        var site = SiteFor<MainBuilding>();
        Run($"tile {site.x} {site.y}");
    }

    [Fact]
    public void PauseStopsTheTicks_FasterRunsThemFaster()
    {
        StartPlanet();
        var screen = Run("click PauseButton", "screen");
        int tick = Planet.GameTick;
        Run("wait 3");
        Assert.Equal(tick, Planet.GameTick);
        Assert.Contains("PausedIcon: PAUSED", screen);
        Assert.DoesNotContain("SpeedIcon0", screen);

        Run("click PauseButton");
        tick = Planet.GameTick;
        Run("wait 3");
        Assert.InRange(Planet.GameTick - tick, 2, 3);

        screen = Run("click SpeedUpButton", "click SpeedUpButton", "click SpeedUpButton", "screen");
        tick = Planet.GameTick;
        Run("wait 3");
        // 1 + 4 * 0.99 game seconds a second; each tick ends on the first frame past its second.
        Assert.InRange(Planet.GameTick - tick, 12, 15);
        Assert.Contains("SpeedIcon3", screen);
        Assert.DoesNotContain("PausedIcon", screen);
    }

    [Fact]
    public void SpeedStepsOfAThird_CappedAt5x_PauseKeepsTheSpeed()
    {
        StartPlanet();
        Run("click SpeedUpButton");
        Assert.Equal(2.32f, Time.timeScale, 3);
        Assert.Contains("SpeedIcon1", Screen());
        Assert.DoesNotContain("SpeedIcon2", Screen());

        Run("click SpeedUpButton", "click SpeedUpButton", "click SpeedUpButton", "click SpeedUpButton");
        Assert.Equal(5f, Time.timeScale, 3);

        Run("click PauseButton");
        Assert.Equal(0f, Time.timeScale);
        Run("click PauseButton");
        Assert.Equal(5f, Time.timeScale, 3);

        // Down from the cap: 0.67, 0.34, 0.01, then 0.
        Run("click SlowDownButton", "click SlowDownButton", "click SlowDownButton");
        Assert.Equal(1.04f, Time.timeScale, 3);
        Run("click SlowDownButton", "click SlowDownButton");
        Assert.Equal(1f, Time.timeScale, 3);
        var screen = Screen();
        Assert.Contains("SpeedIcon0", screen);
        Assert.DoesNotContain("SpeedIcon1", screen);
    }

    [Fact]
    public void NextExcursionStartsAtNormalSpeed()
    {
        StartPlanet();
        Faster();
        Galaxy.ActiveGalaxy.ResetPlanetExcursion();
        SceneManager.LoadScene(GalaxyScene.Name);
        Run("wait 1");

        LaunchFirstPlanet();
        Assert.Equal(1f, Time.timeScale);
        Assert.DoesNotContain("SpeedIcon1", Screen());
    }

    [Fact]
    public void CameraMovesTurnsAndReturnsToTheSector_WithTheCameraKeys()
    {
        // No meteors: an impact shakes the camera.
        StartPlanet(meteors: false);
        Assert.Equal("camera: at (0.0, 0.0), zoom 40.0, pitch 45, yaw 45", CameraLine());

        // 20 units a second, right on screen is (1, -1) on the ground at yaw 45.
        Run("key CameraControls/Move 1,0 1", "wait 1");
        Assert.Equal("camera: at (14.1, -14.1), zoom 40.0, pitch 45, yaw 45", CameraLine());
        // Over 40 units from every sector the target stays where the camera is.
        Run("key CameraControls/Move 1,0 5", "wait 1");
        Assert.Equal("camera: at (27.9, -27.9), zoom 40.0, pitch 45, yaw 45", CameraLine());

        Run("key CameraControls/CycleSectors 1", "wait 2");
        Assert.Equal("camera: at (0.0, 0.0), zoom 40.0, pitch 45, yaw 45", CameraLine());

        Run("key CameraControls/SetConstantRotation 1,0 1", "key CameraControls/ConstantZoom 1 1", "key CameraControls/Move 0,1 1", "wait 2");
        Assert.StartsWith("camera: at (", CameraLine());
        Assert.EndsWith("zoom 35.0, pitch 45, yaw 145", CameraLine());
        Run("key CameraControls/ResetPositionLocation", "wait 2");
        Assert.Equal("camera: at (0.0, 0.0), zoom 35.0, pitch 45, yaw 45", CameraLine());
    }

    [Fact]
    public void ZoomStopsAtItsBounds_PitchAt15And80_YawWraps()
    {
        // No meteors: an impact shakes the camera.
        StartPlanet(meteors: false);
        Run("key CameraControls/Zoom 100", "wait 2");
        Assert.Contains("zoom 10.0", CameraLine());
        Run("key CameraControls/Zoom -100", "wait 2");
        Assert.Contains("zoom 80.0", CameraLine());

        Run("key CameraControls/Rotate 0,1000", "wait 1");
        Assert.EndsWith("pitch 15, yaw 45", CameraLine());
        // A key press reports its value as started and as performed: the turn counts twice.
        Run("key CameraControls/Rotate 1650,-1000", "wait 1");
        Assert.EndsWith("pitch 80, yaw 15", CameraLine());
    }

    [Fact]
    public void EventLogJumpsTheCameraToTheEventsTile_BuildingShakesTheCamera()
    {
        StartPlanet(meteors: false);
        PlaceMainBuilding();
        Assert.Contains(", shaking", Run("wait 1.1", "screen"));
        Assert.DoesNotContain(", shaking", Run("wait 1", "screen"));

        // Two meteors, as the meteor cheat sends them; paused, they hang in the air while their warnings are used.
        var tiles = Planet.Current.ActiveSector.Tiles.Values.OrderBy(t => t.GridPosition.x + t.GridPosition.y);
        var (first, second) = (tiles.First(), tiles.Last());
        var meteors = Planet.Current.ActiveSector.GetComponentInChildren<MeteorDesaster>();
        Run("click PauseButton");
        meteors.execute(first);
        meteors.execute(second);
        Assert.Equal(2, Lines(Screen(), "EventButton_Label: Meteor incoming!"));

        // The key jumps to the oldest event, the button to its own; each is then gone from the log.
        Run("key CameraControls/JumpToEvent", "wait 3");
        Assert.InRange(Vector2.Distance(first.transform.position._xz(), PlayerMovement.Instance.transform.position._xz()), 0f, 0.1f);
        Assert.Equal(1, Lines(Screen(), "EventButton_Label"));
        Run("click EventButton(Clone)", "wait 3");
        Assert.InRange(Vector2.Distance(second.transform.position._xz(), PlayerMovement.Instance.transform.position._xz()), 0f, 0.1f);
        Assert.Equal(0, Lines(Screen(), "EventButton_Label"));
        // The focus gave the camera keys back.
        Run("key CameraControls/ResetPositionLocation", "wait 2");
        Assert.StartsWith("camera: at (0.0, 0.0)", CameraLine());
    }

    [Fact]
    public void ErrorShowsForFourSeconds_TooltipAfterOneSecond_TileAndHintTexts()
    {
        StartPlanet();
        Assert.Contains("HintText: Move the camera with WASD or the arrow keys.", Screen());
        var wood = Planet.Current.ActiveSector.Tiles.Values.First(t => t.Config.name == "Wood").GridPosition;
        Assert.Contains("TileTooltipText: Woods", Run($"hover {wood.x} {wood.y}", "screen"));

        // A portal costs more material than the sector has.
        PlaceMainBuilding();
        var site = SiteFor<PortalBuilding>();
        Run("key Menus/Build" + System.Array.IndexOf(PlanetBuildings.MenuOrder, typeof(PortalBuilding)), $"tile {site.x} {site.y}");
        Assert.Contains("ErrorMessageText: not enough resources", Run("wait 3.8", "screen"));
        Assert.DoesNotContain("ErrorMessageText", Run("wait 0.3", "screen"));

        Assert.DoesNotContain("\nTooltipText", Run("point PauseButton", "wait 0.9", "screen"));
        Assert.Contains("\nTooltipText: Pause", Run("wait 0.2", "screen"));
        Assert.DoesNotContain("\nTooltipText", Run("point SpeedUpButton", "screen"));
        Assert.Contains("\nTooltipText: Fast forward", Run("wait 1.1", "screen"));
        Assert.Contains("HintText: Rotate the camera with Q and E.", Run("wait 15", "screen"));
    }

    [Fact]
    public void TooltipStaysWhileAnotherTargetLeaves_PausedButtonOffersResume()
    {
        StartPlanet();
        Run("point SpeedUpButton", "wait 1.1", "point PauseButton", "click PauseButton", "wait 1.1");
        Assert.Contains("\nTooltipText: Resume", Screen());

        // The other button was left after its delay: its going away asks to hide a tooltip it no longer owns.
        GameObject.Find("SpeedUpButton").SetActive(false);
        Assert.Contains("\nTooltipText: Resume", Screen());
        GameObject.Find("PauseButton").SetActive(false);
        Assert.DoesNotContain("\nTooltipText", Screen());
    }
}
