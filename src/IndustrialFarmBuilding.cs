/*
 * Farm producing food on tiles tagged both solid and nature, consuming energy and workers, with
 * efficiency scaled by the tile's fertility.
 */
using System.Collections.Generic;

public class IndustrialFarmBuilding : AbstractBuilding
{
    public override TileTag[] TileTagWhitelistFlags { get => new[] { TileTag.Solid | TileTag.Nature }; }


    public override IReadOnlyDictionary<Resource, int> ConstructionCosts =>
        new Dictionary<Resource, int>()
        {
            { Resource.MATERIAL, GlobalValues.FarmBuildingConstructionCost }
        };

    public override void OnCalculateEfficiency(ref float e)
    {
        // Multiplies by fertility, so e.g. a tile with fertility 0 gives an efficiency of 0.
        e = e * OccupiedTile.GetAttributeValue(TileAttribute.Fertility);
    }

    public override IReadOnlyDictionary<Resource, int> BaseInput =>
        new Dictionary<Resource, int>()
        {
            { Resource.ENERGY, GlobalValues.FarmBuildingInputEnergy },
            { Resource.WORKERS, GlobalValues.FarmBuildingInputWorker }
        };

    public override IReadOnlyDictionary<Resource, int> BaseOutput =>
        new Dictionary<Resource, int>()
        {
            { Resource.FOOD, GlobalValues.FarmBuildingOutputFood },
        };
}
