/*
 * Starts the music track at the serialized index through the shared AudioManager, looping it.
 */
using UnityEngine;
using Alvotia.Utils;

namespace Alvotia.Audio
{
    public class MusicPlayer : MonoBehaviour
    {
        [SerializeField]
        private int m_musicIndex;

        public void PlayMusic()
        {
            Singleton<AudioManager>.Instance.PlayMusic(m_musicIndex, true);
        }
    }
}
