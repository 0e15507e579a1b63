/*
 * Runs the flower shop's presence on the overworld map. Taps on the shop or its package lead
 * either to a switch into FlowerShopScene or to a "Closed" prompt. A closed sign tracks whether
 * the shop is unlocked, and a reward bag shows while the local player has uncollected arrangement
 * rewards. Collecting grants the summed coins and prestige immediately, then plays animations in a
 * coroutine whose handle also blocks repeat collection. On Start, if the recovery record holds an
 * arrangement in progress, a dialog asks whether to resume it or discard it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

using Alvotia;
using Alvotia.ResourceManagement;
using Alvotia.SceneManagement;
using static Alvotia.GenericDialog;
using Alvotia.Inventory;

namespace Beldabex
{
    public class OverWorldFlowerShopCtrl : MonoBehaviour
    {
        protected const string k_confirmFilePath = "Prefabs/Beldabex/UserInterface/Generic/OnTapMessagePrefab";

        [SerializeField]
        private bool m_allowDebug;

        private Player m_player;
        [SerializeField]
        [FormerlySerializedAs("m_mapEntity")]
        protected MapEntityCtrl m_shopEntity;
        public MapEntityCtrl ShopEntity
        {
            get { return m_shopEntity; }
        }
        [SerializeField]
        protected MapCtrl m_mapCtrl;
        [SerializeField]
        private string m_certificateId = "flower_shop_cert";
        [SerializeField]
        private GameObject m_closedSign;
        [SerializeField]
        private Transform m_door;
        public Transform Door
        {
            // Falls back to this object's transform when no door is assigned, so the Closed prompt
            // always has an anchor.
            get { return m_door != null ? m_door : transform; }
        }
        [SerializeField]
        private MapEntityCtrl m_packageEntity;
        public MapEntityCtrl PackageEntity
        {
            get { return m_packageEntity; }
        }
        public Animator PackageAnimator { get; private set; }
        public void ShowPackage()
        {
            // The activeSelf guard stops the package from being added to the map or subscribed
            // twice. It works because Start deactivates the package first.
            if (PackageEntity != null && !PackageEntity.gameObject.activeSelf)
            {
                PackageEntity.gameObject.SetActive(true);
                m_mapCtrl.AddEntity(PackageEntity);
                PackageEntity.EditEntityStartedEvent += OnPackageSelected;
            }
        }
        public void HidePackage()
        {
            if (PackageEntity != null && PackageEntity.gameObject.activeSelf)
            {
                // Unsubscribes before removing the package, which undoes ShowPackage in reverse
                // order.
                PackageEntity.EditEntityStartedEvent -= OnPackageSelected;
                m_mapCtrl.RemoveEntity(PackageEntity);
                PackageEntity.gameObject.SetActive(false);
            }
        }
        [SerializeField]
        private MapEntityCtrl m_rewardBagEntity;
        public MapEntityCtrl RewardBagEntity
        {
            get { return m_rewardBagEntity; }
        }
        public Animator RewardBagAnimator { get; private set; }
        private void ShowRewardBag()
        {
            // The bag is registered with the map and given its tap handler only when it goes from
            // inactive to active. Repeated reward events therefore do not stack subscriptions.
            if (RewardBagEntity != null && !RewardBagEntity.gameObject.activeSelf)
            {
                if (m_allowDebug)
                {
                    Debug.Log("ShowRewardBag()");
                }
                RewardBagEntity.gameObject.SetActive(true);
                m_mapCtrl.AddEntity(RewardBagEntity);
                RewardBagEntity.EditEntityStartedEvent += OnRewardsBagSelected;
            }
            else
            {
                if (m_allowDebug)
                {
                    Debug.Log("ShowRewardBag() -- Already showing");
                }
            }
        }
        private void HideRewardBag()
        {
            if (RewardBagEntity != null && RewardBagEntity.gameObject.activeSelf)
            {
                if (m_allowDebug)
                {
                    Debug.Log("HideRewardBag()");
                }
                RewardBagEntity.EditEntityStartedEvent -= OnRewardsBagSelected;
                m_mapCtrl.RemoveEntity(RewardBagEntity);
                RewardBagEntity.gameObject.SetActive(false);
            }
            else
            {
                if (m_allowDebug)
                {
                    Debug.Log("HideRewardBag() -- already hiding");
                }
            }
        }
        [SerializeField]
        private string m_bounceTriggerName = "Bounce";
        [SerializeField]
        private string m_completeAnimationName = "PickUpCollect";
        /// <summary>
        /// Hash of m_completeAnimationName, computed in Awake. It is compared with the animator's
        /// current state to tell when the collect animation has finished.
        /// </summary>
        private int m_completeAnimationNameHash;
        private void BounceRewardBag()
        {
            if (RewardBagAnimator != null)
            {
                // Does nothing if Start found no Animator under the bag.
                RewardBagAnimator.SetTrigger(m_bounceTriggerName);
            }
        }
        [Header("Optional")]
        [SerializeField]
        private GameObject m_coinOrigin;
        public GameObject CoinOrigin
        {
            // Reward fly-outs start from the bag itself unless a separate origin is set. When both
            // origins are unset, CoinOrigin and PrestigeOrigin return the same object, which
            // selects the same-origin branch in CollectRewardCoroutine.
            get { return m_coinOrigin != null ? m_coinOrigin : m_rewardBagEntity.gameObject; }
        }
        [SerializeField]
        private GameObject m_prestigeOrigin;
        public GameObject PrestigeOrigin
        {
            get { return m_prestigeOrigin != null ? m_prestigeOrigin : m_rewardBagEntity.gameObject; }
        }

        private void Awake()
        {
            m_completeAnimationNameHash = Animator.StringToHash(m_completeAnimationName);
        }
        protected virtual void Start()
        {
            if (m_shopEntity != null)
            {
                m_shopEntity.EditEntityStartedEvent += OnFlowerShopSelected;
            }
            m_player = PlayerManager.Instance.CurrentPlayer;
            // Subscriptions, the reward bag and the recovery prompt apply only to a local player.
            // For any other player the closed sign still refreshes, but IsUnlocked returns false,
            // so the sign shows.
            if (m_player.isLocal)
            {
                m_player.Resources.InventoryUpdatedEvent += handlePlayerInventoryUpdated;
                m_player.FlowerShopData.OnArrangementRewardAdded += handleArrangementRewardsChanged;
                m_player.FlowerShopData.OnArrangementRewardRemoved += handleArrangementRewardsChanged;
            }
            UpdateClosedSign();
            if (RewardBagEntity != null)
            {
                // The animators are fetched before the entities are deactivated, because
                // GetComponentInChildren without includeInactive skips inactive objects.
                RewardBagAnimator = RewardBagEntity.gameObject.GetComponentInChildren<Animator>();
                // Starting inactive lets ShowRewardBag and ShowPackage pass their activeSelf guard
                // later.
                RewardBagEntity.gameObject.SetActive(false);
            }
            if (PackageEntity != null)
            {
                PackageAnimator = PackageEntity.gameObject.GetComponentInChildren<Animator>();
                PackageEntity.gameObject.SetActive(false);
            }
            if (m_player.isLocal && m_player.FlowerShopData.arrangementRewardData.Count > 0)
            {
                ShowRewardBag();
            }
            if (m_player.isLocal && m_player.FlowerShopRecovery.arrangementInProgress != null)
            {
                ArrangementTypeEntry arrangementType = null;
                // A type id missing from the catalog leaves arrangementType null, and the prompt
                // then shows the raw typeId instead of a name.
                BeldabexResources.ArrangementTypeCatalog.TryGetValue(m_player.FlowerShopRecovery.arrangementInProgress.typeId, out arrangementType);
                string arrangementDescription = arrangementType != null ? arrangementType.Name : m_player.FlowerShopRecovery.arrangementInProgress.typeId;
                OrderData matchingOrder = null;
                if (!string.IsNullOrEmpty(m_player.FlowerShopRecovery.orderIdInProgress))
                {
                    foreach (OrderData order in m_player.OrderBoard.GetOrderData())
                    {
                        // An order matches only on an exact id and only if its type is non-empty.
                        // With no match, the prompt leaves out the order title.
                        if (order != null && order.m_id.CompareTo(m_player.FlowerShopRecovery.orderIdInProgress) == 0 && !string.IsNullOrEmpty(order.m_type))
                        {
                            matchingOrder = order;
                            break;
                        }
                    }
                }
                // This is set before the dialog opens, so the value is in place when
                // handleResumeArrangement switches scenes. handleDiscardArrangement resets it to
                // null.
                FlowerShopScene.CurrentArrangementOrder = matchingOrder;
                BeldabexGenericDialog dlg = BeldabexGenericDialog.Create(DialogType.YesNo, false, "Recovery", true, "Prefabs/Beldabex/Dialogs/BeldabexGenericMandatoryDlg");
                if (dlg != null)
                {
                    dlg.Title = "Resume Arrangement?";
                    dlg.SubTitle = string.Empty;
                    if (matchingOrder != null)
                    {
                        dlg.Description = string.Format("You were working on a {0} for {1}.  Do you want to continue working on it? (Selecting NO will discard your arrangement.)", arrangementDescription, matchingOrder.m_title);
                    }
                    else
                    {
                        dlg.Description = string.Format("You were working on a {0}.  Do you want to continue working on it? (Selecting NO will discard your arrangement.)", arrangementDescription);
                    }
                    dlg.OnYesSelectedEvent += handleResumeArrangement;
                    dlg.OnNoSelectedEvent += handleDiscardArrangement;
                }
            }
        }
        private void handleResumeArrangement(IDialog sender)
        {
            BeldabexGenericDialog dlg = (BeldabexGenericDialog)sender;
            // Both handlers detach both events, so whichever button is chosen, the dialog keeps no
            // subscribers from this object.
            dlg.OnYesSelectedEvent -= handleResumeArrangement;
            dlg.OnNoSelectedEvent -= handleDiscardArrangement;
            SceneManager.Instance.SwitchScene("FlowerShopScene", ResourceManager.Inventory.GetResourceAtPath("Prefabs/Beldabex/UserInterface/Loading/TitleLoading_"), true);
        }
        private void handleDiscardArrangement(IDialog sender)
        {
            BeldabexGenericDialog dlg = (BeldabexGenericDialog)sender;
            dlg.OnYesSelectedEvent -= handleResumeArrangement;
            dlg.OnNoSelectedEvent -= handleDiscardArrangement;
            // Clears the recovery record in memory and flags the Recovery component as changed.
            // FlowerShopRecoveryCtrl sets the same flag before it saves.
            m_player.FlowerShopRecovery.Clear();
            FlowerShopScene.CurrentArrangementOrder = null;
            m_player.MarkComponentDirty(Player.PlayerComponent.Recovery);
        }
        private void OnDisable()
        {
            // Drops the coroutine handle. Once the object is active again, CollectRewards and
            // handleArrangementRewardsChanged are then not blocked by a collection that is no
            // longer running.
            collectRewardCoroutine = null;
        }
        protected virtual void OnDestroy()
        {
            // Removes both entities from the map and detaches their tap handlers before the player
            // subscriptions are dropped.
            HideRewardBag();
            HidePackage();
            if (m_player != null && m_player.isLocal)
            {
                m_player.Resources.InventoryUpdatedEvent -= handlePlayerInventoryUpdated;
                m_player.FlowerShopData.OnArrangementRewardAdded -= handleArrangementRewardsChanged;
                m_player.FlowerShopData.OnArrangementRewardRemoved -= handleArrangementRewardsChanged;
            }
        }
        private void handlePlayerInventoryUpdated(string id, int count, GameObject origin, Inventory<ItemData> inventory)
        {
            // Only an update to the certificate item refreshes the closed sign.
            if (id.Equals(m_certificateId))
            {
                UpdateClosedSign();
            }
        }
        private void UpdateClosedSign()
        {
            if (m_closedSign != null)
            {
                m_closedSign.SetActive(!IsUnlocked());
            }
        }
        private void handleArrangementRewardsChanged(ArrangementRewardData arrangementReward)
        {
            // Reward changes are ignored while a collection is animating. The coroutine checks the
            // reward count itself when it finishes.
            if (collectRewardCoroutine != null)
            {
                return;
            }
            if (m_player.FlowerShopData.arrangementRewardData.Count > 0)
            {
                ShowRewardBag();
            }
            else
            {
                HideRewardBag();
            }
        }
        [Header("Animation")]
        [SerializeField]
        private float m_rewardsAnimDelay = 0.5f;
        [SerializeField]
        private float m_timeBetweenRewards = 1.5f;
        private Coroutine collectRewardCoroutine;
        public void CollectRewards()
        {
            if (!m_player.isLocal)
            {
                return;
            }
            if (collectRewardCoroutine != null)
            {
                return;
            }
            int totalCoins = 0;
            int totalPrestige = 0;
            IList<ArrangementRewardData> rewardDataList = m_player.FlowerShopData.arrangementRewardData;
            // Example: rewards of 10 coins/3 prestige and 5 coins/2 prestige give 15 coins. They
            // give 5 prestige only if the player holds the prestige league certificate; otherwise
            // prestige stays 0.
            for (int i = 0; i < rewardDataList.Count; i++)
            {
                totalCoins += rewardDataList[i].coins;
                if (m_player.HasCertificate("prestige_league_cert"))
                {
                    totalPrestige += rewardDataList[i].prestige;
                }
            }
            if (totalCoins > 0 || totalPrestige > 0)
            {
                // The coroutine starts before the resources are granted. While its handle is set,
                // further taps and reward events return early.
                collectRewardCoroutine = StartCoroutine(CollectRewardCoroutine(totalCoins, totalPrestige));
            }
            if (totalCoins > 0)
            {
                // Coins and prestige are credited here at once, so the coroutine only animates
                // amounts that have already been granted.
                m_player.Resources.IncrementCount("coins", totalCoins, null, true, -1);
            }
            if (totalPrestige > 0)
            {
                m_player.Resources.IncrementCount("prestige", totalPrestige, null, true, -1);
                m_player.PrestigeLeague.IncrementPrestige(totalPrestige, null);
            }
            // This clear happens while the handle is set. Any reward-removed event it raises is
            // therefore ignored by handleArrangementRewardsChanged, and the bag stays until the
            // coroutine hides it.
            m_player.FlowerShopData.RemoveAllArrangementRewards();
        }
        private System.Collections.IEnumerator CollectRewardCoroutine(int coins, int prestige)
        {
            if (m_allowDebug)
            {
                Debug.Log("CollectRewardCoroutine(" + Mathf.RoundToInt(Time.time * 1000f) + ") began");
            }
            // Guards against a call with nothing to show. CollectRewards itself starts the
            // coroutine only when at least one total is positive.
            if (coins <= 0 && prestige <= 0)
            {
                if (m_allowDebug)
                {
                    Debug.Log("CollectRewardCoroutine(" + Mathf.RoundToInt(Time.time * 1000f) + ") -- exiting early because coins and prestige are both 0.");
                }
                yield break;
            }
            // Single-reward cases bounce the bag, wait m_rewardsAnimDelay, request one fly-out,
            // then wait m_timeBetweenRewards.
            if (prestige <= 0)
            {
                BounceRewardBag();
                yield return new WaitForSeconds(m_rewardsAnimDelay);
                RewardAnimCtrl.RequestAnimation("coins", coins, CoinOrigin);
                yield return new WaitForSeconds(m_timeBetweenRewards);
            }
            else if (coins <= 0)
            {
                BounceRewardBag();
                yield return new WaitForSeconds(m_rewardsAnimDelay);
                RewardAnimCtrl.RequestAnimation("prestige", prestige, PrestigeOrigin);
                yield return new WaitForSeconds(m_timeBetweenRewards);
            }
            else
            {
                // Dual rewards animations.
                bool giveCoins = true;
                if (CoinOrigin == PrestigeOrigin)
                {
                    if (giveCoins)
                    {
                        if (m_allowDebug)
                        {
                            Debug.Log(string.Format("CollectRewardCoroutine(" + Mathf.RoundToInt(Time.time * 1000f) + ") -- Arrangement Reward Collected: {0} coins", coins));
                        }
                        BounceRewardBag();
                        yield return new WaitForSeconds(m_rewardsAnimDelay);
                        RewardAnimCtrl.RequestAnimation("coins", coins, CoinOrigin);
                    }
                    else
                    {
                        if (m_allowDebug)
                        {
                            Debug.Log(string.Format("CollectRewardCoroutine(" + Mathf.RoundToInt(Time.time * 1000f) + ") -- Arrangement Reward Collected: {0} prestige", prestige));
                        }
                        BounceRewardBag();
                        yield return new WaitForSeconds(m_rewardsAnimDelay);
                        RewardAnimCtrl.RequestAnimation("prestige", prestige, PrestigeOrigin);
                    }
                    giveCoins = !giveCoins;
                }
                else
                {
                    // Simultaneous animations.
                    if (m_allowDebug)
                    {
                        Debug.Log(string.Format("CollectRewardCoroutine(" + Mathf.RoundToInt(Time.time * 1000f) + ") -- Arrangement Reward Collected: {0} coins and {1} prestige", coins, prestige));
                    }
                    BounceRewardBag();
                    yield return new WaitForSeconds(m_rewardsAnimDelay);
                    // The reward whose origin has the larger x is requested first. For example, a
                    // prestige origin at x = 2 and a coin origin at x = -1 request prestige, then
                    // coins.
                    if (PrestigeOrigin.transform.position.x > CoinOrigin.transform.position.x)
                    {
                        RewardAnimCtrl.RequestAnimation("prestige", prestige, PrestigeOrigin);
                        RewardAnimCtrl.RequestAnimation("coins", coins, CoinOrigin);
                    }
                    else
                    {
                        RewardAnimCtrl.RequestAnimation("coins", coins, CoinOrigin);
                        RewardAnimCtrl.RequestAnimation("prestige", prestige, PrestigeOrigin);
                    }
                }
                yield return new WaitForSeconds(m_timeBetweenRewards);
            }
            if (RewardBagAnimator != null)
            {
                if (m_allowDebug)
                {
                    Debug.Log("CollectRewardCoroutine(" + Mathf.RoundToInt(Time.time * 1000f) + ") -- Playing RewardBag animation: " + m_completeAnimationName);
                }
                RewardBagAnimator.Play(m_completeAnimationNameHash);
                AnimatorStateInfo stateInfo = RewardBagAnimator.GetCurrentAnimatorStateInfo(0);
                do
                {
                    // Yields before reading the state so that the Play call has taken effect. The
                    // loop ends once the animator leaves the collect state or its normalized time
                    // reaches 1.
                    yield return null;
                    stateInfo = RewardBagAnimator.GetCurrentAnimatorStateInfo(0);
                }
                while (stateInfo.shortNameHash == m_completeAnimationNameHash && stateInfo.normalizedTime < 1f);
                if (m_allowDebug)
                {
                    Debug.Log("CollectRewardCoroutine(" + Mathf.RoundToInt(Time.time * 1000f) + ") -- RewardBag animation is done playing: " + m_completeAnimationName);
                }
            }
            // The bag is hidden while the handle is still set, so handleArrangementRewardsChanged
            // cannot show it again in between.
            HideRewardBag();
            yield return null;
            // The handle is cleared one frame after hiding. Rewards that arrived during the
            // animation then bring the bag back at once.
            collectRewardCoroutine = null;
            if (m_player.FlowerShopData.arrangementRewardData.Count > 0)
            {
                ShowRewardBag();
            }
            if (m_allowDebug)
            {
                Debug.Log("CollectRewardCoroutine(" + Mathf.RoundToInt(Time.time * 1000f) + ") complete");
            }
        }
        protected void OnRewardsBagSelected(MapEntityCtrl entity)
        {
            if (m_allowDebug)
            {
                Debug.Log("Entity tapped: " + entity.gameObject.name);
            }
            if (!m_player.isLocal)
            {
                return;
            }
            // Same repeat-collection guard as in CollectRewards, checked before the reward count.
            if (collectRewardCoroutine != null)
            {
                return;
            }
            if (m_player.FlowerShopData.arrangementRewardData.Count > 0)
            {
                CollectRewards();
            }
        }
        protected void OnPackageSelected(MapEntityCtrl entity)
        {
            // A tap on the package behaves exactly like a tap on the shop.
            OnFlowerShopSelected(entity);
        }
        protected void OnFlowerShopSelected(MapEntityCtrl entity)
        {
            if (m_allowDebug)
            {
                Debug.Log("Entity tapped: " + entity.gameObject.name);
            }
            if (IsUnlocked())
            {
                BeldabexAnalytics.Instance.LogFlowerShopEntered();
                // Before the scene switch, unloads the subshops of a ShopCtrl found in the scene,
                // if there is one.
                ShopCtrl shopCtrl = GameObject.FindObjectOfType<ShopCtrl>();
                if (shopCtrl != null)
                {
                    shopCtrl.UnloadSubshops();
                }
                SceneManager.Instance.SwitchScene("FlowerShopScene", ResourceManager.Inventory.GetResourceAtPath("Prefabs/Beldabex/UserInterface/Loading/TitleLoading_"), true);
            }
            else
            {
                // When the shop is locked, a "Closed" prompt is created, parented to the door with
                // its world position kept, and placed at the door.
                GameObject confirmDlg = ResourceManager.Inventory.CreateResourceAtPath(k_confirmFilePath);
                confirmDlg.transform.SetParent(Door, true);
                confirmDlg.transform.position = Door.position;
                confirmDlg.GetComponentInChildren<ConfirmationPromptView>().SetText("Closed");
            }
        }
        public bool IsUnlocked()
        {
            // All three conditions must hold: the current player is local, the certificate is held
            // if m_certificateId is non-empty, and at least one arrangement type is unlocked.
            if (m_player == null || !PlayerManager.Instance.CurrentPlayer.isLocal)
            {
                return false;
            }
            if (!string.IsNullOrEmpty(m_certificateId) && !m_player.HasCertificate(m_certificateId))
            {
                return false;
            }
            // The keys field is reused across calls; it is refilled with the catalog keys before
            // the catalog is indexed.
            keys.Clear();
            keys.AddRange(BeldabexResources.ArrangementTypeCatalog.Keys);
            for (int i = 0; i < keys.Count; i++)
            {
                ArrangementTypeEntry entry = BeldabexResources.ArrangementTypeCatalog[keys[i]];
                int quantityRequired = 0;
                // A type counts as unlocked when its id is in the player's resources, or else when
                // the experience system reports it unlocked. The first unlocked type returns true,
                // and an empty catalog gives false.
                bool unlocked = PlayerManager.Instance.CurrentPlayer.Resources.Contains(entry.ID);
                if (!unlocked && PlayerManager.Instance != null && PlayerManager.Instance.CurrentPlayer != null && PlayerManager.Instance.CurrentPlayer.Experience != null)
                {
                    unlocked = PlayerManager.Instance.CurrentPlayer.Experience.IsUnlocked(entry.ID, out quantityRequired);
                }
                if (unlocked)
                {
                    return true;
                }
            }
            return false;
        }
        private List<string> keys = new List<string>();
        protected virtual void SaveChanges()
        {
            // Marks inventory and game state as dirty without saving. Derived classes can override
            // this.
            m_player.MarkComponentDirty(Player.PlayerComponent.Inventory);
            m_player.MarkComponentDirty(Player.PlayerComponent.GameState);
        }
    }
}
