/*
 * Keeps a SaleDisplayView counting down to SaleEndDate against the server clock, refreshing on
 * every timer tick and whenever the date is set. A MinValue date hides the view and stops the
 * timer. Any other date restarts a stopped timer and shows the view. While the date lies in the
 * past, each refresh raises SaleExpiredEvent again until a listener changes the date.
 */
using System;

using WELRIVEX;
using Alvotia.RestfulService;

using UnityEngine;

namespace Alvotia.Store
{
	public class SaleDisplayCtrl : MonoBehaviour
	{
		[SerializeField]
		protected Timer m_saleUpdateTimer;
		
		[SerializeField]
		protected SaleDisplayView m_view;
		
		protected DateTime m_dateTime = default(DateTime);
		
		public DateTime SaleEndDate
		{
			get
			{
				return m_dateTime;
			}
			set
			{
				m_dateTime = value;
				UpdateSaleDisplay();
			}
		}
		
		public event SaleExpiredHandler SaleExpiredEvent;
		public delegate void SaleExpiredHandler(SaleDisplayCtrl saleDisplayCtrl, DateTime saleEndDate);
		
		private void Start()
		{
			m_saleUpdateTimer.TimerFinishedEvent += OnSaleTimerElapsed;
			m_saleUpdateTimer.Run();
		}
		
		private void Update()
		{
		
		}

		protected virtual void OnSaleTimerElapsed(Timer timer)
		{
			m_saleUpdateTimer.ResetAndRun();
			UpdateSaleDisplay();
		}
		
		protected virtual void UpdateSaleDisplay()
		{
			if (SaleEndDate == DateTime.MinValue)
			{
				if (m_view.IsShowing)
				{
					m_view.Hide();
				}
				m_saleUpdateTimer.Stop();
			}
			else 
			{
				if (m_saleUpdateTimer.CurrentState == Timer.State.Stopped)
				{
					m_saleUpdateTimer.ResetAndRun();
				}
				
				if (!m_view.IsShowing)
				{
					m_view.Show();
				}
				
				// For example, an end date 90 s after ServerNow gives 00:01:30 for the view; zero
				// or less counts as expired and leaves the text unchanged.
				TimeSpan timeLeft = SaleEndDate.Subtract(ServiceSession.ServerNow);
				if (timeLeft <= TimeSpan.Zero)
				{
					FireSaleExpiredEvent();
				}
				else
				{
					m_view.UpdateTime(timeLeft);
				}
			}
		}
		
		private void FireSaleExpiredEvent()
		{
			if (SaleExpiredEvent != null)
			{
				SaleExpiredEvent(this, SaleEndDate);
			}
		}
	}
}
