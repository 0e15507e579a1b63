/*
 * Reads the application version once at Start and passes it to the assigned view, if any, for
 * display.
 */
using UnityEngine;

namespace Alvotia.Debugging
{
    public class AppInfoCtrl : MonoBehaviour
    {
        [SerializeField]
        private AppInfoView m_view;

        private string m_version = string.Empty;

        // Use this for initialization
        void Start()
        {
            m_version = Application.version;

            if (m_view != null)
            {
                m_view.SetVersionNumber(m_version);
            }
        }
    }
}
