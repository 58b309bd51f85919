/*
 * Exposes a sendSettlers method for UI binding, alongside Unity callbacks with empty bodies.
 */
using UnityEngine;

public class SendSettlersButtonController : MonoBehaviour {
  public void sendSettlers() {
  }

  private void Start() {
  }

  private void Update() {
  }
}
