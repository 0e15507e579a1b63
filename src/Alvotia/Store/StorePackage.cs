using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Alvotia.Store
{
	/// <summary>
	/// One package tile of a store front: its art, badge and prices. Selecting it (OnSelected,
	/// wired to the tile's button) raises OnPackageSelectedEvent.
	/// </summary>
	public class StorePackage : MonoBehaviour
	{
		public delegate void PackageSelectedHandler(StorePackage package);
		public event PackageSelectedHandler OnPackageSelectedEvent;

		[SerializeField] protected Image m_packageImage;
		[SerializeField] protected Image m_saleSprite;
		[SerializeField] protected Image m_badgeImg;
		[SerializeField] protected TextMeshProUGUI m_badgeText;
		[SerializeField] protected TextMeshProUGUI m_defaultPriceTxt;
		[SerializeField] protected Image m_defaultPriceImg;
		[SerializeField] protected TextMeshProUGUI m_salePriceTxt;
		[SerializeField] protected Image m_salePriceImg;

		public StorePackageData PackageData { get; private set; }

		public string PackageID
		{
			get { return PackageData.ID; }
		}

		public virtual void UpdateView(StorePackageData packageData)
		{
			PackageData = packageData;
			SetupImage();
			SetupBadge();
			SetupPrice();
		}

		public void ShowBadge(bool show)
		{
			if (m_badgeImg)
			{
				m_badgeImg.gameObject.SetActive(show);
			}
			if (m_badgeText)
			{
				m_badgeText.gameObject.SetActive(show);
			}
		}

		public void OnSelected()
		{
			if (OnPackageSelectedEvent != null)
			{
				OnPackageSelectedEvent(this);
			}
		}

		protected virtual void SetupImage()
		{
			if (m_packageImage)
			{
				m_packageImage.sprite = Store.Instance.GetSpriteForKey(PackageData.ContentSpriteID);
			}
			if (m_saleSprite)
			{
				m_saleSprite.gameObject.SetActive(PackageData.IsOnSale());
			}
		}

		protected virtual void SetupBadge()
		{
			bool hasBadge = !string.IsNullOrEmpty(PackageData.BadgeID);
			if (m_badgeImg && hasBadge)
			{
				m_badgeImg.sprite = Store.Instance.GetSpriteForKey(PackageData.BadgeID);
			}
			ShowBadge(hasBadge);
		}

		/// <summary>
		/// The default price always shows; the sale price only while the price is on sale.
		/// </summary>
		protected virtual void SetupPrice()
		{
			SetupPrice(m_defaultPriceTxt, PackageData.DefaultPrice, m_defaultPriceImg, true);
			SetupPrice(m_salePriceTxt, PackageData.SalePrice, m_salePriceImg, PackageData.IsPriceOnSale());
		}

		/// <summary>
		/// Shows or hides one price with the icon of the currency paid.
		/// </summary>
		protected virtual void SetupPrice(TextMeshProUGUI priceTxt, float price, Image spriteImg, bool visible)
		{
			if (priceTxt != null)
			{
				priceTxt.text = price.ToString();
				priceTxt.gameObject.SetActive(visible);
			}
			if (spriteImg != null)
			{
				spriteImg.sprite = Store.Instance.GetSpriteForKey(PackageData.CurrencyResourceID);
				spriteImg.gameObject.SetActive(visible);
			}
		}
	}
}
