/*
 * Button handlers that reset the galaxy save for the chosen difficulty and then reload the active
 * scene by its path, so play restarts with the new setting. The normal option maps to
 * Difficulty.MID.
 */
using UnityEngine.SceneManagement;

public class SelectDifficulty : UnityEngine.MonoBehaviour {
  public void selectTutorial() {
    DeleteSavefile.ResetGalaxy(Difficulty.TUTORIAL);
    restartScene();
  }

  public void SelectEasy() {
    DeleteSavefile.ResetGalaxy(Difficulty.EASY);
    restartScene();
  }

  public void SelectNormal() {
    DeleteSavefile.ResetGalaxy(Difficulty.MID);
    restartScene();
  }

  public void SelectHard() {
    DeleteSavefile.ResetGalaxy(Difficulty.HARD);
    restartScene();
  }

  public void SelectImpossible() {
    DeleteSavefile.ResetGalaxy(Difficulty.IMPOSSIBLE);
    restartScene();
  }

  private void restartScene() {
    SceneManager.LoadScene(SceneManager.GetActiveScene().path);
  }
}
