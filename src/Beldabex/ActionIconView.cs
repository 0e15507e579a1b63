/*
 * Turns a fixed set of serialized icon objects on and off, so that one icon, or every icon with a
 * given name, is active. It also reports this component's enable, disable and destroy to whoever
 * has assigned the three callbacks.
 */
using System;
using UnityEngine;

namespace Beldabex
{
    public class ActionIconView : MonoBehaviour
    {
        [SerializeField]
        private GameObject[] m_actionIcons;
        public Action<ActionIconView> OnGameObjectEnabled;
        public Action<ActionIconView> OnGameObjectDisabled;
        public Action<ActionIconView> OnGameObjectDestroyed;

        private void OnEnable()
        {
            if (OnGameObjectEnabled != null)
            {
                OnGameObjectEnabled(this);
            }
            // This runs after the enable callback, so an icon that a listener shows from
            // OnGameObjectEnabled is hidden again.
            HideActionIcon();
        }
        private void OnDisable()
        {
            if (OnGameObjectDisabled != null)
            {
                OnGameObjectDisabled(this);
            }
        }
        private void OnDestroy()
        {
            if (OnGameObjectDestroyed != null)
            {
                OnGameObjectDestroyed(this);
            }
        }
        public void HideActionIcon()
        {
            // -1 never equals a loop index, so every icon is deactivated.
            ShowActionIcon(-1);
        }
        public void ShowActionIcon(int index)
        {
            for(int i=0; i < m_actionIcons.Length; i++)
            {
                m_actionIcons[i].SetActive(index == i);
            }
        }
        public void ShowActionIcon(string name)
        {
            for (int i = 0; i < m_actionIcons.Length; i++)
            {
                // This is an exact, case-sensitive match on each icon's GameObject name. Several
                // icons with the same name all turn on, and name must not be null.
                m_actionIcons[i].SetActive(name.Equals(m_actionIcons[i].name));
            }
        }
    }
}
