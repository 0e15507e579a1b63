/*
 * Plays music and sound effects from a serialized clip list by adding a new AudioSource component
 * to this object for each request. Music requests cross-fade: the newest source fades in, the
 * previous one fades out and is destroyed, and any older ones are destroyed at once. Effect
 * sources destroy themselves once playback ends. The mute flags are stored so that sources created
 * later inherit the current toggle state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Alvotia {

    [System.Obsolete("Use class AudioManager")]
    public class AudioManager_depricated : Singleton<AudioManager_depricated>
    {
        /// <summary>
        /// Multiplies Time.deltaTime in the fade lerps; higher values fade faster.
        /// </summary>
        [SerializeField]
        private float m_fadeRate = 1.5f;

        [SerializeField]
        private List<AudioClip> m_clips;

        /// <summary>
        /// Ordered oldest to newest; the last entry is always the most recently requested track.
        /// </summary>
        protected List<AudioSource> m_musicSources = new List<AudioSource>();
        protected List<AudioSource> m_sfxSources = new List<AudioSource>();

        private bool muteMusic;
        private bool muteSfx;

        public void StopAll()
        {
            StopAndReleaseAudioResources(ref m_musicSources);
            StopAndReleaseAudioResources(ref m_sfxSources);
        }

        /// <summary>
        /// Stops and destroys every source, then clears the list so no destroyed component is left
        /// in it.
        /// </summary>
        protected void StopAndReleaseAudioResources(ref List<AudioSource> resources)
        {
            for(int i = resources.Count, cntr = 0; cntr < i; ++cntr)
            {
                resources[cntr].Stop();
                Destroy(resources[cntr]);
            }

            resources.Clear();
        }

        public void SetMusicToggle(bool isOn)
        {
            // Stored so that sources created after this call also start muted.
            muteMusic = !isOn;

            for(int i = 0, j = m_musicSources.Count; i < j; ++i)
            {
                m_musicSources[i].mute = !isOn;
            }
        }

        public void SetSfxToggle(bool isOn)
        {
            muteSfx = !isOn;

            for (int i = 0, j = m_sfxSources.Count; i < j; ++i)
            {
                m_sfxSources[i].mute = !isOn;
            }
        }

        #region Music

        public bool PlayMusic()
        {
            return false;
        }

        public void PlayMusic(int sound, bool loop = true)
        {
            // The new source is appended before the coroutine starts, so it is the last entry when
            // PrepMusicCRT inspects the list.
            m_musicSources.Add(gameObject.AddComponent<AudioSource>());
            StartCoroutine(PrepMusicCRT(sound, loop, m_musicSources[m_musicSources.Count - 1]));
        }

        public IEnumerator PrepMusicCRT(int sound, bool loop, AudioSource source)
        {
            yield return StartCoroutine(LoadFile(sound, loop, source));

            source.Play();

            // Applying the stored flag after Play keeps tracks that start while muted silent.
            if (muteMusic)
            {
                source.mute = true;
            }

            if (m_musicSources.Count > 1)
            {
                // Trims the list to the two newest sources. With four entries, indices 0 and 1 go;
                // i-- re-checks the slot that shifted down, leaving only the previous and the new
                // track.
                if (m_musicSources.Count > 2)
                {
                    for (int i = 0; i < m_musicSources.Count - 2; i++)
                    {
                        m_musicSources[i].Stop();
                        Destroy(m_musicSources[i]);
                        m_musicSources.Remove(m_musicSources[i]);
                        i--;
                    }
                }

                // The new track fades in while the one before it fades out; FadeOut removes that
                // one from the list when it finishes.
                StartCoroutine(FadeIn(m_musicSources[m_musicSources.Count - 1]));
                StartCoroutine(FadeOut(m_musicSources[m_musicSources.Count - 2]));
            }
        }

        private IEnumerator FadeOut(AudioSource source)
        {
            float vol = source.volume;

            // Each frame lerps toward 0 by m_fadeRate*deltaTime. The loop stops once volume falls
            // below 0.1, or if the source was destroyed meanwhile, e.g. by StopAll or by trimming.
            while (source != null && vol > .1f)
            {
                vol = Mathf.Lerp(vol, 0, m_fadeRate * Time.deltaTime);
                source.volume = vol;
                yield return null;
            }

            if (source != null)
            {
                source.Stop();
                Destroy(source);
                m_musicSources.Remove(source);
            }
        }

        private IEnumerator FadeIn(AudioSource source)
        {
            float vol = 0.0f;
            // Volume climbs from 0 each frame; once it passes 0.9 it is set to full volume below.
            while (source != null && vol < .9f)
            {
                vol = Mathf.Lerp(vol, 1, m_fadeRate * Time.deltaTime);
                source.volume = vol;
                yield return null;
            }

            if (source != null)
            {
                source.volume = 1f;
            }
        }
        #endregion

        #region SFX

        public void PlaySfx(int sound, bool loop = false)
        {
            m_sfxSources.Add(gameObject.AddComponent<AudioSource>());
            StartCoroutine(PrepSfxCRT(sound, loop, m_sfxSources[m_sfxSources.Count - 1]));
        }

        public IEnumerator PrepSfxCRT(int sound, bool loop, AudioSource source)
        {
            // LoadFile completes in the same frame; yielding on it keeps clip setup ahead of
            // playback.
            yield return StartCoroutine(LoadFile(sound, loop, source));
            StartCoroutine(PlaySfx(source));
        }

        private IEnumerator PlaySfx(AudioSource source)
        {
            source.Play();

            if (muteSfx)
            {
                source.mute = true;
            }

            // Polls every frame until playback stops; a looping effect never stops, so its source
            // stays until StopAll.
            while (source.isPlaying) { yield return null; }

            Destroy(source);
            m_sfxSources.Remove(source);
        }
        #endregion

        #region Loading
        private IEnumerator LoadFile(int path, bool loop, AudioSource source)
        {
            // path is an index into m_clips, and an index outside the list throws.
            source.clip = m_clips[path];
            source.loop = loop;

            yield break;
        }
        #endregion
    }
}
