using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// Switches the building under the hovered tile off and on again with the StopBuilding input.
/// </summary>
public class StartStopBuildingToggleController : MonoBehaviour {
  [SerializeField] private FloatValueGameEvent stopBuildingGameEvent;
  private AbstractBuilding _building;
  /// <summary>
  /// The handle this controller holds on each building it switched off.
  /// </summary>
  private readonly Dictionary<AbstractBuilding, Guid> disableHandles = new();

  private void Start() {
    stopBuildingGameEvent.register(toggleBuilding);
  }


  private void noTileHovered() {
    _building = null;
  }

  private void tileHovered(Tile tile) {
    _building = tile.Sector.GetBuilding(tile);
  }

  private void toggleBuilding(FloatValueGameEvent.GameEventPayload payload) {
    // Looked up at the press, so a building just placed on the hovered tile counts too.
    if (TileSelectionManager.HoveredTile) tileHovered(TileSelectionManager.HoveredTile);
    else noTileHovered();
    if (!_building) return;
    if (disableHandles.Remove(_building, out var handle)) {
      _building.Enable(handle);
    } else {
      _building.Disable(out handle);
      disableHandles[_building] = handle;
    }
    GlobalEvents.BuildingToggled?.Invoke(_building);
  }

  private void OnDestroy() {
    stopBuildingGameEvent.unregister(toggleBuilding);
  }
}
