/*
 * Building allowed only on solid tiles that needs no input and outputs energy at a global rate,
 * with no context menu options.
 */
using System.Collections.Generic;

public class PassiveEnergyGeneratorBuilding : AbstractBuilding
{
    public override IReadOnlyDictionary<Resource, int> BaseOutput => new Dictionary<Resource, int>()
    {
        { Resource.ENERGY, GlobalValues.POIPassiveEnergyGeneratorOutput }

    };

    public override TileContextMenu.ContextMenuOption[] Options => new TileContextMenu.ContextMenuOption[0];

    public override TileTag[] TileTagWhitelistFlags => new []{TileTag.Solid};

}
