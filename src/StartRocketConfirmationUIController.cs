/*
 * Prepares a confirmation menu for the rocket launch and shows it when the
 * ShowStartRocketConfirmationUI global event fires. Start hides the referenced menu, hooks its
 * confirm and cancel events, and configures it with the prompt key and menu manager. Confirming
 * extracts the planet via rocket, and cancelling does nothing. OnDestroy removes the
 * subscriptions.
 */
using UnityEngine;

public class StartRocketConfirmationUIController : MonoBehaviour {
  /// <summary>
  /// Used directly, with no instantiation, so the referenced object is the one configured and
  /// shown.
  /// </summary>
  [SerializeField] private DefaultConfirmationMenuController defaultConfirmationMenuPrefab;

  [SerializeField] private MenuManager menuManager;


  private void Start() {
    GlobalEvents.ShowStartRocketConfirmationUI += Show;
    defaultConfirmationMenuPrefab.gameObject.SetActive(false);
    defaultConfirmationMenuPrefab.OnConfirm += onConfirm;
    defaultConfirmationMenuPrefab.OnCancel += onCancel;

    defaultConfirmationMenuPrefab.setup(
      "$buildings/main/contextMenu/rocket/launch/confirmationPrompt",
      menuManager);
  }

  private void Show() {
    defaultConfirmationMenuPrefab.Show();
  }

  private void onCancel() {
  }

  private void onConfirm() {
    Planet.Current.ExtractViaRocket();
  }

  private void OnDestroy() {
    GlobalEvents.ShowStartRocketConfirmationUI -= Show;
    defaultConfirmationMenuPrefab.OnConfirm -= onConfirm;
    defaultConfirmationMenuPrefab.OnCancel -= onCancel;
  }
}
