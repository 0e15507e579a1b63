/*
 * Fills one store package entry from its data, switching between sale and regular layouts.
 * UpdateView runs the base update, then sets the title and buttons so that exactly one of each
 * pair is visible. The image, badge and price overrides fill their parts, creating icons through
 * BeldabexUIFactory and sizing them with ScaleImage. Real-money packages show a currency-formatted
 * price beside the package's resource icon; virtual ones show a plain number beside the icon of
 * the currency they cost.
 */
using Alvotia;
using Alvotia.Store;
using Alvotia.Economy;

using System.Globalization;

using TMPro;

using UnityEngine;
using UnityEngine.UI;

namespace Beldabex
{
    public class BeldabexStorePackage : StorePackage
    {
        [SerializeField]
        [Header("Beldabex")]
        private GameObject         m_saleStar = null;
        [SerializeField]
        private TextMeshProUGUI        m_saleTitle = null;
        [SerializeField]
        private TextMeshProUGUI        m_regTitle = null;
        [SerializeField]
        private Transform          m_saleTitleRoot = null;
        [SerializeField]
        private Transform          m_regTitleRoot = null;
        [SerializeField]
        private Transform          m_saleBtnRoot = null;
        [SerializeField]
        private Transform          m_regBtnRoot = null;
        [SerializeField]
        private StorePathCatalog   m_storePathCat = null;
        [SerializeField]
        private EconomyPathCatalog m_econPathCat = null;
        [SerializeField]
        private Transform          m_saleCurrencyImgRoot = null;
        [SerializeField]
        private Transform          m_packageCurrencyImgRoot = null;

        public override void UpdateView(StorePackageData packageData)
        {
            // Title and button are set after the base update and read PackageData.
            base.UpdateView(packageData);

            SetupTitle();
            SetupButton();
        }

        protected virtual void SetupTitle()
        {
            // Only the title matching the sale state is filled and active; the other root is
            // hidden.
            if (PackageData.IsOnSale())
            {
                m_saleTitle.text = PackageData.Name;
                m_saleTitleRoot.gameObject.SetActive(true);
                m_regTitleRoot.gameObject.SetActive(false);
            }
            else
            {
                m_regTitle.text = PackageData.Name;
                m_regTitleRoot.gameObject.SetActive(true);
                m_saleTitleRoot.gameObject.SetActive(false);
            }
        }

        protected override void SetupImage()
        {
            if (m_packageImage)
            {
                // Each call creates a new content icon from the store path catalogue and places it
                // unscaled at the image's origin.
                Transform parent = BeldabexUIFactory.Instance.CreateUI(PackageData.ContentSpriteID, m_storePathCat).GetUI().transform;
                if (parent != null)
                {
                    parent.SetParent(m_packageImage.transform);
                    parent.localPosition = Vector3.zero;
                    parent.localScale = Vector3.one;
                }
            }

            if (m_saleSprite)
            {
                // The sale star follows the sale sprite and is only updated when a sale sprite
                // exists.
                bool onSale = PackageData.IsOnSale();
                m_saleSprite.gameObject.SetActive(onSale);
                if (m_saleStar != null)
                {
                    m_saleStar.SetActive(onSale);
                }
            }

            if (m_saleCurrencyImgRoot)
            {
                Transform child = BeldabexUIFactory.Instance.CreateUI(PackageData.ResourceID, m_econPathCat).GetUI().transform;
                if (child != null)
                {
                    child.SetParent(m_saleCurrencyImgRoot);
                    child.localPosition = Vector3.zero;
                    // Scaled so the icon's longest side fits the root's shortest side.
                    child.localScale = ScaleImage(m_saleCurrencyImgRoot as RectTransform, child.transform as RectTransform);
                }
            }

            if (m_packageCurrencyImgRoot)
            {
                Transform child = BeldabexUIFactory.Instance.CreateUI(PackageData.ResourceID, m_econPathCat).GetUI().transform;
                if (child != null)
                {
                    child.SetParent(m_packageCurrencyImgRoot);
                    child.localPosition = Vector3.zero;
                    child.localScale = ScaleImage(m_packageCurrencyImgRoot as RectTransform, child.transform as RectTransform);
                }
            }
        }

        protected virtual void SetupButton()
        {
            bool onSale = PackageData.IsOnSale();
            // The sale and regular button roots are mutually exclusive.
            m_saleBtnRoot.gameObject.SetActive(onSale);
            m_regBtnRoot.gameObject.SetActive(!onSale);
        }

        protected override void SetupBadge()
        {
            if (m_badgeImg)
            {
                Sprite badgeSprite = Store.Instance.GetSpriteForKey(PackageData.BadgeID);
                m_badgeImg.sprite = badgeSprite;
            }

            if (m_badgeText)
            {
                string badgeString = string.Empty;

                // Known badge IDs map to display text; any other ID gives empty text.
                switch (PackageData.BadgeID)
                {
                    case "best_deal":
                        badgeString = "Best Deal!";
                        break;
                    case "most_popular":
                        badgeString = "Most Popular!";
                        break;
                    case "free":
                        badgeString = "Free!";
                        break;
                    default:
                        badgeString = string.Empty;
                        break;
                }
                // The badge is hidden while the package is on sale even when a badge ID is set; an
                // unknown non-empty ID shows the badge with empty text.
                var showBadge = !string.IsNullOrEmpty(PackageData.BadgeID) && !PackageData.IsOnSale();
                m_badgeText.text = badgeString;

                ShowBadge(showBadge);
            }
        }

        protected override void SetupPrice()
        {
            base.SetupPrice();

            var format = m_defaultPriceTxt.text;
            m_defaultPriceTxt.text = format;

            // When only the quantity is on sale, the default price text is moved under the sale
            // button root; otherwise it sits under the regular one.
            if (!PackageData.IsPriceOnSale() && PackageData.IsQuantityOnSale())
                m_defaultPriceTxt.transform.SetParent(m_saleBtnRoot);
            else
                m_defaultPriceTxt.transform.SetParent(m_regBtnRoot);
        }

        /// <summary>
        /// An empty or monetary currency ID marks a real-money package. Its icon is the package resource, and
        /// its price is shown as local currency with a USD suffix.
        /// </summary>
        protected override void SetupPrice(TextMeshProUGUI priceTxt, float price, Image spriteImg, bool visible)
        {
            // When not visible, nothing is created or changed.
            if (visible)
            {
                if (PackageData.CurrencyResourceID == string.Empty || PackageData.IsMonetaryPurchase)
                {
                    var child = BeldabexUIFactory.Instance.CreateUI(PackageData.ResourceID, m_econPathCat).GetUI().transform;
                    if (child != null)
                    {
                        child.SetParent(spriteImg.transform);
                        child.localPosition = Vector3.zero;
                        child.localScale = ScaleImage(spriteImg.transform as RectTransform, child as RectTransform);
                    }

                    if (priceTxt != null)
                    {
                        // The "C" format uses the current culture's currency symbol, e.g. 4.99 in
                        // en-US becomes "$4.99 USD".
                        priceTxt.text = price.ToString("C", CultureInfo.CurrentCulture) + " USD";
                        priceTxt.gameObject.SetActive(visible);
                    }

                }
                else
                {

                    if (priceTxt != null)
                    {
                        // Virtual prices are shown as a plain number in the current culture, e.g.
                        // 250 becomes "250".
                        priceTxt.text = price.ToString(CultureInfo.CurrentCulture);
                        priceTxt.gameObject.SetActive(visible);
                    }

                    Transform child = null;

                    // Without a sprite image the price text is still set, but no currency icon is
                    // created.
                    if (spriteImg != null)
                    {
                        child = BeldabexUIFactory.Instance.CreateUI(PackageData.CurrencyResourceID, m_econPathCat).GetUI().transform;
                        spriteImg.gameObject.SetActive(true);
                    }
                    else
                        return;

                    if (child != null)
                    {
                        child.SetParent(spriteImg.transform);
                        child.localScale = ScaleImage(spriteImg.transform as RectTransform, child as RectTransform);
                        child.localPosition = Vector3.zero;
                    }
                }
            }
        }

        /// <summary>
        /// Same fit rule as the storefront: the child's longest side is scaled to the parent's
        /// shortest side, or 1 when either transform is missing.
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
