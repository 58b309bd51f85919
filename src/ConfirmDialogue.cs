/*
 * A dialogue that stores a callback and the previous selection when shown, then moves keyboard
 * focus to its cancel button. Confirm runs the callback before Hide deactivates the dialogue and
 * gives selection back to the stored object.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;


public class ConfirmDialogue : MonoBehaviour
{
    private Action OnConfirm;
    
    private GameObject PreviouslySelected;

    [SerializeField] private GameObject cancelButtonGO;
    
    public void Show(Action OnConfirm, GameObject PreviouslySelected)
    {
        gameObject.SetActive(true);
        this.OnConfirm = OnConfirm;
        this.PreviouslySelected = PreviouslySelected;
        
        EventSystem.current.SetSelectedGameObject(cancelButtonGO);
    }

    public void Confirm()
    {
        OnConfirm?.Invoke();
        Hide();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
        EventSystem.current.SetSelectedGameObject(PreviouslySelected);
    }
}
