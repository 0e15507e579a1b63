/*
 * Shows a sale by toggling m_bannerView's active state; with no banner assigned, IsShowing is
 * false and Show and Hide do nothing.
 */
using UnityEngine;

namespace Alvotia.Store
{
	public class SaleBanner : SaleDisplayView
	{
		/// <summary>
		/// Banner object containing reference to this view.
		/// </summary>
		public GameObject m_bannerView;
		
		public override bool IsShowing 
		{ 
			get
			{
				return (m_bannerView != null ? m_bannerView.activeSelf : false);
			}
		}

		public override void Show()
		{
			if (m_bannerView != null)
			{
				m_bannerView.SetActive(true);
			}
		}
		
		public override void Hide()
		{
			if (m_bannerView != null)
			{
				m_bannerView.SetActive(false);
			}
		}
	}
}
