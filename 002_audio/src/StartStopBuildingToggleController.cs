using TMPro;
using UnityEngine;

/// <summary>
/// Tracks the building under the hovered tile; nothing subscribes the hover handlers here.
/// </summary>
public class StartStopBuildingToggleController : MonoBehaviour {
  [SerializeField] private FloatValueGameEvent stopBuildingGameEvent;
  private AbstractBuilding _building;

  private void Start() {
  }


  private void noTileHovered() {
    _building = null;
  }

  private void tileHovered(Tile obj) {
    _building = obj.Sector.GetBuilding(obj);
  }

  private void OnDestroy() {
  }
}
