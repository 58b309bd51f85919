/*
 * Plays UI sound effects for the global hover, submit and menu-open events. It subscribes to them
 * in Start and releases them in OnDestroy. Each clip goes to the next audio source in a
 * round-robin pool, so a new sound does not cut off the one just started.
 */
using System.Collections.Generic;
using UnityEngine;

public class UISoundFxController : MonoBehaviour
{
    [SerializeField] private List<AudioSource> audioSources;
    private int _currentAudioSourceIndex = 0;
    [SerializeField] private AudioClip buttonHoveredSound;
    [SerializeField] private AudioClip menuSubmitSound;
    [SerializeField] private AudioClip menuOpenSound;

    private void Start() {
        GlobalEvents.UIButtonHovered += PlayButtonHoveredSound;
        GlobalEvents.UISubmit += PlayMenuSubmitSound;
        GlobalEvents.UIMenuOpened += PlayMenuOpenSound;
    }

    private void PlayMenuOpenSound() {
        playClip(menuOpenSound);
    }

    private void playClip(AudioClip clip){
        // With three sources the index runs 1, 2, 0, 1, so the first clip plays on the second
        // source.
        _currentAudioSourceIndex = (_currentAudioSourceIndex + 1) % audioSources.Count;
        audioSources[_currentAudioSourceIndex].clip = clip;
        audioSources[_currentAudioSourceIndex].Play();
    }

    private void PlayMenuSubmitSound() {
        playClip(menuSubmitSound);
    }

    private void PlayButtonHoveredSound() {
        playClip(buttonHoveredSound);
    }

    private void OnDestroy() {
        GlobalEvents.UIButtonHovered -= PlayButtonHoveredSound;
        GlobalEvents.UISubmit -= PlayMenuSubmitSound;
        GlobalEvents.UIMenuOpened -= PlayMenuOpenSound;
    }
}
