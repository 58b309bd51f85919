/*
 * Takes a series of turntable screenshots over repeated scene reloads while the static isActivated
 * flag is set. On each load, Start disables camera control, the UI and automatic build mode, and
 * turns the pivot to where the previous sector's images ended. Update rotates the pivot at speed
 * degrees per second and captures one PNG every angleBetweenImages degrees. After
 * amountOfImagesPerSector images, reload raises the galaxy seed, starts an excursion on the next
 * demo planet and reloads the scene. The static counters survive the reloads, so file numbers keep
 * rising.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public class RotateScreenshotController : MonoBehaviour
{
    [SerializeField] private PlayerMovement cam;
    [SerializeField] Transform rotate;
    [SerializeField] GameObject ui;
    [SerializeField] int amountOfImagesPerSector;
    [SerializeField] float angleBetweenImages;
    [SerializeField] int amountOfSectors;
    [SerializeField] float speed;

    /// <summary>
    /// Static, so it survives scene reloads; it sets both the starting rotation and the file
    /// numbering.
    /// </summary>
    private static int sectorCounter = 0;
    private int imageCounter;

    private static bool isActivated;

    private float rotation;

    private static int biomeIndex = 0;

    private void Start()
	{
        if (!isActivated)
        {
            return;
        }

        // The check runs before the increment, so the load where sectorCounter equals
        // amountOfSectors still sets up the scene, but Update then does nothing.
        if (sectorCounter >= amountOfSectors)
        {
            isActivated = false;
        }

        PlanetSector.AutomaticBuildmodeOnPlanetSector = false;
        cam.enabled = false;
        ui.SetActive(false);

        imageCounter = 0;

        // Continues where the previous sector stopped: with 4 images at 30 degrees, the third
        // sector (counter 2) starts at 240 degrees.
        rotate.Rotate(0, angleBetweenImages * sectorCounter*amountOfImagesPerSector, 0);

        sectorCounter++;
	}

    private void Update()
    {
        if (!isActivated)
        {
            return;
        }

        if(imageCounter>= amountOfImagesPerSector)
        {
            reload();
            return;
        }

        var delta = speed * Time.deltaTime;
        // Holds the degrees turned since the last capture; subtracting instead of resetting keeps
        // the overshoot, so the images stay evenly spaced.
        rotation += delta;

        rotate.Rotate(0, delta, 0);

        if (rotation >= angleBetweenImages)
        {
            rotation -= angleBetweenImages;

            imageCounter++;
            Debug.Log("Creating image");

            TakeScreenshot();
        }
    }

    public void reload()
    {
        Galaxy.ActiveGalaxy.Seed++;

        if(Galaxy.CurrentExcursion != null)
        {
            Galaxy.ActiveGalaxy.ResetPlanetExcursion();
        }

        biomeIndex++;
        // Wraps around the demo planet list with modulo; biomeIndex is raised first, so the first
        // reload uses the second entry.
        Galaxy.ActiveGalaxy.StartPlanetExcursion(Galaxy.ActiveGalaxy.DEMOPlanets[biomeIndex % Galaxy.ActiveGalaxy.DEMOPlanets.Length], 10);

        SceneManager.LoadScene(SceneManager.GetActiveScene().name, LoadSceneMode.Single);
    }

    // Methode zur Aufnahme eines Screenshots
    private void TakeScreenshot()
    {
        StartCoroutine(CaptureScreenshot());
    }

    private IEnumerator CaptureScreenshot()
    {
        // Warte auf das Ende des Frames, um sicherzustellen, dass alles gerendert ist
        yield return new WaitForEndOfFrame();

        // ReadPixels copies the current screen contents, which is why the capture waits for the
        // end of the frame.
        int width = Screen.width;
        int height = Screen.height;

        Texture2D screenshotTexture = new Texture2D(width, height, TextureFormat.RGB24, false);
        Rect rect = new Rect(0, 0, width, height);
        screenshotTexture.ReadPixels(rect, 0, 0);
        screenshotTexture.Apply();

        // Kodiere die Textur als PNG
        byte[] bytes = screenshotTexture.EncodeToPNG();

        // Speichere die Datei
        string directoryPath = Application.dataPath + "/Screenshots";

        if (!Directory.Exists(directoryPath))
        {
            Directory.CreateDirectory(directoryPath);
        }

        // Global image number: with 4 images per sector, the third image of the second sector
        // (sectorCounter 2 after its increment, imageCounter 3) is saved as Screenshot_7.
        string filePath = directoryPath + "/Screenshot_"+ ((sectorCounter - 1) * amountOfImagesPerSector + imageCounter) + ".png";
        File.WriteAllBytes(filePath, bytes);

        Debug.Log("Screenshot gespeichert: " + filePath);

        // Bereinige die temporäre Textur
        Destroy(screenshotTexture);
    }
}
