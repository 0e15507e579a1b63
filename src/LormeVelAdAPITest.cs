/*
 * A test screen for the ad API with one button for an ad and one for a rewarded video; their
 * labels track readiness, and a counter shows rewards earned. Start turns on verbose manifest
 * logging, assigns this object as the API's listener and subscribes to manifest completions.
 * Listener callbacks then drive the UI: loads enable a button, dismissals disable it until the
 * next load, skips re-enable it and a reward increments the counter. A failed manifest check shows
 * the error dialog if one is assigned.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Jalnodor.Libraries.Magic.LormeVelAdAPI;
using Jalnodor.Libraries.Magic;

public class LormeVelAdAPITest : MonoBehaviour, ILormeVelAdAPIListener
{
    public Button showAdButton;
    public Text buttonText;
    public Button showVideoAdButton;
    public Text button2Text;

    public Text rewardText;

    public GameObject errorDialog;

    public void Awake()
    {
        // Awake runs before Start, so the counter is zero when UpdateRewardsText first draws it.
        rewardsEarned = 0;
    }

    // Called after Awake, seems like a good place to initialize this stuff.
	public void Start()
    {
        Manifest.VERBOSE = true;
        Manifest.Instance.ManifestCheckCompleted += this.ManifestCheckCompleted;
        LormeVelAdAPI.listener = this;

        // The labels start from the API's current ready flags; later changes arrive through the
        // listener callbacks below.
        UpdateShowAdButton();
        UpdateShowVideoAdButton();
        UpdateRewardsText();

        Debug.Log("LormeVelAdAPITest: Manifest: " + Manifest.Instance.GetValue<Dictionary<string, object>>(null));
    }

    public void UpdateShowAdButton()
    {
        UpdateShowAdButton(LormeVelAdAPI.adReady);
    }

    public void UpdateShowAdButton(bool ready)
    {
        if (ready)
        {
            // The count is the clicks left before the placement shows an ad; for example, 2 gives
            // "Next ad in 2 clicks", 1 gives "Next ad in 1 click" and 0 gives "Show Ad".
            var attempts = LormeVelAdAPI.RemainingAttemptsForPlacement("main_menu");
            var text = attempts == 0 ? "Show Ad" : string.Format("Next ad in {0} click{1}", attempts, attempts == 1 ? string.Empty : "s");

            // Disabling the Button component, rather than the object, stops clicks while keeping
            // the loading text visible.
            this.showAdButton.enabled = true;
            this.buttonText.text = text;
        }
        else
        {
            this.showAdButton.enabled = false;
            this.buttonText.text = "Loading Ad...";
        }
    }

    public void UpdateShowVideoAdButton()
    {
        UpdateShowVideoAdButton(LormeVelAdAPI.rewardedVideoAdReady);
    }

    public void UpdateShowVideoAdButton(bool ready)
    {
        if (ready)
        {
            // Follows the same labelling rules as the ad button, for the rewarded video placement.
            var attempts = LormeVelAdAPI.RemainingAttemptsForPlacement("rewarded_video");
            var text = attempts == 0 ? "Show Video Ad" : string.Format("Next video in {0} click{1}", attempts, attempts == 1 ? string.Empty : "s");

            this.showVideoAdButton.enabled = true;
            this.button2Text.text = text;
        }
        else
        {
            this.showVideoAdButton.enabled = false;
            this.button2Text.text = "Loading Ad...";
        }
    }

    int rewardsEarned = 0;

    void UpdateRewardsText()
    {
        rewardText.text = "Rewards Earned: " + rewardsEarned;
    }

    public void OnShowAdButtonPressed()
    {
        // Nothing is shown while the API reports no ad ready; only a log line is written.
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
            LormeVelAdAPI.ShowRewardedVideoAd("rewarded_video");
            Debug.Log("LormeVelAdAPITest: OnShowVideoAdButtonPressed - Video Ad is ready.");
        }
        else
        {
            Debug.Log("LormeVelAdAPITest: OnShowVideoAdButtonPressed - Video Ad is not ready yet.");
        }
    }

    /// <summary>
    /// Only failures are handled; a successful check leaves the screen unchanged.
    /// </summary>
    private void ManifestCheckCompleted(Manifest Manifest, bool error, string errorReason, bool manifestChanged)
    {
        if (error)
        {
            Debug.LogError("LormeVelAdAPITest: Error on getting Manifest: " + errorReason);

            // Show some kind of error dialog if it's present
            if (this.errorDialog != null)
            {
                this.errorDialog.SetActive(true);
            }
        }
    }

    // implement these callback / listener methods
    public void OnAdLoaded()
    {
        Debug.Log("LormeVelAdAPITest: OnAdLoaded");
        UpdateShowAdButton(true);
    }

    /// <summary>
    /// Load failures are only logged, so the button keeps its loading label until another callback
    /// updates it.
    /// </summary>
    public void OnAdFailedToLoad()
    {
        Debug.Log("LormeVelAdAPITest: OnAdFailedToLoad");
    }

    public void OnAdShown()
    {
        Debug.Log("LormeVelAdAPITest: OnAdShown");
    }

    public void OnAdDismissed()
    {
        Debug.Log("LormeVelAdAPITest: OnAdDismissed");
        // After a dismissal the button stays disabled with the loading text until OnAdLoaded
        // enables it again.
        UpdateShowAdButton(false);
    }

    public void OnAdSkipped(LormeVelAdAPISkipReason reason)
    {
        // Unlike a dismissal, a skip re-enables the button at once.
        UpdateShowAdButton(true);
        Debug.Log("LormeVelAdAPITest: OnAdSkipped");
    }

    public void OnAdClicked()
    {
        Debug.Log("LormeVelAdAPITest: OnAdClicked");
    }

    public void OnRewardedVideoAdLoaded()
    {
        Debug.Log("LormeVelAdAPITest: OnRewardedVideoAdLoaded");
        UpdateShowVideoAdButton(true);
    }

    public void OnRewardedVideoAdFailedToLoad()
    {
        Debug.Log("LormeVelAdAPITest: OnRewardedVideoAdFailedToLoad");
    }

    public void OnRewardedVideoAdFailedToPlay()
    {
        Debug.Log("LormeVelAdAPITest: OnRewardedVideoAdFailedToPlay");
    }

    public void OnRewardedVideoAdShown()
    {
        Debug.Log("LormeVelAdAPITest: OnRewardedVideoAdShown");
    }

    public void OnRewardedVideoAdDismissed()
    {
        Debug.Log("LormeVelAdAPITest: OnRewardedVideoAdDismissed");
        // As with the ad button, the video button waits for the next load callback.
        UpdateShowVideoAdButton(false);
    }

    public void OnRewardedVideoAdSkipped(LormeVelAdAPISkipReason reason)
    {
        UpdateShowVideoAdButton(true);
        Debug.Log("LormeVelAdAPITest: OnRewardedVideoAdSkipped");
    }

    public void OnRewardedVideoAdClicked()
    {
        Debug.Log("LormeVelAdAPITest: OnRewardedVideoAdClicked");
    }

    public void OnRewardedVideoAdWillLeaveApplication()
    {
        Debug.Log("LormeVelAdAPITest: OnRewardedVideoAdWillLeaveApplication");
    }

    public void OnRewardedVideoAdShouldReward()
    {
        Debug.Log("LormeVelAdAPITest: OnRewardedVideoAdShouldReward");
        // Only this callback counts a reward; videos that are shown, dismissed or skipped leave
        // the counter unchanged.
        rewardsEarned++;
        UpdateRewardsText();
    }
}
