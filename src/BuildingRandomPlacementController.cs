/*
 * Randomizes a building's placement once on start by shifting it on the ground plane and turning
 * it about the vertical axis, then removes itself.
 */
using System;
using UnityEngine;

public class BuildingRandomPlacementController : MonoBehaviour
{
    [SerializeField]
    private FloatVariableReference maxMovement;
    [SerializeField]
    private bool freeRotation;

    private void Start()
    {
        // Each horizontal axis moves on its own by up to maxMovement in either direction.
        transform.Translate(
            new Vector3(
                UnityEngine.Random.Range(-maxMovement.Value, maxMovement.Value),
                0,
                UnityEngine.Random.Range(-maxMovement.Value, maxMovement.Value)));
        if(freeRotation)
        {
            transform.Rotate(new Vector3(0, UnityEngine.Random.Range(0f, 360f), 0), Space.Self);
        }
        else
        {
            // The integer Range excludes its upper bound, so this picks 0, 90, 180 or 270 degrees.
            transform.Rotate(new Vector3(0, UnityEngine.Random.Range(0, 4) * 90, 0), Space.Self);
        }
        // Removing the component means the offset is applied only once.
        Destroy(this);
    }
}
