// Stand-in for the Unity engine: not the engine.
using System;

namespace UnityEngine
{
    /// <summary>4x4 transform matrix acting on column vectors; mRC is row R, column C.</summary>
    [Serializable]
    public struct Matrix4x4
    {
        public float m00, m01, m02, m03;
        public float m10, m11, m12, m13;
        public float m20, m21, m22, m23;
        public float m30, m31, m32, m33;

        public static Matrix4x4 identity => new Matrix4x4 { m00 = 1f, m11 = 1f, m22 = 1f, m33 = 1f };

        /// <summary>Scales, then rotates, then translates.</summary>
        public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
        {
            Vector3 r = q * Vector3.right * s.x, u = q * Vector3.up * s.y, f = q * Vector3.forward * s.z;
            return new Matrix4x4
            {
                m00 = r.x, m01 = u.x, m02 = f.x, m03 = pos.x,
                m10 = r.y, m11 = u.y, m12 = f.y, m13 = pos.y,
                m20 = r.z, m21 = u.z, m22 = f.z, m23 = pos.z,
                m33 = 1f,
            };
        }

        private float[,] ToArray() => new[,]
        {
            { m00, m01, m02, m03 }, { m10, m11, m12, m13 }, { m20, m21, m22, m23 }, { m30, m31, m32, m33 },
        };

        private static Matrix4x4 FromArray(float[,] a) => new Matrix4x4
        {
            m00 = a[0, 0], m01 = a[0, 1], m02 = a[0, 2], m03 = a[0, 3],
            m10 = a[1, 0], m11 = a[1, 1], m12 = a[1, 2], m13 = a[1, 3],
            m20 = a[2, 0], m21 = a[2, 1], m22 = a[2, 2], m23 = a[2, 3],
            m30 = a[3, 0], m31 = a[3, 1], m32 = a[3, 2], m33 = a[3, 3],
        };

        public static Matrix4x4 operator *(Matrix4x4 lhs, Matrix4x4 rhs)
        {
            float[,] a = lhs.ToArray(), b = rhs.ToArray(), c = new float[4, 4];
            for (int r = 0; r < 4; r++)
                for (int k = 0; k < 4; k++)
                    for (int j = 0; j < 4; j++)
                        c[r, k] += a[r, j] * b[j, k];
            return FromArray(c);
        }

        /// <summary>
        /// Only affine use is covered: unlike Unity's Matrix4x4, there is no inverse, transpose or
        /// projective MultiplyPoint.
        /// </summary>
        public Vector3 MultiplyPoint3x4(Vector3 p) => MultiplyVector(p) + new Vector3(m03, m13, m23);

        public Vector3 MultiplyVector(Vector3 v) => new Vector3(
            m00 * v.x + m01 * v.y + m02 * v.z,
            m10 * v.x + m11 * v.y + m12 * v.z,
            m20 * v.x + m21 * v.y + m22 * v.z);
    }
}
