/*
 * Portal that stores energy and spends it to send settlers, material or a rocket part onward. Each
 * tick it adds CurrentEfficiency times its energy input, rounded up, caps the total at the storage
 * size and refreshes StoredResources; if auto-send is on, it then tries to send 10 material and
 * falls back to 1. Context menu send entries check CheckSendResourceValidity: the activation
 * threshold, enough of the resource on the sector, and enough energy for the cost. The send itself
 * goes through Sector.SendResource, while ConsumeEnergyForSending deducts energy and resourcesSent
 * plays effects. Placement is refused if the sector already has a portal or the planet has reached
 * its sector limit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class PortalBuilding : AbstractBuilding
{

    /// <summary>
    /// Static, so one flag gates auto-send for every portal: it controls both the toggle and the
    /// validity of its menu entry.
    /// </summary>
    public static ModifyableBool AutomaticMaterialSendingUpgradeEnabled = new ModifyableBool(false);

    [SerializeField] private GameObject portalTransportFX;
    [SerializeField] private PortalParticleFxController portalParticleFxController;
    [SerializeField] private float portalFxPulseDuration;
    [SerializeField] private float portalFxPulseAmount;
    [SerializeField] private Image ProgressImage;

    [SerializeField] private AudioFxController audioFxController;
    
    [SerializeField] private Sprite[] ContextIcons;
    
    /// <summary>
    /// Starts at 0 and is capped at PortalBuildingEnergyStorageSize on each tick.
    /// </summary>
    private int Energy;
    private bool autosendActive = false;
    
    private void Awake()
    {
        // Emission starts at zero so particles show only during a send pulse.
        portalParticleFxController.setEmitAmount(0);
    }

    /// <summary>
    /// For example, 50 energy in a storage of 200 gives 0.25, which drives the progress fill each
    /// frame.
    /// </summary>
    public override float NormalizedActivityValue =>
        Energy / (float)GlobalValues.PortalBuildingEnergyStorageSize;

    public override TileTag[] TileTagWhitelistFlags => new[] { TileTag.Solid };
    public override IReadOnlyDictionary<Resource, int> ConstructionCosts => new Dictionary<Resource, int>
        {
            { Resource.MATERIAL, GlobalValues.PortalBuildingConstructionCost},
        };

    public override IReadOnlyDictionary<Resource, int> BaseInput => new Dictionary<Resource, int>
    {
        { Resource.ENERGY, GlobalValues.PortalBuildingInputEnergy }
    };

    public override Dictionary<Resource, (int current, int? max)> StoredResources { get; set; } = new();

    public override TileContextMenu.ContextMenuOption[] Options
    {
        get
        {
            // Icon indices 0, 1, 4 and 5 are literal positions in ContextIcons, while the last two
            // entries use enum casts, so both must line up with the array. The auto-send label
            // reflects autosendActive at the moment Options is read.
            return new TileContextMenu.ContextMenuOption[]
            {
                SendResourceOption(0, "$buildings/portal/contextMenu/Settler/Send1", Resource.FROZEN_SETTLERS, 1),
                SendResourceOption(1, "$buildings/portal/contextMenu/Settler/Send10", Resource.FROZEN_SETTLERS, 10),
                SendResourceOption(4, "$buildings/portal/contextMenu/Material/Send1"    , Resource.MATERIAL, 1),
                SendResourceOption(5, "$buildings/portal/contextMenu/Material/Send10"   , Resource.MATERIAL, 10),
                
                new TileContextMenu.ContextMenuOption(
                    this, 
                    ContextIcons[(int)ContextOptionCallbacks.MaterialAutoSend],
                    autosendActive ? "$buildings/portal/contextMenu/Material/autoSendStop" : "$buildings/portal/contextMenu/Material/autoSendStart",
                    null,
                    null,
                    ToggleAutoSend,
                    () => AutomaticMaterialSendingUpgradeEnabled.GlobalValue,
                    true),
                
                new TileContextMenu.ContextMenuOption(
                    this, 
                    ContextIcons[(int)ContextOptionCallbacks.RocketPart],
                    "$buildings/portal/contextMenu/Rocket/Send",
                    null,
                    null,
                    () => Sector.RocketManager.moveRocketToNextSector(),
                    () => Sector.HasRocketPart && CanSendRocketPart(),
                    false)
            };
        }
    }

    /// <summary>
    /// Checks energy against the per-part cost and that no part is already being built; it deducts
    /// nothing itself.
    /// </summary>
    public bool CanSendRocketPart()
    {
        return Energy >= GlobalValues.PortalBuildingEnergyCostPerRocketPart && !Sector.RocketManager.IsBuildingPart;
    }

    private TileContextMenu.ContextMenuOption SendResourceOption(
        int iconIndex,
        string translationKey,
        Resource resource,
        int amount)
    {
        // The displayed cost is computed once when the entry is built, while the action and
        // validity lambdas capture resource and amount and are evaluated each time they run.
        return new TileContextMenu.ContextMenuOption(
            this, 
            ContextIcons[iconIndex],
            translationKey,
            null,
            CalcSendCosts(resource, amount),
            () => Sector.SendResource(resource, amount),
            () => CheckPortalSendOptionValid(resource, amount),
            false);
    }

    private bool CheckPortalSendOptionValid(Resource resource, int amount)
    {
        return CheckSendResourceValidity(resource, amount);
    }
    /// <summary>
    /// For example, sending 10 material needs the activation threshold, at least 10 material
    /// available on the sector, and 10 × PortalBuildingEnergyCostPerResource energy. Resources
    /// other than settlers and material skip the availability check.
    /// </summary>
    public bool CheckSendResourceValidity(Resource resource, int amount)
    {
        if (Energy < GlobalValues.PortalBuildingEnergyStorageThresholdForActivation)
        {
            return false;
        }

        if (resource == Resource.FROZEN_SETTLERS && Sector.AvailableSettlersOnSector() < amount)
        {
            return false;
        }
        
        if (resource == Resource.MATERIAL && Sector.AvailableMaterialOnSector() < amount)
        {
            return false;
        }

        return CalcSendCosts(resource, amount)[0].cost <= Energy;
    }

    private (Resource resource, int cost)[] CalcSendCosts(Resource resource, int amount)
    {
        // The cost array always has exactly one energy entry, which is why callers read index 0.
        return new[] { (Resource.ENERGY, amount * GlobalValues.PortalBuildingEnergyCostPerResource)} ;
    }

    /// <summary>
    /// Rounds up, so efficiency 0.3 with an energy input of 10 gains 3, and any positive efficiency
    /// gains at least 1.
    /// </summary>
    private int EnergyGainPerTick => Mathf.CeilToInt(CurrentEfficiency * BaseInput[Resource.ENERGY]);

    public void ToggleAutoSend()
    {
        if (!AutomaticMaterialSendingUpgradeEnabled.GlobalValue)
        {
            return;
        }
        autosendActive = !autosendActive;
    }

    public override void OnBuildingTick()
    {
        base.OnBuildingTick();
        Energy += EnergyGainPerTick;
        // Caps after adding, so overflow beyond storage is simply lost.
        Energy = Mathf.Min(Energy, GlobalValues.PortalBuildingEnergyStorageSize);
        updateStoredResources();
        
        // At most one auto-send per tick: a single unit is tried only when 10 failed validation.
        if(!sendMaterial(10))
            sendMaterial(1);
    }

    private bool sendMaterial(int amount)
    {
        if (autosendActive && CheckSendResourceValidity(Resource.MATERIAL, amount))
        {
            Sector.SendResource(Resource.MATERIAL, amount);
            return true;
        }
        return false;
    }
    private void updateStoredResources()
    {
        StoredResources[Resource.ENERGY] = (Energy, GlobalValues.PortalBuildingEnergyStorageSize);
    }
    public void ConsumeEnergyForSending(Resource resource, int amount)
    {
        // Max(0, …) stops a negative cost from adding energy; Energy itself is not floored at 0.
        Energy -= Mathf.Max(0, CalcSendCosts(resource, amount)[0].cost);
        updateStoredResources();
    }

    /// <summary>
    /// Uses the same threshold as the first check in CheckSendResourceValidity.
    /// </summary>
    public bool IsPortalActive => Energy >= GlobalValues.PortalBuildingEnergyStorageThresholdForActivation;

    public void resourcesSent(int amount)
    {
        Instantiate(portalTransportFX, transform.position, Quaternion.identity);
        // Pulse strength scales with the amount sent, for portalFxPulseDuration seconds.
        portalParticleFxController.pulse(portalFxPulseAmount * amount, portalFxPulseDuration);
        audioFxController.PlayRandomSample();
    }

    public override bool IsValidTile(Tile tile)
    {
        bool hasAlreadyPlacedPortal = tile.Sector.Portal != null;
        bool belowMaxSectorCount = tile.Sector.Planet.PlanetSectors.Count < Planet.MaxSectorCount.GlobalValue;
        // For example, a sector with no portal on a planet one sector below MaxSectorCount passes
        // the first two checks, and then the base tile rules decide.
        return !hasAlreadyPlacedPortal && belowMaxSectorCount && base.IsValidTile(tile);
    }

    private void Update()
    {
        ProgressImage.fillAmount = NormalizedActivityValue;
    }
}
