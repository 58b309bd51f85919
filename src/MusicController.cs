/*
 * Plays music on one AudioSource from a configured start time. An optional fade-in follows that
 * start, and an optional fade-out between two clip times ends by stopping playback and destroying
 * the object. Start or Play records the volume the fades ramp toward or away from. Update applies
 * the fades each frame from the playback time and reports the volume through fadeCallback.
 */
using System;
using UnityEngine;
using UnityEngine.Audio;

public class MusicController : MonoBehaviour {
    [SerializeField]
    private AudioSource audioSource;
    [SerializeField]
    private float startFromSecond = 0f;
    [SerializeField]
    private bool fadeOut;
    [SerializeField]
    private float startFadeOutTime;
    [SerializeField]
    private float endFadeOutTime;
    [SerializeField]
    private bool autoStart;
    [SerializeField]
    private bool fadeIn;
    [SerializeField]
    private float fadeInDuration;
    public Action<float> fadeCallback;
    /// <summary>
    /// Target volume for the fade-in and starting volume for the fade-out; only Start and Play set
    /// it.
    /// </summary>
    private float initialVolume;

    // Start is called before the first frame update
    void Start() {
        if(autoStart) {
            audioSource.time = startFromSecond;
            audioSource.Play();
            initialVolume = audioSource.volume;
        }
        if(fadeIn) {
            // Records the configured volume before zeroing it, so the fade-in can ramp back up to
            // it.
            initialVolume = audioSource.volume;
            audioSource.volume = 0f;
        }
    }

    public bool Loop {
        get => audioSource.loop;
        set => audioSource.loop = value;
    }

    public AudioClip Music {
        get => audioSource.clip;
        set => audioSource.clip = value;
    }

    public AudioMixerGroup MixerGroup {
        get => audioSource.outputAudioMixerGroup;
        set => audioSource.outputAudioMixerGroup = value;
    }

    public void Play(AudioClip music, bool loop, AudioMixerGroup mixerGroup) {
        this.Music = music;
        this.Loop = loop;
        this.MixerGroup = mixerGroup;
        audioSource.time = startFromSecond;
        audioSource.Play();
        // A pending fade-in keeps the volume Start read, since Start may have zeroed it already.
        if(!fadeIn)
            this.initialVolume = audioSource.volume;
    }

    public float Volume {
        get => audioSource.volume;
        set => audioSource.volume = value;
    }

    void Update() {
        // Reports the volume before this frame's fade changes it.
        fadeCallback?.Invoke(audioSource.volume);
        if(fadeIn) {
            if(audioSource.time < startFromSecond) {
                audioSource.volume = 0f;
            } else if(audioSource.time <= startFromSecond + fadeInDuration) {
                // With a start of 2 s and a 4 s fade-in, a playback time of 4 s gives half of
                // initialVolume.
                audioSource.volume = Mathf.Lerp(0f, initialVolume, (audioSource.time - startFromSecond) / fadeInDuration);
            } else {
                // Once past the fade window the flag clears, and the volume stays where the last
                // step set it.
                fadeIn = false;
            }
        }
        if(fadeOut) {
            if(audioSource.time >= startFadeOutTime && audioSource.time <= endFadeOutTime) {
                // With a fade-out from 10 s to 20 s, a time of 15 s gives half of initialVolume.
                audioSource.volume = Mathf.Lerp(initialVolume, 0f, (audioSource.time - startFadeOutTime) / (endFadeOutTime - startFadeOutTime));
                return;
            } else if(audioSource.time > endFadeOutTime) {
                audioSource.volume = 0f;
                audioSource.Stop();
                // The end of the fade-out removes the whole object, not just the sound.
                Destroy(this.gameObject);
                return;
            }
        }
    }

    public void Pause() {
        audioSource.Pause();
    }

    public void FromTime(float seconds) {
        audioSource.time = seconds;
    }
}
