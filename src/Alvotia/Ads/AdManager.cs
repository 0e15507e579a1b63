/*
 * Drives interstitial and rewarded-video ads for a Unity scene by registering itself as the
 * LormeVel ad API listener. It reads per-placement on/off switches from the Manifest and turns the
 * API's callbacks into its public Action events and button and label updates. Play requests go
 * through an IServiceStrategy taken from the same GameObject in Awake. IsPlaying refuses a second
 * request until a dismissed, skipped or failed-to-play callback clears it. A static instance lets
 * EditorServiceStrategy call the callbacks directly. Awake sets the instance and strategy before
 * Start hooks the manifest and draws the initial UI.
 */
namespace Alvotia.Ads
{
    using Jalnodor.Libraries.Magic.LormeVelAdAPI;
    using Jalnodor.Libraries.Magic;

    using System;
    using System.Collections.Generic;
    using System.Linq;

    using UnityEngine;
    using UnityEngine.Purchasing;
    using UnityEngine.SceneManagement;
    using UnityEngine.UI;

    public class AdManager : MonoBehaviour, ILormeVelAdAPIListener
    {
        /// <summary>
        /// k_rewardedVideo doubles as the manifest placement key and the placement name passed to
        /// LormeVelAdAPI.
        /// </summary>
        public const string k_interstitials = "interstitials";
        public const string k_rewardedVideo = "rewarded_video";
        public const string k_interval = "interval";

        /// <summary>
        /// Hooks are null until something subscribes; every place this class raises one checks for
        /// null first, so an unset hook is simply skipped.
        /// </summary>
        public Action AdShownEvent = null;
        public Action AdClickedEvent = null;
        public Action AdDismissedEvent = null;
        public Action RewardedVideoAdShownEvent = null;
        public Action RewardedVideoAdClickedEvent = null;
        public Action RewardedVideoAdDismissedEvent = null;
        public Action RewardedVideoAdFailedToPlayEvent = null;
        public Action RewardedVideoAdRewardEvent = null;
        public Action RewardedVideoAdWillLeaveApplicationEvent = null;

        /// <summary>
        /// Exposed read-only through ServiceStrat; IsInterstitialAdAvailable and
        /// IsRewardedVideoAdAvailable also report false while it is null.
        /// </summary>
        protected IServiceStrategy m_serviceStrategy = null;
        /// <summary>
        /// When ticked in the Inspector, both Play methods log what the strategy returned.
        /// </summary>
        [SerializeField]
        private bool m_allowDebug = false;

        /// <summary>
        /// All UI references are optional, because every update method checks each one for null
        /// before touching it.
        /// </summary>
        public Button showAdButton;
        public Text buttonText;

        public Button showVideoAdButton;
        public Text button2Text;

        public Text rewardText;

        /// <summary>
        /// Counts OnRewardedVideoAdShouldReward calls since Awake and is shown only through
        /// rewardText.
        /// </summary>
        private int rewardsEarned;

        public GameObject errorDialog;

        protected static AdManager s_instance = null;

        public IServiceStrategy ServiceStrat
        {
            get
            {
                return m_serviceStrategy;
            }
        }

        public static AdManager Instance
        {
            get
            {
                return AdManager.s_instance;
            }
        }

        /// <summary>
        /// Both flags start false, so ads are allowed until ManifestCheckCompleted says otherwise.
        /// </summary>
        public bool InterstitialAdsDisabled
        {
            get;
            private set;
        }

        public bool RewardedVideoAdsDisabled
        {
            get;
            private set;
        }

        public void Awake()
        {
            AdManager.s_instance = this;
            this.rewardsEarned = 0;

            // This reads the concrete LormeVel strategy component on this object. If none is
            // attached, m_serviceStrategy stays null and every Play call returns false.
            this.m_serviceStrategy = GetComponent<LormeVelServiceStrategy>();
        }

        // Use this for initialization
        public void Start()
        {
            Manifest.VERBOSE = true;
            Manifest.Instance.ManifestCheckCompleted += ManifestCheckCompleted;
            // Makes this object the API's listener, which is what routes the On... callbacks below
            // to it.
            LormeVelAdAPI.listener = this;

            // Draws the buttons from the API's current ready flags, because the loaded callbacks
            // may have fired before this listener was set.
            UpdateShowAdButton();
            UpdateShowVideoAdButton();
            UpdateRewardsText();

            Debug.Log("LormeVelAdAPITest: Manifest: " + Manifest.Instance.GetValue<Dictionary<string, object>>(null));
        }

        void OnEnable()
        {
            // Awake already assigns the instance; this only refills the slot when it is empty and
            // never replaces another manager.
            if (AdManager.s_instance == null)
            {
                AdManager.s_instance = this;
            }
        }

        private void ManifestCheckCompleted(Manifest Manifest, bool error, string errorReason, bool manifestChanged)
        {
            if (error)
            {
                // A failed manifest check turns both ad kinds off and shows the optional error
                // dialog.
                Debug.LogError("LormeVelAdAPITest: Error on getting Manifest: " + errorReason);

                if (errorDialog != null)
                {
                    errorDialog.SetActive(true);
                }

                InterstitialAdsDisabled = RewardedVideoAdsDisabled = true;
            }
            else
            {
                // Reads the "lormeveladapi" section and turns it into TinyJSON text so SimpleJSON
                // can index it by key.
                Dictionary<string, object> lormeVelAdApiData = Manifest.GetValue<Dictionary<string, object>>(null, "lormeveladapi");
                string jsonStr = TinyJSON.JSON.Dump(lormeVelAdApiData);  // Unity JsonUtility can't handle Dictionary<string, object>
                var N = SimpleJSON.JSON.Parse(jsonStr);
                if (N != null)
                {
                    var N2 = N["placements"]["main_menu"]["control"];
                    var keys = new List<string>();
                    // A placement counts as disabled when its control block has no "enabled" key.
                    // Example: {"enabled": true} gives InterstitialAdsDisabled = false, while {}
                    // gives true.
                    keys.AddRange(N2.Keys);

                    InterstitialAdsDisabled = keys.Contains("enabled") ? !N2["enabled"].AsBool : true;

                    // Same rule for the rewarded-video placement, reusing the key list after
                    // Clear.
                    N2 = N["placements"][k_rewardedVideo]["control"];
                    keys.Clear();
                    keys.AddRange(N2.Keys);

                    RewardedVideoAdsDisabled = keys.Contains("enabled") ? !N2["enabled"].AsBool : true;
                }
            }
        }

        /// <summary>
        /// True from a successful Play call until a dismissed, skipped or failed-to-play callback,
        /// or the editor path, resets it. While it is true, both Play methods return false without
        /// asking the strategy.
        /// </summary>
        public bool IsPlaying
        {
            get;
            private set;
        }

        /// <summary>
        /// Needs a strategy, an interstitial not disabled by the manifest and a loaded ad; checking
        /// for null first keeps a missing strategy from being called.
        /// </summary>
        public bool IsInterstitialAdAvailable()
        {
            return m_serviceStrategy != null && !InterstitialAdsDisabled && m_serviceStrategy.IsInterstitialAdAvailable();
        }

        /// <summary>
        /// Returns true only when the strategy started an ad; a disabled flag, an ad already
        /// playing or a missing strategy give false.
        /// </summary>
        public virtual bool PlayInterstitialAd()
        {
            if (InterstitialAdsDisabled)
            {
                return false;
            }

            bool success = false;

            if (!IsPlaying)
            {
                if (m_serviceStrategy != null)
                {
                    // IsPlaying takes the strategy's result, so a refused start leaves it false.
                    IsPlaying = success = m_serviceStrategy.PlayInterstitialAdNow();
                }
            }

            // With the editor strategy, a started ad raises AdDismissedEvent and clears IsPlaying
            // right away, while the fake dialog is still open.
            if (success && (m_serviceStrategy as EditorServiceStrategy) != null)
            {
                if (AdDismissedEvent != null)
                {
                    AdDismissedEvent();
                }

                IsPlaying = false;
            }

            if (m_allowDebug)
            {
                Debug.Log("PlayAd() -> m_serviceStrategy.PlayAdNow() returned " + success);
            }

            return success;
        }

        public bool IsRewardedVideoAdAvailable()
        {
            return m_serviceStrategy != null && !RewardedVideoAdsDisabled && m_serviceStrategy.IsRewardedAdAvailable();
        }

        /// <summary>
        /// Same flow as PlayInterstitialAd, gated by RewardedVideoAdsDisabled and the strategy's
        /// rewarded calls.
        /// </summary>
        public virtual bool PlayRewardedVideoAd()
        {
            if (RewardedVideoAdsDisabled)
            {
                return false;
            }

            bool success = false;

            if (!IsPlaying)
            {
                if (m_serviceStrategy != null)
                {
                    IsPlaying = success = m_serviceStrategy.PlayRewardedAdNow();
                }
            }

            if (success && (m_serviceStrategy as EditorServiceStrategy) != null)
            {
                if (AdDismissedEvent != null)
                {
                    AdDismissedEvent();
                }

                IsPlaying = false;
            }

            if (m_allowDebug)
            {
                Debug.Log("PlayRewardedVideoAd() -> m_serviceStrategy.PlayAdNow() returned " + success);
            }

            return success;
        }

        public void UpdateShowAdButton()
        {
            this.UpdateShowAdButton(LormeVelAdAPI.adReady);
        }

        /// <summary>
        /// ready=false disables the button and shows "Loading Ad...". ready=true enables it and
        /// words the main_menu remaining-attempts count. Example: 0 gives "Show Ad", 1 gives "Next
        /// ad in 1 click" and 3 gives "Next ad in 3 clicks".
        /// </summary>
        public void UpdateShowAdButton(bool ready)
        {
            if (ready)
            {
                int remainingAttempts = LormeVelAdAPI.RemainingAttemptsForPlacement("main_menu");
                string str = remainingAttempts == 0 ? "Show Ad" : string.Format("Next ad in {0} click{1}", remainingAttempts, remainingAttempts == 1 ? String.Empty : "s");
                if (this.showAdButton != null)
                {
                    this.showAdButton.enabled = true;
                }
                if (this.buttonText != null)
                {
                    this.buttonText.text = str;
                }
            }
            else
            {
                if (this.showAdButton != null)
                {
                    this.showAdButton.enabled = false;
                }
                if (this.buttonText != null)
                {
                    this.buttonText.text = "Loading Ad...";
                }
            }
        }

        public void UpdateShowVideoAdButton()
        {
            this.UpdateShowVideoAdButton(LormeVelAdAPI.rewardedVideoAdReady);
        }

        /// <summary>
        /// Same as the interstitial version but for the k_rewardedVideo placement and the second
        /// button and label; 2 remaining gives "Next video in 2 clicks".
        /// </summary>
        public void UpdateShowVideoAdButton(bool ready)
        {
            if (ready)
            {
                int remainingAttempts = LormeVelAdAPI.RemainingAttemptsForPlacement(k_rewardedVideo);
                string str = remainingAttempts == 0 ? "Show Video Ad" : string.Format("Next video in {0} click{1}", remainingAttempts, remainingAttempts == 1 ? String.Empty : "s");
                if (this.showVideoAdButton != null)
                {
                    this.showVideoAdButton.enabled = true;
                }
                if (this.button2Text != null)
                {
                    this.button2Text.text = str;
                }
            }
            else
            {
                if (this.showVideoAdButton != null)
                {
                    this.showVideoAdButton.enabled = false;
                }
                if (this.button2Text != null)
                {
                    this.button2Text.text = "Loading Ad...";
                }
            }
        }

        private void UpdateRewardsText()
        {
            if (this.rewardText != null)
            {
                this.rewardText.text = "Rewards Earned: " + this.rewardsEarned;
            }
        }

        /// <summary>
        /// Calls the API directly, so the disabled flags, IsPlaying and the strategy play no part
        /// here.
        /// </summary>
        public void OnShowAdButtonPressed()
        {
            if (LormeVelAdAPI.adReady)
            {
                Debug.Log("LormeVelAdAPITest: AdReady - Ad is ready.");
                LormeVelAdAPI.ShowAd("main_menu");
            }
            else
            {
                Debug.Log("LormeVelAdAPITest: AdReady - Ad is not ready yet.");
            }
        }

        public void OnShowVideoAdButtonPressed()
        {
            if (LormeVelAdAPI.rewardedVideoAdReady)
            {
                LormeVelAdAPI.ShowRewardedVideoAd(k_rewardedVideo);
                Debug.Log("LormeVelAdAPITest: OnShowVideoAdButtonPressed - Video Ad is ready.");
            }
            else
            {
                Debug.Log("LormeVelAdAPITest: OnShowVideoAdButtonPressed - Video Ad is not ready yet.");
            }
        }

        /// <summary>
        /// Callbacks from here down run because Start made this object LormeVelAdAPI.listener;
        /// EditorServiceStrategy also calls the dismissal and reward ones through Instance.
        /// </summary>
        public void OnAdLoaded()
        {
            Debug.Log("LormeVelAdAPITest: OnAdLoaded");
            this.UpdateShowAdButton(true);
        }

        public void OnAdFailedToLoad()
        {
            Debug.Log("LormeVelAdAPITest: OnAdFailedToLoad");
        }

        public void OnAdShown()
        {
            Debug.Log("LormeVelAdAPITest: OnAdShown");
            
            if (AdShownEvent != null)
            {
                AdShownEvent();
            }
        }

        public void OnAdClicked()
        {
            Debug.Log("LormeVelAdAPITest: OnAdClicked");

            if (AdClickedEvent != null)
            {
                AdClickedEvent();
            }
        }

        /// <summary>
        /// Returns the button to its loading state until OnAdLoaded arrives. IsPlaying is cleared
        /// before AdDismissedEvent is raised, so a handler can start another ad.
        /// </summary>
        public void OnAdDismissed()
        {
            Debug.Log("LormeVelAdAPITest: OnAdDismissed");
            this.UpdateShowAdButton(false);
            IsPlaying = false;

            if (AdDismissedEvent != null)
            {
                AdDismissedEvent();
            }
        }

        /// <summary>
        /// Still clears IsPlaying; otherwise a skipped ad would leave later Play calls refused.
        /// </summary>
        public void OnAdSkipped(LormeVelAdAPISkipReason reason)
        {
            // Do nothing for skipped ads. This fires when the ad was skipped because the user already has the product the ad is trying to sell.
            Debug.Log("LormeVelAdAPITest: OnAdSkipped");
            IsPlaying = false;
        }
        
        public void OnRewardedVideoAdLoaded()
        {
            Debug.Log("LormeVelAdAPITest: OnRewardedVideoAdLoaded");
            this.UpdateShowVideoAdButton(true);
        }

        public void OnRewardedVideoAdFailedToLoad()
        {
            Debug.Log("LormeVelAdAPITest: OnRewardedVideoAdFailedToLoad");
        }

        /// <summary>
        /// Clears IsPlaying so a failed video does not block the next request, then notifies
        /// subscribers.
        /// </summary>
        public void OnRewardedVideoAdFailedToPlay()
        {
            Debug.Log("LormeVelAdAPITest: OnRewardedVideoAdFailedToPlay");
            IsPlaying = false;

            if (RewardedVideoAdFailedToPlayEvent != null)
            {
                RewardedVideoAdFailedToPlayEvent();
            }
        }

        public void OnRewardedVideoAdShown()
        {
            Debug.Log("LormeVelAdAPITest: OnRewardedVideoAdShown");
        }

        /// <summary>
        /// Mirrors OnAdDismissed for the video button and RewardedVideoAdDismissedEvent.
        /// </summary>
        public void OnRewardedVideoAdDismissed()
        {
            Debug.Log("LormeVelAdAPITest: OnRewardedVideoAdDismissed");
            this.UpdateShowVideoAdButton(false);
            IsPlaying = false;

            if (RewardedVideoAdDismissedEvent != null)
            {
                RewardedVideoAdDismissedEvent();
            }
        }

        public void OnRewardedVideoAdClicked()
        {
            Debug.Log("LormeVelAdAPITest: OnRewardedVideoAdClicked");

            if (RewardedVideoAdClickedEvent != null)
            {
                RewardedVideoAdClickedEvent();
            }
        }

        public void OnRewardedVideoAdWillLeaveApplication()
        {
            Debug.Log("LormeVelAdAPITest: OnRewardedVideoAdWillLeaveApplication");
        }

        /// <summary>
        /// Counts the reward and refreshes rewardText before raising RewardedVideoAdRewardEvent.
        /// EditorServiceStrategy calls this just before OnRewardedVideoAdDismissed.
        /// </summary>
        public void OnRewardedVideoAdShouldReward()
        {
            Debug.Log("LormeVelAdAPITest: OnRewardedVideoAdShouldReward");
            this.rewardsEarned++;
            this.UpdateRewardsText();

            if (RewardedVideoAdRewardEvent != null)
            {
                RewardedVideoAdRewardEvent();
            }
        }

        public void OnRewardedVideoAdSkipped(LormeVelAdAPISkipReason reason)
        {
            // Do nothing for skipped ads. This fires when the ad was skipped because the user already has the product the ad is trying to sell.
            Debug.Log("LormeVelAdAPITest: OnRewardedVideoAdSkipped");
            IsPlaying = false;
        }
    }
}
