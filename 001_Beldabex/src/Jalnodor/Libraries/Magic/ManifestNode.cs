using UnityEngine;
using System.Collections;
using Nucleus.Hive;
using Alvotia;
using Alvotia.RestfulService;

namespace Jalnodor.Libraries.Magic
{
    [CreateAssetMenu(menuName = "Managers/Magic/Manifest", fileName = "Manifest")]
    [System.Serializable]
    public class ManifestNode : HiveDrone
    {
        [SerializeField]
        Manifest m_Manifest;

        [System.NonSerialized]
        bool m_WaitingForSync;

        [System.NonSerialized]
        bool m_SyncFailed;

        [System.NonSerialized]
        float m_Progress;

        Beldabex.BeldabexGenericDialog m_errorDialog;
        bool m_canContinue = false;

        public override float processProgress
        {
            get
            {
                return m_Progress;
            }
        }

        public override void OnInitialize()
        {
            m_WaitingForSync = false;
            m_SyncFailed = false;
            m_Manifest.PreInitialize();
        }

        public override IEnumerator ProcessNode(bool isRetrying)
        {
            //Wait for it to complete
			while (m_canContinue != true)
			{
				yield return null;
			}

            //To signal that we are done
            m_Progress = 1.0f;

            yield return null;
        }

        private void OnRetrySelected(Alvotia.IDialog dialog)
        {
            if (m_errorDialog != null)
            {
                m_errorDialog.OnOkSelectedEvent -= OnRetrySelected;
                m_errorDialog.DialogDestroyedEvent -= OnRetrySelected;
            }

            // The update check is started again, and the step is let through at once without
            // waiting for its result.
            m_Manifest.CheckForUpdate();
            m_canContinue = true;
        }

        private void ManifestCheckInitiated(Manifest manifest)
        {
            Debug.Log("ManifestNode.ManifestCheckInitiated: Check initiated");
            m_WaitingForSync = true;
            m_SyncFailed = false;
        }

        private void OnCheckComplete(Manifest manifest, bool error, string errorReason, bool manifestChanged)
        {
            Debug.LogFormat("ManifestNode.OnCheckComplete: \nmanifest {0} \nerror {1} \nreason: {2}", 
                manifest.ToString(), 
                error.ToString(), 
                errorReason.ToString()
                );
            m_SyncFailed = error;
            // A failed check leaves the node waiting for sync; a successful one clears it.
            m_WaitingForSync = error;
        }

        public override System.Type[] typeDependencies
        {
            get
            {
                // Runs after MagicNode, so the SDK is set up before the manifest check.
                return new System.Type[] { typeof(MagicNode) };
            }
        }
    }
}
