/*
 * Housing that takes frozen settlers from the sector each tick until it is full, and supplies
 * workers. Its energy and food needs scale with the settlers housed. It uses the BinaryMin
 * efficiency mode, and the fill ratio scales its efficiency further. On demolishing, the housed
 * settlers go back to the frozen pool.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class HouseBuilding : AbstractBuilding
{
    /// <summary>
    /// Capacity is read from the global value when the building is created.
    /// </summary>
    private CappedInt HousedSettlers = new CappedInt(0, 0, GlobalValues.HouseBuildingOutputWorker);
    public override TileTag[] TileTagWhitelistFlags => new[] { TileTag.Solid | TileTag.Nature };


    public override IReadOnlyDictionary<Resource, int> ConstructionCosts =>
        new Dictionary<Resource, int>()
        {
            { Resource.MATERIAL, GlobalValues.HouseBuildingConstructionCost }
        };

    public int CurrentHousedSettlers => HousedSettlers.Current;
    public override IProductionMember.InputEfficiencyMode EfficiencyMode => IProductionMember.InputEfficiencyMode.BinaryMin;

    public override IReadOnlyDictionary<Resource, int> BaseInput =>
        new Dictionary<Resource, int>()
        {
            { Resource.ENERGY, HousedSettlers.Current * GlobalValues.HouseBuildingInputEnergy },
            { Resource.FOOD, HousedSettlers.Current * GlobalValues.HouseBuildingInputFood },
        };

    /// <summary>
    /// Output lists the full capacity, while the fill ratio enters through OnCalculateEfficiency.
    /// </summary>
    public override IReadOnlyDictionary<Resource, int> BaseOutput =>
        new Dictionary<Resource, int>()
        {
            { Resource.WORKERS, HousedSettlers.Max }
        };

    public override void OnCalculateEfficiency(ref float EfficiencyOut)
    {
        base.OnCalculateEfficiency(ref EfficiencyOut);
        // Scales by the fraction housed; e.g. 2 of 4 settlers halves the efficiency, and an empty
        // house gives 0.
        EfficiencyOut = EfficiencyOut * ((float)HousedSettlers.Current / HousedSettlers.Max);
    }

    public override void OnBuildingTick()
    {
        base.OnBuildingTick();
        if (HousedSettlers.RemainingCapacity == 0)
            return;
        ReserveSettlersIfAvailable();
    }

    private void ReserveSettlersIfAvailable()
    {
        // Takes only as many as are both frozen in the sector and free in the house; e.g. 3 frozen
        // with 2 free places moves 2.
        var availableSettlers = Mathf.Min(Sector.GetResource(Resource.FROZEN_SETTLERS), HousedSettlers.RemainingCapacity);
        Sector.RemoveResource(Resource.FROZEN_SETTLERS, availableSettlers);
        HousedSettlers += availableSettlers;
    }

    public override void OnBeforeAbandon()
    {
        base.OnBeforeAbandon();
        Sector.AddResource(Resource.FROZEN_SETTLERS, HousedSettlers.Current);
        // Cleared so the house no longer counts the settlers it has handed back.
        HousedSettlers.Current = 0;
    }
}
