using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Job 20: meteors fall on the sectors as often as the planet's biome says and destroy what they
/// hit; missile factories shoot down those aimed at tiles in their range, one missile each.
/// </summary>
public class MeteorTests : ExcursionHostTest
{
    /// <summary>Drops a meteor onto the tile, as the placemeteor cheat does.</summary>
    private void Meteor(Tile tile)
    {
        SubmitCheat("placemeteor");
        Run("tile " + At(tile));
    }

    [Fact]
    public void MeteorsFallOverTime_AnnouncedInTheEventLog_AndDestroyTheBuildingTheyHit()
    {
        StartTrip();
        var main = PlaceMain();
        var house = Build<HouseBuilding>(0, Around(main.OccupiedTile, PlanetScene.Tiles.Wood));
        for (int i = 0; i < 300 && Sector.InterceptableObjects.Count == 0; i++)
        {
            Run("wait 1");
        }
        var screen = Screen();
        Assert.Contains("meteors falling: 1", screen);
        Assert.Contains("EventButton_Label: Meteor incoming!", screen);
        Assert.Contains("meteors falling: 0", Run("wait 5", "screen"));

        Meteor(house.OccupiedTile);
        screen = Run("wait 5.5", "screen");
        Assert.True(house == null);
        Assert.False(house.OccupiedTile.HasBuilding);
        Assert.Contains("EventButton_Label: A building was destroyed!", screen);
        Assert.Contains("meteors falling: 0", screen);
    }

    /// <summary>The chance of a meteor each tick is the intensity (per biome) times 0.0001; the tutorial planet has none.</summary>
    [Fact]
    public void MeteorsComeAsOftenAsThePlanetsBiomeSays()
    {
        // Planet 3 is volcanic, intensity 1600.
        const int intensity = 1600;
        StartTripTo(3, 0);
        int hits = 0;
        Action<Tile> count = _ => hits++;
        GlobalEvents.TileDestroyedEvent += count;
        try
        {
            int tick = Planet.GameTick;
            Run("click SpeedUpButton", "click SpeedUpButton", "click SpeedUpButton", "wait 100");
            double expected = (Planet.GameTick - tick) * intensity * 0.0001;
            Assert.InRange(hits, expected * 0.5, expected * 1.5);
        }
        finally
        {
            GlobalEvents.TileDestroyedEvent -= count;
        }
    }

    /// <summary>
    /// A factory stores up to four missiles and fires one at each meteor aimed within two tiles
    /// (straight distance) of it; a meteor beyond or one too many lands.
    /// </summary>
    [Fact]
    public void AFactoryInterceptsTheMeteorsAimedWithinItsRange_OneMissileEach_UpToFourStored()
    {
        StartTripTo(0, 0, "MissileDefBuilding");
        var main = PlaceMain();
        var factory = Build<AntiMeteorMissileFactoryBuilding>(6, Around(main.OccupiedTile, PlanetScene.Tiles.Wood));
        var centre = factory.OccupiedTile.GridPosition;
        Run("click SpeedUpButton", "click SpeedUpButton", "click SpeedUpButton", "wait 12", "click SlowDownButton", "click SlowDownButton", "click SlowDownButton");
        Assert.Equal(4, factory.MissilesInStorage);
        Assert.Contains($"missile factory at {centre}: 4 missiles", Screen());

        // Five meteors within reach (the last one too many), one just beyond; none on the main building.
        float Distance(Tile tile) => (tile.GridPosition - centre).magnitude;
        var free = Sector.Tiles.Values.Where(tile => tile != main.OccupiedTile).OrderBy(Distance).ThenBy(tile => tile.GridPosition.x).ThenBy(tile => tile.GridPosition.y).ToList();
        var targets = free.Take(5).Append(free.First(tile => Distance(tile) > 2f)).ToList();
        Assert.True(Distance(targets[4]) <= 2f);
        int hits = 0;
        Action<Tile> count = _ => hits++;
        GlobalEvents.TileDestroyedEvent += count;
        try
        {
            targets.ForEach(Meteor);
            Run("wait 1");
            var meteors = Sector.InterceptableObjects.Iterator.ToList();
            Assert.Equal(targets.Select(tile => tile.GridPosition), meteors.Select(meteor => meteor.TargetPositions.Single()));
            Assert.Equal(new[] { true, true, true, true, false, false }, meteors.Select(meteor => meteor.IsIntercepted));
            Assert.Equal(0, factory.MissilesInStorage);
            Assert.Contains("meteors falling: 6, 4 intercepted", Screen());

            Run("wait 5");
            Assert.Equal(0, Sector.InterceptableObjects.Count);
            Assert.Equal(2, hits);
            Assert.True(factory != null);

            // Hovering a factory shows its whole range, though a second factory's range overlaps it.
            Sector.AddResource(Resource.MATERIAL, 5);
            Build<AntiMeteorMissileFactoryBuilding>(6, Around(factory.OccupiedTile, PlanetScene.Tiles.Wood));
            Run("hover " + At(main.OccupiedTile), "hover " + At(factory.OccupiedTile));
            Assert.Equal(Sector.Tiles.Values.Where(tile => Distance(tile) <= 2f).ToHashSet(), AntiMeteorMissileFactoryBuilding.CoveredTiles[Sector].Keys.ToHashSet());
        }
        finally
        {
            GlobalEvents.TileDestroyedEvent -= count;
        }
    }
}
