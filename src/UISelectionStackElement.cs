/*
 * Cancel pops UISelectionStack, and select registers this object with it at the serialized depth;
 * the event-handler overloads forward to parameterless ones that can be called directly.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UISelectionStackElement : MonoBehaviour, ICancelHandler, ISelectHandler
{
    [SerializeField]
    private int depth;
    public void OnCancel(BaseEventData eventData)
    {
        OnCancel();
    }

    public void OnSelect(BaseEventData eventData)
    {
        OnSelect();
    }

    public void OnCancel()
    {
        UISelectionStack.Pop();
    }

    public void OnSelect()
    {
        UISelectionStack.Select(gameObject, depth);
    }
}
