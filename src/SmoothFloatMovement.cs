/*
 * Eases a float toward a target with Mathf.SmoothDamp. The damping velocity is kept in the
 * instance between calls, so each instance should drive a single value.
 */
using UnityEngine;

[System.Serializable]
public class SmoothFloatMovement : SmoothMovement
{
    private float velo;
    [field: SerializeField] public bool UseUnscaledTime { get; private set; }

    public SmoothFloatMovement(float smoothTime, float maxSpeed, bool useUnscaledTime) : base(smoothTime, maxSpeed)
    {
        this.UseUnscaledTime = useUnscaledTime;
    }

    public float nextValue(float actualPosition, float targetPosition)
    {
        // Only this overload uses UseUnscaledTime to pick the frame delta.
        return this.nextValue(actualPosition, targetPosition, (UseUnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime));
    }

    public float nextValue(float actualPosition, float targetPosition, float deltaTime)
    {
        if (!this.IsActive)
        {
            return targetPosition;
        }

        // A NaN velocity is reset so that it does not poison every later result.
        if (float.IsNaN(velo))
        {
            velo = 0;
        }
        return Mathf.SmoothDamp(actualPosition, targetPosition, ref velo, smoothTime, maxSpeed.Value, deltaTime);
    }

    internal void reset()
    {
        velo = 0;
    }
}
