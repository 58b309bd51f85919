/*
 * Shows a marker on the tile while a tile selection is active: green when the selection accepts
 * the tile and red when it doesn't. Both markers clear when the selection stops.
 */
using UnityEngine;

[RequireComponent(typeof(Tile))]
public class TileBuildAreaIndicator : MonoBehaviour
{
    [Header("Config")]
    [SerializeField]
    private GameObject tileIndicatorGreen = default;

    [SerializeField]
    private GameObject tileIndicatorRed = default;

    private Tile _tile;

    void Start()
    {
        _tile = GetComponent<Tile>();
        tileIndicatorGreen.SetActive(false);
        tileIndicatorRed.SetActive(false);
        TileSelectionManager.OnTileSelectionStarted += Show;
        // Applies the current selection at once so a tile that starts during a selection shows its
        // state; when the selection is null, Show returns and both markers stay off.
        Show(TileSelectionManager.ActiveTileSelection);
        TileSelectionManager.OnTileSelectionStopped += Hide;
    }

    private void OnDestroy()
    {
        // Unsubscribes so these events stop calling into this component after it is destroyed.
        TileSelectionManager.OnTileSelectionStarted -= Show;
        TileSelectionManager.OnTileSelectionStopped -= Hide;
    }

    private void Hide(ITileSelection selection)
    {
        tileIndicatorGreen.SetActive(false);
        tileIndicatorRed.SetActive(false);
    }

    private void Show(ITileSelection selection)
    {
        if (selection == null)
            return;

        var isIndicatorVisible = selection.IsIndicatorVisible(_tile);
        var isValid = selection.IsValid(_tile);
        
        tileIndicatorGreen.SetActive(isIndicatorVisible && isValid);
        tileIndicatorRed.SetActive(isIndicatorVisible && !isValid);
    }
}
