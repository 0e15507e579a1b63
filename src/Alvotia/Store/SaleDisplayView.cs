/*
 * Base class for sale countdown views: UpdateTime writes the formatted remaining time to
 * m_saleTxt, and subclasses decide how to show and hide.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Alvotia.Store
{
	public abstract class SaleDisplayView : MonoBehaviour, ISaleView
	{
		[SerializeField]
		protected Text m_saleTxt;
		
		public string TimeFormat
		{
			get
			{
				return m_timeFormat;
			}
			protected set
			{
				m_timeFormat = value;
			}
		}
		[SerializeField]
		protected string m_timeFormat = string.Empty;
		[SerializeField]
		protected string m_timeStatement = "{0}";

		public string TimeStatement
		{
			get
			{
				return m_timeStatement;
			}
			protected set
			{
				m_timeStatement = value;
			}
		}

		public string TimeDisplay
		{
			get
			{
				return m_saleTxt.text;
			}
			protected set
			{
				m_saleTxt.text = value;
			}
		}

		public abstract bool IsShowing { get; }
		public abstract void Show();
		public abstract void Hide();
		
		public virtual void UpdateTime(TimeSpan timeLeft)
		{
			// TimeFormat receives {0} days, {1} hours, {2} minutes and {3} seconds. For example,
			// "{1:00}:{2:00}:{3:00}" with 1 h 2 min 3 s gives "01:02:03", which TimeStatement's
			// {0} then wraps.
			string display = string.Format(TimeFormat, timeLeft.Days, timeLeft.Hours, timeLeft.Minutes, timeLeft.Seconds);
			TimeDisplay = string.Format(TimeStatement, display);
		}

		private void Start()
		{
		}
	}
}
