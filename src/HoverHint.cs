/*
 * Passes the given hint text to the listeners of publishHoverText.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;

public class HoverHint : MonoBehaviour {
    public UnityEvent<string> publishHoverText;
    public void init(string text) {
        publishHoverText.Invoke(text);
    }
}
