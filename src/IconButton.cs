/*
 * A Unity UI Selectable that shows a sprite through its required Image and raises Clicked on a
 * left click or a submit, but never while it is inactive or not interactable. Selection changes
 * raise Selected and Deselected after the base class has updated its state. The NavigateLeft and
 * NavigateRight setters switch navigation to explicit neighbours.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// An icon-only button with C# events. A left click or a submit raises <see cref="Clicked"/> only
/// while it is active and interactable; left and right navigation go to the set neighbours.
/// </summary>
[RequireComponent(typeof(Image))]
public class IconButton : Selectable, IPointerClickHandler, ISubmitHandler
{
    public event Action Clicked;
    public event Action Selected;
    public event Action Deselected;

    Image cached_Image;
    /// <summary>
    /// Looked up once on first use and cached after that.
    /// </summary>
    private Image Image => cached_Image ??= GetComponent<Image>();

    public Sprite Icon
    {
        set => Image.sprite = value;
    }

    public bool Interactable
    {
        set => interactable = value;
    }

    public IconButton NavigateLeft
    {
        set
        {
            // Navigation is a struct, so the changed copy must be assigned back to take effect.
            var nav = navigation;
            // In Explicit mode only the neighbours set here are used; up and down stay empty
            // unless set before.
            nav.mode = Navigation.Mode.Explicit;
            nav.selectOnLeft = value;
            navigation = nav;
        }
    }

    public IconButton NavigateRight
    {
        set
        {
            var nav = navigation;
            nav.mode = Navigation.Mode.Explicit;
            nav.selectOnRight = value;
            navigation = nav;
        }
    }

    private void Press()
    {
        if (IsActive() && IsInteractable())
        {
            Clicked?.Invoke();
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Right and middle clicks do nothing.
        if (eventData.button == PointerEventData.InputButton.Left)
        {
            Press();
        }
    }

    public void OnSubmit(BaseEventData eventData) => Press();

    public override void OnSelect(BaseEventData eventData)
    {
        base.OnSelect(eventData);
        Selected?.Invoke();
    }

    public override void OnDeselect(BaseEventData eventData)
    {
        base.OnDeselect(eventData);
        Deselected?.Invoke();
    }
}
