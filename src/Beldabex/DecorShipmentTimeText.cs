/*
 * Shows a decor item's shipping countdown, its gem speed-up cost and a rewarded-ad speed-up
 * button. Setting decorId looks up the player's live shipment for that id. While a shipment
 * exists, a coroutine refreshes the labels. Without one, the labels show the catalog's shipping
 * time and cost. While the component is enabled, shipment added and removed events from the
 * player's flower shop data swap the shipment in and out, which starts or stops that coroutine.
 * WatchAd raises WatchAdPressed with the current shipment.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;
using System.Collections;
using System.Collections.Generic;
using Alvotia;
using Alvotia.Ads;
using Alvotia.RestfulService;

namespace Beldabex
{
	public class DecorShipmentTimeText : MonoBehaviour
	{
		[SerializeField]
		private string arrivedText = "Arrived!";
		[SerializeField]
		private TMP_Text timeRemainingTMP;
		[SerializeField]
		private Text timeRemainingText;
		[SerializeField]
		private TMP_Text speedUpGemCostTMP;
		[SerializeField]
		private Text speedUpGemCostText;
		[SerializeField]
		private TMP_Text speedUpAdTMP;
		[SerializeField]
		private Text speedUpAdText;
		[SerializeField]
		private Button speedUpAdButton;
		[SerializeField]
		private GameObject speedUpAdLabel;

		/// <summary>
		/// Used both as the fallback ad catalog key and as the ad tracker group when reading and
		/// clearing view times.
		/// </summary>
		private const string k_defaultDecorGroupId = "default_decor_item";
		private const string k_adLoadingMessage = "Getting Ad...";

		private string m_decorId;
		private DecorShipmentData m_decorShipment;

		private Player m_player;
		private AdManager m_adManager;
		private AdCatalogEntry m_defaultAdCatalogEntry;

		/// <summary>
		/// Holds the running UpdateTime coroutine, or null when none is running. It keeps a second
		/// loop from being started.
		/// </summary>
		private Coroutine updateCoroutine;

		public event Action<DecorShipmentData> WatchAdPressed;

		public string decorId
		{
			get { return m_decorId; }
			// Clears the shipment first, which stops the coroutine and fills the labels from the
			// catalog. A shipment is only looked up when a player is cached and the id is
			// non-empty.
			set
			{
				decorShipment = null;

				m_decorId = value;
				if(m_player != null && !string.IsNullOrEmpty(m_decorId))
				{
					decorShipment = m_player.FlowerShopData.GetDecorShipmentData(m_decorId);
				}
			}
		}
        
		public DecorShipmentData decorShipment
		{
			get { return m_decorShipment; }
			// A non-null shipment starts the coroutine only while the component is active and
			// enabled; otherwise OnEnable starts it later.
			private set
			{
				m_decorShipment = value;
				if(m_decorShipment != null)
				{
					if(updateCoroutine == null && isActiveAndEnabled)
					{
						updateCoroutine = StartCoroutine(UpdateTime());
					}
				}
				else
				{
					if(updateCoroutine != null)
					{
						StopCoroutine(updateCoroutine);
						updateCoroutine = null;
					}

					DecorEntry decorEntry = GetDecorEntry(m_decorId);

					if(timeRemainingTMP != null)
					{
						timeRemainingTMP.text = GetShipTimeRemainingString(decorEntry);
					}

					if(timeRemainingText != null)
					{
						timeRemainingText.text = GetShipTimeRemainingString(decorEntry);
					}
					
					if(speedUpGemCostTMP != null)
					{
						speedUpGemCostTMP.text = GetSpeedUpCostString(decorEntry);
					}

					if(speedUpGemCostText != null)
					{
						speedUpGemCostText.text = GetSpeedUpCostString(decorEntry);
					}
				}
			}
		}

		/// <summary>
		/// Tries the base catalog and then the gift catalog. Returns null for an empty id or an id
		/// found in neither.
		/// </summary>
		private DecorEntry GetDecorEntry(string decorId)
		{
			if(string.IsNullOrEmpty(decorId))
			{
				return null;
			}

			DecorEntry result = null;
			BeldabexResources.DecorBaseCatalog.TryGetValue(decorId, out result);

			if(result == null)
			{
				BeldabexResources.DecorGiftCatalog.TryGetValue(decorId, out result);
			}

			return result;
		}

		public string GetShipTimeRemainingString(DecorEntry decorEntry)
		{
			if (decorEntry == null)
			{
				return string.Empty;
			}

			return DateTimeHelper.GetTimeDisplayString((float)decorEntry.ShippingTime, false);
		}

		// Returns the speed up cost of the decor.
		public string GetSpeedUpCostString(DecorEntry decorEntry, string currency = "gems")
		{
			if (decorEntry == null)
			{
				return string.Empty;
			}

			// The cost is the ceiling of the currency value per unit times the shipping time, with
			// a floor of 1. For example, a value of 0.02 with a time of 120 gives 2.4, which shows
			// as 3. A result of 0 shows as 1.
			int result = Mathf.CeilToInt(BeldabexResources.EconomyConverter.PointsToValue(currency, decorEntry.ShippingScore) * decorEntry.ShippingTime);
			return (Mathf.Max(1, result)).ToString();
		}

		/// <summary>
		/// Caches the player and the ad manager. The default ad entry stays null when the catalog
		/// lacks the default key.
		/// </summary>
		protected void Awake()
		{
			m_player = PlayerManager.Instance.LocalPlayer;
			m_adManager = AdManager.Instance;
			
			m_defaultAdCatalogEntry = null;
			if (BeldabexResources.AdCatalog.ContainsKey(k_defaultDecorGroupId))
			{
				m_defaultAdCatalogEntry = BeldabexResources.AdCatalog[k_defaultDecorGroupId];
			}
		}

		/// <summary>
		/// Restarts the refresh loop for a shipment that was assigned while the component was
		/// disabled.
		/// </summary>
		protected void OnEnable()
		{
			m_player.FlowerShopData.OnDecorShipmentAdded += handleDecorShipmentAdded;
			m_player.FlowerShopData.OnDecorShipmentRemoved += handleDecorShipmentRemoved;

			if(m_decorShipment != null && updateCoroutine == null)
			{
				updateCoroutine = StartCoroutine(UpdateTime ());
			}
		}

		protected void OnDisable()
		{
			// Clears the handle so that OnEnable or the shipment setter can start a fresh loop.
			updateCoroutine = null;
			if(m_player != null && m_player.FlowerShopData != null)
			{
				m_player.FlowerShopData.OnDecorShipmentAdded -= handleDecorShipmentAdded;
				m_player.FlowerShopData.OnDecorShipmentRemoved -= handleDecorShipmentRemoved;
			}
		}

		public void WatchAd()
		{
			if (WatchAdPressed != null)
			{
				WatchAdPressed(m_decorShipment);
			}
		}

		void handleDecorShipmentAdded(DecorShipmentData decorShipment)
		{
			// Matches by id. String CompareTo with a null decorId returns a positive value, so no
			// shipment is picked up before an id is set.
			if(decorShipment.id.CompareTo(m_decorId) == 0)
			{
				this.decorShipment = decorShipment;
			}
		}

		void handleDecorShipmentRemoved(DecorShipmentData decorShipment)
		{
			// Compares by reference, so only the instance currently shown is cleared.
			if(decorShipment == this.decorShipment)
			{
				this.decorShipment = null;
			}
		}
		
		/// <summary>
		/// Each pass yields first, so the first refresh happens on the next frame. Once the
		/// remaining ship time reaches zero, the time labels show arrivedText.
		/// </summary>
		IEnumerator UpdateTime()
		{
			while(decorShipment != null)
			{
				yield return null;

				if(timeRemainingTMP != null)
				{
					timeRemainingTMP.text = decorShipment.shipTimeRemaining > 0 ? decorShipment.GetShipTimeRemainingString () : arrivedText;
				}

				if(timeRemainingText != null)
				{
					timeRemainingText.text = decorShipment.shipTimeRemaining > 0 ? decorShipment.GetShipTimeRemainingString () : arrivedText;
				}

				if(speedUpGemCostTMP != null)
				{
					speedUpGemCostTMP.text = decorShipment.GetSpeedUpCost().ToString();
				}

				if(speedUpGemCostText != null)
				{
					speedUpGemCostText.text = decorShipment.GetSpeedUpCost().ToString();
				}

				// The ad button is hidden when rewarded ads are disabled, when there is no
				// shipment, when neither catalog entry exists, or when the stocked ad count is
				// zero or less.
				if(AdManager.Instance.RewardedVideoAdsDisabled)
				{
					speedUpAdButton.gameObject.SetActive(false);
					if (speedUpAdLabel != null)
					{
						speedUpAdLabel.SetActive(false);
					}
				}
				else if (m_decorShipment == null)
				{
					speedUpAdButton.gameObject.SetActive(false);
					if (speedUpAdLabel != null)
					{
						speedUpAdLabel.SetActive(false);
					}
				}
				else
				{
					AdCatalogEntry adCatalogEntry = null;
					if (BeldabexResources.AdCatalog.ContainsKey(m_decorShipment.id))
					{
						adCatalogEntry = BeldabexResources.AdCatalog[m_decorShipment.id];
					}
					if (m_defaultAdCatalogEntry == null && adCatalogEntry == null)
					{
						speedUpAdButton.gameObject.SetActive(false);
						if (speedUpAdLabel != null)
						{
							speedUpAdLabel.SetActive(false);
						}
					}
					else
					{
						int stockedAds = 0;
						// A threshold on the item's own entry is preferred over the default entry,
						// and the value is rounded. For example, 2.6 stocked ads becomes 3.
						if (adCatalogEntry != null && adCatalogEntry.HasThresholdValue(m_player.Experience.Level, "stocked_ads"))
						{
							stockedAds = Mathf.RoundToInt(adCatalogEntry.GetThresholdValue(m_player.Experience.Level, "stocked_ads"));
						}
						else if (m_defaultAdCatalogEntry != null && m_defaultAdCatalogEntry.HasThresholdValue(m_player.Experience.Level, "stocked_ads"))
						{
							stockedAds = Mathf.RoundToInt(m_defaultAdCatalogEntry.GetThresholdValue(m_player.Experience.Level, "stocked_ads"));
						}

						if (stockedAds <= 0)
						{
							speedUpAdButton.gameObject.SetActive(false);
							if (speedUpAdLabel != null)
							{
								speedUpAdLabel.SetActive(false);
							}
						}
						else if (!m_adManager.IsRewardedVideoAdAvailable())
						{
							// Ads are stocked but none is loaded, so the button is shown but
							// disabled with the loading message.
							speedUpAdButton.gameObject.SetActive(true);
							if (speedUpAdLabel != null)
							{
								speedUpAdLabel.SetActive(true);
							}
							speedUpAdTMP.text = k_adLoadingMessage;
							speedUpAdButton.interactable = false;
						}
						else
						{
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

							// The reward is the per-level fraction times the shipment time,
							// rounded half away from zero. For example, 0.25 times 90 gives 22.5,
							// which rounds to 23.
							float rewardMinutes = adTimeValue * m_decorShipment.shipTime;
							rewardMinutes = (float)Math.Round(rewardMinutes, MidpointRounding.AwayFromZero);

							TimeSpan timeRemaining = TimeSpan.Zero;

							IList<DateTime> adViews = m_player.AdTracker.GetViewTimes(k_defaultDecorGroupId, m_decorShipment.id);
							// stockedAds is at least 1 here, so index 0 exists. Once the views
							// fill the stock, the next ad waits until the oldest view plus the
							// interval. For example, with views at 10:00 and 10:20, an interval of
							// 60 and a server time of 10:45, 15 minutes remain.
							if (adViews.Count >= stockedAds)
							{
								DateTime oldestView = adViews[0];
								for (int i = 1; i < adViews.Count; ++i)
								{
									if (adViews[i] < oldestView)
									{
										oldestView = adViews[i];
									}
								}

								timeRemaining = oldestView.AddMinutes(adTimeInterval).Subtract(ServiceSession.ServerNow);
								if (timeRemaining <= TimeSpan.Zero)
								{
									// After the wait has passed, the stored views are cleared so
									// that the stock refills.
									m_player.AdTracker.ClearViews(k_defaultDecorGroupId, m_decorShipment.id, ServiceSession.ServerNow);
								}
							}

							speedUpAdButton.gameObject.SetActive(true);
							if (speedUpAdLabel != null)
							{
								speedUpAdLabel.SetActive(true);
							}
							// During a cooldown the button is disabled and shows the wait.
							// Otherwise it is enabled and shows the minutes the ad would take off.
							if (timeRemaining > TimeSpan.Zero)
							{
								speedUpAdTMP.text = DateTimeHelper.GetTimeDisplayString(timeRemaining);
								speedUpAdButton.interactable = false;
							}
							else
							{
								speedUpAdTMP.text = "-" + DateTimeHelper.GetTimeDisplayString(rewardMinutes, true);
								speedUpAdButton.interactable = true;
							}

							// An extra yield, so passes through this branch take two frames.
							yield return null;
						}
					}
				}
			}

			// Reached when the shipment becomes null, so a later shipment can start a new loop.
			updateCoroutine = null;
		}
	}
}
