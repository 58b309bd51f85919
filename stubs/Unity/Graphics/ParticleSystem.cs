// Stand-in for the Unity engine: not the engine.
using System.Collections.Generic;
using Unity.Collections;

namespace UnityEngine
{
    public enum ParticleSystemShapeType { Sphere, Hemisphere, Cone, Box, Mesh, Circle, MeshRenderer, SkinnedMeshRenderer, Rectangle }

    /// <summary>
    /// Keeps its settings and the particles emitted or set on it (up to maxParticles); does not
    /// simulate or draw them. Module structs write through to the system, as in Unity.
    /// </summary>
    public class ParticleSystem : Component
    {
        public struct Particle
        {
            private int m_MeshIndex;

            /// <summary>
            /// Particle keeps only position, rotation3D, the two lifetimes and a mesh index;
            /// Unity's particle also carries velocity, color, size and more, and none of those
            /// exist here.
            /// </summary>
            public Vector3 position { get; set; }
            public Vector3 rotation3D { get; set; }
            public float remainingLifetime { get; set; }
            public float startLifetime { get; set; }

            public void SetMeshIndex(int index) => m_MeshIndex = index;
        }

        public struct EmitParams
        {
            private Vector3 m_Position;
            internal bool m_PositionSet;

            public Vector3 position { get => m_Position; set { m_Position = value; m_PositionSet = true; } }
        }

        public struct MinMaxCurve
        {
            public float constant;

            public MinMaxCurve(float constant) { this.constant = constant; }

            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        public struct MainModule
        {
            private readonly ParticleSystem m_System;
            internal MainModule(ParticleSystem system) { m_System = system; }

            public int maxParticles { get => m_System.m_MaxParticles; set => m_System.m_MaxParticles = value; }
        }

        public struct EmissionModule
        {
            private readonly ParticleSystem m_System;
            internal EmissionModule(ParticleSystem system) { m_System = system; }

            public MinMaxCurve rateOverTime { get => m_System.m_RateOverTime; set => m_System.m_RateOverTime = value; }
        }

        public struct ShapeModule
        {
            private readonly ParticleSystem m_System;
            internal ShapeModule(ParticleSystem system) { m_System = system; }

            public bool enabled { get => m_System.m_ShapeEnabled; set => m_System.m_ShapeEnabled = value; }
            public ParticleSystemShapeType shapeType { get => m_System.m_ShapeType; set => m_System.m_ShapeType = value; }
            public MeshRenderer meshRenderer { get => m_System.m_ShapeMeshRenderer; set => m_System.m_ShapeMeshRenderer = value; }
        }

        [SerializeField] private int m_MaxParticles = 1000;
        [SerializeField] private MinMaxCurve m_RateOverTime = 10f;
        [SerializeField] private bool m_ShapeEnabled = true;
        [SerializeField] private ParticleSystemShapeType m_ShapeType = ParticleSystemShapeType.Cone;
        [SerializeField] private MeshRenderer m_ShapeMeshRenderer;
        private readonly List<Particle> m_Particles = new List<Particle>();

        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);
        public ShapeModule shape => new ShapeModule(this);
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Play and Stop only flip isPlaying; unlike Unity, playing never emits particles over time
        /// from rateOverTime, so particles appear only through Emit or SetParticles.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;

        /// <summary>Adds particles at the given position (else the system's) with the default 5 s lifetime.</summary>
        public void Emit(EmitParams emitParams, int count)
        {
            // Unlike Unity, the lifetime here is always 5 s, because the main module has no start
            // lifetime setting to read.
            for (int i = 0; i < count && m_Particles.Count < m_MaxParticles; i++)
                m_Particles.Add(new Particle
                {
                    position = emitParams.m_PositionSet ? emitParams.position : transform.position,
                    startLifetime = 5f,
                    remainingLifetime = 5f,
                });
        }

        public int GetParticles(Particle[] particles)
        {
            int n = Mathf.Min(particles.Length, m_Particles.Count);
            m_Particles.CopyTo(0, particles, 0, n);
            return n;
        }

        public int GetParticles(NativeArray<Particle> particles)
        {
            int n = Mathf.Min(particles.Length, m_Particles.Count);
            for (int i = 0; i < n; i++)
                particles[i] = m_Particles[i];
            return n;
        }

        public void SetParticles(Particle[] particles, int size)
        {
            m_Particles.Clear();
            for (int i = 0; i < size && i < m_MaxParticles; i++)
                m_Particles.Add(particles[i]);
        }

        public void SetParticles(NativeArray<Particle> particles) => SetParticles(particles.ToArray(), particles.Length);
    }
}
