using UnityEngine;

/// <summary>
/// Swizzles between the ground plane (x, z) and 2D vectors: the letters name the source
/// components, 0 a zero.
/// </summary>
public static class VectorSwizzleExtensions
{
    public static Vector2 _xz(this Vector3 v) => new Vector2(v.x, v.z);

    public static Vector2 _xy(this Vector3 v) => new Vector2(v.x, v.y);

    public static Vector3 _x0z(this Vector3 v) => new Vector3(v.x, 0, v.z);

    public static Vector3 _x0y(this Vector2 v) => new Vector3(v.x, 0, v.y);
}
