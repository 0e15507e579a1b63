/*
 * Defines a startup node that configures the REST service session and sends an Identify request,
 * then waits until one of its callbacks fires. A result callback counts as success. An error
 * callback logs the details and leaves success false, which shows a dialog; once OK is pressed,
 * ProcessNode runs again with isRetrying true. Retries skip reconfiguration and repeat until a
 * request succeeds.
 */
using System;
using System.Collections;
using UnityEngine;
using Nucleus.Hive;
using Jalnodor.Libraries.Magic;

using Alvotia;
using Alvotia.RestfulService;

namespace Beldabex 
{
	[CreateAssetMenu(fileName = "V5", menuName = "Managers/Beldabex/V5")]
	[Serializable]
	public class V5Node : HiveDrone 
	{
		[NonSerialized]
		private float       m_Progress;

		public override float processProgress
		{
			get
			{
				return m_Progress;
			}
		}

		public override Type[] typeDependencies 
		{
			get 
			{
				return new Type[]{ typeof(ManifestNode)  };
			}
		}

		public override void OnInitialize() 
		{
		}

        public override IEnumerator ProcessNode(bool isRetrying)
        {
            Debug.Log("V5Node.ProcessNode: Started");
            m_Progress = 0f;

            // The configuration is set only on the first attempt, and retries reuse the
            // ServiceConfigs already stored.
            if (!isRetrying)
            {
                // configure the V5 callback url configuration
                ServiceData data = new ServiceData(V5Configs.BaseUrl, V5Configs.Key, V5Configs.Secret, V5Configs.Token);
                ServiceSession.ServiceConfigs = data;
            }

            // call V5 api, to acquire the newly authenticated device
            bool isProcessing = true;
            bool success = false;
            var resultHandler = new Action<IdentifyResult>(result =>
            {
                Debug.Log(string.Format("V5Node.ProcessNode: result = {0}", result.success.ToString()));
                isProcessing = false;
                // Any result callback marks success whatever result.success holds, because that
                // value is only logged.
                success = true;
            });
            var errorHandler  = new Action<Exception>(error =>
            {
                Debug.Log(string.Format("V5Node.ProcessNode: result = {0}\n{1}\n{2}\n{3}\n{4}", error.ToString(), error.Message, error.Source, error.StackTrace, error.TargetSite == null ? string.Empty : error.TargetSite.ToString()));
                isProcessing = false;
            });
            ServiceSession.AddRequest<IdentifyResult>(Identify.Do(), resultHandler, errorHandler);

            // wait for it...
            yield return new WaitUntil(() => isProcessing == false);

            m_Progress = 0.5f;

            if (!success)
            {
                // The retry nests inside this coroutine, so this run reaches progress 1 only after
                // a later attempt succeeds, and each failure adds one more nesting level.
                yield return OnIdentifyFailed();
            }

            m_Progress = 1f;
            Debug.Log("V5Node.ProcessNode: Complete");
        }

        protected IEnumerator OnIdentifyFailed()
        {
            bool canContinue = false;

            var dlg = GenericDialog.Create(GenericDialog.DialogType.Okay, "Prefabs/Alvotia/Dialogs/GenericDlg");
            dlg.OnOkSelectedEvent += delegate(IDialog dialog)
            {
                // The dialog's OK handler destroys the dialog first and then releases the wait
                // below.
                UnityEngine.Object.DestroyObject(dlg.gameObject);
                canContinue = true;
            };

            yield return new WaitWhile(() => canContinue == false);

            yield return ProcessNode(true);
        }
	}
}
