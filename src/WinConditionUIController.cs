/*
 * Keeps the win screen hidden until the gameplay controller raises OnWinConditionMet, then shows
 * it and selects the new-game button.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class WinConditionUIController : MonoBehaviour
{
    [SerializeField] private GalaxyGameplayController winConditionController;
    [SerializeField] private Transform rootToActivate;
    [SerializeField] private Transform newGameButton;

    private void Awake()
    {
        winConditionController.OnWinConditionMet += winConditionMet;

        rootToActivate.gameObject.SetActive(false);
    }

    private void Update()
    {
        // The new-game button is reselected every frame while this component is active and
        // enabled, so no other selection lasts.
        EventSystem.current.SetSelectedGameObject(newGameButton.gameObject);
    }

    private void winConditionMet()
    {
        rootToActivate.gameObject.SetActive(true);
        EventSystem.current.SetSelectedGameObject(newGameButton.gameObject);
    }
}
