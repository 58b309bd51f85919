/*
 * Building allowed only on solid tiles that consumes energy and produces food, both amounts read
 * from global values; it offers no context menu options.
 */
using System.Collections.Generic;

public class EnergyToFoodConverterBuilding : AbstractBuilding
{
    /// <summary>
    /// Each access builds a new dictionary, so the global value is read again every time.
    /// </summary>
    public override IReadOnlyDictionary<Resource, int> BaseInput => new Dictionary<Resource, int>()
    {
        { Resource.ENERGY, GlobalValues.POIEnergyToFoodConverterInput }

    };
    public override IReadOnlyDictionary<Resource, int> BaseOutput => new Dictionary<Resource, int>()
    {
        { Resource.FOOD, GlobalValues.POIEnergyToFoodConverterOutput }

    };


    public override TileContextMenu.ContextMenuOption[] Options => new TileContextMenu.ContextMenuOption[0];

    public override TileTag[] TileTagWhitelistFlags => new []{TileTag.Solid};

}
