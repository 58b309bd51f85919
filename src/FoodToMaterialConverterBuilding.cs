/*
 * Building allowed only on solid tiles that consumes food and produces material dust, amounts from
 * global values, with no context menu options.
 */
using System.Collections.Generic;

public class FoodToMaterialConverterBuilding : AbstractBuilding
{
    public override IReadOnlyDictionary<Resource, int> BaseInput => new Dictionary<Resource, int>()
    {
        { Resource.FOOD, GlobalValues.POIFoodToMaterialConverterInput }

    };
    public override IReadOnlyDictionary<Resource, int> BaseOutput => new Dictionary<Resource, int>()
    {
        { Resource.MATERIAL_DUST , GlobalValues.POIFoodToMaterialConverterOutput }

    };
    /// <summary>
    /// Ties material dust to material with a fixed 25, where the passive material generator reads
    /// its figure from a global value.
    /// </summary>
    public override IReadOnlyDictionary<Resource, IProductionMember.RefinedProductionStats> RefinedResourceProduction => new Dictionary<Resource, IProductionMember.RefinedProductionStats>()
    {
        { Resource.MATERIAL_DUST , new IProductionMember.RefinedProductionStats(Resource.MATERIAL, 25)}

    };



    public override TileContextMenu.ContextMenuOption[] Options => new TileContextMenu.ContextMenuOption[0];

    public override TileTag[] TileTagWhitelistFlags => new []{TileTag.Solid};

}
