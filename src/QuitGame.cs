/*
 * Exposes a method that UI events can call to quit the application.
 */
using UnityEngine;

public class QuitGame : MonoBehaviour {
  public void quitGame() {
    Application.Quit();
  }
}
