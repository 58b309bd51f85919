/*
 * Shows a tooltip with the hovered tile's hover description key, and hides it when the hovered
 * tile is null.
 */
using UnityEngine;

public class TileTooltipController : MonoBehaviour
{
    [SerializeField] private TranslateTextmeshPro text;


    private void Start() {
        TileSelectionManager.OnTileHovered += init;
        gameObject.SetActive(false);
    }
    private void OnDestroy() {
        TileSelectionManager.OnTileHovered -= init;
    }

    public void init(Tile tile){
        if(tile == null){
            gameObject.SetActive(false);
            return;
        }
        gameObject.SetActive(true);
        // A key that is empty or only whitespace is replaced by an empty string before it is
        // passed on.
        text.setText((tile.Config.HoverDescriptionKey.Trim().Length > 0) ? tile.Config.HoverDescriptionKey : "");
    }
}
