// Stand-in for the Unity engine: not the engine.
namespace UnityEngine
{
    /// <summary>Half-line from origin along a unit direction.</summary>
    public struct Ray
    {
        public Vector3 origin;
        private Vector3 _direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; _direction = direction.normalized; }

        public Vector3 direction { get => _direction; set => _direction = value.normalized; }

        public Vector3 GetPoint(float distance) => origin + _direction * distance;
    }
}
