/*
 * Central audio player. Music crossfades between preassigned AudioSources, and sound effects use a
 * fixed pool of AudioSources added on Awake. Playing a music source puts it at the front of
 * m_activeMusicSources, fades it in, and fades out every other listed source, removing each one
 * once it has faded. A sound effect takes a pooled source, registers it under the clip's ClipID so
 * per-clip limits can be counted, waits a random delay and plays. The source returns to the pool
 * once it stops. The volume setters write to exposed parameters of the master AudioMixer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

namespace Alvotia.Audio
{
    public class AudioManager : Singleton<AudioManager>
    {
        protected const string k_masterVolume = "master_volume";
        protected const string k_musicVolume = "music_volume";
        protected const string k_sfxVolume = "sfx_volume";

        #region Fields
        public AudioClipCatalog m_globalAudioCatalog;
        [SerializeField]
        private AudioMixer m_masterMixer;
        [SerializeField]
        private AudioMixerGroup m_musicMixer, m_sfxMixer;
        [SerializeField]
        private AudioSource[] m_musicSources;

        protected List<AudioSource> m_activeMusicSources = new List<AudioSource>();
        protected Queue<AudioSource> m_inactiveSfxSources;
        private Dictionary<ClipID, List<AudioSource>> m_activeSfx = new Dictionary<ClipID, List<AudioSource>>();

        [Tooltip("Used only on awake to set the number of available AudioSources")]
        public int k_sfxPoolSize = 32;
        [SerializeField]
        public float m_fadeRate = 1.5f;
        #endregion

        #region Functions
        protected virtual void Awake()
        {
            m_inactiveSfxSources = new Queue<AudioSource>(k_sfxPoolSize);
            for (int i = 0; i < k_sfxPoolSize; i++)
                m_inactiveSfxSources.Enqueue(gameObject.AddComponent<AudioSource>());
        }

        /// <summary>
        /// Stops each source in the list, then empties the list.
        /// </summary>
        protected void StopMusic(ref List<AudioSource> resources)
        {
            int count = resources.Count;
            for (int i = 0; i < count; i++)
            {
                resources[i].Stop();
            }
            resources.Clear();
        }

        public void SetMasterVolume(float volume)
        {
            SetVolume(k_masterVolume, volume);
        }
        public void SetMusicVolume(float volume)
        {
            SetVolume(k_musicVolume, volume);
        }
        public void SetSfxVolume(float volume)
        {
            SetVolume(k_sfxVolume, volume);
        }
        protected void SetVolume(string mixerID, float volume)
        {
            if (m_masterMixer != null)
            {
                // Linear map from a 0 to 1 value to decibels: 0 becomes -80, 0.8 becomes 0 and 1
                // becomes +20. The mixer must expose a parameter with this exact name.
                volume = (volume * 100f) - 80f;
                m_masterMixer.SetFloat(mixerID, volume);
            }
        }

        /// <summary>
        /// An index at or past the array length logs a warning; a null entry in the array is
        /// skipped without any message.
        /// </summary>
        public void PlayMusic(int trackIndex, bool loop = true)
        {
            if (trackIndex < m_musicSources.Length)
            {
                AudioSource source = m_musicSources[trackIndex];
                if (source != null)
                    PlayMusic(loop, source);
            }
            else
                Debug.LogWarningFormat("Music track for index {0} does not exist", trackIndex.ToString());
        }

        public void PlayMusic(bool loop, AudioSource source)
        {
            if (source != null)
            {
                if (!m_activeMusicSources.Contains(source))
                {
                    // The new source goes to index 0, so the loop from index 1 fades out every
                    // other listed source. A source still fading out remains in the list, so
                    // replaying it before it is removed only logs the warning.
                    m_activeMusicSources.Insert(0, source);
                    StartCoroutine(FadeIn(source));

                    int count = m_activeMusicSources.Count;
                    for (int i = 1; i < count; i++)
                    {
                        StartCoroutine(FadeOut(m_activeMusicSources[i]));
                    }
                }
                else
                    Debug.LogWarning("Specified audio source is already playing");
            }
            else
                Debug.LogError("Specified audio source  is null");

        }

        IEnumerator FadeOut(AudioSource source)
        {
            float vol = source.volume;
            float velocity = 0f;
            // SmoothDamp uses m_fadeRate as its smoothing time. The loop ends once volume falls to
            // 0.1 or below, or when the source is destroyed. Only then is the source stopped and
            // dropped from the active list.
            while (source != null && vol > .1f)
            {
                vol = Mathf.SmoothDamp(vol, 0, ref velocity, m_fadeRate);
                source.volume = vol;
                yield return null;
            }

            if (source != null)
            {
                source.Stop();
                m_activeMusicSources.Remove(source);
            }
        }

        IEnumerator FadeIn(AudioSource source)
        {
            float vol = 0;
            if (source != null)
            {
                source.Play();
                float velocity = 0f;
                // Volume ramps from 0 and the loop stops at 0.9, then snaps to full volume,
                // because SmoothDamp only approaches its target slowly at the end.
                while (source != null && vol < .9f)
                {
                    vol = Mathf.SmoothDamp(vol, 1f, ref velocity, m_fadeRate);
                    source.volume = vol;
                    yield return null;
                }

                if (source != null)
                    source.volume = 1f;

            }
        }

        /// <summary>
        /// The per-clip limit applies only when m_maxAdditionalFX is 0 or more. For example, with a
        /// limit of 0 and one copy active, 1 &gt; 0 holds, so the running copy is stopped when
        /// override is allowed, or else the new request is dropped.
        /// </summary>
        public void PlaySfx(AudioClipInfo clipInfo)
        {
            bool playable = VerifyPlayable(clipInfo);
            if (playable && clipInfo.m_maxAdditionalFX >= 0f)
            {
                List<AudioSource> sources = GetActiveAudioSourcesForClipID(clipInfo.m_clipID);
                int count = sources.Count;
                if (count > clipInfo.m_maxAdditionalFX)
                {
                    if (clipInfo.m_allowPlaybackOverride)
                    {
                        AudioSource longestPlayingAudio = GetLongestPlayingAudioSource(sources);
                        if (longestPlayingAudio != null)
                            longestPlayingAudio.Stop();
                    }
                    else
                        playable = false;
                }
            }
            if (playable)
                StartCoroutine(PlaySfxRoutine(clipInfo));
        }

        /// <summary>
        /// Compares AudioSource.time, the playback position, and keeps the earlier source on ties;
        /// returns null for an empty list.
        /// </summary>
        protected AudioSource GetLongestPlayingAudioSource(List<AudioSource> sources)
        {
            AudioSource result = null;
            int count = sources.Count;
            for (int i = 0; i < count; i++)
            {
                if (result != null)
                {
                    AudioSource source = sources[i];
                    if (source.time > result.time)
                        result = source;
                }
                else
                    result = sources[i];
            }
            return result;
        }

        IEnumerator PlaySfxRoutine(AudioClipInfo clipInfo)
        {
            // Checked again because another request may have emptied the pool since PlaySfx ran;
            // in that case the sound is dropped, not queued.
            if (!VerifyPlayable(clipInfo))
                yield break;

            AudioSource source = m_inactiveSfxSources.Dequeue();
            // The source is registered before the delay, so a delayed effect already counts
            // against its clip's limit while it waits.
            AddActiveAudioSource(clipInfo.m_clipID, source);

            source.outputAudioMixerGroup = m_sfxMixer;
            source.loop = clipInfo.m_loop;
            source.volume = Random.Range(clipInfo.MinVolume, clipInfo.MaxVolume);
            source.pitch = Random.Range(clipInfo.MinPitch, clipInfo.MaxPitch);

            // WaitForSecondsRealtime makes the delay ignore Time.timeScale.
            yield return new WaitForSecondsRealtime(Random.Range(clipInfo.MinDelay, clipInfo.MaxDelay));
            // PlayOneShot does not loop, so looping clips are assigned to the source and played
            // directly. Such a source stays out of the pool until something stops it.
            if (clipInfo.m_loop)
            {
                source.clip = clipInfo.m_audioClip;
                source.Play();
            }
            else
                source.PlayOneShot(clipInfo.m_audioClip);

            // Resumes once the source stops, whether it finished naturally or was stopped by the
            // override in PlaySfx. The clip reference is then cleared before the source goes back
            // to the pool.
            yield return new WaitWhile(() => source.isPlaying);
            source.clip = null;
            m_inactiveSfxSources.Enqueue(source);

            RemoveActiveAudioSource(clipInfo.m_clipID, source);
        }

        protected void AddActiveAudioSource(ClipID clipID, AudioSource source)
        {
            List<AudioSource> sources = GetActiveAudioSourcesForClipID(clipID);
            sources.Add(source);
        }
        protected void RemoveActiveAudioSource(ClipID clipID, AudioSource source)
        {
            List<AudioSource> sources = GetActiveAudioSourcesForClipID(clipID);
            sources.Remove(source);
        }

        /// <summary>
        /// Creates and stores an empty list the first time an ID is seen, so callers always get a
        /// non-null list that is shared with m_activeSfx.
        /// </summary>
        protected List<AudioSource> GetActiveAudioSourcesForClipID(ClipID clipID)
        {
            List<AudioSource> sources;
            m_activeSfx.TryGetValue(clipID, out sources);
            if (sources == null)
            {
                sources = new List<AudioSource>();
                m_activeSfx[clipID] = sources;
            }
            return sources;
        }

        /// <summary>
        /// Needs a non-null clip and at least one free pooled source; with the pool exhausted,
        /// effects are skipped instead of waiting.
        /// </summary>
        protected bool VerifyPlayable(AudioClipInfo clipInfo)
        {
            return clipInfo != null && m_inactiveSfxSources != null && m_inactiveSfxSources.Count > 0;
        }
        #endregion
    }
}
