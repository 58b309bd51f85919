using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A yes/no menu with a fixed prompt: set up once, then shown through the menu manager as often as
/// needed. The confirm and cancel buttons call Confirm and Cancel.
/// </summary>
public class DefaultConfirmationMenuController : AbstractMenu
{
    [SerializeField] private TranslateTextmeshPro promptText;
    [SerializeField] private GameObject cancelButtonGO;

    private MenuManager menuManager;

    public event Action OnConfirm;
    public event Action OnCancel;

    /// <summary>
    /// The prompt is a translation key.
    /// </summary>
    public void setup(string translationKey, MenuManager menuManager)
    {
        promptText.setText(translationKey);
        this.menuManager = menuManager;
    }

    public void Show()
    {
        menuManager.OpenMenu(this);
        GlobalEvents.UIMenuOpened?.Invoke();
    }

    public override void OnOpened()
    {
        // Cancel is preselected, so a stray submit does not confirm.
        EventSystem.current.SetSelectedGameObject(cancelButtonGO);
    }

    public void Confirm()
    {
        GlobalEvents.UISubmit?.Invoke();
        OnConfirm?.Invoke();
        ExitMenuFinished();
    }

    public void Cancel()
    {
        GlobalEvents.UISubmit?.Invoke();
        OnCancel?.Invoke();
        ExitMenuFinished();
    }
}
