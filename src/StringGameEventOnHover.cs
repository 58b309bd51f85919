/*
 * While the mouse is over this object's collider, publishes translated text through one game
 * event. When the mouse leaves or the component is disabled, it publishes this object through a
 * second event, with this component as the second argument.
 */
using UnityEngine;

public class StringGameEventOnHover : MonoBehaviour {
    [SerializeField]
    private string textToPublish;
    [SerializeField]
    StringGameEvent gameEventToPublish;

    [SerializeField]
    GameObjectGameEvent gameEventToPublishWhenMouseLeft;

    public void OnMouseOver() {
        if(gameEventToPublish != null) {
            gameEventToPublish.raise(Translation.Translate(textToPublish), this);
        }
    }

    public void OnMouseExit() {
        if(gameEventToPublishWhenMouseLeft != null) {
            gameEventToPublishWhenMouseLeft.raise(gameObject, this);
        }
    }

    private void OnDisable() {
        // Raises the leave event on disable as well, so listeners are told even when the object
        // goes away while hovered.
        if(gameEventToPublishWhenMouseLeft != null) {
            gameEventToPublishWhenMouseLeft.raise(gameObject, this);
        }
    }
}
