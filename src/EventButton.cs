using System;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A button that reports clicks, hovering and selection through C# events instead of a UnityEvent.
/// A left click or a submit raises <see cref="OnClick"/> only while it is active and interactable.
/// </summary>
public class EventButton : Selectable, IPointerClickHandler, ISubmitHandler, ISelectHandler
{
    public event Action OnClick;
    public event Action<PointerEventData> OnHoverStarted;
    public new event Action OnSelect;

    private void Press()
    {
        if (IsActive() && IsInteractable())
        {
            OnClick?.Invoke();
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Left)
        {
            Press();
        }
    }

    public void OnSubmit(BaseEventData eventData) => Press();

    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);
        OnHoverStarted?.Invoke(eventData);
    }

    void ISelectHandler.OnSelect(BaseEventData eventData)
    {
        base.OnSelect(eventData);
        OnSelect?.Invoke();
    }
}
