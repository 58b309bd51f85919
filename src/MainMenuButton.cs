/*
 * Asks the assigned menu manager to open the assigned main menu.
 */
using UnityEngine;

public class MainMenuButton : MonoBehaviour {
    [SerializeField]
    private AbstractMenu mainMenu;
    [SerializeField]
    private MenuManager menuManager;

    public void OpenMainMenu() {
        menuManager.OpenMenu(mainMenu);
    }
}
