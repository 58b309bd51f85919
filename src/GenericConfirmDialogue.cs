/*
 * A shared confirm dialogue reached through a static instance: ShowDialogue fills the title,
 * description and button labels from a ConfirmDialogueData, then asks the menu manager to open it.
 * When opened, it remembers the current selection and focuses cancel, or confirm if cancel is
 * hidden; on close it restores that selection. Confirm runs the stored callback before closing,
 * while Hide closes without it; both fire the UI submit event.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class GenericConfirmDialogue : AbstractMenu
{
    /// <summary>
    /// Set by the first instance to start; ShowDialogue needs one to have started.
    /// </summary>
    private static GenericConfirmDialogue Instance;
    
    [SerializeField] private GameObject cancelButtonGO;
    [SerializeField] private GameObject confirmationButtonGO;

    [SerializeField] private TranslateTextmeshPro TitleText;
    
    [SerializeField] private TranslateTextmeshPro DescriptionText;
    
    [SerializeField] private TranslateTextmeshPro ConfirmText;
    
    [SerializeField] private TranslateTextmeshPro CancelText;

    [SerializeField] private MenuManager menuManager;
    
    private GameObject PreviouslySelected;

    private ConfirmDialogueData currentData;
    
    private void Start()
    {
        if (GenericConfirmDialogue.Instance is null)
        {
            Instance = this;
        }

        // Stays hidden until a dialogue is requested.
        gameObject.SetActive(false);
    }

    private void OnDestroy()
    {
        // Clears the static reference only if this object holds it, so destroying a duplicate
        // leaves the live instance registered.
        Instance = Instance == this ? null : Instance;
    }


    public struct ConfirmDialogueData
    {
        public System.Action OnConfirm;
        public string ConfirmText;
        public string CancelText;
        public string TitleText;
        public string DescriptionText;
        public bool ShowCancel;
        
        /// <summary>
        /// The labels are translation keys; the defaults give generic confirm and cancel keys and a
        /// visible cancel button.
        /// </summary>
        public ConfirmDialogueData(Action onConfirm, string titleText, string descriptionText, string confirmText = "$UI/confirm", string cancelText = "$UI/cancel",  bool showCancel = true)
        {
            OnConfirm = onConfirm;
            TitleText = titleText;
            DescriptionText = descriptionText;
            ConfirmText = confirmText;
            CancelText = cancelText;
            ShowCancel = showCancel;
        }
    }

    public static void ShowDialogue(ConfirmDialogueData data)
    {
        Instance.Show(data);
    }
    
    private void Show(ConfirmDialogueData data)
    {
        
        TitleText.setText(data.TitleText);
        DescriptionText.setText(data.DescriptionText);
        ConfirmText.setText(data.ConfirmText);
        CancelText.setText(data.CancelText);
        // Whether cancel is shown also decides which button OnOpened focuses.
        cancelButtonGO.SetActive(data.ShowCancel);
                        
        // Stored before the menu manager opens the menu, because OnOpened reads ShowCancel from
        // it.
        currentData = data;
        
        menuManager.OpenMenu(this);
        GlobalEvents.UIMenuOpened?.Invoke();        
    }

    public override void OnOpened()
    {
        // Saved here and given back in OnClosed.
        PreviouslySelected = EventSystem.current.currentSelectedGameObject;

        if (currentData.ShowCancel)
        {
            EventSystem.current.SetSelectedGameObject(cancelButtonGO);
        }
        else
        {
            EventSystem.current.SetSelectedGameObject(confirmationButtonGO);
        }
    }
    
    public void Confirm()
    {
        GlobalEvents.UISubmit?.Invoke();
        // The callback runs before ExitMenuFinished closes the dialogue.
        currentData.OnConfirm?.Invoke();
        ExitMenuFinished();
    }

    public void OnEnterPointerOnButton()
    {
        GlobalEvents.UIButtonHovered?.Invoke();
    }

    public override void OnClosed()
    {
        EventSystem.current.SetSelectedGameObject(PreviouslySelected);
    }

    public void Hide()
    {
        GlobalEvents.UISubmit?.Invoke();
        ExitMenuFinished();
    }
    
}
