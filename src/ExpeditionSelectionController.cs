/*
 * Follows tile selections for as long as this component exists. It opens the planning menu for an
 * available expedition target and shows the completion dialogue while a drone is travelling.
 */
using UnityEngine;

public class ExpeditionSelectionController : MonoBehaviour
{
    [SerializeField] private ExpeditionPlanningMenu UI;
    void Start()
    {
        TileSelectionManager.OnTileSelected += OnTileSelected;
    }
    
    void OnDestroy()
    {
        // Without this, the static event would keep calling a destroyed component.
        TileSelectionManager.OnTileSelected -= OnTileSelected;
    }

    void OnTileSelected(Tile tile)
    {
        var expeditionTarget = tile.GetComponentInChildren<ExpeditionTarget>();

        if (expeditionTarget == null)
            return;
        
        // Only idle (available) targets open the planning menu. Any state other than available or
        // droneTravelling is ignored.
        if (expeditionTarget.ExpeditionState == ExpeditionTarget.State.available)
        {
            UI.Open(expeditionTarget);
        }

        else if (expeditionTarget.ExpeditionState == ExpeditionTarget.State.droneTravelling)
        {
            expeditionTarget.ShowCompletionDialogue();
        }
        
    }
}
