/*
 * Represents one grid cell of a planet sector. Assigning Config or NormalizedHeight rebuilds the
 * visual. RefreshTileVisual instantiates a config prefab chosen by the tile's seed, then runs the
 * ITileEffect components in priority order; these pick geometry, rotate it and fill PropsMesh,
 * which then becomes the props mesh. Placing a building hides the props and notifies the effects
 * and listeners, and attribute queries combine config base factors with neighbour-dependent
 * modifiers.
 */
using System;
using System.Linq;
using DefaultNamespace.upgrades;
using JetBrains.Annotations;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering;
using Random = UnityEngine.Random;

public class Tile : MonoBehaviour
{
    public static readonly Vector2Int[] N4NeighbourOffsets = { Vector2Int.up, Vector2Int.right, Vector2Int.down, Vector2Int.left };
    public static readonly Vector2Int[] N8NeighbourOffsets = { Vector2Int.up, Vector2Int.up + Vector2Int.right, Vector2Int.right, Vector2Int.down + Vector2Int.right, Vector2Int.down, Vector2Int.down + Vector2Int.left, Vector2Int.left, Vector2Int.up + Vector2Int.left };

    private TilePositionTypes _tilePositionType;
    private TileConfig _activeConfig;
    private GameObject _tileVisual = default;

    [SerializeField]
    public MeshFilter propsMeshFilter;
    [SerializeField]
    private Transform parentForTile = default;

    private PlanetSector _gameWorld;
    private Vector2Int _gameworldPosition;

    private int _edgeDirection;
    private float _normalizedHeight;

    private bool hasBuilding;

    public DynamicMesh PropsMesh { get; private set; } = new DynamicMesh("Props");

    // Global Events
    public NoArgumentCallback BuildingCreatedCallback { get; } = new NoArgumentCallback();
    public NoArgumentCallback OnDestroyCallback { get; } = new NoArgumentCallback();

    public Vector3 LocalPosition => PlanetSector.GridToLocalPos(GridPosition, NormalizedHeight);
    public int EdgeDirection => _edgeDirection;
    public Vector2Int GridPosition => _gameworldPosition;

    public PlanetSector Sector
    {
        get => _gameWorld;
        private set => _gameWorld = value;
    }

    public bool IsBorderTile => N4Neighbours.Length < 4;

    /// <summary>
    /// Derived only from the grid position, so every random choice seeded by it repeats for the
    /// same cell across refreshes.
    /// </summary>
    public int Seed => GridPosition.GetHashCode();

    /// <summary>
    /// Each access builds a new array from sector lookups and drops positions outside the sector.
    /// </summary>
    public Tile[] N4Neighbours => N4NeighbourOffsets.Select(offset => Sector.GetTileOrDefault(GridPosition + offset))
        .Where(tile => tile != null).ToArray();

    public Tile[] N8Neighbours => N8NeighbourOffsets.Select(offset => Sector.GetTileOrDefault(GridPosition + offset))
        .Where(tile => tile != null).ToArray();

    public TileConfig Config
    {
        get => _activeConfig;
        set
        {
            _activeConfig = value;
            RefreshTileVisual();
        }
    }


    public float NormalizedHeight
    {
        get => _normalizedHeight;
        set
        {
            _normalizedHeight = value;
            RefreshTileVisual();

        }
    }

    public bool HasBuilding => hasBuilding;

    /// <summary>
    /// A tile is in range when its squared grid distance to some building's tile is at most the
    /// square of that building's expansion, truncated to int. With expansion 2, offset (1,1) is in
    /// range because 2 ≤ 4, and (2,1) is not because 5 &gt; 4.
    /// </summary>
    public bool IsInBuildArea => Sector.BuildingsByTile.Values.Any(build => (int) build.BuildAreaExpansion * (int)build.BuildAreaExpansion >= (build.OccupiedTile.GridPosition - GridPosition).sqrMagnitude);


    public TilePositionTypes TilePositionType => _tilePositionType;

    public void init(Vector2Int gameworldPosition, PlanetSector gameworld, int edgeDirection,
        TilePositionTypes positionType, TileConfig tileConfig, float normalizedHeight)
    {
        _gameworldPosition = gameworldPosition;
        Sector = gameworld;
        // Height is set through the property, which positions the tile and refreshes it; on a
        // fresh tile the config is still null there, so no prefab is built. The config is then
        // written to the field without a refresh, so a later Config assignment or
        // RefreshTileVisual call builds the visual after edge direction and position type are set.
        NormalizedHeight = normalizedHeight;
        _activeConfig = tileConfig;
        _edgeDirection = edgeDirection;
        _tilePositionType = positionType;
    }

    public void RefreshTileVisual()
    {
        transform.localPosition = PlanetSector.GridToLocalPos(GridPosition, NormalizedHeight);

        if (_tileVisual != null)
            DestroyImmediate(_tileVisual);

        if (Config == null)
            return;

        // The hash is negative for about half the positions, so the remainder's absolute value is
        // the index.
        var variant = Mathf.Abs(Seed % Config.Prefabs.Count);
        // Seed -7 with 3 prefabs gives -7 % 3 = -1 and therefore variant 1; an empty prefab list
        // makes the modulo throw.
        _tileVisual = Instantiate(Config.Prefabs[variant], parentForTile);

        // A fresh mesh is made before the effects run, so props from the previous visual are
        // discarded and the effects append only to this one.
        PropsMesh = new DynamicMesh("Props");
        
        // Effects on parentForTile itself and anywhere under the new visual run in ascending
        // Priority: geometry selection (-1000), then rotation (-5), then prop scattering (0).
        var eventReceivers = parentForTile.GetComponents<ITileEffect>()
                                    .Concat(_tileVisual.GetComponentsInChildren<ITileEffect>())
                                    .OrderBy(e => e.Priority());
        foreach (var receiver in eventReceivers)
            receiver.Init(this);

        propsMeshFilter.mesh = PropsMesh.ToMesh();
        
        propsMeshFilter.gameObject.SetActive(!hasBuilding);
        propsMeshFilter.GetComponent<Renderer>().materials = PropsMesh.Submeshes.Keys.ToArray();

    }

    /// <summary>
    /// Clearing the flag only stores it. Setting it needs a built visual; it then tells the
    /// visual's effects, hides the props and fires BuildingCreatedCallback.
    /// </summary>
    public void SetHasBuilding(bool hasBuilding)
    {
        this.hasBuilding = hasBuilding;

        if (!this.hasBuilding)
            return;

        foreach (var receiver in _tileVisual.GetComponentsInChildren<ITileEffect>())
            receiver.OnBuildingPlaced();

        propsMeshFilter.gameObject.SetActive(false);

        BuildingCreatedCallback.notify();
    }

    public AbstractBuilding GetBuilding() => Sector.GetBuilding(this);

    public bool HasSpaceAndInRange(AbstractBuilding building)
    {
        bool isInRange = !building.NeedsBuildArea || IsInBuildArea;

        return !HasBuilding && isInRange;
        
    }

    public bool CanBuildBuilding(AbstractBuilding building) => HasSpaceAndInRange(building) && building.IsValidTile(this);

    private void OnDestroy()
    {
        OnDestroyCallback.notify();
    }

    public float AttributeBaseValue(TileAttribute attribute)
    {
        // Looks up the config entry for this attribute; a missing entry is logged and treated as a
        // factor of 0.
        var entry = Config.TileProperties.Find(entry => entry.Attribute == attribute);
        if (entry == null)
        {
            Debug.LogError($"no {attribute} attribute entry found for tile {Config.name}");
            return 0;
        }
        return entry.Factor;
    }

    public float GetAttributeValue(TileAttribute attribute)
    {
        return AttributeBaseValue(attribute) * attribute.FromTile(this);
    }

    public bool hasTag(TileTag tileTag)
    {
        // True only when every bit of tileTag is set, so a combined tag needs all of its flags.
        return (Config.TileTagFlags & tileTag) == tileTag;
    }

    public enum TilePositionTypes
    {
        Inner,
        Edge,
        CornerLeft,
        CornerRight,
        Balcony
    }
}
