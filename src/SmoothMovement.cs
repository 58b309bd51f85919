using UnityEngine;

/// <summary>
/// Shared settings for the smoothing types; maxSpeed comes from the constructor or the serialized
/// field.
/// </summary>
public abstract class SmoothMovement
{
    [SerializeField] private bool isActive = true;
    public bool IsActive { get => isActive; set => isActive = value; }
    [SerializeField] protected float smoothTime = 0f;
    [SerializeField] protected FloatVariableReference maxSpeed;

    public SmoothMovement(float smoothTime, float maxSpeed)
    {
        this.smoothTime = smoothTime;
        this.maxSpeed = new FloatVariableReference(maxSpeed);
        // Objects built in code start active.
        this.isActive = true;
    }
}
