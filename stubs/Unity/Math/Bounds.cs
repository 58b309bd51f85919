// Stand-in for the Unity engine: not the engine.
using System;

namespace UnityEngine
{
    /// <summary>Axis-aligned box given by centre and size.</summary>
    [Serializable]
    public struct Bounds
    {
        public Vector3 center, size;

        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }

        public Vector3 extents => size * 0.5f;
        public Vector3 min => center - extents;
        public Vector3 max => center + extents;
    }
}
