/*
 * Drives a CanvasGroup's alpha along a curve over duration seconds from Start, in scaled or
 * unscaled time, and destroys this component once t reaches 1. With a duration of 2, t is 0.5
 * after one second.
 */
using System;
using ExtensionMethods;
using UnityEngine;
using Random = UnityEngine.Random;

public class FadeIn : MonoBehaviour
{
    [SerializeField] private float duration;
    [SerializeField] private AnimationCurve curve;
    [SerializeField] private CanvasGroup group;
    public bool UseUnscaledTime;

    private float startTime;

    void Start()
    {
        startTime = UseUnscaledTime ? Time.unscaledTime : Time.time;
    }

    void Update()
    {
        var t = ((UseUnscaledTime ? Time.unscaledTime : Time.time) - startTime) / duration;
        group.alpha = curve.Evaluate(t);
        if (t >= 1) Destroy(this);
    }
}
