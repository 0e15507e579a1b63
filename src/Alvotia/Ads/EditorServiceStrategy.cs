/*
 * Plays ads in the editor by showing a dialog GameObject and waiting in a coroutine until it is
 * hidden or destroyed. It then reports a dismissal to AdManager.Instance, preceded by a reward for
 * rewarded ads. AdManager recognizes this type and treats a started ad as dismissed at once.
 */
namespace Alvotia.Ads
{
    using System.Collections;
    using UnityEngine;
    using UnityEngine.UI;

    public class EditorServiceStrategy : MonoBehaviour, IServiceStrategy
    {
        [SerializeField]
        public GameObject m_fakeDialog = null;
        private bool waitingForAd = false;
        private bool isRewardedAd = false;

        public bool IsInterstitialAdAvailable()
        {
            return true;
        }

        /// <summary>
        /// Returns false when no dialog is assigned. If the dialog's parent is inactive,
        /// activeInHierarchy is already false, so Close runs before this method returns.
        /// </summary>
        public bool PlayInterstitialAdNow()
        {
            if (m_fakeDialog != null)
            {
                m_fakeDialog.SetActive(true);
                isRewardedAd = false;
                StartCoroutine(WaitForClose());

                return true;
            }

            return false;
        }

        public bool IsRewardedAdAvailable()
        {
            return true;
        }

        public bool PlayRewardedAdNow()
        {
            if (m_fakeDialog != null)
            {
                m_fakeDialog.SetActive(true);
                isRewardedAd = true;
                StartCoroutine(WaitForClose());

                return true;
            }

            return false;
        }

        private void Close()
        {
            if (AdManager.Instance != null)
            {
                if (isRewardedAd)
                {
                    AdManager.Instance.OnRewardedVideoAdShouldReward();
                    AdManager.Instance.OnRewardedVideoAdDismissed();
                }
                else
                {
                    AdManager.Instance.OnAdDismissed();
                }
            }

            waitingForAd = false;
        }

        private IEnumerator WaitForClose()
        {
            waitingForAd = true;
            while(m_fakeDialog != null && m_fakeDialog.activeInHierarchy)
            {
                yield return null;
            }

            Close();
        }

        /// <summary>
        /// Reports the close if the object is switched off mid-wait, because deactivating a
        /// GameObject stops its coroutines.
        /// </summary>
        private void OnDisable()
        {
            if (waitingForAd)
            {
                Close();
            }
        }
    }
}
