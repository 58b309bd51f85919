/*
 * Shared base for every placeable building. It checks tiles by tag flags, offers construction
 * costs and production inputs and outputs for subclasses to override, and has a handle-based
 * disable switch and the demolish menu option. An outside manager fills CurrentProductionReport.
 * CurrentEfficiency is derived from that report, and OnBuildingTick books refined output into the
 * sector or the excursion. On destruction the OnBuildingDestroyed hook runs before the instance
 * and global events fire and the entry is logged. BuildingFXController reads
 * NormalizedActivityValue each frame to darken the meshes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

//Class for a generic buildings which can be implemented in various ways
public abstract class AbstractBuilding : MonoBehaviour, TileContextMenu.IOptionProvider, ModifyableVariable.IContext, IProductionMember, ISectorBasedObject
{
    [SerializeField]
    private Sprite AbandonIcon;
    [SerializeField]
    private ResourceText ResourceRefinedVFX;
    [SerializeField]
    private Sprite icon;

    /// <summary>
    /// Static, so one flag blocks demolishing of every building at once; CanAbandon reads it each
    /// time the option is checked.
    /// </summary>
    public static bool TutorialIsBlockingAbandon;



    #region General Building Data

    /// <summary>
    /// Strips the trailing "Building" from the concrete type name, e.g. HouseBuilding gives House,
    /// so subclass names are expected to end in that suffix; the result keys the translation
    /// entries below.
    /// </summary>
    public string BuildingName => GetType().Name.Substring(0, GetType().Name.Length - "Building".Length);
    public string NameTranslationKey => $"$buildings/{BuildingName}/name";
    public string DescriptionTranslationKey => $"$buildings/{BuildingName}/description";

    public PlanetSector Sector { get; set; }
    public Tile OccupiedTile { get; set; }
    public Vector2Int Position => OccupiedTile.GridPosition;

    public virtual int OutputDistributionRadius => 1;

    public Sprite Icon => icon;

    /// <summary>
    /// Each Disable call adds its own handle, so the building stays disabled until every caller has
    /// handed its handle back to Enable; removing an unknown handle changes nothing.
    /// </summary>
    private readonly HashSet<Guid> Disables = new();
    public void Disable(out Guid disableHandle)
    {
        disableHandle = Guid.NewGuid();
        Disables.Add(disableHandle);
    }
    public void Enable(Guid disableHandle)
    {
        Disables.Remove(disableHandle);
    }
    public bool Disabled => Disables.Count > 0;



    #endregion



    #region Event Handlers

    public event Action OnDestroyed;
    /// <summary>
    /// Subclass cleanup in OnBuildingDestroyed runs first, so listeners of the instance and global
    /// events see the building after it has released its own state, such as the factory's tile
    /// coverage.
    /// </summary>
    public void OnDestroy()
    {
        OnBuildingDestroyed();
        OnDestroyed?.Invoke();
        GlobalEvents.BuildingDestroyed?.Invoke(this);

        AutarkisLogger.Log(BuildingDestroyedLogEntry.FromBuilding(this));
    }

    #endregion


    #region Building Behaviour Properties

    public virtual float NormalizedActivityValue => CurrentEfficiency;

    public virtual bool NeedsBuildArea => true;

    public virtual TileTag[] TileTagWhitelistFlags { get; }
    public virtual TileTag TileTagBlacklistFlags => TileTag.Destroyed;


    public virtual ModifyableInt BuildAreaExpansion => GlobalValues.DefaultAreaExpansion;


    /// <summary>
    /// A tile passes if at least one whitelist entry has all of its bits present on the tile and no
    /// blacklist bit is present; e.g. the entry Liquid | Nature needs a tile tagged with both, and
    /// the default blacklist rejects any Destroyed tile.
    /// </summary>
    public virtual bool IsValidTile(Tile tile)
    {
        var isValid = TileTagWhitelistFlags.Any(flag => (flag & ~tile.Config.TileTagFlags) == 0);
        var isBlocked = (TileTagBlacklistFlags & tile.Config.TileTagFlags) > 0;

        return isValid && !isBlocked;
    }
    #endregion


    #region Resource and Modifier Data

    public virtual Dictionary<Resource, (int current, int? max)> StoredResources { get; set; } = new Dictionary<Resource, (int current, int? max)>();

    public virtual IProductionMember.InputEfficiencyMode EfficiencyMode => IProductionMember.InputEfficiencyMode.LinearMin;
    /// <summary>
    /// These defaults return a new empty dictionary on each read, meaning no cost, input or output;
    /// subclasses override only what they use.
    /// </summary>
    public virtual IReadOnlyDictionary<Resource, int> ConstructionCosts => new Dictionary<Resource, int>();
    public virtual IReadOnlyDictionary<Resource, int> BaseInput => new Dictionary<Resource, int>();
    public virtual IReadOnlyDictionary<Resource, int> BaseOutput => new Dictionary<Resource, int>();
    public virtual IReadOnlyDictionary<Resource, IProductionMember.RefinedProductionStats> RefinedResourceProduction => new Dictionary<Resource, IProductionMember.RefinedProductionStats>();
    public Dictionary<Resource, int> RefinedResourceProgress { get; } = new Dictionary<Resource, int>();
    Dictionary<Resource, int> IProductionMember.RefinedResourceProgress => RefinedResourceProgress;

    /// <summary>
    /// Hook for a subclass to scale the efficiency computed for it; the base leaves the value
    /// unchanged.
    /// </summary>
    public virtual void OnCalculateEfficiency(ref float EfficiencyOut) { }

    #endregion


    #region Ownership Data

    PlanetSector ISectorBasedObject.Sector()
    {
        return Sector;
    }

    public ModifyableVariable.IContext ParentScope => Sector;

    #endregion


    #region Abandon Action

    /// <summary>
    /// The condition is passed as a lambda, so CanAbandon is re-evaluated whenever the menu checks
    /// the option, not fixed when Options is read.
    /// </summary>
    public virtual TileContextMenu.ContextMenuOption[] Options => new TileContextMenu.ContextMenuOption[] {
        new TileContextMenu.ContextMenuOption(this, AbandonIcon, "$buildings/shared/contextMenu/demolish/label", "$buildings/shared/contextMenu/demolish/description", null, AbandonCallback, () => CanAbandon)
    };

    protected virtual bool CanAbandon => !TutorialIsBlockingAbandon;

    protected virtual void AbandonCallback()
    {
        Sector.DestroyBuilding(this, true);
    }

    #endregion


    #region ResourceProductionStep

    //this is updated by the building manager!
    public ProductionReport? CurrentProductionReport { get; set; }

    /// <summary>
    /// Derived on every read from the provided amounts of the latest report; before the first
    /// report, null is passed on to CalcEfficiency.
    /// </summary>
    public float CurrentEfficiency => ((IProductionMember)this).CalcEfficiency(CurrentProductionReport?.provided);

    public virtual void OnBuildingConstructed()
    {
        // remove the clone of the prefab
        if(deactivatedVisuals != null)
        {
            Destroy(deactivatedVisuals.gameObject);
        }
    }

    public virtual void OnBuildingTick()
    {
        if (!CurrentProductionReport.HasValue)
            return;

        foreach (KeyValuePair<Resource, int> refinedResource in CurrentProductionReport.Value.refined)
        {
            // Research is not stored in the sector but added to the running excursion's collected
            // total.
            if (refinedResource.Key == Resource.RESEARCH)
            {
                Galaxy.CurrentExcursion.CollectedResources += refinedResource.Value;
            }
            else
            {
                Sector.AddResource(refinedResource.Key, refinedResource.Value);
            }

            // One floating text per refined resource, parented to the building so it shows at its
            // position.
            ResourceText refinedText = Instantiate<ResourceText>(ResourceRefinedVFX, transform);
            refinedText.Resource = refinedResource.Key;
            refinedText.Current = refinedResource.Value.ToString();
        }
    }


    public virtual void OnBeforeAbandon()
    {
        // Refunds a share of each construction cost, rounded to an integer; e.g. a cost of 5 with
        // a refund amount of 0.6 returns 3.
        foreach (var (resource, value) in ConstructionCosts)
        {
            Sector.AddResource(resource, Mathf.RoundToInt(value * (GlobalValues.DemolishBuildingOptionRefundAmount)));
        }
    }


    public virtual void OnBuildingDestroyed()
    {

    }
    
    #endregion

    [SerializeField]
    private Transform deactivatedVisuals;
    public GameObject VisualsRoot;
}
/// <summary>
/// Darkens a building's meshes as its activity drops, smoothing the change over frames.
/// </summary>
public class BuildingFXController : MonoBehaviour
{
    private AbstractBuilding _building;
    [SerializeField]
    private GameObject visualsRoot;
    private MeshRenderer[] meshRenderers;
    [SerializeField]
    private AnimationCurve efficiencyToDarknessMappingCurve;
    [SerializeField]
    private SmoothFloatMovement _FXEfficiencySmoothMovement;
    private float _currentFXEfficiency;
    private MaterialPropertyBlock propBlock;

    private void Start()
    {
        // Needs an AbstractBuilding on the same GameObject; starting from its current value avoids
        // a fade on the first frame.
        _building = GetComponent<AbstractBuilding>();
        meshRenderers = visualsRoot.GetComponentsInChildren<MeshRenderer>();
        _currentFXEfficiency = _building.NormalizedActivityValue;
        propBlock = new MaterialPropertyBlock();
    }

    private void Update()
    {
        // Moves the shown value toward the building's activity each frame and maps it through the
        // curve, so a sudden stop fades into darkness instead of snapping.
        _currentFXEfficiency = _FXEfficiencySmoothMovement.nextValue(_currentFXEfficiency, _building.NormalizedActivityValue);
        float darkness = efficiencyToDarknessMappingCurve.Evaluate(_currentFXEfficiency);
        propBlock.SetFloat("_darkness", darkness);
        bool missing = false;
        foreach (var renderer in meshRenderers)
        {
            // Renderers destroyed since the last collection are skipped, and the list is rebuilt
            // afterwards so the next frame covers the meshes now under the visuals root.
            if (renderer == null)
            {
                missing = true;
                continue;
            }
            renderer.SetPropertyBlock(propBlock);
        }
        if(missing)
        {
            meshRenderers = visualsRoot.GetComponentsInChildren<MeshRenderer>();
        }

    }
}
