// Stand-in for the Unity engine: not the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
    /// <summary>Post-processing volume: keeps its profile and blend weight, renders nothing.</summary>
    public class Volume : MonoBehaviour
    {
        [SerializeField] private VolumeProfile m_Profile;
        [SerializeField] private float m_Weight = 1f;

        public VolumeProfile profile { get => m_Profile; set => m_Profile = value; }
        public float weight { get => m_Weight; set => m_Weight = value; }
    }

    public class VolumeProfile : ScriptableObject
    {
        public List<VolumeComponent> components = new List<VolumeComponent>();

        /// <summary>
        /// Matches components of T or of any subclass of it here, unlike URP, whose TryGet wants
        /// the exact type.
        /// </summary>
        public bool TryGet<T>(out T component) where T : VolumeComponent
        {
            foreach (var c in components)
                if (c is T typed)
                {
                    component = typed;
                    return true;
                }
            component = null;
            return false;
        }
    }

    public class VolumeComponent : ScriptableObject
    {
        public bool active = true;
    }

    public abstract class VolumeParameter
    {
        public bool overrideState;
    }

    [Serializable]
    public class VolumeParameter<T> : VolumeParameter
    {
        [SerializeField] protected T m_Value;

        public VolumeParameter(T value = default, bool overrideState = false)
        {
            m_Value = value;
            this.overrideState = overrideState;
        }

        public virtual T value { get => m_Value; set => m_Value = value; }
    }

    /// <summary>A float kept within [min, max].</summary>
    [Serializable]
    public class ClampedFloatParameter : VolumeParameter<float>
    {
        public float min, max;

        public ClampedFloatParameter(float value, float min, float max, bool overrideState = false) : base(value, overrideState)
        {
            this.min = min;
            this.max = max;
        }

        public override float value { get => m_Value; set => m_Value = Mathf.Clamp(value, min, max); }
    }

    /// <summary>A float kept at or above min.</summary>
    [Serializable]
    public class MinFloatParameter : VolumeParameter<float>
    {
        public float min;

        public MinFloatParameter(float value, float min, bool overrideState = false) : base(value, overrideState) { this.min = min; }

        public override float value { get => m_Value; set => m_Value = Mathf.Max(value, min); }
    }
}

namespace UnityEngine.Rendering.Universal
{
    /// <summary>Depth-of-field settings (defaults as in URP).</summary>
    public class DepthOfField : VolumeComponent
    {
        public MinFloatParameter focusDistance = new MinFloatParameter(10f, 0.1f);
        public ClampedFloatParameter aperture = new ClampedFloatParameter(5.6f, 1f, 32f);
    }
}
