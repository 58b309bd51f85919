using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens menus and closes them when they finish; keeps the game world paused while any open menu
/// asks for it.
/// </summary>
public class MenuManager : MonoBehaviour
{
    /// <summary>
    /// The open menus, each with its pause handle (null when it does not pause).
    /// </summary>
    private readonly Dictionary<AbstractMenu, WorldPauseHandle> openMenus = new Dictionary<AbstractMenu, WorldPauseHandle>();

    /// <summary>
    /// Shows the menu and calls its OnOpened; opening an open menu calls OnOpened again.
    /// </summary>
    public void OpenMenu(AbstractMenu menu)
    {
        if (!openMenus.ContainsKey(menu))
        {
            openMenus.Add(menu, menu.PauseGameworld ? new WorldPauseHandle() : null);
        }
        menu.OpenedBy = this;
        menu.gameObject.SetActive(true);
        menu.OnOpened();
    }

    /// <summary>
    /// Called through <see cref="AbstractMenu.ExitMenuFinished"/>: OnClosed runs while the menu is
    /// still shown, then it is hidden.
    /// </summary>
    internal void CloseMenu(AbstractMenu menu)
    {
        if (!openMenus.TryGetValue(menu, out var pauseHandle))
        {
            return;
        }
        openMenus.Remove(menu);
        pauseHandle?.Dispose();
        menu.OnClosed();
        menu.gameObject.SetActive(false);
    }
}
