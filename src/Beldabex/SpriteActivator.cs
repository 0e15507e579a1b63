/*
 * Loads sprite assets lazily the first time the renderer becomes visible. Each substituter's
 * UpdateAssets is called once per attempt. The initialized flag stays set only if every checked
 * sprite ends up with a non-empty name, otherwise the next visibility event tries again.
 */
using System;
using UnityEngine;

namespace Beldabex {
    public class SpriteActivator : MonoBehaviour {
        #region INSPECTOR VARIABLES
        [SerializeField]
        protected SpriteSubstituter[] m_substitutors;
        #endregion
        protected bool m_hasInitialized = false;

        protected virtual void OnBecameVisible() {
            if(!m_hasInitialized) {
                InitFirstTimeVisible();
            }
        }

        protected virtual void OnBecameInvisible() {

        }

        protected virtual void InitFirstTimeVisible() {
            if(!m_hasInitialized) {
                m_hasInitialized = true;
                // m_substitutors must be assigned or this throws; null entries are skipped.
                int arrayLen = m_substitutors.Length;
                for(int i = 0; i < arrayLen; ++i) {
                    SpriteSubstituter curSub = m_substitutors[i];
                    if(curSub == null)
                        continue;
                    curSub.UpdateAssets();
                    // After the first empty sprite name clears the flag, later sprites are still
                    // updated but no longer checked.
                    if(m_hasInitialized && curSub.spriteRenderer.sprite != null) {
                        m_hasInitialized = curSub.spriteRenderer.sprite.name != String.Empty;
                    }
                }
            }
        }
    }
}
