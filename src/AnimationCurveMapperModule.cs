using System;
using UnityEngine;

/// <summary>
/// Maps a value from an input range onto 0..1, shapes it with a curve and maps the result onto an
/// output range.
/// </summary>
[Serializable]
public class AnimationCurveMapperModule
{
    [SerializeField] private float inputMin = 0f;
    [SerializeField] private float inputMax = 1f;
    [SerializeField] private AnimationCurve curve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
    [SerializeField] private float outputMin = 0f;
    [SerializeField] private float outputMax = 1f;

    /// <summary>
    /// Inputs outside the input range are clamped to it; the curve may still overshoot 0..1.
    /// </summary>
    public float evaluate(float value)
    {
        return Mathf.LerpUnclamped(outputMin, outputMax, curve.Evaluate(Mathf.InverseLerp(inputMin, inputMax, value)));
    }
}
