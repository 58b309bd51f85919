/*
 * A menu that shows one card per next-sector option when the ShowNextPlanetSectorUI global event
 * fires. Show stores the model and asks the menu manager to open this menu. OnOpened then spawns
 * the cards, shows the canvas and focuses the first card. OnClosed destroys the cards and hides
 * the canvas. Cancelling is refused, and each card gets ExitMenuFinished as its selected callback.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class SelectNextGameworldUIController : AbstractMenu {
  [SerializeField] private GameObject cardPrefab;
  [SerializeField] private Transform cardParent;
  [SerializeField] private Canvas canvas;
  [SerializeField] private MenuManager menuManager;

  private SelectNextPlanetSectorUIModel model;

  private List<SelectNextGameworldCardController> cards;

  private void Start() {
    GlobalEvents.ShowNextPlanetSectorUI += Show;
  }

  private void OnDestroy() {
    GlobalEvents.ShowNextPlanetSectorUI -= Show;
  }

  public override bool OnTryCancel() {
    return false;
  }

  public override void OnOpened() {
    cards = new List<SelectNextGameworldCardController>();
    // The loop variable shadows the model field, but model.Options is evaluated outside the loop's
    // scope, so it still reads the field.
    foreach (SelectNextPlanetSectorUIModel.NextPlanetSectorOptionModel model in model.Options) {
      SelectNextGameworldCardController controller =
        Instantiate(cardPrefab, cardParent).GetComponent<SelectNextGameworldCardController>();
      controller.init(model, ExitMenuFinished);
      cards.Add(controller);
    }

    canvas.gameObject.SetActive(true);
    // Assumes at least one option, since an empty list makes cards[0] throw.
    EventSystem.current.SetSelectedGameObject(cards[0].gameObject);
  }


  public override void OnClosed() {
    // Destroys the cards spawned by OnOpened, so reopening starts from an empty list.
    while (cards.Count > 0) {
      Destroy(cards[0].gameObject);
      cards.RemoveAt(0);
    }

    canvas.gameObject.SetActive(false);
  }

  private void Show(SelectNextPlanetSectorUIModel model) {
    this.model = model;
    menuManager.OpenMenu(this);
  }
}
