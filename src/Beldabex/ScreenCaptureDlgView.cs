/*
 * Shows a checkbox that toggles whether the screen-capture dialog is shown, stored as the player's
 * screen_capture flag (1 on, 0 off). Start reads the flag, treating any value but 1 as off, and
 * shows the dialog by default when there is no local player. TogglePermaView flips the choice,
 * writes it, and updates the checkmark; without a local player it only warns in development
 * builds.
 */
using Alvotia;
using UnityEngine;
using UnityEngine.UI;

namespace Beldabex
{
    public class ScreenCaptureDlgView : BaseDialog
    {
        public const string k_showScreenCap = "screen_capture";

        [SerializeField]private GameObject m_checkMarkObj = null;
        private Player m_player = null;
        private bool m_showDialog = true;

        private void Start()
        {
            // Debug warnings are enabled only in development builds.
            m_allowDebug = m_allowDebug = Debug.isDebugBuild;
            m_player = PlayerManager.Instance.LocalPlayer;

            if (m_player != null)
            {
                m_showDialog = (m_player.Settings.GetFlag(k_showScreenCap) == 1);
            }

            if (m_checkMarkObj != null)
            {
                m_checkMarkObj.SetActive(m_showDialog);
            }
        }

        public void TogglePermaView()
        {
            if (m_player == null)
            {
                // Looks the player up again in case none existed when Start ran.
                m_player = PlayerManager.Instance.LocalPlayer;
            }

            m_showDialog = !m_showDialog;

            if (m_player != null)
            {
                m_player.Settings.SetFlag(k_showScreenCap, m_showDialog ? 1 : 0);
            }
            else if (m_allowDebug)
            {
                Debug.LogWarning("ScreenCaptureDlgView: The local player was not found! Choice was not recorded.");
            }

            if (m_checkMarkObj != null)
            {
                m_checkMarkObj.SetActive(m_showDialog);
            }
        }
    }
}
