/*
 * Sector headquarters that outputs material dust, refined into material, plus energy and food on
 * difficulty EASY or below. It adds rocket launch and rocket build/stop entries to the tile
 * context menu and offers a confirmation dialog for surrendering the sector. The build/stop entry
 * reads its icon, label, description and validity through callbacks that query the sector's
 * RocketManager, so the entry switches between build and stop as the rocket becomes active. On
 * construction it subscribes to the planet's sector-added event to hide the main flag, and to
 * rocket material consumption to show a negative resource text. OnBuildingDestroyed removes both
 * subscriptions.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class MainBuilding : AbstractBuilding
{
    [SerializeField] private GameObject MainFlag;
    [SerializeField] private GameObject portalTransportFX;
    [SerializeField] private GameObject RocketParentWithMainFlag;
    [SerializeField] private GameObject RocketParentWithoutMainFlag;
    

    /// <summary>
    /// Indexed by ContextOptionCallbacks values cast to int, so the array order in the inspector
    /// must match Rocket, RocketStop and RocketBuild.
    /// </summary>
    [SerializeField] private Sprite[] ContextIcons;
    [SerializeField] private ResourceText PersistentResourceGeneratedVFX;

    public override TileContextMenu.ContextMenuOption[] Options
    {
        get
        {
            var baseOptions = base.Options;
            // The launch entry is valid only while the planet reports a built rocket; both entries
            // are appended after the base options.
            var result = new[]
            {
                new TileContextMenu.ContextMenuOption(this,
                    ContextIcons[(int)ContextOptionCallbacks.Rocket],
                    "$buildings/main/contextMenu/rocket/launch/label",
                    "$buildings/main/contextMenu/rocket/launch/description", null,
                    GlobalEvents.ShowStartRocketConfirmationUI,
                    () => Sector.Planet.IsRocketBuilt
                    ),
                new TileContextMenu.ContextMenuOption(this,
                    RocketToggleIconCallback,
                    RocketToggleNameCallback,
                    RocketToggleDescriptionCallback,
                    null,
                    Sector.RocketManager.ToggleBuild,
                    RocketToggleValidCallback
                ),
            };
            return baseOptions.Concat(result).ToArray();
        }
    }

    /// <summary>
    /// Only a sector with no previous sector can be abandoned.
    /// </summary>
    protected override bool CanAbandon => Sector.PreviousSector == null;

    /// <summary>
    /// The building is destroyed only from the confirm callback; cancelling leaves the sector
    /// untouched.
    /// </summary>
    protected override void AbandonCallback()
    {
        GenericConfirmDialogue.ShowDialogue(
            new GenericConfirmDialogue.ConfirmDialogueData(()=>
            {
                Sector.DestroyBuilding(this);
            },
            "$buildings/main/contextMenu/surrenderSector/label",
            "$buildings/main/contextMenu/surrenderSector/description",
            "$UI/confirm",
            "$UI/cancel")
        );
    }
    
    private Sprite RocketToggleIconCallback()
    {
        // The `is var m` pattern always matches and only binds a local; short-circuiting ensures
        // Rocket is read only when HasRocket is true.
        return Sector.RocketManager is var m && m.HasRocket && m.Rocket.Active ?
            ContextIcons[(int)ContextOptionCallbacks.RocketStop] : 
            ContextIcons[(int)ContextOptionCallbacks.RocketBuild];
    }
    private string RocketToggleNameCallback()
    {
        return Sector.RocketManager is var m && m.HasRocket && m.Rocket.Active ?
            "$buildings/main/contextMenu/rocket/stop/label" :
            "$buildings/main/contextMenu/rocket/build/label";
    }
    private string RocketToggleDescriptionCallback()
    {
        return Sector.RocketManager is var m && m.HasRocket && m.Rocket.Active ?
            "$buildings/main/contextMenu/rocket/stop/description" :
            "$buildings/main/contextMenu/rocket/build/description";
    }

    /// <summary>
    /// If no sector on the planet has a rocket, toggling is allowed. Otherwise only the sector
    /// whose manager owns that rocket may toggle, and only while the rocket is not done.
    /// </summary>
    private bool RocketToggleValidCallback()
    {
        var planetRocketManager =  Sector.Planet.FindRocketManagerWithRocket();
        if (!planetRocketManager)
        {
            return true;
        }

        return planetRocketManager == Sector.RocketManager && !Sector.RocketManager.Rocket.IsDone;
    }

    public override TileTag[] TileTagWhitelistFlags => new[] { TileTag.Solid };

    public override bool NeedsBuildArea => false;

    public override IReadOnlyDictionary<Resource, int> BaseOutput
    {
        get
        {
            // Relies on Difficulty's ordering: EASY and every value below it get the extra energy
            // and food output.
            if (Galaxy.ActiveGalaxy.Difficulty <= Difficulty.EASY)
            {
                return new Dictionary<Resource, int>() 
                {        
                    { Resource.MATERIAL_DUST, GlobalValues.MainBuildingOutMaterial },    
                    { Resource.ENERGY, GlobalValues.MainBuildingOutEnergy },   
                    { Resource.FOOD, GlobalValues.MainBuildingOutFood }    
                };
            }

            return new Dictionary<Resource, int>() 
            {        
                { Resource.MATERIAL_DUST, GlobalValues.MainBuildingOutMaterial }    
            };
            
        }
    }

    public override IReadOnlyDictionary<Resource, IProductionMember.RefinedProductionStats> RefinedResourceProduction =>
        new Dictionary<Resource, IProductionMember.RefinedProductionStats>()
        {
            {
                Resource.MATERIAL_DUST,
                new IProductionMember.RefinedProductionStats(Resource.MATERIAL, 25)
            },
        };
    public bool IsCapitol => Sector.IsCapitolSector;

    public override void OnBuildingConstructed()
    {
        base.OnBuildingConstructed();
        Sector.Planet.OnSectorAdded += OnSectorAdded;
        GlobalEvents.RocketConsumedMaterial += OnRocketConsumedMaterial;
    }

    private void OnRocketConsumedMaterial(Rocket rocket, int amount)
    {
        // ReferenceEquals limits the text to this sector's own rocket; the amount is negated to
        // show material leaving.
        if (ReferenceEquals(rocket, Sector.RocketManager.Rocket))
        {
            var text = Instantiate(PersistentResourceGeneratedVFX, transform);
            text.Resource = Resource.MATERIAL;
            text.Current = (-amount).ToString();
        } 
    }
    private void OnSectorAdded(PlanetSector obj)
    {
        // Any sector added to the planet hides the flag; the handler does not check which sector
        // was added.
        MainFlag?.SetActive(false);
    }

    public override void OnBuildingDestroyed()
    {
        if (Planet.Current != null) // planet could be null if returning to menu
        {
            Sector.Planet.OnSectorAdded -= OnSectorAdded; 
        }

        // Removed unconditionally so the global event no longer calls into the destroyed building.
        GlobalEvents.RocketConsumedMaterial -= OnRocketConsumedMaterial;
    }

    public void resourcesReceived()
    {
        // Spawned at the building's position without a parent, so it is not moved or destroyed
        // along with the building.
        Instantiate(portalTransportFX, transform.position, Quaternion.identity);
    }

    public Transform GetPositionForRocket()
    {
        // The capital sector keeps its main flag, so it uses the rocket parent laid out around the
        // flag.
        if (!IsCapitol)
        {
            return RocketParentWithoutMainFlag.transform;
        }
        
        return RocketParentWithMainFlag.transform;
    }
}
