/*
 * Each frame, publishes the screen size as width-x-height text, such as 1920x1080.
 */
using UnityEngine;
using UnityEngine.Events;

public class PublishScreenResolutionController : MonoBehaviour {
  [SerializeField] private UnityEvent<string> publishResolution;

  private void Update() {
    publishResolution.Invoke(Screen.width + "x" + Screen.height);
  }
}
