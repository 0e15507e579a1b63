/*
 * Runs the manifest update check as a Hive startup step. OnInitialize pre-initializes the Manifest
 * and subscribes to its check-initiated and check-completed events. ProcessNode then starts the
 * Manifest with the HiveManager's coroutine starter and waits one frame at a time until
 * m_canContinue becomes true. A successful check sets that flag directly. A failed check opens an
 * error dialog whose OK or destroy event calls OnRetrySelected, which starts another check and
 * sets the flag. MagicNode is declared as the node's type dependency.
 */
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
        /// <summary>
        /// This gate is the only thing ProcessNode waits on. It is set to true only by
        /// OnCheckComplete on success and by OnRetrySelected.
        /// </summary>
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
            m_Manifest.ManifestCheckInitiated += ManifestCheckInitiated;
            m_Manifest.ManifestCheckCompleted += OnCheckComplete;
        }

        public override IEnumerator ProcessNode(bool isRetrying)
        {
            // Loads the saved manifest and starts the update check; OnCheckComplete lets the step
            // go on.
            m_Manifest.Initialize(HiveManager.instance.StartCoroutine);

            //Wait for it to complete
			while (m_canContinue != true)
			{
				// Yields one frame per pass so the check's coroutine and dialog events can run
				// between tests.
				yield return null;
			}

            //To signal that we are done
            m_Progress = 1.0f;

            yield return null;
        }

        /// <summary>
        /// Both handlers are removed first, so a later OK or destroy event from the same dialog
        /// cannot start another check. The flag is set right after the new check starts, so
        /// ProcessNode ends without waiting for that check's result.
        /// </summary>
        private void OnRetrySelected(Alvotia.IDialog dialog)
        {
            if (m_errorDialog != null)
            {
                m_errorDialog.OnOkSelectedEvent -= OnRetrySelected;
                m_errorDialog.DialogDestroyedEvent -= OnRetrySelected;
            }

            m_Manifest.CheckForUpdate();
            m_canContinue = true;
        }

        private void ManifestCheckInitiated(Manifest manifest)
        {
            Debug.Log("ManifestNode.ManifestCheckInitiated: Check initiated");
            // Marks a sync as in progress and clears any earlier failure. OnCheckComplete then
            // sets both flags from its error argument.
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
            // A failed check leaves the node waiting for sync and asks for a retry; a successful
            // one clears it and lets the step go on.
            m_WaitingForSync = error;
            if (error)
            {
                // The handler is subscribed to both OK and destroy, so closing the dialog either
                // way starts a retry.
                m_errorDialog = Beldabex.BeldabexGenericDialog.Create(GenericDialog.DialogType.Okay, true, "manifest_error");
                m_errorDialog.Title = "Oops";
                m_errorDialog.SubTitle = "Connection Error";
                m_errorDialog.Description = "There was a problem connecting to the server. \nPlease try again.";
                m_errorDialog.OnOkSelectedEvent += OnRetrySelected;
                m_errorDialog.DialogDestroyedEvent += OnRetrySelected;
            }
            else
            {
                m_canContinue = true;
            }
        }

        public override System.Type[] typeDependencies
        {
            get
            {
                return new System.Type[] { typeof(MagicNode) };
            }
        }
    }
}
