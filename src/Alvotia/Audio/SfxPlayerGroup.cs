/*
 * Holds an ordered list of SfxPlayer components so a caller can play one of them by index, or all
 * of them, through the same bounds and null checks. Setting m_doPlaySfx to false silences the
 * whole group without changing the list. The set and add methods return the index the player
 * actually ended up at, so callers can keep that index for later PlaySfxAtIndex calls.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Alvotia.Audio
{
    public class SfxPlayerGroup : MonoBehaviour
    {
        [SerializeField]
        protected List<SfxPlayer> m_sfxPlayers;

        public bool m_doPlaySfx = true;

        public virtual void PlayAllSfx()
        {
            // The count is read once; every index goes through PlaySfxAtIndex, so m_doPlaySfx and
            // null entries are honoured per player.
            for(int i = 0, j = m_sfxPlayers.Count; i < j; i++)
            {
                PlaySfxAtIndex(i);
            }
        }

        public virtual void PlaySfxAtIndex(int index)
        {
            if (m_doPlaySfx && index >= 0 && index < m_sfxPlayers.Count)
            {
                SfxPlayer thePlayer = m_sfxPlayers[index];
                if (thePlayer != null)
                {
                    thePlayer.PlaySfx();
                }
            }
        }

        /// <summary>
        /// An out-of-range index appends instead of failing. For example, with 3 players and index
        /// 7, the player is added at 3 and 3 is returned.
        /// </summary>
        public virtual int SetSfxPlayerAtIndex(SfxPlayer sfxPlayer, int index)
        {
            int indexUsed = -1;
            int max = m_sfxPlayers.Count;

            if (index < 0 || index >= max)
            {
                indexUsed = max;
                m_sfxPlayers.Add(sfxPlayer);
            }
            else
            {
                indexUsed = index;
                m_sfxPlayers[index] = sfxPlayer;
            }

            return indexUsed;
        }

        public virtual SfxPlayer GetSfxPlayerAtIndex(int index)
        {
            SfxPlayer sfxPlayer = null;

            // Returns null rather than throwing for a missing list or an index outside 0..Count-1.
            if (m_sfxPlayers != null && index < m_sfxPlayers.Count && index >= 0)
            {
                sfxPlayer = m_sfxPlayers[index];
            }

            return sfxPlayer;
        }

        /// <summary>
        /// Always appends and returns the new index. If there is no list, nothing is stored and 0
        /// is returned.
        /// </summary>
        public virtual int AddSfxPlayer(SfxPlayer sfxPlayer, bool allowOverwrite)
        {
            int index = 0;

            if (m_sfxPlayers != null)
            {
                index = m_sfxPlayers.Count;
                m_sfxPlayers.Add(sfxPlayer);
            }

            return index;
        }
    }
}
