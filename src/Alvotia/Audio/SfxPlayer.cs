/*
 * Plays one catalogued sound effect through the shared AudioManager, either at lifecycle moments
 * chosen by flag or on request. It looks up the clip info for the ID in the global audio catalog
 * and hands that info to the manager. The Start and OnDestroy checks skip a flag when its partner
 * flag is also set. Unity calls OnEnable before Start and OnDisable before OnDestroy, so this
 * plays the sound once rather than twice.
 */
using System;
using UnityEngine;
using Alvotia.Utils;

namespace Alvotia.Audio
{
    public class SfxPlayer : MonoBehaviour
    {
        /// <summary>
        /// Flags can be combined in the inspector, e.g. OnEnable | OnDisable plays on both
        /// transitions.
        /// </summary>
        [Flags]
        public enum SfxTrigger
        {
            OnStart     = 1,
            OnEnable    = 2,
            OnDisable   = 4,
            OnDestroy   = 8,
        }

        [AlvotiaEnum]
        [Tooltip("When true, the specified SFX will play when the object enters the scene")]
        public SfxTrigger m_playTrigger;

        public ClipID m_clipID = ClipID.Undefined;

        protected virtual void Start()
        {
            // OnEnable has already run before Start, so when both flags are set the sound already
            // played there.
            if ((m_playTrigger & SfxTrigger.OnStart) != 0 && (m_playTrigger & SfxTrigger.OnEnable) == 0)
            {
                PlaySfx();
            }
        }

        protected virtual void OnEnable()
        {
            if ((m_playTrigger & SfxTrigger.OnEnable) != 0)
            {
                PlaySfx();
            }
        }

        protected virtual void OnDisable()
        {
            if ((m_playTrigger & SfxTrigger.OnDisable) != 0)
            {
                PlaySfx();
            }
        }

        protected virtual void OnDestroy()
        {
            // OnDisable always runs before OnDestroy, so with both flags set this would play the
            // clip a second time.
            if ((m_playTrigger & SfxTrigger.OnDestroy) != 0 && (m_playTrigger & SfxTrigger.OnDisable) == 0)
            {
                PlaySfx();
            }
        }

        public virtual void PlaySfx()
        {
            PlaySfxForClipID(m_clipID);
        }

        /// <summary>
        /// Public so callers can play any catalogued clip through this component, not only the
        /// configured m_clipID.
        /// </summary>
        public virtual void PlaySfxForClipID(ClipID clipID)
        {
            AudioClipInfo clipInfo = Singleton<AudioManager>.Instance.m_globalAudioCatalog.GetClipInfo(clipID);
            Singleton<AudioManager>.Instance.PlaySfx(clipInfo);
        }
    }
}
