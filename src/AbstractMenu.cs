using UnityEngine;

/// <summary>
/// Base of the menus a <see cref="MenuManager"/> opens. The manager shows the menu's object and
/// calls <see cref="OnOpened"/>; the menu ends itself with <see cref="ExitMenuFinished"/>, after
/// which the manager calls <see cref="OnClosed"/> and hides the object.
/// </summary>
public abstract class AbstractMenu : MonoBehaviour
{
    /// <summary>
    /// The manager that opened this menu, set by <see cref="MenuManager.OpenMenu"/>.
    /// </summary>
    internal MenuManager OpenedBy { get; set; }

    /// <summary>
    /// While a menu with this set is open, the game world is paused.
    /// </summary>
    public virtual bool PauseGameworld => false;

    public virtual bool CanCancel => true;

    /// <summary>
    /// Asked before the menu is cancelled; false keeps it open.
    /// </summary>
    public virtual bool OnTryCancel() => CanCancel;

    public virtual void OnOpened()
    {
    }

    public virtual void OnClosed()
    {
    }

    /// <summary>
    /// Closes this menu through the manager that opened it; does nothing when it is not open.
    /// </summary>
    protected void ExitMenuFinished()
    {
        if (OpenedBy != null)
        {
            OpenedBy.CloseMenu(this);
        }
    }
}
