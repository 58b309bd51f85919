/*
 * Raises the global button-hovered event on pointer enter and the submit event on click, for any
 * subscribed listeners.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class UIButtonDefaultEvents : MonoBehaviour, IPointerEnterHandler, IPointerClickHandler
{
    public void OnPointerEnter(PointerEventData eventData)
    {
        GlobalEvents.UIButtonHovered?.Invoke();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        GlobalEvents.UISubmit?.Invoke();
    }
}
