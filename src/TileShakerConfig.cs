/*
 * Tuning asset read by TileShaker. It holds the duration, a strength curve over normalised time, a
 * displacement pattern curve and its speed, Perlin noise scale and speed, and a final multiplier.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "game/shakerconfig")]
public class TileShakerConfig : ScriptableObject
{
    [SerializeField]
    private AnimationCurve shakerPattern = default;

    public AnimationCurve ShakerPattern => shakerPattern;

    /// <summary>
    /// A duration of 2 with 0.5 seconds elapsed evaluates the curves at fraction 0.25.
    /// </summary>
    [SerializeField]
    private float shakeDuration = default;

    public float ShakeDuration => shakeDuration;

    [SerializeField]
    private float noiseScale = default;

    public float NoiseScale => noiseScale;

    [SerializeField]
    private float multiplier = default;

    public float Multiplier => multiplier;

    [SerializeField]
    private float shakeSpeed = default;

    public float ShakeSpeed => shakeSpeed;

    [SerializeField]
    private AnimationCurve shakeStrengthCurve = default;

    public AnimationCurve ShakeStrengthCurve => shakeStrengthCurve;

    [SerializeField]
    private float noiseSpeed = default;

    public float NoiseSpeed => noiseSpeed;
}
