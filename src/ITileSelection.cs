/// <summary>
/// A way of picking a tile, run by the TileSelectionManager while it is active. Only the checks and
/// the valid pick must be written; the other members do nothing unless an implementer needs them.
/// </summary>
public interface ITileSelection
{
    /// <summary>
    /// Whether the player may cancel the selection before a tile is picked.
    /// </summary>
    bool Cancellable => true;

    bool IsIndicatorVisible(Tile tile);

    bool IsValid(Tile tile);

    /// <summary>
    /// Returns true when the pick is done, which ends the selection; false keeps it running.
    /// </summary>
    bool OnSelectValidTile(Tile tile);

    void OnSelectInvalidTile(Tile tile)
    {
    }

    /// <summary>
    /// The hovered tile is null when the pointer is over no tile.
    /// </summary>
    void OnBeginSelection(Tile hoveredTile)
    {
    }

    void OnEndSelection()
    {
    }
}
