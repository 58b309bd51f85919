// Stand-in for the Unity engine: not the engine.
namespace UnityEngine.Video
{
    public class VideoClip : Object
    {
        public uint width { get; set; }
        public uint height { get; set; }
    }

    /// <summary>Plays nothing; once playing, <see cref="texture"/> is a blank target the clip's size.</summary>
    public class VideoPlayer : Behaviour
    {
        [SerializeField] private VideoClip m_Clip;

        public VideoClip clip { get => m_Clip; set { m_Clip = value; Stop(); } }
        public bool isPlaying { get; private set; }
        public Texture texture { get; private set; }

        public void Play()
        {
            if (m_Clip == null)
                return;
            isPlaying = true;
            texture = new RenderTexture((int)m_Clip.width, (int)m_Clip.height, 0);
        }

        public void Stop()
        {
            isPlaying = false;
            texture = null;
        }
    }
}
