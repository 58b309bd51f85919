/*
 * Compiles the listed shader variants up front, then replaces the current scene with the named
 * one.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PrewarmShadersController : MonoBehaviour
{

    [SerializeField] private ShaderVariantCollection shaders;

    [SerializeField] private string galaxyOverviewSceneName;

    void Start()
    {
        shaders.WarmUp();

        SceneManager.LoadScene(galaxyOverviewSceneName);
    }

}
