/*
 * Exposes a menu entry's select and deselect reactions as inspector events; each is invoked with a
 * float of 0.
 */
using UnityEngine;
using UnityEngine.Events;

public class LinearMenuEntryController : MonoBehaviour {

    [SerializeField]
    private UnityEvent<float> selectEvent;
    [SerializeField]
    private UnityEvent<float> deselectEvent;

    public void select() {
        selectEvent.Invoke(0f);
    }

    public void deselect() {
        deselectEvent.Invoke(0f);
    }
}
