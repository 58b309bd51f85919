/*
 * Shows the current excursion's collected resources, or 0 with no excursion, and only assigns the
 * text when it changed.
 */
using TMPro;
using UnityEngine;

public class PlanetExcursionCollectedMetaResourceDisplay : MonoBehaviour {
  [SerializeField] private TMP_Text numberText;

  private void Update() {
    string newText = Galaxy.CurrentExcursion?.CollectedResources.ToString() ?? "0";

    if (numberText.text == newText) {
      return;
    }

    numberText.text = newText;
  }
}
