/*
 * Represents one planet sector as a Unity component that owns a generated grid of tiles, a storage
 * per resource, the buildings keyed by the tile they stand on, and a list of long productions kept
 * in priority order. Tiles and InterceptableObjects are only set in Init, which registers the
 * sector with the current planet, generates the tiles and starts an intro routine that pauses the
 * world while sector animations play. TickMainLoop runs the sector's per-tick work in a fixed
 * order: tick listeners, production cycle, enabled buildings, then long productions, finishing any
 * that are fully paid. CreateBuilding and DestroyBuilding keep the tile-to-building map and each
 * tile's building flag in sync, and losing the main building or portal destroys the whole sector.
 * Destruction plays animations under a world pause before the GameObject is destroyed, and
 * OnDestroy then removes the sector from the planet.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;
using Random = System.Random;

[RequireComponent(typeof(TileGenerator))]
public class PlanetSector : MonoBehaviour, ModifyableVariable.IContext
{
    /// <summary>
    /// Footprint of one tile in world units along x and z; GridToLocalPos multiplies grid
    /// coordinates by these.
    /// </summary>
    public const float TileWidth = 2.0f;
    public const float TileLength = 2.0f;
    /// <summary>
    /// Scales normalized height into local y, so a normalized height of 0.5 becomes y = 5.
    /// </summary>
    public const float WorldHeightRange = 10.0f;

    private TileGenerator tileGenerator;
    [SerializeField] private TileWaveConfig buildingBuiltTileWaveConfig;
    [SerializeField] private TileWaveConfig mainBuildingBuiltTileWaveConfig;
    [SerializeField] private TilePropGenerationPipeline tilePropGenerationPipeline;

    // Every resource has an unbounded storage from the start, so the creation callback can add
    // settlers before Init runs.
    private readonly Dictionary<Resource, CappedInt> SectorResourceStorages =
        ((Resource[])Enum.GetValues(typeof(Resource))).ToDictionary(resource => resource, resource => new CappedInt(0, 0, int.MaxValue));

    /// <summary>
    /// Ordered by descending Priority by RegisterLongProduction, and TickMainLoop ticks in this
    /// order.
    /// </summary>
    private readonly List<ILongProduction> prioritySortedLongProductions = new();

    /// <summary>
    /// At most one building per tile; SetBuildingAtTile is the only code here that writes to this
    /// map.
    /// </summary>
    [CanBeNull] private Dictionary<Tile, AbstractBuilding> buildingsByTile = new();

    [SerializeField] private MainBuildingTileSelection MainBuildingselection;

    public ModifyableVariable.IContext ParentScope => Planet;

    /// <summary>
    /// Example: grid (3, -1) with normalized height 0.5 gives local (6, 5, -2), relative to the
    /// sector's transform.
    /// </summary>
    public static Vector3 GridToLocalPos(Vector2Int grid, float normalizedHeight)
    {
        return new Vector3(grid.x * TileWidth, normalizedHeight * WorldHeightRange, grid.y * TileLength);
    }

    public Vector3 GridToWorldPos(Vector2Int grid, float normalizedHeight) =>
        transform.TransformPoint(GridToLocalPos(grid, normalizedHeight));

    public Planet Planet => Planet.Current;

    public int Index { get; private set; }

    [UsedImplicitly]
    public PlanetSector NextSector => Planet.NextSector(this);

    [UsedImplicitly]
    public PlanetSector PreviousSector => Planet.PreviousSector(this);

    [UsedImplicitly]
    public bool IsActiveSector => Planet.ActiveSector == this;

    [UsedImplicitly]
    public bool IsCapitolSector => this == this.Planet.PlanetSectors.Last();
    
    
    [UsedImplicitly]
    public event Action<PortalBuilding> OnPortalBuilt;
    
    [UsedImplicitly]
    public event Action<PlanetSector> OnSectorInitialized;

    /// <summary>
    /// Deterministic per sector: a Random seeded with the planet seed (0 without a planet) discards
    /// Index values first, so Index 2 returns the third draw and the same planet seed and index
    /// always give the same sector seed.
    /// </summary>
    public int Seed
    {
        get
        {
            Random random = new Random(this.Planet?.Seed ?? 0);
            for (int i = 0; i < Index; i++)
            {
                random.Next();
            }

            return random.Next();
        }
    }


    [field: SerializeField] public Material TilePropMaterial { get; private set; }

    public Dictionary<Vector2Int, Tile> Tiles { get; private set; }

    [CanBeNull]
    [UsedImplicitly]
    public Tile GetTileOrDefault(Vector2Int GridPosition)
    {
        return Tiles.GetValueOrDefault(GridPosition);
    }

    public List<Tile> GetTilesByTag(TileTag tag)
    {
        return Tiles.Values.Where(tile => tile.hasTag(tag)).ToList();
    }

    public Tile GetMostCentralTileByTag(TileTag tag)
    {
        var tiles = GetTilesByTag(tag);
        if (tiles.Count == 0)
            return null;

        // Squared distance from grid origin keeps the same order as true distance without a square
        // root; OrderBy is stable, so ties go to the first tile in dictionary order.
        return tiles.OrderBy(tile => tile.GridPosition.sqrMagnitude).First();
    }

    public List<Tile> GetN8Neighbours(Vector2Int position)
    {
        // Offsets that land off the grid or on removed tiles are dropped, so edge tiles return
        // fewer neighbours.
        return Tile.N8NeighbourOffsets.Select(offset => GetTileOrDefault(position + offset)).Where(
            tile => tile != null).ToList();
    }

    public List<Tile> GetN4Neighbours(Vector2Int position)
    {
        return Tile.N4NeighbourOffsets.Select(offset => GetTileOrDefault(position + offset)).Where(
            tile => tile != null).ToList();
    }
    [field: SerializeField] public RocketManager RocketManager { get; private set; }

    [UsedImplicitly] public bool HasRocketPart => RocketManager.HasRocket;

    public ObjectList<IInterceptableObject> InterceptableObjects { get; private set; }

    public void Init(int sectorCreatedCounter, List<SectorGenerationModifier> mods)
    {
        tileGenerator = GetComponent<TileGenerator>();
        
        // Created fresh on every Init, which discards any list from an earlier call.
        InterceptableObjects = new ObjectList<IInterceptableObject>();

        Planet.Current.RegisterSector(this);

        Index = sectorCreatedCounter;

        // Only the first sector gets starting material.
        if (Index == 0)
        {
            // Added before tiles are generated; the storage already exists because every resource
            // is filled in at construction.
            AddResource(Resource.MATERIAL,GlobalValues.NewSectorStartingMaterial);
        }

        // Tiles are keyed by grid position; ToDictionary throws if the generator returns two tiles
        // with the same position.
        Tiles = tileGenerator.generate(mods).ToDictionary(tile => tile.GridPosition);

        foreach (var tile in Tiles.Values)
        {
            tile.RefreshTileVisual();
        }

        // Unity runs a started coroutine synchronously up to its first yield, so the input state
        // change and animation setup happen before OnSectorInitialized listeners run.
        StartCoroutine(OnStartRoutine());
        OnSectorInitialized?.Invoke(this);
    }

    [UsedImplicitly]
    public static bool AutomaticBuildmodeOnPlanetSector { get; set; } = true;
        

    private IEnumerator OnStartRoutine()
    {
        if (AutomaticBuildmodeOnPlanetSector)
        {
            GameplayInputHandler.Instance.TryEnterState(new InputWaitState());
        }

        // Every ISectorAnimations component on this GameObject contributes one routine; they are
        // awaited together below.
        var animationRoutines = this.GetComponents<ISectorAnimations>().Select(anim => anim.OnSectorSpawned(this))
            .ToList();
         

        //Pause the world during the intro
        using (new WorldPauseHandle())
        {
            // Waits until all intro animations finish; leaving the using block disposes the handle
            // and ends the world pause.
            yield return CoroutineUtil.AsParallelEnumarator(animationRoutines);
        }

        GameplayInputHandler.Instance.ExitStateFinished();
        GlobalEvents.NewSectorDiscovered?.Invoke(this);
        
        if(AutomaticBuildmodeOnPlanetSector)
        {
            // Only in automatic mode: asks the player to choose the main building's tile.
            BuildMainBuilding();
        }
    }

    public event Action OnTick;
    
    [UsedImplicitly]
    public ProductionCycle ProductionCycle { get; private set; } = new ProductionCycle();

    public void TickMainLoop()
    {
        OnTick?.Invoke();

        // Production runs before building ticks, so buildings see this tick's production results.
        ProductionCycle.DoProductionStep();

        // Disabled buildings stay in the map but are skipped.
        foreach (var building in BuildingsByTile.Values.Where(building => !building.Disabled))
        {
            building.OnBuildingTick();
        }

        foreach (var longProduction in this.prioritySortedLongProductions)
        {
            longProduction.Tick();
        }

        // ToList takes a snapshot because UnregisterLongProduction removes items from the list
        // being filtered; a production counts as finished once consumed material equals its total
        // cost.
        foreach (var production in this.prioritySortedLongProductions.Where(
                     production => production.ConsumedMaterial == production.TotalMaterialCost).ToList())
        {
            // Removed before OnProductionFinished, so the callback sees the production already
            // gone from the list.
            UnregisterLongProduction(production);
            production.OnProductionFinished(this);
        }

        if (RocketManager.HasRocket && RocketManager.RocketDone)
        {
            Planet.OnRocketBuild(this);
        }
    }

    [UsedImplicitly]
    public void DoDestroy()
    {
        // Clears the hover so it does not keep pointing at a tile of a sector that is going away.
        if(TileSelectionManager.HoveredTile?.Sector == this) TileSelectionManager.HoveredTile = null;
        StartCoroutine(OnDestructionRoutine());
    }

    private IEnumerator OnDestructionRoutine()
    {
        var animationRoutines = this.GetComponents<ISectorAnimations>()
            .Select(anim => anim.OnSectorDestroyed(this)).ToList();


        using (new WorldPauseHandle())
        {
            yield return CoroutineUtil.AsParallelEnumarator(animationRoutines);
        }

        GlobalEvents.SectorDestroyed?.Invoke(this, this.Planet);
        // Destroying the GameObject leads Unity to call OnDestroy, which detaches the sector from
        // the planet and raises OnDestroyed.
        Destroy(gameObject);
    }

    public event Action OnDestroyed;

    [UsedImplicitly]
    public void OnDestroy()
    {
        Planet?.RemoveSector(this);
        OnDestroyed?.Invoke();
    }

    [UsedImplicitly]
    public int AvailableSettlersOnSector()
    {
        return Mathf.RoundToInt(SectorResourceStorages[Resource.FROZEN_SETTLERS].Current);
    }

    [UsedImplicitly]
    public int AvailableMaterialOnSector()
    {
        return SectorResourceStorages[Resource.MATERIAL].Current;
    }

    public int AmountSettlersOnSector()
    {
        // Total settlers are the frozen ones in storage plus those currently housed in every
        // HouseBuilding.
        return AvailableSettlersOnSector() + Buildings.FindAll(b => b is HouseBuilding)
            .Sum(b => (b as HouseBuilding).CurrentHousedSettlers);
    }

    /// <summary>
    /// Example: Max 100, Current 90, amount 25 gives spaceLeft 10, overflow 15 and a false result;
    /// the whole amount is still added to the storage.
    /// </summary>
    public bool AddResource(Resource resource, int amount, out int overflow)
    {
        int spaceLeft = SectorResourceStorages[resource].Max - SectorResourceStorages[resource].Current;

        overflow = Mathf.Max(0, amount - spaceLeft);

        SectorResourceStorages[resource] += amount;

        return overflow == 0;
    }

    public void AddResource(Resource resource, int amount)
    {
        SectorResourceStorages[resource] += amount;
    }

    public void RemoveResource(Resource resource, int amount)
    {
        SectorResourceStorages[resource] -= amount;
    }

    public int GetResource(Resource resource)
    {
        // Every enum value is added at construction, so the fallback of 0 only applies to a
        // resource missing from the map.
        return SectorResourceStorages.GetValueOrDefault(resource)?.Current ?? 0;
    }

    public int GetResourceCapacity(Resource resource)
    {
        return SectorResourceStorages.GetValueOrDefault(resource)?.Max ?? 0;
    }

    public IReadOnlyList<ILongProduction> PrioritySortedLongProductions => this.prioritySortedLongProductions;

    public void RegisterLongProduction(ILongProduction production)
    {
        // Inserts before the first entry with a strictly lower priority, so equal priorities keep
        // registration order. Example: priorities [5,3,3,1] plus a new 3 gives index 3 and
        // [5,3,3,3,1]; if none is lower, it is appended.
        int index =
            prioritySortedLongProductions.FindIndex(oldProduction => oldProduction.Priority < production.Priority);
        index = index < 0 ? prioritySortedLongProductions.Count : index;
        prioritySortedLongProductions.Insert(index, production);

        production.OnProductionStarted(this);
    }

    public void UnregisterLongProduction(ILongProduction production)
    {
        prioritySortedLongProductions.Remove(production);
    }

    public void SendResource(Resource resource, int amount)
    {
        Planet.SendResource(this, resource, amount);
    }
    
    [field: UsedImplicitly]
    public event Action<AbstractBuilding> OnBuildingBuilt;

    [UsedImplicitly]
    public MainBuilding MainTower { get; private set; }
    
    [UsedImplicitly]
    public PortalBuilding Portal { get; private set; }

    [UsedImplicitly]
    public bool HasMainTower => MainTower != null;
    
    [UsedImplicitly]
    public bool HasPortal => Portal != null;
    
    [UsedImplicitly]
    public bool PortalIsActive => Portal?.IsPortalActive ?? false;
    
    [UsedImplicitly]
    public IReadOnlyDictionary<Tile, AbstractBuilding> BuildingsByTile => this.buildingsByTile;
    
    [UsedImplicitly]
    public List<AbstractBuilding> Buildings => this.buildingsByTile.Values.ToList();

    [CanBeNull]
    public AbstractBuilding CreateBuilding(AbstractBuilding template, Tile tile, bool requiresResources = true)
    {
        // Occupancy is checked in the tile's own sector map, not necessarily this one.
        if (tile.Sector.BuildingsByTile.ContainsKey(tile)) return null;

        if (requiresResources)
        {
            // All costs are checked before any is deducted, so a failed build charges nothing.
            if (template.ConstructionCosts.Any(r => SectorResourceStorages[r.Key].Current < r.Value))
            {
                GlobalEvents.ShowErrorMessageCommand.Invoke("not enough resources", this);
                return null;
            }

            foreach (var resource in template.ConstructionCosts)
            {
                // Deducted only after every cost check passed.
                SectorResourceStorages[resource.Key] -= resource.Value;
            }
        }

        // Building on a sector makes it the planet's active sector.
        Planet.ActiveSector = this;
        // Uses the top of the tile's collider, so the building sits on the tile surface.
        var pos = new Vector3(tile.transform.position.x,
            tile.GetComponent<Collider>().bounds.max.y,
            tile.transform.position.z);
        var building = Instantiate(template, pos, Quaternion.identity, transform);

        building.Sector = this;
        building.OccupiedTile = tile;
        // Mapped before OnBuildingConstructed, so the building is already registered on its tile
        // when that hook runs.
        SetBuildingAtTile(tile, building);

        building.OnBuildingConstructed();

        // ??= keeps the first main building and portal; later ones do not replace them.
        this.MainTower ??= building as MainBuilding;

        this.Portal ??= building as PortalBuilding;

        this.ProductionCycle.Register(building);
        // The production cycle drops the building when the building raises its own OnDestroyed.
        building.OnDestroyed += () => this.ProductionCycle.Unregister(building);

        OnBuildingBuilt?.Invoke(building);

        //Only building with a portal can unblock the sector
        if (building is PortalBuilding)
        {
            // OnPortalBuilt fires two seconds after construction through portalBuiltWait.
            StartCoroutine(portalBuiltWait(building as PortalBuilding));
        }

        //trigger some game events
        if (building is PortalBuilding)
        {
            GlobalEvents.PortalBuilt?.Invoke(building as PortalBuilding);
        }
        
        // Main buildings and portals use the larger wave config; every other building uses the
        // normal one.
        if(building is MainBuilding || building is PortalBuilding)
        {
            mainBuildingBuiltTileWaveConfig.wave(building.OccupiedTile);
        }
        else
        {
            buildingBuiltTileWaveConfig.wave(building.OccupiedTile);
        }
        StartCoroutine(timedShakeAfterBuild());
        

        GlobalEvents.BuildingBuilt?.Invoke(building);
        

        AutarkisLogger.Log(BuildingBuiltLogEntry.FromBuilding(building));

        return building;
    }

    IEnumerator timedShakeAfterBuild()
    {
        yield return new WaitForSeconds(1);
        GlobalEvents.ShakeCameraCommand?.Invoke(CameraShakeController.ShakeLevel.SUPERSHORT);
    }

    IEnumerator portalBuiltWait(PortalBuilding building)
    {
        yield return new WaitForSeconds(2);
        OnPortalBuilt?.Invoke(building);
    }

    [UsedImplicitly]
    [CanBeNull]
    public AbstractBuilding GetBuilding(Tile tile)
    {
        BuildingsByTile.TryGetValue(tile, out AbstractBuilding building);
        return building;
    }

    public void SetBuildingAtTile(Tile tile, AbstractBuilding building)
    {
        Dictionary<Tile, AbstractBuilding>
            buildingsByTile = this.buildingsByTile; //Coalesce to keep CanBeNull warnings away

        // A null building clears the tile rather than storing a null entry.
        if (building == null)
        {
            buildingsByTile.Remove(tile);
        }
        else
        {
            buildingsByTile[tile] = building;
        }

        // The tile's own building flag is kept in step with the map.
        tile.SetHasBuilding(building != null);
    }

    public void RemoveTile(Vector2Int position)
    {
        var tile = GetTileOrDefault(position);

        if (tile == null)
        {
            return;
        }

        if (tile.HasBuilding)
        {
            // The building is destroyed first so its tile entry is cleared before the tile leaves
            // the grid.
            DestroyBuildingOnTile(tile);
        }

        // Only removes the tile from the lookup; the tile's GameObject is not destroyed here.
        Tiles.Remove(position);
    }

    [UsedImplicitly]
    public bool DestroyBuildingOnTile(Tile tile, bool byPlayer = false)
    {
        return this.DestroyBuilding(GetBuilding(tile), byPlayer);
    }

    public bool DestroyBuilding(AbstractBuilding building, bool byPlayer = false)
    {
        if (building == null)
        {
            return false;
        }

        if (byPlayer)
        {
            // Only player-initiated removal calls the abandon hook.
            building.OnBeforeAbandon();
        }

        SetBuildingAtTile(building.OccupiedTile, null);
        // Unity destroys the object at the end of the frame, so the building's fields are still
        // readable below.
        Destroy(building.gameObject);

        if (building is MainBuilding or PortalBuilding)
        {
            //destroy main tower or portal on a destroyed tile and any other building remaining on the tile area
            //means the entire sector becomes unreachable -> so we destroy it
            Planet.DestroySector(this, true);
        }

        // Runs after the building flag is cleared, so the visual reflects the empty tile.
        building.OccupiedTile.RefreshTileVisual();

        return true;
    }

    public void BuildMainBuilding()
    {
        // Only opens a tile selection with this sector's main building settings; no building is
        // created here.
        TileSelectionManager.RequestSelection(MainBuildingselection);
    }
}
