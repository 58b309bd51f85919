/*
 * Energy-only power plant with no inputs; it needs a tile tagged solid, liquid and extremely hot
 * at once and distributes its output over a configured radius.
 */
using System.Collections.Generic;
using UnityEngine;

public class GeyserPowerplantBuilding : AbstractBuilding
{
    public override TileTag[] TileTagWhitelistFlags => new[] { TileTag.Solid | TileTag.Liquid | TileTag.ExtremelyHot };
    /// <summary>
    /// Replaces the default Destroyed blacklist, so that tag no longer blocks placement here.
    /// </summary>
    public override TileTag TileTagBlacklistFlags => TileTag.None;


    public override int OutputDistributionRadius => GlobalValues.GeyserBuildingOutputRange;


    public override IReadOnlyDictionary<Resource, int> ConstructionCosts =>
        new Dictionary<Resource, int>
        {
            { Resource.MATERIAL, GlobalValues.GeyserBuildingConstructionCost }
        };

    public override IReadOnlyDictionary<Resource, int> BaseOutput =>
        new Dictionary<Resource, int>
        {
            { Resource.ENERGY, GlobalValues.GeyserBuildingOutputEnergy }
        };
}
