using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tracks the tile under the pointer and what a click on a tile does: with an active tile
/// selection the click goes to it, otherwise OnTileSelected is raised. A tile selection runs as a
/// gameplay input state, so it only starts when the GameplayInputHandler lets it.
/// </summary>
public class TileSelectionManager : MonoBehaviour
{
    private static TileSelectionManager instance;
    private static Tile hoveredTile;

    /// <summary>
    /// Raised when the hovered tile changes; null means the pointer left the tiles.
    /// </summary>
    public static event Action<Tile> OnTileHovered;

    /// <summary>
    /// Raised for a clicked tile while no tile selection is active.
    /// </summary>
    public static event Action<Tile> OnTileSelected;

    public static event Action<ITileSelection> OnTileSelectionStarted;
    public static event Action<ITileSelection> OnTileSelectionStopped;

    public static ITileSelection ActiveTileSelection { get; private set; }

    /// <summary>
    /// When set, an active tile selection accepts only these tiles; null accepts every tile.
    /// </summary>
    public static List<Tile> TileSelectionFilter { get; set; }

    public static Tile HoveredTile
    {
        get => hoveredTile;
        set
        {
            if (hoveredTile == value)
            {
                return;
            }

            hoveredTile = value;
            OnTileHovered?.Invoke(value);
        }
    }

    public static void RequestSelection(ITileSelection selection)
    {
        instance.TryStartTileSelection(selection);
    }

    private void Awake()
    {
        instance = this;
    }

    private void OnDestroy()
    {
        if (instance != this)
        {
            return;
        }

        // The statics outlive the scene; a reloaded scene starts without a hover or selection, and
        // without the hover handler of a selection that was still running.
        instance = null;
        hoveredTile = null;
        ActiveTileSelection = null;
        OnTileHovered = null;
    }

    /// <summary>
    /// Starts the selection unless the input handler holds a state that cannot be cancelled. A
    /// running cancellable selection is ended first.
    /// </summary>
    public bool TryStartTileSelection(ITileSelection selection)
    {
        return GameplayInputHandler.Instance.TryEnterState(new TileSelectionState(selection));
    }

    /// <summary>
    /// Ends the active selection when it may be cancelled (the cancel input of build mode).
    /// </summary>
    public void CancelTileSelection()
    {
        if (ActiveTileSelection != null && ActiveTileSelection.Cancellable)
        {
            GameplayInputHandler.Instance.ExitStateFinished();
        }
    }

    /// <summary>
    /// The pointer moved onto a tile, or off the tiles with null.
    /// </summary>
    public void HoverTile(Tile tile)
    {
        HoveredTile = tile;
    }

    /// <summary>
    /// The pointer clicked a tile. It is hovered first, as a click happens where the pointer is.
    /// </summary>
    public void SelectTile(Tile tile)
    {
        HoverTile(tile);

        var selection = ActiveTileSelection;
        if (selection == null)
        {
            OnTileSelected?.Invoke(tile);
            return;
        }

        if ((TileSelectionFilter == null || TileSelectionFilter.Contains(tile)) && selection.IsValid(tile))
        {
            // A selection that reports the pick as not done (e.g. a failed build) stays active.
            if (selection.OnSelectValidTile(tile) && ActiveTileSelection == selection)
            {
                GameplayInputHandler.Instance.ExitStateFinished();
            }
        }
        else
        {
            selection.OnSelectInvalidTile(tile);
        }
    }

    private static void StartSelection(ITileSelection selection)
    {
        ActiveTileSelection = selection;
        selection.OnBeginSelection(HoveredTile);
        OnTileSelectionStarted?.Invoke(selection);
    }

    private static void StopSelection(ITileSelection selection)
    {
        ActiveTileSelection = null;
        selection.OnEndSelection();
        OnTileSelectionStopped?.Invoke(selection);
    }

    /// <summary>
    /// The input state a tile selection runs in: entering it begins the selection, leaving it
    /// (picked, cancelled or replaced) ends it.
    /// </summary>
    private class TileSelectionState : IGameplayInputState
    {
        private readonly ITileSelection selection;

        public TileSelectionState(ITileSelection selection)
        {
            this.selection = selection;
        }

        public bool Cancellable => selection.Cancellable;

        public void OnEnterState(GameplayInput input)
        {
            StartSelection(selection);
        }

        public void OnExitState(GameplayInput input)
        {
            StopSelection(selection);
        }
    }
}
