/*
 * Raises portal messages in the planetary event log as sectors fill up against the global sector
 * cap. Start subscribes to new sectors on the current planet, and each new sector's portal builds
 * report progress. When the cap is reached, by a portal build or through TestPortalBuild, a timed
 * max-sectors event is raised, and at most one unfinished one stays in the log.
 */
using UnityEngine;

public class PortalDialogueEventController : MonoBehaviour {
  [SerializeField]
  private float MaxSectorsEventTime = 4f;

  private float _eventRaiseTime;
  /// <summary>
  /// Kept so that a still-pending max-sectors event can be removed before a new one replaces it.
  /// </summary>
  private PlanetaryEventLog.PlanetaryEvent? _lastEvent;
  public static PortalDialogueEventController Instance { get; private set; }

  private ModifyableInt maxSectorCount => GlobalValues.MaxSectorCount;

  private void Awake() {
    Instance = this;
  }

  private void Start() {
    Planet.Current.OnSectorAdded += SectorBuilt;
  }

  private void OnDestroy() {
    // Planet.Current may already be gone at teardown, in which case there is nothing to
    // unsubscribe from.
    if (Planet.Current == null) {
      return;
    }

    Planet.Current.OnSectorAdded -= SectorBuilt;
  }

  /// <summary>
  /// Returns true and raises the max-sectors event when the planet is at or over the cap; otherwise
  /// returns false.
  /// </summary>
  public bool TestPortalBuild() {
    if (Planet.Current.SectorCount >= maxSectorCount) {
      ThrowMaxSectorsEvent();
      return true;
    }

    return false;
  }

  private void ThrowMaxSectorsEvent() {
    if (_lastEvent is { } lastEvent && !lastEvent.isDone()) {
      PlanetaryEventLog.Remove(lastEvent);
    }

    _eventRaiseTime = Time.time;
    // The event counts as done once more than MaxSectorsEventTime seconds have passed since
    // raising. For example, raised at 10s with the default of 4, it finishes after 14s.
    _lastEvent = PlanetaryEventLog.Enqueue(new PlanetaryEventLog.PlanetaryEvent(
      Translation.Translate("$HUD/Events/Portal/DestroyFirstToProgress"),
      null,
      () => Time.time - _eventRaiseTime > MaxSectorsEventTime));
  }

  private void SectorBuilt(PlanetSector sector) {
    sector.OnPortalBuilt += PortalBuilt;
  }

  private void PortalBuilt(PortalBuilding portal) {
    if (Planet.Current.SectorCount < maxSectorCount) {
      // Both numbers are reduced by one before formatting, so 3 sectors with a cap of 5 show as 2
      // and 4.
      PlanetaryEventLog.Enqueue(
        string.Format(Translation.Translate("$HUD/Events/Portal/PortalBuilt"), Planet.Current.SectorCount - 1,
          maxSectorCount - 1), portal.OccupiedTile);
    } else {
      PlanetaryEventLog.Enqueue(new PlanetaryEventLog.PlanetaryEvent(
        string.Format(Translation.Translate("$HUD/Events/Portal/PortalBuiltFinal"), Planet.Current.SectorCount - 1,
          maxSectorCount - 1), portal.OccupiedTile, relevanceDuration: 15f) {
        // When the final message finishes, the cap is checked again, so the max-sectors event
        // follows only if no sector was removed meanwhile.
        finishedCallback = () => {
          if (Planet.Current.SectorCount >= maxSectorCount) {
            ThrowMaxSectorsEvent();
          }
        }
      });
    }
  }
}
