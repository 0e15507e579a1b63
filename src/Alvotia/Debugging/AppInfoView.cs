/*
 * Shows the given version string in the assigned text field as "Version: x"; does nothing if no
 * field is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Alvotia.Debugging
{
    public class AppInfoView : MonoBehaviour
    {
        [SerializeField]
        private Text m_versionNumber;

        public void SetVersionNumber(string version)
        {
            if (m_versionNumber != null)
            {
                m_versionNumber.text = string.Format("Version: {0}", version);
            }
        }
    }
}
