// Stand-in for Unity's AudioSource and AudioClip: a source holds its clip, volume, loop and
// playing state, and its playback position runs on with game time; no sound is made.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        [SerializeField]
        private int m_Samples;
        [SerializeField]
        private int m_Frequency;

        private AudioClip()
        {
        }

        /// <summary>Seconds of sound: samples divided by the sample rate.</summary>
        public float length
        {
            get
            {
                return m_Frequency > 0 ? (float)m_Samples / m_Frequency : 0f;
            }
        }

        /// <summary>
        /// A silent clip of lengthSamples samples at frequency samples a second (the host makes
        /// its placeholder clips so); the channel count and streaming change nothing here.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            var clip = new AudioClip();
            clip.name = name;
            clip.m_Samples = lengthSamples;
            clip.m_Frequency = frequency;
            return clip;
        }
    }

    /// <summary>
    /// The playback position is brought up to date from Time.time whenever the source is read or
    /// told something, so it runs on without a per-frame call. A source that is not active and
    /// enabled does not play and stops when it finds itself so.
    /// </summary>
    public sealed class AudioSource : Behaviour
    {
        [SerializeField]
        private AudioClip m_Clip;
        [SerializeField]
        private float m_Volume = 1f;
        [SerializeField]
        private bool m_Loop;
        [SerializeField]
        private bool m_PlayOnAwake = true;
        [SerializeField]
        private float m_SpatialBlend;

        private bool m_Playing;
        private bool m_Paused;
        private float m_Time;
        private float m_Stamp;
        /// <summary>Seconds left of each one-shot still sounding.</summary>
        private readonly List<float> m_OneShots = new List<float>();

        public AudioClip clip
        {
            get
            {
                return m_Clip;
            }
            set
            {
                Advance();
                if (m_Clip == value)
                {
                    return;
                }
                m_Clip = value;
                m_Playing = false;
                m_Paused = false;
                m_Time = 0f;
            }
        }

        /// <summary>Kept between 0 and 1.</summary>
        public float volume
        {
            get
            {
                return m_Volume;
            }
            set
            {
                m_Volume = Mathf.Clamp01(value);
            }
        }

        public bool loop
        {
            get
            {
                return m_Loop;
            }
            set
            {
                Advance();
                m_Loop = value;
            }
        }

        public bool playOnAwake
        {
            get
            {
                return m_PlayOnAwake;
            }
            set
            {
                m_PlayOnAwake = value;
            }
        }

        /// <summary>0 is 2D sound, 1 fully 3D; kept between 0 and 1.</summary>
        public float spatialBlend
        {
            get
            {
                return m_SpatialBlend;
            }
            set
            {
                m_SpatialBlend = Mathf.Clamp01(value);
            }
        }

        /// <summary>True while the clip or a one-shot plays and the source is not paused.</summary>
        public bool isPlaying
        {
            get
            {
                Advance();
                return !m_Paused && (m_Playing || m_OneShots.Count > 0);
            }
        }

        /// <summary>Playback position in the clip, in seconds.</summary>
        public float time
        {
            get
            {
                Advance();
                return m_Time;
            }
            set
            {
                Advance();
                float length = ClipLength;
                m_Time = length > 0f ? Mathf.Clamp(value, 0f, length) : Mathf.Max(0f, value);
            }
        }

        private float ClipLength
        {
            get
            {
                return m_Clip != null ? m_Clip.length : 0f;
            }
        }

        /// <summary>
        /// Plays the clip from the current position (a stopped or ended source is at 0, a paused
        /// one where it paused); a source already playing starts over.
        /// </summary>
        public void Play()
        {
            Advance();
            if (!CanPlay() || m_Clip == null)
            {
                return;
            }
            if (m_Playing && !m_Paused)
            {
                m_Time = 0f;
            }
            m_Playing = true;
            m_Paused = false;
        }

        /// <summary>Sounds the clip once beside whatever plays; it does not move the position.</summary>
        public void PlayOneShot(AudioClip clip)
        {
            Advance();
            if (!CanPlay() || clip == null)
            {
                return;
            }
            m_Paused = false;
            if (clip.length > 0f)
            {
                m_OneShots.Add(clip.length);
            }
        }

        public void Pause()
        {
            Advance();
            if (m_Playing || m_OneShots.Count > 0)
            {
                m_Paused = true;
            }
        }

        public void UnPause()
        {
            Advance();
            m_Paused = false;
        }

        /// <summary>Stops the clip and the one-shots; the position goes back to 0.</summary>
        public void Stop()
        {
            Advance();
            m_Playing = false;
            m_Paused = false;
            m_Time = 0f;
            m_OneShots.Clear();
        }

        private bool CanPlay()
        {
            if (isActiveAndEnabled)
            {
                return true;
            }
            Debug.LogWarning("Can not play a disabled audio source");
            return false;
        }

        /// <summary>
        /// Moves playback on by the game time gone since the last call: a looping clip wraps, any
        /// other stops at its end and goes back to 0; a clip of unknown (0) length runs on.
        /// </summary>
        private void Advance()
        {
            float now = Time.time;
            float delta = now - m_Stamp;
            m_Stamp = now;
            if (!isActiveAndEnabled)
            {
                m_Playing = false;
                m_Paused = false;
                m_Time = 0f;
                m_OneShots.Clear();
                return;
            }
            if (m_Paused || delta <= 0f)
            {
                return;
            }
            if (m_Playing)
            {
                m_Time += delta;
                float length = ClipLength;
                if (length > 0f && m_Time >= length)
                {
                    if (m_Loop)
                    {
                        m_Time %= length;
                    }
                    else
                    {
                        m_Playing = false;
                        m_Time = 0f;
                    }
                }
            }
            for (int i = m_OneShots.Count - 1; i >= 0; i--)
            {
                m_OneShots[i] -= delta;
                if (m_OneShots[i] <= 0f)
                {
                    m_OneShots.RemoveAt(i);
                }
            }
        }
    }
}
