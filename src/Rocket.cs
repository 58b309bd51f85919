/*
 * A rocket built part by part in list order from a sector's material. Tick grows a fractional
 * material demand and pulls whole units from the sector. When a part's demand is met, it resets
 * the counters, raises OnRocketPartDone and pauses by clearing Active. OnProductionStarted must
 * set the sector before an active Tick runs.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using static RocketManager;

public class Rocket : ILongProduction
{
    public static readonly ModifyableFloat DiscoutGlobalVariable = new ModifyableFloat(0);

    List<RocketPartConfig> partConfigs;
    public IReadOnlyList<RocketPartConfig> PartConfigs => partConfigs;

    
    public bool IsDone => CompletedParts == PartConfigs.Count;

    public int CompletedParts { get; private set; }

    public event Action<RocketPartConfig> OnRocketPartDone;

    /// <summary>
    /// CompletedParts doubles as the index of the part under construction.
    /// </summary>
    public RocketPartConfig NextUnfinishedPartConfig
    {
        get
        {
            if (CompletedParts >= PartConfigs.Count)
            {
                return null;
            }
            return PartConfigs[CompletedParts];
        }
    }

    PlanetSector CurrentSector;
    /// <summary>
    /// Fractional material owed; it grows by MaterialPerTick and is paid off in whole units.
    /// </summary>
    float desiredMaterial;
    public float NormalizedProgress
    {
        get
        {
            if (TotalMaterialCost <= 0) //avoid div by 0
            {
                return 1;
            }
            return (float)ConsumedMaterial / (float)TotalMaterialCost;
        }
    }

    public bool Active { get; set; } = false;

    public int ConsumedMaterial { get; set; } = 0;
    /// <summary>
    /// Demand of the current part only, so NormalizedProgress restarts at 0 for each part; with no
    /// part left it is 0, giving progress 1.
    /// </summary>
    public int TotalMaterialCost => NextUnfinishedPartConfig?.TotalMaterialDemand ?? 0;

    public Rocket(List<RocketPartConfig> partsToBuild)
    {
        this.partConfigs = partsToBuild;
    }

    public bool IsPartBuilt(RocketPartConfig config)
    {
        return partConfigs.IndexOf(config) < CompletedParts;
    }

    public void Tick()
    {
        if (NextUnfinishedPartConfig == null || !Active)
        {
            return;
        }

        float materialPerTick = NextUnfinishedPartConfig.MaterialPerTick;
        //add desired material at a constant rate
        if (desiredMaterial <= CurrentSector.GetResource(Resource.MATERIAL))
        {
            // Grows only while the debt does not exceed the sector's stock. With 0.5 per tick the
            // debt goes 0.5, 1.0, then 1.5, and one unit is taken on the third tick, leaving 0.5;
            // the strict "> 1" means a debt of exactly 1 is not paid.
            desiredMaterial += materialPerTick;
        }
        //consume as in lets "do it now" while multiple per tick are OK
        while (desiredMaterial > 1 && CurrentSector.GetResource(Resource.MATERIAL) >= 1)
        {
            // Several units may be taken in one tick if the debt allows.
            CurrentSector.RemoveResource(Resource.MATERIAL, 1);
            desiredMaterial -= 1;
            GlobalEvents.RocketConsumedMaterial?.Invoke(this, 1);
            // Counted before comparing, so the unit that meets the demand completes the part.
            if (++ConsumedMaterial >= NextUnfinishedPartConfig.TotalMaterialDemand)
            {
                desiredMaterial = 0;
                this.ConsumedMaterial = 0;
                MarkCurrentPartDone();
                // Stops after every part; building the next one needs Active to be set again.
                this.Active = false;
                break; // Break to not run the loop for next part
            }
        }
    }


    /// <summary>
    /// Raises the event with the finished part before advancing the index.
    /// </summary>
    public void MarkCurrentPartDone()
    {
        OnRocketPartDone?.Invoke(PartConfigs[CompletedParts]);
        CompletedParts++;
    }

    public void OnProductionStarted(PlanetSector sector)
    {
        this.CurrentSector = sector;
        EventLogUI.Instance.ShowEventsPanel();
    }

    /// <summary>
    /// With no part left the rocket is reported ready; otherwise it registers with the sector
    /// again, inactive, so the next part waits to be started.
    /// </summary>
    public void OnProductionFinished(PlanetSector sector)
    {
        if (NextUnfinishedPartConfig == null)
        {
            GlobalEvents.RocketReady?.Invoke(sector);
            return;
        }

        //reregister
        sector.RegisterLongProduction(this);
        this.Active = false;
    }
}
