using UnityEngine;

using UnityEngine.EventSystems;

using UnityEngine.SceneManagement;



public class DeleteSavefile : MonoBehaviour

{

    [SerializeField] private ConfirmDialogue dialogue;



    public void DeletePrompt()

    {

        // The current selection is passed to the dialogue, falling back to this object when
        // nothing is selected.
        dialogue.Show(DeleteAndReload, EventSystem.current.currentSelectedGameObject ?? this.gameObject);

    }



    /// <summary>
    /// Resets all progress and reloads the active scene so every object starts from the new galaxy.
    /// </summary>
    public static void DeleteAndReload()

    {

        ResetGalaxy();

        SceneManager.LoadScene(SceneManager.GetActiveScene().path);

    }



    /// <summary>

    /// deletes the autosaved savefile  and creates a new Galaxy

    /// </summary>

    public static void ResetGalaxy(Difficulty difficulty)

    {

        // The excursion is reset on the old galaxy before its save is deleted and a new one is
        // generated; reordering would act on the new galaxy.
        Galaxy.ActiveGalaxy.ResetPlanetExcursion();

        Galaxy.DeleteSaveFile();

        // Tutorial progress is wiped too, so tutorials show again.
        TutorialManager.deleteTutorialsFile();



        // Create a new Galaxy

        Galaxy.GenerateNewAndSetActive(difficulty);

    }

        

    /// <summary>

    /// deletes the autosaved savefile  and creates a new Galaxy

    /// </summary>

    public static void ResetGalaxy()

    {

        Galaxy.ActiveGalaxy.ResetPlanetExcursion();

        Galaxy.DeleteSaveFile();

        TutorialManager.deleteTutorialsFile();



        // Create a new Galaxy

        Galaxy.GenerateNewAndSetActive();

    }

}
