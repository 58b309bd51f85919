/*
 * Spins the transform about one local axis each frame at speed times an eased multiplier.
 * Multiplier sets the target value, and SmoothFloatMovement moves the applied value toward it.
 */
using UnityEngine;

public class RotationController : MonoBehaviour
{
    public enum Axis
    {
        x, y, z
    };

    [SerializeField] private Axis axis = Axis.y;
    [SerializeField] private FloatVariableReference speed;

    [SerializeField] private float initialMultiplier;
    [SerializeField] private SmoothFloatMovement multiplierSmooth;

    private float _multiplier = 1.0f;
    private float _actualMultiplier;

    public float Multiplier
    {
        get => _multiplier;
        set => _multiplier = value;
    }

    void Start()
    {
        _multiplier = initialMultiplier;
        // Starting both values equal means no easing happens on the first frames.
        _actualMultiplier = initialMultiplier;
    }

    void Update()
    {
        _actualMultiplier = multiplierSmooth.nextValue(_actualMultiplier, _multiplier, Time.deltaTime);

        // Gives the degrees for this frame: for example, speed 90, multiplier 1 and deltaTime 0.02
        // give 1.8.
        float amount = speed.Value * _actualMultiplier * Time.deltaTime;
        transform.Rotate(new Vector3(
            axis == Axis.x ? amount : 0, // X
            axis == Axis.y ? amount : 0, // Y
            axis == Axis.z ? amount : 0  // Z
        ));
    }
}
