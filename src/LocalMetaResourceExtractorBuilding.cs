/*
 * Extractor for METARESOURCE tiles that takes energy and workers and outputs research particles,
 * which refine into RESEARCH drawn from the ResearchDeposit found on its tile at construction. On
 * each tick with a production report, the refined RESEARCH amount is subtracted from the deposit's
 * remaining resources. StoredResources mirrors the deposit's remaining amount next to its tile
 * yield. Once the deposit is missing or exhausted, no refinement is offered.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

public class LocalMetaResourceExtractorBuilding : AbstractBuilding
{
    private ResearchDeposit researchDeposit;
    public override TileContextMenu.ContextMenuOption[] Options => new TileContextMenu.ContextMenuOption[0];

    public override TileTag[] TileTagWhitelistFlags => new[] { TileTag.METARESOURCE };

    public override IReadOnlyDictionary<Resource, int> ConstructionCosts => new Dictionary<Resource, int>
    {
        { Resource.MATERIAL, GlobalValues.MetaResourceExtractorConstructionCost}
    };

    public override Dictionary<Resource, (int current, int? max)> StoredResources { get; set; } = new();

    /// <summary>
    /// Dereferences researchDeposit, so it relies on OnBuildingConstructed having already assigned
    /// it.
    /// </summary>
    private void Start()
    {
        updateStoredResources();
    }
    
    public override void OnBuildingConstructed()
    {
        // Searches the occupied tile's children; when nothing is found it only logs an error and
        // construction still completes.
        researchDeposit = OccupiedTile.GetComponentInChildren<ResearchDeposit>();
        if (researchDeposit == null)
        {
            Debug.LogError($"Research Building was built on a tile without a Research {nameof(ResearchDeposit)}");
        }
        // needs to be last
        base.OnBuildingConstructed();
    }

    public override void OnBuildingTick()
    {
        // With no report yet, both the base tick and the deposit deduction are skipped for this
        // tick.
        if (CurrentProductionReport == null)
        {
            return;
        }
        base.OnBuildingTick();
        // Only a positive refined RESEARCH amount is deducted, so a missing entry (0) leaves the
        // deposit untouched.
        int researchParticles = CurrentProductionReport.Value.refined.GetValueOrDefault(Resource.RESEARCH);
        if (researchParticles > 0)
        {
            researchDeposit.RemainingResources -= researchParticles;
        }

        updateStoredResources();
    }

    public override IReadOnlyDictionary<Resource, int> BaseInput => new Dictionary<Resource, int>
    {
        { Resource.ENERGY, GlobalValues.MetaResourceExtractorInputEnergy },
        { Resource.WORKERS, GlobalValues.MetaResourceExtractorInputWorker }
    };

    private void updateStoredResources()
    {
        // The tuple's second slot carries TileYield rather than a storage capacity.
        StoredResources[Resource.RESEARCH] = (
            researchDeposit.RemainingResources,
            researchDeposit.TileYield);
    }


    public override IReadOnlyDictionary<Resource, int> BaseOutput => new Dictionary<Resource, int>
    {
        { Resource.RESEARCH_PARTICLES, 4 }
    };


    public override IReadOnlyDictionary<Resource, IProductionMember.RefinedProductionStats> RefinedResourceProduction
    {
        get
        {
            // Unity's bool conversion also treats a destroyed deposit as missing; in that case an
            // empty table means nothing is refined.
            if (!researchDeposit || researchDeposit.TileExhausted)
            {
                return new Dictionary<Resource, IProductionMember.RefinedProductionStats>();
            }
            // Keyed by the produced RESEARCH_PARTICLES, with RESEARCH as the refined resource and
            // a required count of 12.
            return new Dictionary<Resource, IProductionMember.RefinedProductionStats>
            {
                {
                    Resource.RESEARCH_PARTICLES, new IProductionMember.RefinedProductionStats(Resource.RESEARCH, 12)
                },
            };
        }
    }
}
