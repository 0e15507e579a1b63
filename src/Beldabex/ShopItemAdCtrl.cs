/*
 * Lets a player watch a rewarded video ad to move a decor shipment's creation time earlier. ViewAd
 * works out how many minutes the ad is worth, pushes the request onto a stack and starts the ad.
 * When the ad manager reports a reward, handleAdViewReward pops the latest request and records the
 * view in the player's ad tracker. It then shifts the shipment's creation time back by those
 * minutes, shows a confirmation prompt at the tapped element if one was given, and marks the
 * player's game state dirty. The failure, dismissal and leave-application handlers only log, and
 * only when debug logging is on.
 */
using System.Collections.Generic;
using UnityEngine;
using Alvotia;
using Alvotia.Ads;
using Alvotia.ResourceManagement;
using Beldabex;

namespace Beldabex
{
    public class ShopItemAdCtrl : MonoBehaviour
    {
        #region Constants

        /// <summary>
        /// Used both as the catalog key for the fallback reward entry and as the group id under
        /// which ad views are recorded in the player's AdTracker.
        /// </summary>
        private const string k_defaultShopItemGroupId = "default_decor_item";

        protected const string k_confirmFilePath = "Prefabs/Beldabex/UserInterface/Generic/OnTapMessagePrefab";

        #endregion Constants

        #region Members

        /// <summary>
        /// Start clears this flag in non-debug builds, so the debug logging below happens only in
        /// debug builds with the flag set.
        /// </summary>
        public bool m_allowDebug;

        // Components
        private Player m_player;
        private AdManager m_adManager;

        // Data
        private AdCatalogEntry m_defaultAdCatalogEntry;
        [SerializeField]
        private string m_defaultAdCatalogKey = "default_arrangement";
        [SerializeField]
        private string m_adTimeValueKey = "ad_time_value";

        // Request
        private Stack<ShopItemAdRequest> m_adRequestStack = new Stack<ShopItemAdRequest>();

        #endregion Members

        #region Unity Callbacks

        void Start()
        {
            m_allowDebug = Debug.isDebugBuild && m_allowDebug;
            m_player = Singleton<PlayerManager>.Instance.LocalPlayer;

            m_adManager = AdManager.Instance;
            m_defaultAdCatalogEntry = null;
            if (BeldabexResources.AdCatalog.ContainsKey(k_defaultShopItemGroupId))
            {
                m_defaultAdCatalogEntry = BeldabexResources.AdCatalog[k_defaultShopItemGroupId];
            }

            if (m_allowDebug)
            {
                Debug.LogFormat("Adding AdManager event listeners.");
            }
            AdManager.Instance.RewardedVideoAdFailedToPlayEvent += handleAdFailedToPlay;
            AdManager.Instance.RewardedVideoAdDismissedEvent += handleAdViewDismissed;
            AdManager.Instance.RewardedVideoAdRewardEvent += handleAdViewReward;
            AdManager.Instance.RewardedVideoAdWillLeaveApplicationEvent += handleAdWillLeaveApplication;
        }

        #endregion Unity Callbacks

        #region Callbacks

        protected virtual void handleAdFailedToPlay()
        {
            if (m_allowDebug)
            {
                Debug.LogFormat("handleAdFailedToPlay() reached.");
            }
        }

        protected virtual void handleAdViewDismissed()
        {
            if (m_allowDebug)
            {
                Debug.LogFormat("handleAdViewDismissed() reached.");
            }
        }

        protected virtual void handleAdWillLeaveApplication()
        {
            if (m_allowDebug)
            {
                Debug.LogFormat("handleAdWillLeaveApplication() reached.");
            }
        }
        /// <summary>
        /// Applies the reward for the latest request; with an empty stack it returns without
        /// changing anything.
        /// </summary>
        private void handleAdViewReward()
        {
            if (m_allowDebug)
            {
                Debug.LogFormat("handleAdViewReward() reached.");
            }

            if (m_adRequestStack.Count == 0)
            {
                if (m_allowDebug)
                {
                    Debug.LogError("Ad Reward callback recieved, but the stack of requests is empty.");
                }
                return;
            }

            // shipmentData is a reference, so changing it through this popped struct copy changes
            // the shipment itself. For example, a rewardMinutes of 45 moves creationTime 45
            // minutes earlier.
            ShopItemAdRequest request = m_adRequestStack.Pop();
            m_player.AdTracker.AddView(k_defaultShopItemGroupId, request.shipmentData.id);

            // update shipment time
				request.shipmentData.creationTime = request.shipmentData.creationTime.AddMinutes((request.rewardMinutes * -1));
            // Show the Confirmation Prompt if a UI element was passed in
            if (request.origin != null)
            {
                // The prompt is parented to the origin element's canvas, placed at the element's
                // position with unit scale, and shows the minutes prefixed with a minus sign.
                GameObject viewObject = ResourceManager.Inventory.CreateResourceAtPath(k_confirmFilePath);
                viewObject.transform.SetParent(request.origin.GetComponentInParent<Canvas>().transform, worldPositionStays: true);
                viewObject.transform.position = request.origin.transform.position;
                viewObject.transform.localScale = Vector3.one;
                string text = string.Format("-{0}", DateTimeHelper.GetTimeDisplayString(request.rewardMinutes, false));
                viewObject.GetComponentInChildren<ConfirmationPromptView>().SetText(text);
            }

            // Update the player
            m_player.MarkComponentDirty(Player.PlayerComponent.GameState);
        }

        #endregion Callbacks
        #region Public Methods

        // Update all available views with this data
        public void ViewAd(ShopItemAdRequest adRequest)
        {
            // Returns without queuing anything when an ad is already playing or the request has no
            // shipment.
            if (m_allowDebug)
            {
                Debug.LogFormat("ViewAd({0}) reached.", (adRequest.shipmentData != null) ? adRequest.shipmentData.id : "null");
            }
            if (AdManager.Instance.IsPlaying)
            {
                if (m_allowDebug)
                {
                    Debug.LogFormat("ViewAd({0}) failed because an ad is already being viewed.", (adRequest.shipmentData != null) ? adRequest.shipmentData.id : "null");
                }
                // ignore the call if an ad is being viewed
                return;
            }

            if (adRequest.shipmentData == null)
            {
                if (m_allowDebug)
                {
                    Debug.LogFormat("ViewAd(null) failed because entry is null.");
                }
                return;
            }

            // select the catalog entry
			AdCatalogEntry adCatalogEntry = null;
            if (BeldabexResources.AdCatalog.ContainsKey(adRequest.shipmentData.id))
			{
				adCatalogEntry = BeldabexResources.AdCatalog[adRequest.shipmentData.id];
			}

            // default to entry threshold
			float rewardMinutes = 0;
            // The rate comes from the shipment's own catalog entry when that entry has a value at
            // the player's level. Otherwise it comes from the default entry, and if neither has
            // one it stays 0.
            if (adCatalogEntry != null && adCatalogEntry.HasThresholdValue(m_player.Experience.Level, m_adTimeValueKey))
            {
                rewardMinutes = adCatalogEntry.GetThresholdValue(m_player.Experience.Level, m_adTimeValueKey);
            }
            // else default to arrangement threshold
            else if (m_defaultAdCatalogEntry != null && m_defaultAdCatalogEntry.HasThresholdValue(m_player.Experience.Level, m_adTimeValueKey))
            {
                rewardMinutes = m_defaultAdCatalogEntry.GetThresholdValue(m_player.Experience.Level, m_adTimeValueKey);
            }
            // The caller's rewardMinutes is overwritten: the rate is multiplied by shipTime, so a
            // rate of 0.5 and a shipTime of 120 give 60 minutes.
            adRequest.rewardMinutes = rewardMinutes * adRequest.shipmentData.shipTime;
            
            // queue the push and request
            m_adRequestStack.Push(adRequest);
            // The request is pushed before the ad starts, so it is already on the stack when the
            // reward callback fires.
            AdManager.Instance.PlayRewardedVideoAd();

            if (m_allowDebug)
            {
                Debug.LogFormat("ViewAd({0}) requested AdManager.Instance.PlayVideoNow().", (adRequest.shipmentData != null) ? adRequest.shipmentData.id : "null");
            }
        }

        #endregion Public Methods
    }

    /// <summary>
    /// Holds one ad request. ViewAd replaces rewardMinutes before pushing a copy onto the stack, so
    /// the value passed to the constructor for it is not the one applied.
    /// </summary>
    public struct ShopItemAdRequest
    {
        public DecorShipmentData shipmentData;
        public ShopItemView view;
        public float rewardMinutes;
        public GameObject origin;

        public ShopItemAdRequest(DecorShipmentData shipmentData, ShopItemView view, float rewardMinutes, GameObject origin)
        {
            this.shipmentData = shipmentData;
            this.view = view;
            this.rewardMinutes = rewardMinutes;
            this.origin = origin;
        }
    }

}
