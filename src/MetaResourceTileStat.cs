/*
 * Shows how many resources are left on a hovered tile whose config matches the serialized one. It
 * listens to tile hover events from Start until destruction and hides the panel for any other
 * tile.
 */
using TMPro;
using UnityEngine;

public class MetaResourceTileStat : MonoBehaviour {
  [SerializeField] private TileConfig MetaResourceTile;
  [SerializeField] private GameObject UIElement;
  [SerializeField] private TMP_Text text;

  private void Start() {
    TileSelectionManager.OnTileHovered += OnHoverTile;
  }

  private void OnDestroy() {
    TileSelectionManager.OnTileHovered -= OnHoverTile;
  }

  private void OnHoverTile(Tile tile) {
    // A null hovered tile yields null here, which differs from an assigned config, so the panel
    // hides and the lookup below is skipped.
    bool isResourceTile = tile?.Config == MetaResourceTile;
    UIElement.SetActive(isResourceTile);

    if (!isResourceTile) {
      return;
    }

    int remainingMetaResources = tile.GetComponentInChildren<ResearchDeposit>().RemainingResources;
    text.text = remainingMetaResources.ToString();
  }
}
