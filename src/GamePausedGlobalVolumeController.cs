/*
 * Blends the paused post-processing volume in or out over transitionTime in unscaled time. The
 * pause and continue events set the sign of _speed and enable the component. Update then moves the
 * weight until it leaves 0..1, clamps it and disables itself.
 */
using UnityEngine;

using UnityEngine.Rendering;



public class GamePausedGlobalVolumeController : MonoBehaviour

{

    [SerializeField]

    private Volume gameRunningVolume;



    [SerializeField]

    private Volume gamePausedVolume;



    [SerializeField]

    private float transitionTime = 0.5f;



    private float _speed;





    /// <summary>
    /// Starts at 1 while Start sets a negative speed, so right after load Update fades the paused
    /// volume out.
    /// </summary>
    private float _transitionTimer = 1f;



    private void Start()

    {

        _speed = -1f * (1 / transitionTime);

        GlobalEvents.GamePaused += OnGamePaused;

        GlobalEvents.GameContinued += OnGameContinued;

    }



    private void OnGameContinued()

    {

        enabled = true;

        _speed = -Mathf.Abs(_speed);

    }



    private void OnGamePaused()

    {

        // Pauses within five seconds of level load do not fade the volume in.
        if (Time.timeSinceLevelLoad < 5)

            return;

        enabled = true;

        _speed = Mathf.Abs(_speed);

    }



    private void OnDestroy()

    {

        GlobalEvents.GamePaused -= OnGamePaused;

        GlobalEvents.GameContinued -= OnGameContinued;

    }



    void Update()

    {

        // With transitionTime 0.5 the speed is 2 per second, so a full fade takes half a second of
        // real time.
        _transitionTimer += Time.unscaledDeltaTime * _speed;

        gamePausedVolume.weight = _transitionTimer;



        if (_transitionTimer < 0 || _transitionTimer > 1)

        {

            _transitionTimer = Mathf.Clamp01(_transitionTimer);

            enabled = false;

        }

    }

}
