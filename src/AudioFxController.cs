/*
 * Plays short random slices of audio clips, rotating through a fixed set of AudioSources so that a
 * new slice does not cut off the one started just before it. PlayRandomSample picks the next
 * source and a random Sample, then records the pair in playingSamples. Update sets each playing
 * source's volume from camera distance and sector, and stops the source once its slice has run
 * past its duration. Start fills playingSamples with an entry per source, which Update needs
 * because it reads every source by key. Playback is refused, and running slices are stopped,
 * whenever the world speed is above zero.
 */
using System.Collections.Generic;
using UnityEngine;
using Systems.general.audio;
using System;

public class AudioFxController : MonoBehaviour
{

    [SerializeField] private AudioFxConfig config;
    [SerializeField] private float volume = 1.0f;
    [SerializeField] private List<AudioSource> audioSources;

    /// <summary>
    /// Index of the source used by the last PlayRandomSample call. It starts at 0, so the first
    /// call plays on index 1, or on 0 when there is only one source.
    /// </summary>
    private int currentSourceIndex;
    private float volumeFactor = 1.0f;
    private PlanetSector currentSector;
    /// <summary>
    /// Maps each source to the slice it is playing, or to null when the source is idle. Update
    /// leaves sources with a null entry untouched.
    /// </summary>
    private Dictionary<AudioSource, Sample> playingSamples = new();

    [Serializable]
    public class Sample
    {
        [SerializeField] private AudioClip clip;
        [SerializeField] private float startFrom;
        [SerializeField] private float duration;

        public AudioClip Clip => clip;
        public float StartFrom => startFrom;
        public float Duration => duration;

    }
    [SerializeField] private List<Sample> samples;

    public void PlayRandomSample()
    {
        if (WorldSpeedControl.CurrentSpeed > 0)
        {
            return;
        }

        // Round robin: with 3 sources, successive calls use indexes 1, 2, 0, 1 and so on.
        currentSourceIndex = (currentSourceIndex + 1) % audioSources.Count;
        var currentSource = audioSources[currentSourceIndex];
        currentSource.Stop();

        var sample = samples[UnityEngine.Random.Range(0, samples.Count)];
        currentSource.clip = sample.Clip;
        currentSource.time = sample.StartFrom;
        currentSource.Play();

        playingSamples[currentSource] = sample;
    }

    void Start()
    {
        var sectorBasedParent = GetComponentsInParent<ISectorBasedObject>();
        if (sectorBasedParent.Length > 0)
        {
            currentSector = sectorBasedParent[0].Sector();
        }

        GlobalEvents.SpeedChanged += OnSpeedChanged;

        foreach (var source in audioSources)
        {
            source.Stop();
            playingSamples.Add(source, null);
        }

    }

    void OnDestroy()
    {
        GlobalEvents.SpeedChanged -= OnSpeedChanged;
    }

    private void OnSpeedChanged(float speedUp)
    {
        if (speedUp > 0)
        {
            foreach (var source in audioSources)
            {
                source.Stop();
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Outside the active sector the volume is set to zero rather than stopped, so the slice
        // keeps running and still ends by its time.
        if (Planet.Current.ActiveSector == currentSector || currentSector == null)
        {
            volumeFactor = 1.0f;
        }
        else
        {
            volumeFactor = 0.0f;
        }

        var distance = Vector3.Distance(transform.position, Camera.main.transform.position);
        foreach (var source in audioSources)
        {
            var sample = playingSamples[source];
            if (sample != null)
            {
                source.volume = config.GetVolume(distance, volume) * volumeFactor;

                if (source.time > sample.StartFrom + sample.Duration)
                {
                    source.Stop();
                    playingSamples[source] = null;
                }
            }
        }

    }
}
