using System.Collections.Generic;
using Alvotia;
using UnityEngine;

namespace Beldabex
{
	/// <summary>
	/// Shows the store's sale banners, at most one per resource, stacked downward from this
	/// object's position in the order they were added.
	/// </summary>
	public class StoreSaleViewMngr : Singleton<StoreSaleViewMngr>
	{
		[SerializeField]
		private float m_moveTime = 0.25f;

		private readonly List<string> m_resourceIDs = new List<string>();
		private readonly List<BeldabexSaleBannerView> m_banners = new List<BeldabexSaleBannerView>();

		/// <summary>
		/// Shows the banner unless the resource already has one; true if it was added.
		/// </summary>
		public bool TryAddSaleBanner(string resourceID, BeldabexSaleBannerView banner)
		{
			if (m_resourceIDs.Contains(resourceID))
			{
				return false;
			}
			m_resourceIDs.Add(resourceID);
			m_banners.Add(banner);
			banner.Show();
			ArrangeBanners();
			return true;
		}

		/// <summary>
		/// Hides the banner if it is the one shown for the resource; true if it was removed.
		/// </summary>
		public bool TryRemoveSaleBanner(string resourceID, BeldabexSaleBannerView banner)
		{
			int index = m_resourceIDs.IndexOf(resourceID);
			if (index < 0 || m_banners[index] != banner)
			{
				return false;
			}
			m_resourceIDs.RemoveAt(index);
			m_banners.RemoveAt(index);
			banner.Hide();
			ArrangeBanners();
			return true;
		}

		private void ArrangeBanners()
		{
			Vector3 position = transform.position;
			foreach (BeldabexSaleBannerView banner in m_banners)
			{
				banner.SetTargetPosition(position, m_moveTime);
				position.y -= banner.View.rect.height;
			}
		}
	}
}
