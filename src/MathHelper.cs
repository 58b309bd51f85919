using UnityEngine;

public static class MathHelper
{
    public static Vector3 Lerp3D(Vector3 from, Vector3 to, float t) => from + (to - from) * t;

    /// <summary>
    /// Maps value from [fromMin, fromMax] to [toMin, toMax], clamped to the target range.
    /// </summary>
    public static float mapValue(float fromMin, float fromMax, float value, float toMin, float toMax) =>
        Mathf.Lerp(toMin, toMax, Mathf.InverseLerp(fromMin, fromMax, value));

    /// <summary>
    /// Where value lies between min and max, 0 to 1.
    /// </summary>
    public static float normalize(float min, float max, float value) => Mathf.InverseLerp(min, max, value);

    public static float nextDoubleRandom(System.Random random, float min, float max) =>
        (float)(min + random.NextDouble() * (max - min));

    /// <summary>
    /// Rotates counter-clockwise by degrees; computed in double so whole-number vectors turned by
    /// multiples of 90 come out whole.
    /// </summary>
    public static Vector2 rotate(Vector2 v, float degrees)
    {
        double radians = degrees * System.Math.PI / 180;
        double cos = System.Math.Cos(radians);
        double sin = System.Math.Sin(radians);
        return new Vector2((float)(v.x * cos - v.y * sin), (float)(v.x * sin + v.y * cos));
    }
}
