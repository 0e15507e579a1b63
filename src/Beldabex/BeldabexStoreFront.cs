/*
 * Storefront that lists active catalogue packages, ordered by sale status and then by default
 * price, and shows the player's wallet balance for the store's resource. On Start it caches the
 * local player, fills the wallet text and places resource icons in the currency and sale-banner
 * roots; UpdateView adds the catalogue's icon to the title root. Every icon is created by
 * BeldabexUIFactory and sized by ScaleImage to fit its root. The wallet text is refreshed after
 * each successful purchase, and several overrides only call through to the base class.
 */
using Alvotia;
using Alvotia.Economy;
using Alvotia.Inventory;
using Alvotia.Store;

using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using TMPro;

namespace Beldabex
{
    public class BeldabexStoreFront : StoreFront
    {
        [Header("Beldabex")]
        [SerializeField]
        private RectTransform m_titleIconRoot = null;
        [SerializeField]
        private RectTransform m_saleBannerImgRoot = null;
        [SerializeField]
        private RectTransform m_currencyImgRoot = null;

        Player              m_player;
        public TextMeshProUGUI   m_playerWallet;

        public string PlayerWallet
        {
            get
            {
                return m_playerWallet.text;
            }
            set
            {
                m_playerWallet.text = value;
            }
        }

        protected override void Start()
        {
            base.Start();
            m_player = Singleton<PlayerManager>.Instance.LocalPlayer;
            // m_player is set only here, so Start must have run before OnPurchaseSuccessful
            // refreshes the wallet.
            PlayerWallet = StringFormatter.Instance.GetFormattedString(m_player.Resources[ResourceID].Count);

            Transform childUI = BeldabexUIFactory.Instance.CreateUI(ResourceID, Singleton<BeldabexResources>.Instance.EconomyPathCatalog).GetUI().transform;
            childUI.SetParent(m_currencyImgRoot);
            childUI.localScale = ScaleImage(m_currencyImgRoot, childUI as RectTransform);
            childUI.localPosition = Vector3.zero;

            childUI = BeldabexUIFactory.Instance.CreateUI(ResourceID, Singleton<BeldabexResources>.Instance.EconomyPathCatalog).GetUI().transform;
            childUI.SetParent(m_saleBannerImgRoot);
            childUI.localScale = ScaleImage(m_saleBannerImgRoot, childUI as RectTransform);
            childUI.localPosition = Vector3.zero;
        }

        protected override void PopulateScrollview()
        {
            List<StorePackageData> packageData = new List<StorePackageData>();
            packageData.AddRange(Catalogue.Values);
            // The sale comparison decides first; DefaultPrice decides only when the sale
            // comparison reports m_equivalent.
            packageData.Sort((StorePackageData data1, StorePackageData data2) =>
            {
                int rating = m_equivalent;
                AssessQualification(data1.IsOnSale(), data2.IsOnSale(), out rating);
                if (rating == m_equivalent)
                {
                    AssessQualification(data1.DefaultPrice > data2.DefaultPrice, data2.DefaultPrice > data1.DefaultPrice, out rating);
                }
                return rating;
            });

            foreach (var item in packageData)
            {
                // Inactive packages are skipped after sorting, so they are never instantiated.
                if (!item.IsActive)
                    continue;

                var currPackage = Instantiate(PackagePrototype);
                var storePackage = currPackage.GetComponent<StorePackage>();
                storePackage.UpdateView(item);
                storePackage.OnPackageSelectedEvent += OnPackageSelected;
                // worldPositionStays is false, so each package keeps its local layout under the
                // content panel.
                currPackage.transform.SetParent(m_contentPanel.transform, false);
            }
        }

        protected override void UpdateView()
        {
            base.UpdateView();
            Transform childUI = BeldabexUIFactory.Instance.CreateUI(Catalogue.ID, Singleton<BeldabexResources>.Instance.EconomyPathCatalog).GetUI().transform;

            childUI.SetParent(m_titleIconRoot);
            childUI.localScale = ScaleImage(m_titleIconRoot, childUI as RectTransform);
            childUI.localPosition = Vector3.zero;
        }

        protected override void OnPackageSelected(StorePackage package)
        {
            base.OnPackageSelected(package);
        }

        public override void OnPurchaseSuccessful(string addResourceID, float addAmount, string removeResourceID = "", float removeAmount = 0)
        {
            base.OnPurchaseSuccessful(addResourceID, addAmount, removeResourceID, removeAmount);
            // The wallet is refreshed after the base handler, from the player's current count of
            // the store resource.
            PlayerWallet = StringFormatter.Instance.GetFormattedString(m_player.Resources[ResourceID].Count);
        }

        public override void OnPurchaseFailed(string productID, FailReason failReason, string details)
        {
            base.OnPurchaseFailed(productID, failReason, details);
        }

        public override void OnVirtualPurchaseFailed(string currencyResourceID, float amountNeeded)
        {
            base.OnVirtualPurchaseFailed(currencyResourceID, amountNeeded);
        }

        public override void OnPurchaseCancelled()
        {
            base.OnPurchaseCancelled();
        }

        /// <summary>
        /// Scales the child so its longest side fits the parent's shortest side; example: parent
        /// 100x80 and child 200x150 give 80/200 = 0.4. Without both transforms the scale is 1.
        /// </summary>
        private Vector3 ScaleImage(RectTransform parent, RectTransform child)
        {
            float scale = 1.0f;
            if (parent != null && child != null)
            {
                Vector2 delta = parent.sizeDelta;
                float min = Mathf.Min(delta.x, delta.y);
                delta = child.sizeDelta;
                float max = Mathf.Max(delta.x, delta.y);
                scale = min / max;
            }
            return new Vector3(scale, scale, 1.0f);
        }
    }
}
