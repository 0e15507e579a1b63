/*
 * Shows a login choice panel and hands the player's pick back to the caller. Show stores one
 * callback for guest and one for the social login, then opens the panel. Whichever button is
 * clicked first hides the panel, clears both callbacks and invokes its own, so each Show yields at
 * most one callback.
 */
using UnityEngine;

namespace Beldabex
{
    public class SplashLoginUI : MonoBehaviour
    {
        public delegate void SelectionCallback();

        [SerializeField]
        private AnimatedPanel m_animatedPanel;

        private SelectionCallback m_guestSelectedCallback;
        private SelectionCallback m_facebookSelectedCallback;

        public void Show(SelectionCallback guestSelectedCallback, SelectionCallback facebookSelectedCallback)
        {
            m_guestSelectedCallback = guestSelectedCallback;
            m_facebookSelectedCallback = facebookSelectedCallback;
            m_animatedPanel.Show();
        }

        public void OnGuestButtonClicked()
        {
            m_animatedPanel.Hide();
            if(m_guestSelectedCallback != null)
            {
                // Clear both callbacks before invoking, so a repeated click does nothing and the
                // callback itself can call Show again.
                SelectionCallback callback = m_guestSelectedCallback;
                m_guestSelectedCallback = null;
                m_facebookSelectedCallback = null;
                callback();
                return;
            }
            // Clear the other choice even when this button had no callback, so a later click on
            // the other button cannot fire.
            m_facebookSelectedCallback = null;
        }

        public void OnFacebookButtonClicked()
        {
            m_animatedPanel.Hide();
            if (m_facebookSelectedCallback != null)
            {
                SelectionCallback callback = m_facebookSelectedCallback;
                m_facebookSelectedCallback = null;
                m_guestSelectedCallback = null;
                callback();
                return;
            }
            // As in the guest handler, clear the remaining callback so neither button can fire
            // until Show is called again.
            m_guestSelectedCallback = null;
        }
    }
}
