// Stand-in for Unity's UnityEngine AudioSource, AudioClip, AudioListener: plain state whose play time follows the engine clock; no sound (headless engine for .NET; not Unity's code).
namespace UnityEngine
{
    public enum AudioRolloffMode
    {
        Logarithmic = 0,
        Linear = 1
    }

    /// <summary>
    /// Every clip here has 44100 samples at 44100 Hz, so length is always 1 second; Unity's clip
    /// takes both from its audio data.
    /// </summary>
    public sealed class AudioClip : Object
    {
        public AudioClip()
        {
            samples = 44100;
            frequency = 44100;
        }

        public int samples { get; private set; }
        public int frequency { get; private set; }

        public float length
        {
            get { return frequency > 0 ? (float)samples / frequency : 0f; }
        }
    }

    public sealed class AudioListener : Behaviour
    {
    }

    public sealed class AudioSource : Behaviour
    {
        private AudioClip m_Clip;
        private bool m_Playing;
        private bool m_Paused;
        private float m_Offset;
        private float m_Since;

        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public AudioRolloffMode rolloffMode { get; set; }

        public AudioClip clip
        {
            get { return m_Clip; }
            set
            {
                if (m_Clip != value)
                {
                    m_Playing = false;
                    m_Paused = false;
                    m_Offset = 0f;
                }
                m_Clip = value;
            }
        }

        private float Elapsed
        {
            get { return m_Offset + (m_Playing && !m_Paused ? (Time.unscaledTime - m_Since) * Mathf.Abs(pitch) : 0f); }
        }

        public float time
        {
            get
            {
                if (m_Clip == null || !m_Playing)
                {
                    return 0f;
                }
                float length = m_Clip.length;
                float t = Elapsed;
                return length <= 0f ? 0f : loop ? t % length : Mathf.Min(t, length);
            }
            set
            {
                m_Offset = value;
                m_Since = Time.unscaledTime;
            }
        }

        public bool isPlaying
        {
            get { return m_Clip != null && m_Playing && !m_Paused && (loop || Elapsed < m_Clip.length); }
        }

        public void Play()
        {
            m_Playing = m_Clip != null;
            m_Paused = false;
            m_Offset = 0f;
            m_Since = Time.unscaledTime;
        }

        public void Stop()
        {
            m_Playing = false;
            m_Paused = false;
            m_Offset = 0f;
        }

        public void Pause()
        {
            if (m_Playing && !m_Paused)
            {
                m_Offset = Elapsed;
                m_Paused = true;
            }
        }

        public void UnPause()
        {
            if (m_Paused)
            {
                m_Paused = false;
                m_Since = Time.unscaledTime;
            }
        }
    }
}
