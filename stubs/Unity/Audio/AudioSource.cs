// Stand-in for the Unity engine: not the engine.
using System;
using UnityEngine.Audio;

namespace UnityEngine
{
    /// <summary>Sound asset: a name and a length in seconds (0 when unknown: plays without end).</summary>
    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
    }

    /// <summary>
    /// Plays nothing but keeps the play state: <see cref="time"/> advances with unscaled time
    /// (times pitch) while playing, wraps when looping, and playback ends at the clip's length.
    /// </summary>
    public class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_Clip;
        [SerializeField] private float m_Volume = 1f;
        [SerializeField] private float m_Pitch = 1f;
        [SerializeField] private bool m_Loop;
        [SerializeField] private bool m_Mute;
        [SerializeField] private AudioMixerGroup m_OutputAudioMixerGroup;

        [NonSerialized] private bool m_Playing;
        [NonSerialized] private float m_Position, m_Delay, m_LastTick;

        /// <summary>Another clip stops playback and rewinds.</summary>
        public AudioClip clip
        {
            get => m_Clip;
            set
            {
                if (value == m_Clip)
                    return;
                m_Clip = value;
                Stop();
            }
        }

        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
        public float pitch { get => m_Pitch; set => m_Pitch = value; }
        public bool loop { get => m_Loop; set => m_Loop = value; }
        public bool mute { get => m_Mute; set => m_Mute = value; }
        public AudioMixerGroup outputAudioMixerGroup { get => m_OutputAudioMixerGroup; set => m_OutputAudioMixerGroup = value; }

        public bool isPlaying
        {
            get
            {
                Advance();
                return m_Playing;
            }
        }

        public float time
        {
            get { Advance(); return m_Position; }
            set { Advance(); m_Position = Mathf.Max(0f, value); }
        }

        /// <summary>Resumes after Pause, restarts when already playing, else starts at <see cref="time"/>.</summary>
        public void Play() => PlayDelayed(0f);

        public void PlayDelayed(float delay)
        {
            Advance();
            if (m_Clip == null)
                return;
            if (m_Playing)
                m_Position = 0f;
            m_Playing = true;
            m_Delay = Mathf.Max(0f, delay);
            m_LastTick = Time.unscaledTime;
        }

        public void Pause()
        {
            Advance();
            m_Playing = false;
        }

        public void Stop()
        {
            m_Playing = false;
            m_Position = m_Delay = 0f;
        }

        private void Advance()
        {
            float now = Time.unscaledTime;
            float dt = now - m_LastTick;
            m_LastTick = now;
            if (!m_Playing || dt <= 0f)
                return;
            float wait = Mathf.Min(m_Delay, dt);
            m_Delay -= wait;
            m_Position += (dt - wait) * m_Pitch;
            float length = m_Clip != null ? m_Clip.length : 0f;
            if (length <= 0f || m_Position < length)
                return;
            if (m_Loop)
                m_Position %= length;
            else
                Stop();
        }
    }
}
