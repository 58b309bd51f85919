/*
 * Picks a looping background track from the current planet's biome in Start and plays it through a
 * MusicController spawned from musicPrefab under this object. Game events subscribed in Awake
 * spawn separate event music prefabs instead. Each event music controller gets a fade callback
 * that sets the main track's volume to one minus its own volume, so the main track dips while
 * event music is loud. Game over, rocket launch and the stop event pause the main track through
 * Stop.
 */
using UnityEngine;

using UnityEngine.Audio;

public class BackgroundMusic : MonoBehaviour

{

    [SerializeField] private GameObject musicPrefab;

    [SerializeField] private GameObject introMusicPrefab;

    [SerializeField] private GameObject rocketReadyMusicPrefab;

    [SerializeField] private GameObject eventHappenedMusicPrefab;

    [SerializeField] private GameObject rocketLaunchedMusicPrefab;

    [SerializeField] private GameObject gameOverMusicPrefab;

    [SerializeField] private GameObject shipPartFoundMusicPrefab;

    private AudioClip mainBackgroundMusic;

    [SerializeField] private AudioMixerGroup backgroundMusicMixerGroup;

    [SerializeField] private AudioClip backgroundMusicMushroomBiome;

    [SerializeField] private AudioClip backgroundMusicForestBiome;

    [SerializeField] private AudioClip backgroundMusicDesertBiome;

    [SerializeField] private AudioClip backgroundMusicVulcanicWastelandBiome;



    private MusicController mainBackgroundMusicController;



    /// <summary>
    /// Subscribing in Awake lets events raised before Start reach this component. Each handler is
    /// removed in OnDestroy so the static events stop calling a destroyed instance.
    /// </summary>
    private void Awake()

    {

        GlobalEvents.StopBackgroundMusic += Stop;

        GlobalEvents.ExpeditionBuildingDone += PlayEventBasedMusic;

        GlobalEvents.RocketStarted += RocketStarted;

        GlobalEvents.RocketReady += RocketReady;

        GlobalEvents.GameOver += GameOver;

        GlobalEvents.ShipPartFound += ShipPartFound;

    }



    private void ShipPartFound(int obj)

    {

        instantiateMusic(shipPartFoundMusicPrefab, true);

    }



    /// <summary>
    /// The main track is paused whatever the outcome, but game-over music is spawned only for a
    /// failed run, when success is false.
    /// </summary>
    private void GameOver(bool success)

    {

        Stop();

        if (!success)

            instantiateMusic(gameOverMusicPrefab, true);

    }



    private void RocketReady(PlanetSector obj)

    {

        instantiateMusic(rocketReadyMusicPrefab, true);

    }



    /// <summary>
    /// Pausing rather than destroying keeps the main controller available for the volume callbacks.
    /// The null-conditional covers a stop that arrives before Start has created the controller.
    /// </summary>
    private void Stop()

    {

        mainBackgroundMusicController?.Pause();

    }



    /// <summary>
    /// Onboarding reuses the forest clip, and any biome not listed throws, so a new biome value
    /// needs its own branch and clip here.
    /// </summary>
    private void Start()

    {

        if (Planet.Current.Biome == PlanetInfo.BIOME.ONBOARDING)

        {

            mainBackgroundMusic = backgroundMusicForestBiome;

        }

        else if (Planet.Current.Biome == PlanetInfo.BIOME.MUSHROOMS)

        {

            mainBackgroundMusic = backgroundMusicMushroomBiome;

        }

        else if (Planet.Current.Biome == PlanetInfo.BIOME.FOREST)

        {

            mainBackgroundMusic = backgroundMusicForestBiome;

        }

        else if (Planet.Current.Biome == PlanetInfo.BIOME.DESERT)

        {

            mainBackgroundMusic = backgroundMusicDesertBiome;

        }

        else if (Planet.Current.Biome == PlanetInfo.BIOME.VULCANIC_WASTELANDS)

        {

            mainBackgroundMusic = backgroundMusicVulcanicWastelandBiome;

        }

        else

        {

            throw new System.Exception("Biome not supported");

        }



        // The intro music's fade callback reads mainBackgroundMusicController when it runs, and
        // that field is assigned on the next line.
        instantiateMusic(introMusicPrefab, true);

        mainBackgroundMusicController = startAudio(true, mainBackgroundMusic);

    }



    /**

    * Creates a new audiosource for background music

    */

    private MusicController startAudio(bool loop, AudioClip audioClip)

    {

        // Unlike instantiateMusic, this calls Play itself with the clip, the loop flag and
        // backgroundMusicMixerGroup, which is how the main track is routed to that mixer group.
        GameObject musicInstance = Instantiate(musicPrefab, transform);



        MusicController musicController = musicInstance.GetComponent<MusicController>();

        musicController.Play(audioClip, loop, backgroundMusicMixerGroup);

        return musicController;

    }



    private void RocketStarted(PlanetSector obj)

    {

        // The main track is paused first; the launch music then still ducks the paused controller
        // through its callback.
        Stop();

        instantiateMusic(rocketLaunchedMusicPrefab, true);

    }



    private void OnDestroy()

    {

        GlobalEvents.StopBackgroundMusic -= Stop;

        GlobalEvents.ExpeditionBuildingDone -= PlayEventBasedMusic;

        GlobalEvents.RocketStarted -= RocketStarted;

        GlobalEvents.RocketReady -= RocketReady;

        GlobalEvents.GameOver -= GameOver;

        GlobalEvents.ShipPartFound -= ShipPartFound;

    }



    private void PlayEventBasedMusic(ExpeditionTarget obj)

    {

        instantiateMusic(eventHappenedMusicPrefab, true);

    }



    /// <summary>
    /// Only instantiates the prefab and leaves playback to the prefab's own MusicController. With
    /// reduceMainMusicVolume the main volume is the inverse of the event volume: event volume 0.3
    /// sets it to 0.7, and 1 silences it.
    /// </summary>
    private MusicController instantiateMusic(GameObject prefab, bool reduceMainMusicVolume)

    {

        GameObject musicInstance = Instantiate(prefab, transform);

        MusicController musicController = musicInstance.GetComponent<MusicController>();

        if (reduceMainMusicVolume)

        {

            musicController.fadeCallback = volume =>

            {

                mainBackgroundMusicController.Volume = 1f - volume;

            };

        }

        return musicController;

    }

}
