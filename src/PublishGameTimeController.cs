/*
 * Each frame, publishes the whole seconds since the level loaded, truncated, as text.
 */
using UnityEngine;
using UnityEngine.Events;

public class PublishGameTimeController : MonoBehaviour {
  [SerializeField] private UnityEvent<string> publishSeconds;

  private void Update() {
    publishSeconds.Invoke(((int) Time.timeSinceLevelLoad).ToString());
  }
}
