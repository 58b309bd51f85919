/*
 * Shakes this transform in its local XY plane when GlobalEvents.ShakeCameraCommand fires. A
 * request sets a duration and a step speed, each scaled by a per-level table. While the shake is
 * active, Update picks a new random offset target at intervals and scales it by a curve over
 * normalized elapsed time, and an external smoother eases the position toward that target each
 * frame. Local Z is never changed. When the duration runs out, the target returns to the rest
 * position and the smoother eases back to it.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class CameraShakeController : MonoBehaviour
{
    public enum ShakeLevel
    {
        SUPERSHORT = 5,
        SHORT = 10,
        MID = 20,
        LONG = 30,
    }

    /// <summary>
    /// Multiplies the serialized shakeDuration; e.g. MID with shakeDuration 1 gives a 3-second
    /// shake.
    /// </summary>
    private static readonly Dictionary<ShakeLevel, float> ShakeLevelToDurationMapping = new Dictionary<ShakeLevel, float>() 
        {
            {ShakeLevel.SUPERSHORT, 0.25f},
            {ShakeLevel.SHORT, 1.5f},
            {ShakeLevel.MID, 3f},
            {ShakeLevel.LONG, 12f},
        };

    /// <summary>
    /// Multiplies shakeSpeed, which is added to t once per frame; larger values pick new targets
    /// more often.
    /// </summary>
    private static readonly Dictionary<ShakeLevel, float> ShakeLevelToSpeedMapping = new Dictionary<ShakeLevel, float>() 
    {
        {ShakeLevel.SUPERSHORT, 5f},
        {ShakeLevel.SHORT, 2f},
        {ShakeLevel.MID, 1f},
        {ShakeLevel.LONG, 1f},
    };

    private Vector3 originalLocalSpacePosition;
    private Vector3 targetLocalSpacePosition;
    private Vector3 shakeDirection;
    [SerializeField] private float shakeDistance;
    [SerializeField] private float shakeDuration;
    [SerializeField] private float shakeSpeed;
    [SerializeField] private AnimationCurve shakeDistanceMultiplierOverTime;

    private float targetDuration;
    private float targetSpeed;


    [SerializeField] private SmoothVector3Movement smooth;


    bool shakeActive = false;
    private float shakeDurationTimer = 0;
    private float t = 0;

    void Start()
    {
        GlobalEvents.ShakeCameraCommand += shake;

        // Captured once in Start; every target offset and the end-of-shake reset are relative to
        // this rest position.
        originalLocalSpacePosition = transform.localPosition;
        targetLocalSpacePosition = originalLocalSpacePosition;

        targetDuration = shakeDuration;
        targetSpeed = shakeSpeed;
    }

    private void shake(ShakeLevel lvl)
    {
        // Requests that arrive while the component is disabled are dropped, not queued.
        if(!isActiveAndEnabled)
        {
            return;
        }
        shakeActive = true;
        shakeDurationTimer = 0;

        targetDuration = shakeDuration * ShakeLevelToDurationMapping[lvl];
        targetSpeed = shakeSpeed * ShakeLevelToSpeedMapping[lvl];
    }

    void Update()
    {
        // Only X and Y follow the smoother: the cast through Vector2 drops its Z, and the current
        // local Z is added back.
        transform.localPosition = (Vector3)(Vector2)smooth.nextPosition(transform.localPosition, targetLocalSpacePosition) + Vector3.forward * transform.localPosition.z;

        if (!shakeActive)
        {
            return;
        }

        // t == 0 marks the start of a step cycle, when a new random target is chosen. E.g. with
        // targetSpeed 0.25, t goes 0.25, 0.5, 0.75, 1→0, so a new target is picked every 4 frames;
        // any speed of 1 or more picks one every frame.
        if (t == 0)
        {
            var factor = shakeDistanceMultiplierOverTime.Evaluate(shakeDurationTimer/targetDuration);
            shiftTarget(factor);
        }

        t += targetSpeed;

        if (t >= 1)
        {
            t = 0;
        }

        // Elapsed time is counted in real seconds, so the curve above is sampled from 0 to just
        // past 1.
        shakeDurationTimer += Time.deltaTime;
        if (shakeDurationTimer > targetDuration)
        {
            shakeActive = false;
            targetLocalSpacePosition = originalLocalSpacePosition;
            t = 0;
        }
    }

    private void shiftTarget(float multiplier)
    {
        // The offset length is shakeDistance times the curve factor, in a random 3D direction;
        // only its XY part reaches the position.
        targetLocalSpacePosition = originalLocalSpacePosition + getDirection() * multiplier;
        shakeDirection = (targetLocalSpacePosition - originalLocalSpacePosition).normalized;
    }

    private Vector3 getDirection()
    {
        // The components are drawn in [-1,1] and then normalized, so only the direction is random.
        return new Vector3(Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f)).normalized * shakeDistance;
    }

    private void OnDestroy()
    {
        GlobalEvents.ShakeCameraCommand -= shake;
    }
}
