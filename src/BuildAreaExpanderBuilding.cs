/// <summary>
/// Building allowed only on solid tiles, with no context menu options, whose one effect is widening
/// the build area by a global radius value.
/// </summary>
public class BuildAreaExpanderBuilding : AbstractBuilding
{
    

    public override TileContextMenu.ContextMenuOption[] Options => new TileContextMenu.ContextMenuOption[0];

    public override TileTag[] TileTagWhitelistFlags => new []{TileTag.Solid};
    public override ModifyableInt BuildAreaExpansion => GlobalValues.POIBuildAreaExpanderRadius;
}
