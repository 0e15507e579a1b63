/*
 * Displays the selected arrangement's coin and prestige rewards and keeps its prep countdown, gem
 * speed-up cost and rewarded-ad button up to date through a coroutine that runs every frame.
 * Setting the arrangement property fills the reward labels, shows or hides the view, and starts
 * the UpdateTime loop when the object is active. OnEnable restarts that loop, and OnDisable drops
 * its handle. ShowSpeedUpOptions and HideSpeedUpOptions swap the basic panel for the speed-up
 * panel, and they add or remove a touch handler that closes the panel. The ad button's state comes
 * from the player's level, the recorded ad view times for this arrangement, and ad catalog values
 * for the arrangement's type, with a default entry filling any gaps.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Alvotia;
using Alvotia.Ads;
using Alvotia.RestfulService;
using Alvotia.EventDispatcher;
using TouchScript;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Beldabex
{
	/// <summary>
	/// Shows an arrangement's rewards, prep countdown and speed-up options, including a rewarded-ad
	/// button with a per-arrangement cooldown.
	/// </summary>
	public class ArrangementInfoView : MonoBehaviour
	{
		/// <summary>
		/// Group id under which ad views for all arrangements are recorded and cleared in the
		/// player's ad tracker; within it, views are keyed by arrangement id.
		/// </summary>
		private const string k_arrangementGroupId = "arrangements";

		[SerializeField]
		private GameObject basicInfoParent;
		[SerializeField]
		private TMP_Text coinRewardText;
		[SerializeField]
		private TMP_Text prestigeRewardText;
		[SerializeField]
		private TMP_Text timeRemainingText;
		[SerializeField]
		private GameObject speedUpOptionsParent;
		[SerializeField]
		private RectTransform speedUpRectTransform;
		[SerializeField]
		private TMP_Text speedUpGemCostText;
		[SerializeField]
		private TMP_Text speedUpCoinRewardText;
		[SerializeField]
		private TMP_Text speedUpPrestigeRewardText;
		[SerializeField]
		private Button speedUpAdButton;
		[SerializeField]
		private TMP_Text speedUpAdText;
		/// <summary>
		/// Shown on the ad button while no rewarded video is available; the button stays visible
		/// but cannot be pressed during that time.
		/// </summary>
		[SerializeField]
		private string m_adLoadingMessage = "Please Wait...";
		
		private ITouchManager m_touchManager;
		private Player m_player;
		private AdManager m_adManager;
		/// <summary>
		/// Catalog entry "default_arrangement", or null when the catalog lacks it; it supplies any
		/// threshold value that the type's own ad entry does not have.
		/// </summary>
		private AdCatalogEntry m_defaultAdCatalogEntry;

		private ArrangementData m_arrangement;

		/// <summary>
		/// True only while the speed-up panel is open and handleTouchBegan is subscribed.
		/// </summary>
		private bool m_showingSpeedUp;

		/// <summary>
		/// Handle of the UpdateTime loop; while it is non-null, neither the setter nor OnEnable
		/// starts a second loop.
		/// </summary>
		private Coroutine updateCoroutine;

		/// <summary>
		/// Returns the countdown label's object, or null when no label is assigned.
		/// </summary>
		public GameObject GetSpeedUpAdOrigin()
		{
			if(timeRemainingText != null)
			{
				return timeRemainingText.gameObject;
			}

			return null;
		}

		public ArrangementData arrangement
		{
			get { return m_arrangement; }
			// Speed-up reward labels are optional and are skipped when unassigned; the other
			// labels are assumed to be set in the inspector. A null rewardData leaves the reward
			// labels empty while the view still shows.
			set
			{
				m_arrangement = value;
				if (m_arrangement == null)
				{
					coinRewardText.text = string.Empty;
					prestigeRewardText.text = string.Empty;

					if (speedUpCoinRewardText != null)
					{
						speedUpCoinRewardText.text = string.Empty;
					}
					if (speedUpPrestigeRewardText != null)
					{
						speedUpPrestigeRewardText.text = string.Empty;
					}

					timeRemainingText.text = string.Empty;
					speedUpGemCostText.text = string.Empty;

					Hide();

					if (updateCoroutine != null)
					{
						// The handle is kept after stopping, so a later non-null arrangement will
						// not restart the loop until OnDisable resets it; Hide has usually already
						// stopped it.
						StopCoroutine(updateCoroutine);
					}
				}
				else
				{
					coinRewardText.text = m_arrangement.rewardData != null ? StringFormatter.Instance.GetFormattedString(m_arrangement.rewardData.coins) : string.Empty;
					prestigeRewardText.text = m_arrangement.rewardData != null ? StringFormatter.Instance.GetFormattedString(m_arrangement.rewardData.prestige) : string.Empty;
					if (speedUpCoinRewardText != null)
					{
						speedUpCoinRewardText.text = m_arrangement.rewardData != null ? StringFormatter.Instance.GetFormattedString(m_arrangement.rewardData.coins) : string.Empty;
					}
					if (speedUpPrestigeRewardText != null)
					{
						speedUpPrestigeRewardText.text = m_arrangement.rewardData != null ? StringFormatter.Instance.GetFormattedString(m_arrangement.rewardData.prestige) : string.Empty;
					}

					Show();
					// Show activates the object first, so isActiveAndEnabled can be true here.
					if (updateCoroutine == null && isActiveAndEnabled)
					{
						updateCoroutine = StartCoroutine(UpdateTime());
					}
				}
			}
		}

		public void ShowSpeedUpOptions()
		{
			if(!m_showingSpeedUp)
			{
				basicInfoParent.SetActive(false);
				speedUpOptionsParent.SetActive(true);

				// Any touch outside the speed-up panel closes it while it is open; the flag keeps
				// the handler from being added twice.
				m_touchManager.TouchesBegan += handleTouchBegan;

				// These dispatcher events tell other listeners that the panel opened;
				// HideSpeedUpOptions sends the matching close event.
				EventDispatcher.PushEvent("Arrangement_ShowSpeedUpOptions");

				m_showingSpeedUp = true;
			}
		}

		public void HideSpeedUpOptions()
		{
			if(m_showingSpeedUp)
			{
				basicInfoParent.SetActive(true);
				speedUpOptionsParent.SetActive(false);

				m_touchManager.TouchesBegan -= handleTouchBegan;

				EventDispatcher.PushEvent("Arrangement_HideSpeedUpOptions");

				m_showingSpeedUp = false;
			}
		}

		protected void Awake()
		{
			// m_player keeps whichever player was current when Awake ran.
			m_touchManager = TouchManager.Instance;
			m_player = PlayerManager.Instance.CurrentPlayer;
			m_adManager = AdManager.Instance;
			
			m_defaultAdCatalogEntry = null;
			if (BeldabexResources.AdCatalog.ContainsKey("default_arrangement"))
			{
				m_defaultAdCatalogEntry = BeldabexResources.AdCatalog["default_arrangement"];
			}
		}

		protected void Start()
		{
			// Applies visibility for an arrangement that was assigned before Start; through Show,
			// this also resets the view to the basic panel.
			if (m_arrangement == null)
			{
				Hide();
			}
			else
			{
				Show();
			}
		}

		protected void OnEnable()
		{
			if(m_arrangement != null && updateCoroutine == null)
			{
				updateCoroutine = StartCoroutine (UpdateTime());
			}
		}

		protected void OnDisable()
		{
			// Coroutines stop with the object; dropping the handle lets OnEnable restart the loop.
			updateCoroutine = null;

			// Unsubscribes the touch handler so a disabled view does not react to touches.
			if(m_showingSpeedUp)
			{
				HideSpeedUpOptions();
			}
		}

		public void Show()
		{
			// Closing an open speed-up panel first removes its touch handler before the panels are
			// reset.
			if(m_showingSpeedUp)
			{
				HideSpeedUpOptions();
			}

			gameObject.SetActive(true);
			basicInfoParent.SetActive(true);
			speedUpOptionsParent.SetActive(false);
		}

		public void Hide()
		{
			// Deactivating the object triggers OnDisable, which closes the speed-up panel and
			// drops the coroutine handle.
			gameObject.SetActive (false);
		}

		private void handleTouchBegan(object sender, TouchEventArgs args)
		{
            if (m_showingSpeedUp)
            {
                // A single touch outside speedUpRectTransform is enough to close the panel, even
                // when other touches in the same batch are inside it.
                for (int i = 0; i < args.Touches.Count; ++i)
                {
                    if (!RectTransformUtility.RectangleContainsScreenPoint(speedUpRectTransform, args.Touches[i].Position))
                    {
                        HideSpeedUpOptions();
                        break;
                    }
                }
            }
		}

		public bool IsViewingAd
		{
			get;
			private set;
		}

		public ArrangementData AdArrangement
		{
			get;
			private set;
		}

		private IEnumerator UpdateTime()
		{
			bool first = true;
			while (true)
			{
				if(first)
				{
					// First pass runs immediately so the labels are filled in the same frame the
					// loop starts.
					first = false;
				}
				else
				{
					yield return null;
				}

				// Runs before the null check below and relies on m_arrangement being set while the
				// loop runs.
				timeRemainingText.text = m_arrangement.GetPrepTimeRemainingString ();
				speedUpGemCostText.text = StringFormatter.Instance.GetFormattedString(m_arrangement.GetSpeedUpCost());

				// Each failed check below hides the button and skips to the next frame, so the
				// button reflects only the latest state.
				if (AdManager.Instance.RewardedVideoAdsDisabled)
				{
					speedUpAdButton.gameObject.SetActive(false);
					continue;
				}

				if (arrangement == null)
				{
					speedUpAdButton.gameObject.SetActive(false);
					continue;
				}

				ArrangementTypeEntry arrangementType = null;
				// Without a type entry there is no prep time to base the ad reward on, so the
				// button is hidden.
				if (!BeldabexResources.ArrangementTypeCatalog.TryGetValue(arrangement.typeId, out arrangementType))
				{
					speedUpAdButton.gameObject.SetActive(false);
					continue;
				}

				AdCatalogEntry adCatalogEntry = null;
				// An ad entry for the type is optional; only the lack of both it and the default
				// entry hides the button.
				if (BeldabexResources.AdCatalog.ContainsKey(arrangement.typeId))
				{
					adCatalogEntry = BeldabexResources.AdCatalog[arrangement.typeId];
				}
				if (m_defaultAdCatalogEntry == null && adCatalogEntry == null)
				{
					speedUpAdButton.gameObject.SetActive(false);
					continue;
				}

				// Number of ad views allowed before a cooldown starts, rounded from the level
				// threshold (2.6 gives 3). It is 0 when neither entry defines it, and 0 hides the
				// button.
				int stockedAds = 0;
				if (adCatalogEntry != null && adCatalogEntry.HasThresholdValue(m_player.Experience.Level, "stocked_ads"))
				{
					stockedAds = Mathf.RoundToInt(adCatalogEntry.GetThresholdValue(m_player.Experience.Level, "stocked_ads"));
				}
				else if (m_defaultAdCatalogEntry != null && m_defaultAdCatalogEntry.HasThresholdValue(m_player.Experience.Level, "stocked_ads"))
				{
					stockedAds = Mathf.RoundToInt(m_defaultAdCatalogEntry.GetThresholdValue(m_player.Experience.Level, "stocked_ads"));
				}

				if(stockedAds <= 0)
				{
					speedUpAdButton.gameObject.SetActive(false);
					continue;
				}

				// While no ad is ready, the cooldown is not evaluated, so views are not cleared
				// during loading.
				if (!m_adManager.IsRewardedVideoAdAvailable())
				{
					speedUpAdButton.gameObject.SetActive(true);
					speedUpAdText.text = m_adLoadingMessage;
					speedUpAdButton.interactable = false;
					continue;
				}

				// Same precedence as stockedAds: the type's entry first, then the default,
				// otherwise 0. An interval of 0 makes the cooldown end at the oldest view itself.
				float adTimeInterval = 0f;
				if (adCatalogEntry != null && adCatalogEntry.HasThresholdValue(m_player.Experience.Level, "ad_time_interval"))
				{
					adTimeInterval = adCatalogEntry.GetThresholdValue(m_player.Experience.Level, "ad_time_interval");
				}
				else if (m_defaultAdCatalogEntry != null && m_defaultAdCatalogEntry.HasThresholdValue(m_player.Experience.Level, "ad_time_interval"))
				{
					adTimeInterval = m_defaultAdCatalogEntry.GetThresholdValue(m_player.Experience.Level, "ad_time_interval");
				}

				float adTimeValue = 0f;
				if (adCatalogEntry != null && adCatalogEntry.HasThresholdValue(m_player.Experience.Level, "ad_time_value"))
				{
					adTimeValue = adCatalogEntry.GetThresholdValue(m_player.Experience.Level, "ad_time_value");
				}
				else if (m_defaultAdCatalogEntry != null && m_defaultAdCatalogEntry.HasThresholdValue(m_player.Experience.Level, "ad_time_value"))
				{
					adTimeValue = m_defaultAdCatalogEntry.GetThresholdValue(m_player.Experience.Level, "ad_time_value");
				}

				// Reward is a fraction of the type's full prep time; e.g. 0.5 times 45 gives 22.5,
				// rounded to 23 minutes.
				float rewardMinutes = adTimeValue * arrangementType.PrepTime;
				rewardMinutes = (float)Math.Round(rewardMinutes, MidpointRounding.AwayFromZero);

				TimeSpan timeRemaining = TimeSpan.Zero;

				// View times recorded for this arrangement only, so each arrangement has its own
				// stock and cooldown.
				IList<DateTime> adViews = m_player.AdTracker.GetViewTimes(k_arrangementGroupId, arrangement.id);
				// With stockedAds views used, the button stays locked until the oldest view is
				// adTimeInterval minutes old, then views are cleared.
				if (adViews.Count >= stockedAds)
				{
					// The oldest view is found by scanning rather than taken from position 0, so
					// the list need not be sorted. For example, views at 9:00 and 8:30 with a
					// 60-minute interval unlock at 9:30.
					DateTime oldestView = adViews[0];
					for (int i = 1; i < adViews.Count; ++i)
					{
						if (adViews[i] < oldestView)
						{
							oldestView = adViews[i];
						}
					}

					// Measured against server time, so changing the device clock does not shorten
					// the wait.
					timeRemaining = oldestView.AddMinutes(adTimeInterval).Subtract(ServiceSession.ServerNow);
					if (timeRemaining <= TimeSpan.Zero)
					{
						// After clearing, the count falls below stockedAds on the next frame, so
						// the button stays enabled until the stock is used again.
						m_player.AdTracker.ClearViews(k_arrangementGroupId, arrangement.id, ServiceSession.ServerNow);
					}
				}

				speedUpAdButton.gameObject.SetActive(true);
				// A positive remaining time shows the wait and disables the button. Otherwise the
				// button shows the reward as a negative time, for example a minus sign before the
				// display of 23 minutes.
				if (timeRemaining > TimeSpan.Zero)
				{
					speedUpAdText.text = DateTimeHelper.GetTimeDisplayString(timeRemaining);
					speedUpAdButton.interactable = false;
				}
				else
				{
					speedUpAdText.text = "-" + DateTimeHelper.GetTimeDisplayString(rewardMinutes, true);
					speedUpAdButton.interactable = true;
				}
			}
		}
	}
}
