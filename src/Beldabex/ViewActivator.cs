/*
 * Each time the renderer becomes visible, it activates the root view and destroys every object in
 * the destroy group. There is no first-time guard, so this repeats on every later visibility
 * event.
 */
using System;
using UnityEngine;

namespace Beldabex {
    public class ViewActivator : MonoBehaviour {
        #region INSPECTOR VARIABLES
        [SerializeField]
        protected GameObject m_rootView;

        [SerializeField]
        protected UnityEngine.Object[] m_destroyGroup;
        #endregion

        protected virtual void OnBecameVisible() {
            InitFirstTimeVisible();
        }

        protected virtual void InitFirstTimeVisible() {
            if(m_rootView != null)
                m_rootView.SetActive(true);
            if(m_destroyGroup != null) {
                int arrayLen = m_destroyGroup.Length;
                for(int i = 0; i<arrayLen; ++i) {
                    // Destroy removes whatever object is listed, whether a GameObject or a single
                    // component.
                    GameObject.Destroy(m_destroyGroup[i]);
                }
            }
        }
    }
}
