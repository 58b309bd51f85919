/*
 * Keeps on-screen highlight markers in step with a static set of requested grid positions per
 * sector. The static Add, Remove and Clear methods only edit those requests. Each instance
 * registers every sector with the planet, and on each tick of a sector it compares the requests
 * with the markers it spawned, destroying stale markers and creating missing ones. So a request
 * shows up at the next tick of its sector.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TileHighlighter : MonoBehaviour
{
    [SerializeField] private GameObject tileHighlighter;
    [SerializeField] private Transform tileHighlighterParent;

    /// <summary>
    /// Markers spawned by this instance, per sector and grid position.
    /// </summary>
    private readonly Dictionary<PlanetSector, Dictionary<Vector2Int, GameObject>> HighlightInstances = new();
    /// <summary>
    /// Static so any code can request highlights without a reference to an instance.
    /// </summary>
    private static readonly Dictionary<PlanetSector, HashSet<Vector2Int>> HighlightedTiles = new();

    private void Start()
    {
        // Sectors already present are registered here; later ones arrive through OnSectorAdded.
        foreach (var sector in Planet.Current.PlanetSectors)
        {
            OnSectorAdded(sector);
        }
        Planet.Current.OnSectorAdded += OnSectorAdded;
        Planet.Current.OnSectorRemoved += OnSectorRemoved;
    }

    private void OnDestroy()
    {
        // The planet may already be gone during teardown.
        if (Planet.Current == null)
        {
            return;
        }
        Planet.Current.OnSectorAdded -= OnSectorAdded;
        Planet.Current.OnSectorRemoved -= OnSectorRemoved;
    }

    private void OnSectorAdded(PlanetSector sector)
    {
        // Keeps the set Add(Tile) may have created first for a tile of a not-yet-added sector.
        HighlightedTiles.TryAdd(sector, new HashSet<Vector2Int>());
        HighlightInstances.Add(sector, new Dictionary<Vector2Int, GameObject>());
        sector.OnTick += () => TickSector(sector);
    }

    private void OnSectorRemoved(PlanetSector sector)
    {
        // Pending requests for the sector are dropped along with its markers.
        HighlightedTiles.Remove(sector);
        foreach (var instance in HighlightInstances[sector])
        {
            Destroy(instance.Value);
        }
        HighlightInstances.Remove(sector);
        sector.OnTick -= () => TickSector(sector);
    }

    public static void AddRange(IEnumerable<Tile> tiles)
    {
        if (tiles == null)
        {
            return;
        }
        foreach (var tile in tiles)
        {
            Add(tile);
        }
    }

    public static void AddRange(IEnumerable<Tile> tiles, bool autoRemoveOnBuildingRemoval)
    {
        if (tiles == null)
        {
            return;
        }
        foreach (var tile in tiles)
        {
            Add(tile, autoRemoveOnBuildingRemoval);
        }
    }

    public static void Add(Tile tile)
    {
        if (!HighlightedTiles.ContainsKey(tile.Sector)) {
            HighlightedTiles[tile.Sector] = new HashSet<Vector2Int>();
        }
        HighlightedTiles[tile.Sector].Add(tile.GridPosition);
    }

    public static void Add(Tile tile, bool autoRemoveOnBuildingRemoval)
    {
        Add(tile);
        if (autoRemoveOnBuildingRemoval && tile.HasBuilding)
        {
            // Registered only if the tile has a building at this moment; the highlight is then
            // removed when that building is destroyed.
            tile.GetBuilding().OnDestroyed += () => Remove(tile);
        }
    }
    
    public static void RemoveRange(IEnumerable<Tile> tiles)
    {
        if (tiles == null)
        {
            return;
        }
        foreach (var tile in tiles)
        {
            Remove(tile);
        }
    }

    public static void Remove(Tile tile)
    {
        // A sector with no requests makes this a no-op.
        if (!HighlightedTiles.ContainsKey(tile.Sector))
        {
            return;
        }
        HighlightedTiles[tile.Sector].Remove(tile.GridPosition);
    }

    public static void Clear(PlanetSector sector)
    {
        if (!HighlightedTiles.ContainsKey(sector))
        {
            return;
        }
        // Markers for the sector disappear at its next tick.
        HighlightedTiles[sector].Clear();
    }

    private void TickSector(PlanetSector sector)
    {
        // Writing back the defaults makes later direct lookups for this sector succeed.
        var sectorHighlightInstances = HighlightInstances[sector] = HighlightInstances.GetValueOrDefault(sector) ?? new Dictionary<Vector2Int, GameObject>();
        var requestedHighlights = HighlightedTiles[sector] = HighlightedTiles.GetValueOrDefault(sector) ?? new HashSet<Vector2Int>();

        // With markers at (1,1) and (2,2) and requests (2,2) and (3,3), (1,1) is removed and (3,3)
        // is added.
        Vector2Int[] keysToRemove = sectorHighlightInstances.Keys.Where(tile => !requestedHighlights.Contains(tile)).ToArray();
        Vector2Int[] keysToAdd = requestedHighlights.Where(tile => !sectorHighlightInstances.ContainsKey(tile)).ToArray();

        foreach (var key in keysToRemove)
        {
            Destroy(sectorHighlightInstances[key]);
            sectorHighlightInstances.Remove(key);
        }

        foreach (var key in keysToAdd)
        {
            var instance = Instantiate(tileHighlighter, tileHighlighterParent);
            // The marker is pinned to the transform of the tile found at that position in
            // sector.Tiles.
            instance.GetComponent<PinScreenspaceToWorldspaceObject>().init(sector.Tiles[key].transform);
            sectorHighlightInstances[key] = instance;
        }
    }
}
