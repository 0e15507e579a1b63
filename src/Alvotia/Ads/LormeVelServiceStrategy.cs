/*
 * Forwards each IServiceStrategy call to the static LormeVel ad API after checking the API's ready
 * flags. A true return means only that the show request was made; the outcome comes back through
 * the callbacks AdManager receives as the API's listener.
 */
namespace Alvotia.Ads
{
    using Jalnodor.Libraries.Magic.LormeVelAdAPI;
    using UnityEngine;

    /// <summary>
    /// Passes calls straight to the LormeVel ad API. Ready checks and placement names must match the
    /// ones AdManager uses.
    /// </summary>
    public class LormeVelServiceStrategy : MonoBehaviour, IServiceStrategy
    {
        /// <summary>
        /// Reads the API flag directly; AdManager applies its own manifest switches on top.
        /// </summary>
        public bool IsInterstitialAdAvailable()
        {
            return LormeVelAdAPI.adReady;
        }

        /// <summary>
        /// Returns false without showing anything when no interstitial is ready.
        /// </summary>
        public bool PlayInterstitialAdNow()
        {
            if (LormeVelAdAPI.adReady)
            {
                Debug.Log("LormeVelAdAPITest: AdReady - Ad is ready.");
                LormeVelAdAPI.ShowAd("main_menu");

                return true;
            }
            else
            {
                Debug.Log("LormeVelAdAPITest: AdReady - Ad is not ready yet.");
                return false;
            }
        }

        public bool IsRewardedAdAvailable()
        {
            return LormeVelAdAPI.rewardedVideoAdReady;
        }

        public bool PlayRewardedAdNow()
        {
            if (LormeVelAdAPI.rewardedVideoAdReady)
            {
                LormeVelAdAPI.ShowRewardedVideoAd("rewarded_video");
                Debug.Log("LormeVelAdAPITest: OnShowVideoAdButtonPressed - Video Ad is ready.");

                return true;
            }
            else
            {
                Debug.Log("LormeVelAdAPITest: OnShowVideoAdButtonPressed - Video Ad is not ready yet.");
                return false;
            }
        }
    }
}
