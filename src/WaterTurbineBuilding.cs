/*
 * Energy building restricted to Liquid-tagged tiles that costs material and turns a worker input
 * into energy. It defines no efficiency hook, so its output follows only how well its worker input
 * is met.
 */
using System.Collections.Generic;

public class WaterTurbineBuilding : AbstractBuilding
{
    public override TileTag[] TileTagWhitelistFlags => new[] { TileTag.Liquid };

    public override IReadOnlyDictionary<Resource, int> ConstructionCosts => new Dictionary<Resource, int>
    {
        { Resource.MATERIAL, GlobalValues.WaterTurbineBuildingConstructionCost}
    };
    public override IReadOnlyDictionary<Resource, int> BaseInput => new Dictionary<Resource, int>
    {
        { Resource.WORKERS, GlobalValues.WaterTurbineBuildingInputWorker }
    };

    public override IReadOnlyDictionary<Resource, int> BaseOutput => new Dictionary<Resource, int>
    {
        { Resource.ENERGY, GlobalValues.WaterTurbineBuildingOutputEnergy}
    };

}
