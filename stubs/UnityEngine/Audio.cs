// Stand-in for Unity's AudioSource and UnityEngine.Audio's AudioMixer and AudioMixerGroup, written
// for this project's build. Nothing is heard: a source keeps its clip and settings (a scene sets
// them as Unity serializes them, m_audioClip and Loop), Play makes it play and the player loop runs
// its time, so it stops by itself at the end of the clip unless it loops; disabling it stops it.
// What plays is logged. A mixer keeps the values set on its parameters and logs each one.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        private float m_volume = 1.0f;
        [SerializeField]
        private AudioClip m_audioClip;
        [SerializeField]
        private bool Loop;
        [System.NonSerialized]
        private bool m_playing;
        [System.NonSerialized]
        private float m_time;
        private readonly List<float> m_oneShots = new List<float>();

        public AudioClip clip
        {
            get { return m_audioClip; }
            set { m_audioClip = value; }
        }

        public float volume
        {
            get { return m_volume; }
            set { m_volume = Mathf.Clamp01(value); }
        }

        public float pitch { get; set; } = 1.0f;

        public bool loop
        {
            get { return Loop; }
            set { Loop = value; }
        }

        public bool mute { get; set; }

        public Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }

        public float time
        {
            get { return m_time; }
            set { m_time = Mathf.Max(0.0f, value); }
        }

        public bool isPlaying
        {
            get { return m_playing || m_oneShots.Count > 0; }
        }

        public void Play()
        {
            if (clip == null)
            {
                return;
            }
            m_playing = true;
            m_time = 0.0f;
            Debug.Log("AudioSource.Play: " + clip.name + (loop ? " (loop)" : string.Empty) + " on " + name);
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1.0f);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip != null)
            {
                m_oneShots.Add(clip.length);
                Debug.Log("AudioSource.PlayOneShot: " + clip.name + " on " + name);
            }
        }

        public void Stop()
        {
            m_playing = false;
            m_time = 0.0f;
            m_oneShots.Clear();
        }

        /// <summary>A disabled source stops.</summary>
        internal override void EngineDisabled()
        {
            Stop();
        }

        /// <summary>Called by the player loop: audio runs in real time, at the source's pitch.</summary>
        internal void Advance(float deltaTime)
        {
            float step = deltaTime * Mathf.Abs(pitch);
            for (int i = m_oneShots.Count - 1; i >= 0; --i)
            {
                m_oneShots[i] -= step;
                if (m_oneShots[i] <= 0.0f)
                {
                    m_oneShots.RemoveAt(i);
                }
            }
            if (!m_playing)
            {
                return;
            }
            float length = clip != null ? clip.length : 0.0f;
            m_time += step;
            if (m_time < length)
            {
                return;
            }
            if (loop)
            {
                m_time = length > 0.0f ? m_time % length : 0.0f;
            }
            else
            {
                m_playing = false;
                m_time = 0.0f;
            }
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> m_values = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            m_values[name] = value;
            Debug.Log("AudioMixer " + this.name + ": " + name + " = " + value.ToString(System.Globalization.CultureInfo.InvariantCulture));
            return true;
        }
    }

    public class AudioMixerGroup : Object
    {
    }
}
