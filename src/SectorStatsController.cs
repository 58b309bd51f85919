/*
 * Each frame, works out how the rocket relates to the sector passed to init: there is none on the
 * planet, it is in another sector, or it is here. When it is here, the state is refined into
 * building a part or finished.
 */
using System.Collections.Generic;
using UnityEngine;

public class SectorStatsController : MonoBehaviour {
  /// <summary>
  /// rocketHere is kept only when the rocket is in this sector but is neither building a part nor
  /// done.
  /// </summary>
  public enum RocketState {
    noRocketAtAll,
    rocketNotHere,
    rocketHere,
    rocketHereAndAtWork,
    rocketHereAndDone
  }

  [SerializeField] private TranslateTextmeshPro rocketStagePercent;
  [SerializeField] private TranslateTextmeshPro rocketStageAtWork;

  [SerializeField]
  private TranslateTextmeshPro targetRocketStages;

  [SerializeField] private List<RocketPartConfig> rocketParts;
  [SerializeField] private Transform rocketPanelRoot;

  [SerializeField] private Transform startRocketBuildButton;

  [SerializeField] private Transform stopRocketBuildButton;

  [SerializeField] private Transform continueRocketBuildButton;

  private PlanetSector sector;
  private RocketState _rocketState;

  private void Start() {
  }

  /// <summary>
  /// Must be called before the first Update, which reads sector without a null check.
  /// </summary>
  public void init(PlanetSector sector) {
    this.sector = sector;
  }

  private void Update() {
    // Null means no rocket manager on the planet currently holds a rocket.
    RocketManager activeRocketManager = sector.Planet.FindRocketManagerWithRocket();

    if (activeRocketManager == null) {
      _rocketState = RocketState.noRocketAtAll;
    } else if (activeRocketManager == sector.RocketManager) {
      _rocketState = RocketState.rocketHere;
      // Building a part is checked first, so a manager reporting both building and done counts as
      // at work.
      if (sector.RocketManager.IsBuildingPart) {
        _rocketState = RocketState.rocketHereAndAtWork;
      } else if (sector.RocketManager.RocketDone) {
        _rocketState = RocketState.rocketHereAndDone;
      }
    } else {
      _rocketState = RocketState.rocketNotHere;
    }

    int numberOfParts = rocketParts.Count;
  }
}
