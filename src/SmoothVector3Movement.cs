/*
 * Vector3 version of the float smoothing: it uses Vector3.SmoothDamp with the velocity kept
 * between calls and returns the target at once when inactive. The two-argument overload always
 * uses scaled Time.deltaTime.
 */
using UnityEngine;

[System.Serializable]
public class SmoothVector3Movement : SmoothMovement
{
    private Vector3 velo = Vector3.zero;

    public SmoothVector3Movement(float smoothTime, float maxSpeed) : base(smoothTime, maxSpeed)
    {
    }

    public Vector3 nextPosition(Vector3 actualPosition, Vector3 targetPosition)
    {
        return this.nextPosition(actualPosition, targetPosition, Time.deltaTime);
    }

    public Vector3 nextPosition(Vector3 actualPosition, Vector3 targetPosition, float deltaTime)
    {
        if (!this.IsActive)
        {
            return targetPosition;
        }

        return Vector3.SmoothDamp(actualPosition, targetPosition, ref velo, smoothTime, maxSpeed.Value, deltaTime);
    }

    public void reset()
    {
        // Zeroes the stored velocity so the next move starts from rest.
        this.velo = Vector3.zero;
    }
}
