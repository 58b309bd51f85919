/*
 * Food-producing building for tiles tagged both liquid and nature, consuming energy and workers in
 * globally configured amounts, with efficiency scaled by the tile's fertility.
 */
using System.Collections.Generic;

public class FisherBuilding : AbstractBuilding
{
    public override TileTag[] TileTagWhitelistFlags => new[] { TileTag.Liquid | TileTag.Nature };


    public override IReadOnlyDictionary<Resource, int> ConstructionCosts =>
        new Dictionary<Resource, int>()
        {
            { Resource.MATERIAL, GlobalValues.FisherBuildingConstructionCost }
        };


    public override IReadOnlyDictionary<Resource, int> BaseInput =>
        new Dictionary<Resource, int>()
        {
            { Resource.ENERGY, GlobalValues.FisherBuildingInputEnergy },
            { Resource.WORKERS, GlobalValues.FisherBuildingInputWorker }
        };

    public override IReadOnlyDictionary<Resource, int> BaseOutput =>
        new Dictionary<Resource, int>()
        {
            { Resource.FOOD, GlobalValues.FisherBuildingOutputFood },
        };

    public override void OnCalculateEfficiency(ref float e)
    {
        // Multiplies the incoming efficiency by fertility; e.g. 0.8 with fertility 0.5 gives 0.4.
        e = e * OccupiedTile.GetAttributeValue(TileAttribute.Fertility);
    }
}
