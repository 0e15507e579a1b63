/*
 * Lets the local player watch a rewarded video ad to shorten an arrangement's remaining
 * preparation time. ViewAd works out the reward, pushes a request onto a stack and asks the ad
 * manager to play. The manager's reward event later reaches handleAdViewReward, which pops the
 * newest request, subtracts the reward, shows a floating confirmation near the tapped object and
 * marks game state dirty. Listeners are attached in OnEnable and removed in OnDisable, which also
 * drops pending requests, so a reward that arrives while disabled is never applied.
 */
using Alvotia.Ads;
using Alvotia.Inventory;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Beldabex
{
    public class ArrangementAdCtrl : MonoBehaviour
    {
        /// <summary>
        /// AdTracker group under which each rewarded view is recorded, with the arrangement's id.
        /// </summary>
        const string k_arrangementGroupId = "arrangements";
        protected const string k_confirmFilePath = "Prefabs/Beldabex/UserInterface/Generic/OnTapMessagePrefab";

        [SerializeField] bool m_allowDebug;
        public bool AllowDebug
        {
            // True only in debug builds with the serialized flag set; every log call in this class
            // checks it first.
            get { return m_allowDebug && Debug.isDebugBuild; }
        }

        Player m_player;
        Alvotia.Ads.AdManager m_adManager;
        AdCatalogEntry m_defaultAdCatalogEntry;

        [SerializeField] string m_defaultAdCatalogKey = "default_arrangement";
        [SerializeField] string m_adTimeValueKey = "ad_time_value";

        private void Awake()
        {
            // The player and the default catalog entry are resolved once here, so ViewAd keeps
            // using these references for the component's lifetime.
            m_player = PlayerManager.Instance.CurrentPlayer;
            m_adManager = AdManager.Instance;

            // Left null when the key is absent; ViewAd then skips it whenever the type has
            // no own threshold value.
            m_defaultAdCatalogEntry = null;
            if (BeldabexResources.AdCatalog.ContainsKey(m_defaultAdCatalogKey))
                m_defaultAdCatalogEntry = BeldabexResources.AdCatalog[m_defaultAdCatalogKey];
        }

        private void OnEnable()
        {
            if (AllowDebug)
                Debug.LogFormat("Adding AdManager event listeners.");
            AdManager.Instance.RewardedVideoAdFailedToPlayEvent += handleAdFailedToPlay;
            AdManager.Instance.RewardedVideoAdDismissedEvent += handleAdViewDismissed;
            AdManager.Instance.RewardedVideoAdRewardEvent += handleAdViewReward;
            AdManager.Instance.RewardedVideoAdWillLeaveApplicationEvent += handleAdWillLeaveApplication;
        }

        private void OnDisable()
        {
            if (AllowDebug)
                Debug.LogFormat("Removing AdManager event listeners.");
            AdManager.Instance.RewardedVideoAdFailedToPlayEvent -= handleAdFailedToPlay;
            AdManager.Instance.RewardedVideoAdDismissedEvent -= handleAdViewDismissed;
            AdManager.Instance.RewardedVideoAdRewardEvent -= handleAdViewReward;
            AdManager.Instance.RewardedVideoAdWillLeaveApplicationEvent -= handleAdWillLeaveApplication;

            m_adRequestStack.Clear();
        }

        /// <summary>
        /// Snapshot of one ViewAd call: the arrangement to shorten, the minutes to subtract once
        /// the reward arrives, and the UI object, possibly null, near which the confirmation
        /// appears.
        /// </summary>
        struct ArrangementAdRequest
        {
            public ArrangementData arrangement;
            public float rewardMinutes;
            public GameObject origin;

            public ArrangementAdRequest(ArrangementData arrangement, float rewardMinutes, GameObject origin)
            {
                this.arrangement = arrangement;
                this.rewardMinutes = rewardMinutes;
                this.origin = origin;
            }
        }

        /// <summary>
        /// Pending requests; the reward handler consumes only the most recently pushed one.
        /// </summary>
        Stack<ArrangementAdRequest> m_adRequestStack = new Stack<ArrangementAdRequest>();
        /// <summary>
        /// Returns without pushing a request for a non-local player, while an ad is already
        /// playing, for a null arrangement, or when the arrangement's type is missing from
        /// ArrangementTypeCatalog.
        /// </summary>
        public void ViewAd(ArrangementData arrangement, GameObject origin = null)
        {
            if (AllowDebug)
                Debug.LogFormat("ViewAd({0}) reached.", arrangement != null ? arrangement.typeId : "null");

            if (!m_player.isLocal)
                return;
            
            // If an ad is already playing bail
            if (AdManager.Instance.IsPlaying)
            {
                if (AllowDebug)
                    Debug.LogFormat("ViewAd({0}) failed because an ad is already being viewed.", arrangement != null ? arrangement.typeId : "null");
                return;
            }

            // If the arrangement is null bail
            if (arrangement == null)
            {
                if (AllowDebug)
                    Debug.LogFormat("ViewAd(null) failed because arrangement is null.");
                return;
            }

            // If the arrangement type is not in the catalog bail
            ArrangementTypeEntry typeEntry = null;
            if (!BeldabexResources.ArrangementTypeCatalog.TryGetValue(arrangement.typeId, out typeEntry))
            {
                if (AllowDebug)
                    Debug.LogFormat("ViewAd({0}) failed because the arrangement type was not found in the catalog.", arrangement != null ? arrangement.typeId : "null");
                return;
            }
            
            // Grab an ad catalog entry
            AdCatalogEntry adCatalog = null;
            if (BeldabexResources.AdCatalog.ContainsKey(arrangement.typeId))
                adCatalog = BeldabexResources.AdCatalog[arrangement.typeId];

            // Check catalog for reward time
            float baseRewardTime = 0f;
            if (adCatalog != null && adCatalog.HasThresholdValue(m_player.Experience.Level, m_adTimeValueKey))
                baseRewardTime = adCatalog.GetThresholdValue(m_player.Experience.Level, m_adTimeValueKey);
            else if (m_defaultAdCatalogEntry != null && m_defaultAdCatalogEntry.HasThresholdValue(m_player.Experience.Level, m_adTimeValueKey))
                baseRewardTime = m_defaultAdCatalogEntry.GetThresholdValue(m_player.Experience.Level, m_adTimeValueKey);

            // The catalog value scales the type's PrepTime: for example 0.25 with a PrepTime of 60
            // gives a reward of 15 minutes.
            m_adRequestStack.Push(new ArrangementAdRequest(arrangement, baseRewardTime * typeEntry.PrepTime, origin));

            // The request is pushed before playback starts so it is already waiting when the
            // reward event fires.
            AdManager.Instance.PlayRewardedVideoAd();
            
            if (AllowDebug)
                Debug.LogFormat("ViewAd({0}) requested AdManager.Instance.PlayVideoNow().", arrangement != null ? arrangement.typeId : "null");
        }

        /// <summary>
        /// Only logs; the pending request stays on the stack.
        /// </summary>
        void handleAdFailedToPlay()
        {
            if (AllowDebug)
                Debug.LogFormat("handleAdFailedToPlay() reached.");
        }

        void handleAdViewDismissed()
        {
            if (AllowDebug)
                Debug.LogFormat("handleAdViewDismissed() reached.");
        }

        /// <summary>
        /// Runs once per reward event and consumes one request.
        /// </summary>
        void handleAdViewReward()
        {
            if (AllowDebug)
                Debug.LogFormat("handleAdViewReward() reached.");

            if (m_adRequestStack.Count == 0)
            {
                if (AllowDebug)
                    Debug.LogError("Ad Reward callback recieved, but the stack of requests is empty.");
                return;
            }

            var request = m_adRequestStack.Pop();

            // The arrangement may have left the shop while the ad played; the request is already
            // popped, so it is dropped here.
            if (request.arrangement == null || !m_player.FlowerShopData.arrangementData.Contains(request.arrangement))
            {
                if (AllowDebug)
                    Debug.LogError("Ad Reward callback recieved, the arrangement is null or was removed from the flower shop.");
                return;
            }

            m_player.AdTracker.AddView(k_arrangementGroupId, request.arrangement.id);

            request.arrangement.prepTime -= request.rewardMinutes;

            // The confirmation prefab is parented to the origin's nearest Canvas keeping its world
            // position, then moved onto the origin at unit scale; its text is a minus sign
            // followed by the display string for the reward minutes.
            if (request.origin != null)
            {
                var confirm = Alvotia.ResourceManagement.ResourceManager.Inventory.CreateResourceAtPath(k_confirmFilePath);
                confirm.transform.SetParent(request.origin.GetComponentInParent<Canvas>().transform, true);
                confirm.transform.position = request.origin.transform.position;
                confirm.transform.localScale = Vector3.one;
                var text = string.Format("-{0}", Alvotia.DateTimeHelper.GetTimeDisplayString(request.rewardMinutes));
                confirm.GetComponentInChildren<ConfirmationPromptView>().SetText(text);
            }

            // Flags the GameState component after both prepTime and the ad tracker have changed.
            m_player.MarkComponentDirty(Player.PlayerComponent.GameState);
        }

        void handleAdWillLeaveApplication()
        {
            if (AllowDebug)
                Debug.LogFormat("handleAdWillLeaveApplication() reached.");
        }
    }
}
