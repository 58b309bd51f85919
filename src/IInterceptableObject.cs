/*
 * Describes an interceptable object: its target cells, time to impact, projected position over
 * time, and kill.
 */
using UnityEngine;

public interface IInterceptableObject {
    Vector2Int[] TargetPositions { get; }
    Transform Transform { get; }
    void Kill();

    bool IsIntercepted { get; set; }

    float TimeTillImpact { get; }

    Vector3 ProjectedPosition(float time);
}
