/*
 * Fills one option card with an entry per sector modifier and the option's name, then wires its
 * button. A click first passes the option to the model's selection callback, then runs the
 * callback given to init. Hovering selects the button in the event system, so focus follows the
 * pointer.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class SelectNextGameworldCardController : MonoBehaviour {
  [SerializeField] private SelectNextGameworldCardEntryController entryPrefab;

  [SerializeField] private Transform advantageParent;
  [SerializeField] private TMPro.TMP_Text text;

  [SerializeField] private EventButton button;

  private SelectNextPlanetSectorUIModel.NextPlanetSectorOptionModel model;

  private CardSelectedCallback cardSelectedCallback;

  public void init(SelectNextPlanetSectorUIModel.NextPlanetSectorOptionModel model
                 , CardSelectedCallback callback) {
    foreach (SectorGenerationModifier mod in model.Modifiers) {
      Instantiate(entryPrefab, advantageParent).init(mod);
    }

    text.text = model.Name;
    button.OnClick += click;
    button.OnHoverStarted += _ => { EventSystem.current.SetSelectedGameObject(button.gameObject); };
    // click invokes this without a null check, so init must run before the button can be clicked.
    cardSelectedCallback += callback;
    this.model = model;
  }

  public void click() {
    // The model's OnOptionSelected must be set before clicking, since invoking a null delegate
    // throws.
    model.OnOptionSelected(model);
    cardSelectedCallback();
  }

  public delegate void CardSelectedCallback();
}
