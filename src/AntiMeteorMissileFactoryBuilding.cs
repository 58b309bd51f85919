/*
 * Builds up a store of defense missiles at a rate set by production efficiency and fires them at
 * incoming objects whose target positions lie within its interception radius. Each tick first
 * tries to intercept, then adds production progress. Tile coverage is shared by all factories in a
 * static per-sector map of reference counts, which construction, destruction and hovering raise
 * and lower. The outline component redraws from that map whenever the changed event fires, and the
 * covering flag keeps each factory counted at most once per tile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class AntiMeteorMissileFactoryBuilding : AbstractBuilding
{
    // this is static so that I can catch location changes through positioning or through new building destruction.
    // The first PlanetSector is the planet
    public static readonly Dictionary<PlanetSector, Dictionary<Tile, int>> CoveredTiles = new();
    [SerializeField]
    private DefenseMissileController missileTemplate;
    /// <summary>
    /// Also the launch points for missiles; it needs at least as many entries as missiles can be
    /// stored, since a launch indexes it by the remaining count.
    /// </summary>
    public GameObject[] MissileVisuals;
    public GameObject ProgressCanvasRoot;
    public Image ProgressImage;

    private float progress;
    private bool covering;

    public override TileTag[] TileTagWhitelistFlags => new[] { TileTag.Solid };

    public override IReadOnlyDictionary<Resource, int> ConstructionCosts => new Dictionary<Resource, int>
    {
        { Resource.MATERIAL, 5 },
    };

    public static event Action OnCoveredTilesChanged;
    public int Capacity => GlobalValues.MissileFactoryCapacity;
    public int TicksPerMissile => GlobalValues.MissileFactoryTimePerMissile;
    public int MissilesInStorage { get; private set; }

    public event Action<int> OnMissileCountChanged;

    public override void OnBuildingTick()
    {
        // Interception runs before production, so a missile finished in this tick can be fired on
        // the next one at the earliest.
        TryIntercept();
        ProgressCanvasRoot.SetActive(MissilesInStorage < Capacity);
        if (MissilesInStorage < Capacity)
        {
            // Progress per tick is efficiency over ticks per missile, with the divisor floored at
            // 0.1; e.g. efficiency 1 and 4 ticks add 0.25, and since the loop needs progress
            // strictly above 1 the missile is stored on the fifth tick with 0.25 carried over.
            progress += CurrentEfficiency / Mathf.Max(0.1f, TicksPerMissile);
            ProgressImage.fillAmount = progress;
            while (progress > 1)
            {
                MissilesInStorage++;
                OnMissileCountChanged?.Invoke(MissilesInStorage);
                progress--;
            }
        }
    }

    /// <summary>
    /// Straight-line grid distance decides coverage; e.g. with radius 2 the offset (1,1), length
    /// about 1.41, is inside and (2,1), about 2.24, is outside. The radius is looked up with this
    /// building as context.
    /// </summary>
    Tile[] ProtectedTiles => Sector.Tiles.Values.Where(tile => (tile.GridPosition - OccupiedTile.GridPosition).magnitude <= GlobalValues.MissileFactoryInterceptionRadius[this]).ToArray();

    public override void OnBuildingConstructed()
    {
        base.OnBuildingConstructed();
        addTiles();
    }

    private void addTiles()
    {
        covering = true;
        if (!CoveredTiles.TryGetValue(Sector, out var dict))
        {
            dict = CoveredTiles[Sector] = new Dictionary<Tile, int>();
        }
        foreach (var tile in ProtectedTiles)
        {
            dict[tile] = dict.GetValueOrDefault(tile) + 1;
        }

        OnCoveredTilesChanged?.Invoke();
    }

    public override void OnBuildingDestroyed()
    {
        base.OnBuildingDestroyed();
        if (covering)
        {
            removeTiles();
        }
    }

    void removeTiles()
    {
        covering = false;
        if (!CoveredTiles.TryGetValue(Sector, out var dict))
        {
            dict = CoveredTiles[Sector] = new Dictionary<Tile, int>();
        }
        // Recomputes the same tile set as when adding, so the counts only balance if radius and
        // position stay the same in between.
        foreach (var tile in ProtectedTiles)
        {
            dict[tile] = dict.GetValueOrDefault(tile) - 1;
            // Tiles no longer covered by any factory are dropped, which takes them out of the
            // outline.
            if (dict[tile] <= 0)
            {
                dict.Remove(tile);
            }
        }
        // An empty sector entry is removed, so the outline then receives null for that sector.
        if (CoveredTiles[Sector].Count == 0)
        {
            CoveredTiles.Remove(Sector);
        }
        OnCoveredTilesChanged?.Invoke();
    }
    void OnEnable()
    {
        OnMissileCountChanged += UpdateMissileVisuals;
        // The hover event is static, so the matching removal in OnDisable stops a disabled factory
        // from still reacting to hovers.
        TileSelectionManager.OnTileHovered += TileHovered;
    }

    void OnDisable()
    {
        OnMissileCountChanged -= UpdateMissileVisuals;
        TileSelectionManager.OnTileHovered -= TileHovered;
    }

    /// <summary>
    /// Hovering this building shows its coverage and hovering anything else hides it; each
    /// factory counts its tiles at most once, so the shared counts of other factories stay.
    /// </summary>
    private void TileHovered(Tile tile)
    {
        if (tile == OccupiedTile && !covering)
        {
            addTiles();
        }
        else if (tile != OccupiedTile && covering)
        {
            removeTiles();
        }
    }

    void UpdateMissileVisuals(int count)
    {
        // Shows the first count slots and hides the rest.
        for (int i = 0; i < MissileVisuals.Length; i++)
        {
            MissileVisuals[i].SetActive(i < count);
        }
    }

    void TryIntercept()
    {
        if (MissilesInStorage == 0)
        {
            return;
        }
        if (Sector.InterceptableObjects.Count == 0)
        {
            return;
        }
        // Skips objects already claimed by this or another factory and those with no target
        // position in range; the array snapshot lets the loop claim targets without walking the
        // live collection.
        var possibleTargets = new Queue<IInterceptableObject>(Sector.InterceptableObjects.Iterator.Where(
            i => !i.IsIntercepted && i.TargetPositions.Any(IsPositionInRange)).ToArray());

        while (possibleTargets.Count > 0 && MissilesInStorage > 0)
        {
            var interceptable = possibleTargets.Dequeue();
            MissilesInStorage--;
            OnMissileCountChanged?.Invoke(MissilesInStorage);
            // Marking it claimed keeps other factories from firing at the same object.
            interceptable.IsIntercepted = true;
            // After the decrement the count indexes the slot of the missile just hidden, so the
            // missile launches from there.
            var originTransform = MissileVisuals[MissilesInStorage].transform;
            DefenseMissileController missile = Instantiate(missileTemplate, originTransform.position, originTransform.rotation, transform);
            missile.init(interceptable);
            // Flight time is the larger of half the time left and the time left minus 0.3, so the
            // missile arrives before impact; e.g. 2 s left gives 1.7 s and 0.4 s left gives 0.2 s.
            missile.flightDuration = Mathf.Max(interceptable.TimeTillImpact * .5f, interceptable.TimeTillImpact - .3f);
            // On arrival the target is killed and the missile object removed.
            missile.TargetReached = impactor => {
                interceptable.Kill();
                Destroy(missile.gameObject);
            };
        }
    }
    private bool IsPositionInRange(Vector2Int position)
    {
        return (position - OccupiedTile.GridPosition).magnitude <= GlobalValues.MissileFactoryInterceptionRadius[this];
    }
}
