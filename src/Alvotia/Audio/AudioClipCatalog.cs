/*
 * Asset holding a list of per-clip playback settings, looked up by ClipID. GetClipInfo builds a
 * dictionary from the list on the first lookup and reads only from that dictionary afterwards, so
 * later edits to m_audioClips are not reflected. AudioClipInfo carries the clip along with the
 * ranges AudioManager samples for volume, pitch and delay, plus the limits on concurrent copies.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Alvotia.Audio
{
    [CreateAssetMenu(menuName = "Alvotia/Audio/Audio Clip Catalog", fileName = "AudioClipCatalog")]
    public class AudioClipCatalog : ScriptableObject
    {
        public bool m_allowDebug = true;

        [SerializeField]
        protected List<AudioClipInfo> m_audioClips = new List<AudioClipInfo>();

        protected Dictionary<ClipID, AudioClipInfo> m_clipsDictionary;

        /// <summary>
        /// Dictionary.Add throws on a repeated key, so two entries sharing a ClipID make the first
        /// lookup fail; every ID in the list must be unique.
        /// </summary>
        protected void LoadClipDictionary()
        {
            int count = m_audioClips.Count;
            m_clipsDictionary = new Dictionary<ClipID, AudioClipInfo>(count);
            for (int i = 0; i < count; i++)
            {
                AudioClipInfo clipInfo = m_audioClips[i];
                m_clipsDictionary.Add(clipInfo.m_clipID, clipInfo);
            }
        }

        /// <summary>
        /// Returns null when no entry has the given ID.
        /// </summary>
        public AudioClipInfo GetClipInfo(ClipID id)
        {
            if (m_clipsDictionary == null)
                LoadClipDictionary();

            AudioClipInfo info = null;
            m_clipsDictionary.TryGetValue(id, out info);

            return info;
        }
    }

    [System.Serializable]
    public class AudioClipInfo
    {
        [Tooltip("Handle to the clip to be played")]
        public AudioClip m_audioClip;
        [Tooltip("Unique ID for this clip data")]
        public ClipID m_clipID = ClipID.Undefined;
        [Tooltip("When the max current effects are playing, this will stop the longest running effect and start a new one")]
        public bool m_allowPlaybackOverride = true;
        [Tooltip("-1 if there is no limit, 0 if only one sound should play at a time")]
        public float m_maxAdditionalFX = -1;

        /// <summary>
        /// x is the minimum and y the maximum; Random.Range picks a value between them each time
        /// the clip plays, so equal components give a fixed value.
        /// </summary>
        [SerializeField, Tooltip("Range of pitch to be randomly selected when played"), MinMax(-3, 3, 100f)]
        protected Vector2 m_pitchRange = new Vector2(1f, 1f);
        [SerializeField, MinMax(0f, 1f, 100f), Tooltip("Range of volume to be randomly selected when played")]
        protected Vector2 m_volumeRange = new Vector2(1f, 1f);
        [SerializeField, Tooltip("Range of delay time in seconds before the effect will play"), MinMax(0, 60f, 10f)]
        protected Vector2 m_delayRange = new Vector2(0f, 0f);

        [Tooltip("Should only be used for Music")]
        public bool m_loop;

        public float MinPitch { get { return m_pitchRange.x; } set { m_pitchRange.x = value; } }
        public float MaxPitch { get { return m_pitchRange.y; } set { m_pitchRange.y = value; } }

        public float MinVolume { get { return m_volumeRange.x; } set { m_volumeRange.x = value; } }
        public float MaxVolume { get { return m_volumeRange.y; } set { m_volumeRange.y = value; } }

        public float MinDelay { get { return m_delayRange.x; } set { m_delayRange.x = value; } }
        public float MaxDelay { get { return m_delayRange.y; } set { m_delayRange.y = value; } }
    }
}
