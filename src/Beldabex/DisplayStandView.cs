/*
 * Presents one DisplayStand in the scene. Assigning displayStand subscribes the view to the
 * stand's four events, and the handlers rebuild a spawned ArrangementView, pass the arrangement to
 * the info view and show or hide the reward view. An empty-stand sign is shown only while the
 * stand holds nothing. When the reward view's hide finishes, the sign refreshes and the show
 * animation plays. Button methods forward taps to Action callbacks, and a looping coroutine pulses
 * the sell button once enabled.
 */
using Alvotia;
using Alvotia.ResourceManagement;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Beldabex
{
    public class DisplayStandView : MonoBehaviour
    {
        //
        // Show Effects
        //

        private const string k_ShowTriggerName = "Show";

        [SerializeField]
        private GameObject m_signGameObject = null;
        public GameObject signGameObject {
            get { return m_signGameObject; }
        }

        [SerializeField]
        private GameObject m_sellButtonGameObject = null;
        public GameObject sellButtonGameObject {
            get { return m_sellButtonGameObject; }
        }

        [SerializeField]
        private GameObject m_sellButtonIconGameObject = null;
        public GameObject sellButtonIconGameObject {
            get { return m_sellButtonIconGameObject; }
        }

        [SerializeField]
        private GameObject m_sellButtonGlowGameObject = null;
        public GameObject sellButtonGlowGameObject {
            get { return m_sellButtonGlowGameObject; }
        }

        [SerializeField]
        private AnimationCurve m_sellButtonGlowAnimationCurve = null;

        [SerializeField]
        private AnimationCurve m_sellButtonAnimationCurve = null;

        [SerializeField]
        private Animator m_animator = null;

        /// <summary>
        /// Remembers that the sell effect was requested, so OnEnable can start it on every later
        /// enable, including when the object was inactive at request time.
        /// </summary>
        private bool m_sellButtonEffectEnabled = false;
        /// <summary>
        /// Handle of the running sell-effect loop, kept so a new request can stop the old loop
        /// before starting another.
        /// </summary>
        private Coroutine m_coroutine = null;

        public void PlayShowAnimation ()
        {
            // The trigger is skipped when the animator is missing, inactive or disabled.
            if (m_animator != null && m_animator.isActiveAndEnabled)
            {
                m_animator.SetTrigger(k_ShowTriggerName);
            }
        }

        //
        // Arrangement View
        //

        private DisplayStand m_displayStand = null;
        public DisplayStand displayStand
        {
            get { return m_displayStand; }
            // Unsubscribes from the previous stand first so it no longer drives this view; null
            // simply detaches. Only the sign is refreshed here; arrangement and reward visuals
            // change only when the stand raises its events.
            set
            {
                if (m_displayStand != null)
                {
                    m_displayStand.OnArrangementAdded -= handleArrangementAdded;
                    m_displayStand.OnArrangementRemoved -= handleArrangementRemoved;

                    m_displayStand.OnArrangementRewardAdded -= handleArrangementRewardAdded;
                    m_displayStand.OnArrangementRewardRemoved -= handleArrangementRewardRemoved;
                }

                m_displayStand = value;

                if (m_displayStand != null)
                {
                    m_displayStand.OnArrangementAdded += handleArrangementAdded;
                    m_displayStand.OnArrangementRemoved += handleArrangementRemoved;

                    m_displayStand.OnArrangementRewardAdded += handleArrangementRewardAdded;
                    m_displayStand.OnArrangementRewardRemoved += handleArrangementRewardRemoved;
                }
                
                UpdateSign();
            }
        }
        
        [SerializeField]
        private ArrangementPathCatalog m_arrangementPathCatalog = null;
        public ArrangementPathCatalog arrangementPathCatalog { get { return m_arrangementPathCatalog; } }

        [SerializeField]
        private Transform m_arrangementViewParent = null;
        /// <summary>
        /// Falls back to this object's own transform when no parent is assigned.
        /// </summary>
        public Transform arrangementViewParent { get { return m_arrangementViewParent != null ? m_arrangementViewParent : this.transform; } }

        /// <summary>
        /// Prefab path of the spawned arrangement view, compared against the new path to decide
        /// whether to destroy it.
        /// </summary>
        private string m_arrangementViewPath = null;

        private ArrangementView m_arrangementView = null;
        public ArrangementView arrangementView { get { return m_arrangementView; } }
        
        /// <summary>
        /// The sign is refreshed last, after the view and info view, and reads the stand's already
        /// updated slot.
        /// </summary>
        private void handleArrangementAdded(ArrangementData arrangement) { UpdateArrangementView(arrangement); m_arrangementInfoView.arrangement = arrangement; UpdateSign(); }
        private void handleArrangementRemoved(ArrangementData arrangement) { UpdateArrangementView(null); m_arrangementInfoView.arrangement = null; UpdateSign(); }

        private void UpdateArrangementView(ArrangementData arrangement)
        {
            // The prefab path comes from the catalog's UI resource for the arrangement's type; it
            // is null when clearing.
            string arrangementViewPath = arrangement!= null ? m_arrangementPathCatalog.GetPath(arrangement.typeId, ArrangementPathCatalog.ArrangementResourceType.UI) : null;

            if (m_arrangementView != null)
            {
                // The current instance is destroyed when the arrangement is cleared or when the
                // stored path differs from the new one.
                if (arrangementViewPath == null || string.Compare(m_arrangementViewPath, arrangementViewPath) != 0)
                {
                    GameObject.Destroy(m_arrangementView.gameObject);
                    m_arrangementView = null;
                    m_arrangementViewPath = null;
                }
            }

            if (arrangement != null)
            {
                if (m_arrangementView == null)
                {
                    // Spawns through the resource inventory when one exists; otherwise it loads
                    // and instantiates directly. SetParent with false keeps the prefab's local
                    // transform relative to the new parent.
                    if (ResourceManager.Inventory != null)
                    {
                        m_arrangementView = ResourceManager.Inventory.CreateResourceAtPathParentedTo(arrangementViewPath, arrangementViewParent).GetComponent<ArrangementView>();
                    }
                    else
                    {
                        m_arrangementView = GameObject.Instantiate(Resources.Load<ArrangementView>(arrangementViewPath));
                        m_arrangementView.transform.SetParent(arrangementViewParent, false);
                    }
                }

                // Scale is reset, then base and gift are set. All flowers are removed before each
                // one is re-added with its position, rotation and scale, so no flowers from the
                // previous arrangement remain.
                m_arrangementView.transform.localScale = Vector3.one;
                m_arrangementView.SetBase(arrangement.baseId, arrangement.baseVariant, true);
                m_arrangementView.SetGift(arrangement.giftId, true);
                m_arrangementView.RemoveAllFlowers(true);
                for (int i = 0; i < arrangement.FlowerInstanceIds.Count; i++)
                {
                    string flowerInstanceId = arrangement.FlowerInstanceIds[i];
                    m_arrangementView.SetFlower(flowerInstanceId, arrangement.GetFlowerTypeId(flowerInstanceId), arrangement.GetFlowerPosition(flowerInstanceId), arrangement.GetFlowerRotation(flowerInstanceId), arrangement.GetFlowerScale(flowerInstanceId), true);
                }

                // Includes inactive children, and turning off raycast targets lets taps pass
                // through the arrangement to the stand's own buttons.
                Graphic[] graphics = m_arrangementView.GetComponentsInChildren<Graphic>(true);
                for (int i = 0; i < graphics.Length; i++) { graphics[i].raycastTarget = false; }
            }
        }

        private void UpdateSign()
        {
            if (m_signGameObject != null)
            {
                // The sign shows only when a stand is assigned and both of its slots are empty.
                m_signGameObject.SetActive(displayStand != null && displayStand.arrangement == null && displayStand.arrangementReward == null);
            }
        }

        //
        // ArrangementInfoView
        //

        [SerializeField]
        private ArrangementInfoView m_arrangementInfoView = null;
        public ArrangementInfoView InfoView {  get { return m_arrangementInfoView; } }

        /// <summary>
        /// Returns null when no info view is assigned.
        /// </summary>
        public GameObject GetSpeedUpAdOrigin() { return m_arrangementInfoView != null ? m_arrangementInfoView.GetSpeedUpAdOrigin() : null; }

        //
        // ArrangementRewardView
        //

        [SerializeField]
        private ArrangementRewardView m_arrangementRewardView = null;
        public ArrangementRewardView arrangementRewardView
        {
            get { return m_arrangementRewardView; }
        }

        [SerializeField]
        [Header("Reward Origins")]
        private GameObject m_coinRewardOrigin = null;
        /// <summary>
        /// Each origin falls back to the arrangement view parent's object; this reads the field
        /// directly, so that parent must be assigned whenever the origin is not.
        /// </summary>
        public GameObject CoinRewardOrigin { get { return m_coinRewardOrigin != null ? m_coinRewardOrigin : m_arrangementViewParent.gameObject; } }

        [SerializeField]
        private GameObject m_prestigeRewardOrigin = null;
        public GameObject PrestigeRewardOrigin { get { return m_prestigeRewardOrigin != null ? m_prestigeRewardOrigin : m_arrangementViewParent.gameObject; } }

        [SerializeField]
        private GameObject m_experienceRewardOrigin = null;
        public GameObject ExperienceRewardOrigin { get { return m_experienceRewardOrigin != null ? m_experienceRewardOrigin : m_arrangementViewParent.gameObject; } }

        [SerializeField]
        [Header("Sharing")]
        private GameObject m_shareButton = null;
        [SerializeField] private GameObject m_androidShareIcon = null;
        [SerializeField] private GameObject m_iOSShareIcon = null;

        //
        // Event Handlers
        //
        public Action<DisplayStandView> OnCreateNewTapped = null;
        /// <summary>
        /// Tap callbacks receive this view so the listener knows which stand was tapped.
        /// </summary>
        public Action<DisplayStandView> OnSellNowTapped = null;
        public Action<DisplayStandView> OnWatchAdTapped = null;
        public Action<DisplayStandView> OnRewardTapped = null;

        private void handleArrangementRewardAdded(ArrangementRewardData arrangementReward)
        {
            if (arrangementRewardView != null)
            {
                arrangementRewardView.arrangementReward = arrangementReward;
                arrangementRewardView.Show();
            }
            UpdateSign();
        }

        private void handleArrangementRewardRemoved(ArrangementRewardData arrangementReward)
        {
            if (arrangementRewardView != null)
            {
                arrangementRewardView.arrangementReward = null;
                // With a reward view present, the sign is not refreshed here; Awake hooked
                // UpdateSign and PlayShowAnimation to OnHideComplete, so both run once the hide
                // finishes.
                arrangementRewardView.Hide(true);
            }
            else
            {
                UpdateSign();
            }
        }

        public void EnableSellButtonEffect()
        {
            m_sellButtonEffectEnabled = true;
            // If the object is inactive, only the flag is set and OnEnable starts the loop later.
            if (!gameObject.activeSelf || !gameObject.activeInHierarchy) { return; }

            // Stops any running loop first so two loops never drive the same scales.
            if (m_coroutine != null) { StopCoroutine(m_coroutine); m_coroutine = null; }
            m_coroutine = StartCoroutine(SellButtonEffect_cr());
        }

        private IEnumerator SellButtonEffect_cr()
        {
            // If either the glow or the icon is unassigned, the coroutine ends at once.
            if (m_sellButtonGlowGameObject != null && m_sellButtonIconGameObject != null)
            {
                Player player = PlayerManager.Instance.LocalPlayer;

                Transform buttonEffectTransform = m_sellButtonGlowGameObject.transform;
                Transform buttonIconTransform = m_sellButtonIconGameObject.transform;

                // Repeats until the coroutine is stopped; Unity also stops it when the object is
                // deactivated, which is why OnEnable restarts it.
                while (true)
                {
                    m_sellButtonGlowGameObject.SetActive(true);
                    float time = 0.0f;
                    // Each pulse lasts 2.5 seconds of scaled time. The glow scale is 0.18 times
                    // the glow curve, and the icon scale is 1 plus 0.2 times the icon curve, so
                    // curve values of 1 give 0.18 and 1.2.
                    while (time < 2.5f)
                    {
                        buttonEffectTransform.localScale = Vector2.one * 0.18f * m_sellButtonGlowAnimationCurve.Evaluate(time);
                        buttonIconTransform.localScale = Vector2.one + (Vector2.one * 0.2f * m_sellButtonAnimationCurve.Evaluate(time));

                        yield return null;
                        // Time advances after the yield, so the first frame samples both curves at
                        // 0.
                        time += Time.deltaTime;
                    }
                    m_sellButtonGlowGameObject.SetActive(false);

                    // Pauses for a random interval between the configured minimum and maximum, in
                    // unscaled real time, before the next pulse.
                    yield return new WaitForSecondsRealtime(UnityEngine.Random.Range(BeldabexResources.FlowerShopConfig.m_sellButtonEffectIntervalMin, BeldabexResources.FlowerShopConfig.m_sellButtonEffectIntervalMax));
                }
            }
        }

        public void CreateNewArrangement()
        {
            if (OnCreateNewTapped != null) { OnCreateNewTapped(this); }
        }

        public void SellNow()
        {
            if (OnSellNowTapped != null) { OnSellNowTapped(this); }
        }

        public void WatchAd()
        {
            if (OnWatchAdTapped != null) { OnWatchAdTapped(this); }
        }

        public void CollectArrangementReward()
        {
            // A tap is ignored while the reward view holds no reward.
            if (arrangementRewardView.arrangementReward != null)
            {
                if(OnRewardTapped != null) { OnRewardTapped(this); }
            } 
        }

        public void ScreenCaptureArrangement ()
        {
            // Hands the capture of this view's stand to the shop's controller and does nothing if
            // that controller is null.
            DisplayStandViewCtrl displayStandViewCtrl = FlowerShopScene.Instance.FlowerShop.displayStandViewCtrl;
            if (displayStandViewCtrl != null) { displayStandViewCtrl.HandleArrangementScreenCapture(m_displayStand); }
        }

        void Awake ()
        {
            // Hooked here and unhooked in OnDestroy, so a finished reward hide refreshes the sign
            // and then replays the show animation.
            arrangementRewardView.OnHideComplete += UpdateSign;
            arrangementRewardView.OnHideComplete += PlayShowAnimation;

            // The Android share icon is shown and the iOS icon hidden, with no platform check.
            if (m_androidShareIcon != null) { m_androidShareIcon.SetActive(true); }
            if (m_iOSShareIcon != null) { m_iOSShareIcon.SetActive(false); }
        }


        void OnEnable()
        {
            // Restores state lost while disabled: the sign, the reward view if a reward is still
            // pending, and the sell effect if it was ever requested.
            UpdateSign();

            if (arrangementRewardView.arrangementReward != null)
            {
                arrangementRewardView.Show();
            }

            if (m_sellButtonEffectEnabled)
            {
                m_coroutine = StartCoroutine(SellButtonEffect_cr());
            }
        }

        void OnDestroy()
        {
            // Assigning null through the setter unsubscribes from the stand's events, so the stand
            // stops calling into a destroyed view.
            if (displayStand != null) { displayStand = null; }
            if (arrangementRewardView != null) 
            { 
                arrangementRewardView.OnHideComplete -= PlayShowAnimation; 
                arrangementRewardView.OnHideComplete -= UpdateSign;
            }
        }
    }
}
