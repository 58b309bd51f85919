// Stand-in for the Unity engine: not the engine.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    /// <summary>Keeps the exposed float parameters that are set on it.</summary>
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            m_Floats[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => m_Floats.TryGetValue(name, out value);
    }

    public class AudioMixerGroup : Object
    {
        /// <summary>Settable here so the host can wire groups to a mixer.</summary>
        public AudioMixer audioMixer { get; set; }
    }
}
