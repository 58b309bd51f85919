/*
 * Each frame it records the last non-null selected object and, whenever the event system's
 * selection is null, selects that object again, so navigation keeps a starting point.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ForceAlwaysEventsystemSelected : MonoBehaviour
{
    GameObject lastSelected;

    private void Update()
    {
        lastSelected = EventSystem.current.currentSelectedGameObject == null ? lastSelected : EventSystem.current.currentSelectedGameObject;
        
        if (lastSelected == null)
        {
            return;
        }
        
        if (EventSystem.current.currentSelectedGameObject == null)
        {
            EventSystem.current.SetSelectedGameObject(lastSelected);
        }
    }
}
