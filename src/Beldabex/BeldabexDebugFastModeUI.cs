/*
 * Forwards each value change of the Toggle on this GameObject to BeldabexDebug.FastMode, which
 * raises the fast-mode event.
 */
using UnityEngine;
using UnityEngine.UI;
using Alvotia.Parsing;
using Beldabex;

namespace Beldabex
{
    public class BeldabexDebugFastModeUI : MonoBehaviour
    {
        private Toggle toggle;

        void Awake()
        {
            toggle = GetComponent<Toggle>();

            toggle.onValueChanged.AddListener(SetFastMode);
        }

        public void SetFastMode(bool value)
        {
            BeldabexDebug.FastMode = value;
        }
    }
}
