/*
 * Drives the pause and speed buttons. It reflects WorldSpeedControl's paused flag and current
 * speed in the icons and tooltip, and toggles pause through a handle it keeps. The latest enabled
 * instance is exposed as a static Instance. The speed buttons do not refresh the icons themselves.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SpeedControlsUI : MonoBehaviour {
  public static SpeedControlsUI Instance;

  /// <summary>
  /// Filled when this UI pauses the game, and passed back to resume it.
  /// </summary>
  public Guid PauseHandle;
  [SerializeField] private Sprite _pauseIcon;
  [SerializeField] private Sprite _playIcon;

  [SerializeField] [TranslationKey] private string PauseHoverText;
  [SerializeField] [TranslationKey] private string PlayHoverText;
  [SerializeField] private TooltipTarget tooltip;

  [SerializeField] private Image _pauseButtonImage;
  [SerializeField] private GameObject pauseIcon;
  [SerializeField] private List<GameObject> playIcons;

  private void OnEnable() {
    Instance = this;
    RefreshUI();
  }

  private void OnDestroy() {
    Instance = null;
  }

  public void RefreshUI() {
    if (WorldSpeedControl.paused) {
      pauseIcon.SetActive(true);
      foreach (GameObject g in playIcons) {
        g.SetActive(false);
      }
    } else {
      pauseIcon.SetActive(false);

      for (int i = 0; i < playIcons.Count; i++) {
        // Lights icons 0 through round(speed*3). Speed 1 lights four icons, and speed 0.5 lights
        // icons 0 to 2, because RoundToInt(1.5) is 2.
        if (i <= Mathf.RoundToInt(WorldSpeedControl.CurrentSpeed * 3)) {
          playIcons[i].SetActive(true);
        } else {
          playIcons[i].SetActive(false);
        }
      }
    }

    // While paused, the tooltip shows the play text; otherwise it shows the pause text.
    tooltip.TranslationKey = WorldSpeedControl.paused ? PlayHoverText : PauseHoverText;
  }

  public void PauseButtonPressed() {
    if (WorldSpeedControl.paused) {
      WorldSpeedControl.ContinueGame(PauseHandle);
    } else {
      WorldSpeedControl.PauseGame(out PauseHandle);
    }

    // Refreshes immediately, since the icons only change when something calls RefreshUI.
    RefreshUI();
  }

  public void IncreaseSpeedButtonPressed() {
    WorldSpeedControl.IncreaseSpeedStep();
  }

  public void DecreaseSpeedButtonPressed() {
    WorldSpeedControl.DecreaseSpeedStep();
  }
}
