/*
 * Plays the rocket launch sequence for a sector as a coroutine on this component. The sequence
 * fires the prepared events, locks input, spawns the rocket at the main tower and hides the tower.
 * It then shakes the camera, sends a tile wave, swaps the music for the launch sound and, after a
 * fixed wait, unlocks input and reports completion.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using Random = UnityEngine.Random;


public class RocketStarted : MonoBehaviour
{
    /// <summary>
    /// These are invoked in list order before anything else in the sequence.
    /// </summary>
    [SerializeField] List<UnityEvent> unityEventsToTriggerInPreparation;
    [SerializeField] private GameObjectGameEvent moveAndLockPlayerToBuildingGameObjectGameEvent;
    [SerializeField] private GameObject rocketPrefab;
    [SerializeField] TileWaveConfig tileWaveConfig;
    [SerializeField] AudioSource rocketStartAudioFx;

    public void PlayRocketAnimation(PlanetSector sector, Action OnFinished)
    {
        
        StartCoroutine(AnimationRoutine(sector, OnFinished));
    }

    IEnumerator AnimationRoutine(PlanetSector sector, Action OnFinished)
    {
        foreach (var unityEvent in unityEventsToTriggerInPreparation)
        {
            unityEvent.Invoke();
        }

        GlobalEvents.LockPlayerInput?.Invoke();
        
        var tower = sector.MainTower;
        // The player is moved to the tower before the tower is hidden, so the tower's position is
        // still available.
        moveAndLockPlayerToBuildingGameObjectGameEvent.raise(tower.gameObject, this);
        Instantiate(rocketPrefab, tower.transform.position, Quaternion.identity);
        tower.gameObject.SetActive(false);
        
        
        GlobalEvents.ShakeCameraCommand?.Invoke(CameraShakeController.ShakeLevel.LONG);
        // The wave starts from the tile occupied by the hidden tower.
        tileWaveConfig.wave(tower.OccupiedTile);
        
        GlobalEvents.StopBackgroundMusic?.Invoke();
        // The launch sound starts three seconds after the music stops, and those seconds fall
        // within the fifteen-second wait below.
        rocketStartAudioFx.PlayDelayed(3);
        
        yield return new WaitForSeconds(15);
        
        // Input stays locked for the full wait, and the callback runs only after it is unlocked.
        GlobalEvents.UnlockPlayerInput?.Invoke();
        OnFinished?.Invoke();
    }
}
