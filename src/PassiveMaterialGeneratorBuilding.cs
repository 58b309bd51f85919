/*
 * Building allowed only on solid tiles that needs no input and outputs material dust at a global
 * rate, with no context menu options.
 */
using System.Collections.Generic;

public class PassiveMaterialGeneratorBuilding : AbstractBuilding
{
    public override IReadOnlyDictionary<Resource, int> BaseOutput => new Dictionary<Resource, int>()
    {
        { Resource.MATERIAL_DUST, GlobalValues.POIPassiveMaterialGeneratorOutput }

    };
    

    /// <summary>
    /// Links material dust to material using a figure from a global value, read again on each
    /// access.
    /// </summary>
    public override IReadOnlyDictionary<Resource, IProductionMember.RefinedProductionStats> RefinedResourceProduction => new Dictionary<Resource, IProductionMember.RefinedProductionStats>()
    {
        {Resource.MATERIAL_DUST , new IProductionMember.RefinedProductionStats(Resource.MATERIAL, GlobalValues.POIPassiveMaterialGeneratorMaterialDustPerMaterial)}
    };
    public override TileContextMenu.ContextMenuOption[] Options => new TileContextMenu.ContextMenuOption[0];

    public override TileTag[] TileTagWhitelistFlags => new []{TileTag.Solid};

}
