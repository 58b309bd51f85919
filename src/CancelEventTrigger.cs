/*
 * Passes the event system's cancel action on this object to a UnityEvent set in the inspector.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class CancelEventTrigger : MonoBehaviour, ICancelHandler
{
    public UnityEvent OnCancelEvent; 
    public void OnCancel(BaseEventData eventData)
    {
        OnCancelEvent.Invoke();
    }
}
