/*
 * Mining building on mineral tiles that turns energy and workers into material dust, refined into
 * material with a required count of 25. Its efficiency hook scales the input-based efficiency by
 * the tile's Minerals attribute. Each frame the drill spins at a speed proportional to the
 * building's normalized activity.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MiningRigBuilding : AbstractBuilding
{
    [SerializeField] private Image ProgressImage;
    [SerializeField] private float rotSpeed = 3f;
    [SerializeField] private Transform drill;
    
    /// <summary>
    /// One whitelist entry holding the combined Solid and Mineral flags.
    /// </summary>
    public override TileTag[] TileTagWhitelistFlags => new[] { TileTag.Solid | TileTag.Mineral };
    public override IReadOnlyDictionary<Resource, int> ConstructionCosts => new Dictionary<Resource, int>
    {
        { Resource.MATERIAL, GlobalValues.MiningBuildingConstructionCost}
    };

    public override IReadOnlyDictionary<Resource, int> BaseInput => new Dictionary<Resource, int>
    {
        { Resource.ENERGY, GlobalValues.MiningBuildingInputEnergy },
        { Resource.WORKERS, GlobalValues.MiningBuildingInputWorker }
    };

    public override IReadOnlyDictionary<Resource, int> BaseOutput => new Dictionary<Resource, int>
    {
        { Resource.MATERIAL_DUST, GlobalValues.MiningBuildingOutputMaterialDust }
    };

    public override IReadOnlyDictionary<Resource, IProductionMember.RefinedProductionStats> RefinedResourceProduction =>
        new Dictionary<Resource, IProductionMember.RefinedProductionStats>()
        {
            {
                Resource.MATERIAL_DUST, 
                new IProductionMember.RefinedProductionStats(Resource.MATERIAL, 25)
                },
        };

    /// <summary>
    /// For example, efficiency 0.8 on a tile with Minerals 0.5 becomes 0.4. The hook runs only when
    /// CalcEfficiency reaches its mode switch.
    /// </summary>
    public override void OnCalculateEfficiency(ref float e)
    {
        // Multiply by mineral factor to determine mineral deposit influence (0,1)
        e = e * OccupiedTile.GetAttributeValue(TileAttribute.Minerals); 
    }
    
    private void Update()
    {
        // Multiplying by deltaTime keeps the spin rate frame-rate independent, and an idle
        // building (activity 0) does not turn.
        drill.Rotate(Vector3.forward, NormalizedActivityValue * rotSpeed * Time.deltaTime, Space.Self);
    }
}
