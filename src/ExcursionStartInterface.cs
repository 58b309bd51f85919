/*
 * Starts an excursion by registering it with the active galaxy, clearing all world-speed pause
 * handles, and then loading the scene named by the serialized sceneName.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ExcursionStartInterface : MonoBehaviour
{
    [SerializeField]
    [HideInInspector]
    string sceneName;

    public void StartPlanetExcursion (PlanetInfo targetPlanet, int excursionSettlerBudget)
    {
        Galaxy.ActiveGalaxy.StartPlanetExcursion(targetPlanet, excursionSettlerBudget);
        WorldSpeedControl.clearPauseHandles();
        SceneManager.LoadScene(sceneName);
    }
}
