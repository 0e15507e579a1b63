/*
 * Registers this layer with the DialogManager singleton on Start and unregisters it on OnDestroy,
 * under its serialized LayerID, so PushDialog can find the layer by that ID. When no manager
 * exists, it only logs a warning, and only if debug output is allowed.
 */
using UnityEngine;

namespace Alvotia
{
    /// <summary>
    /// Container used to organize and animate dialogs.
    /// </summary>
    public class DialogLayer : MonoBehaviour
    {
        public bool m_allowDebug = true;

        [SerializeField]
        protected string m_layerID = string.Empty;
        /// <summary>
        /// DialogManager keys its layer dictionary on this ID. Registering a different layer with
        /// the same ID replaces the stored one.
        /// </summary>
        public string LayerID { get { return m_layerID; } }

        // Use this for initialization
        void Start()
        {
            if (DialogManager.Instance != null)
            {
                DialogManager.Instance.RegisterDialogLayer(this);
            }
            else if (m_allowDebug)
            {
                Debug.LogWarning("DialogLayer.Start: No DialogManager available");
            }
        }

        // Update is called once per frame
        void Update()
        {

        }

        void OnDestroy()
        {
            if (DialogManager.Instance != null)
            {
                DialogManager.Instance.UnregisterDialogLayer(this);
            }
            else if (m_allowDebug)
            {
                Debug.LogWarning("DialogLayer.Start: No DialogManager available");
            }
        }
    }
}
