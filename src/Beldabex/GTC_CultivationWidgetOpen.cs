/*
 * Tutorial condition that is true when a cultivation widget is current and passes optional filters
 * on its GameObject name and on its contents, with XOR by m_invert. A null or empty filter is
 * skipped, so the default constructor matches any open widget.
 */
using System;
using UnityEngine;

namespace Beldabex
{
	public class GTC_CultivationWidgetOpen : Alvotia.Tutorials.ITutorialCondition
	{
		private readonly string m_name;
		private readonly string m_contains;
		private readonly bool m_invert;

		public GTC_CultivationWidgetOpen()
		{
			m_name = null;
			m_contains = null;
			m_invert = false;
		}

		public GTC_CultivationWidgetOpen(string name)
		{
			m_name = name;
			m_contains = null;
			m_invert = false;
		}
		
		public GTC_CultivationWidgetOpen(string name, string contains)
		{
			m_name = name;
			m_contains = contains;
			m_invert = false;
		}

		public GTC_CultivationWidgetOpen(bool invert)
		{
			m_name = null;
			m_contains = null;
			m_invert = invert;
		}

		public GTC_CultivationWidgetOpen(string name, bool invert)
		{
			m_name = name;
			m_contains = null;
			m_invert = invert;
		}
		
		public GTC_CultivationWidgetOpen(string name, string contains, bool invert)
		{
			m_name = name;
			m_contains = contains;
			m_invert = invert;
		}

		public bool Evaluate()
		{
			var open = false;
			if (CultivationWidgetView.Current != null)
			{
				// The name filter is checked before the contents filter, and both must pass for
				// the widget to count as open.
				if (string.IsNullOrEmpty(m_name) || HasName(CultivationWidgetView.Current.gameObject, m_name))
				{
					if (string.IsNullOrEmpty(m_contains) || CultivationWidgetView.Current.Contains(m_contains))
					{
						open = true;
					}
				}
			}

			return m_invert ^ open;
		}

		/// <summary>
		/// HasName accepts an exact name or a longer name that starts with it. For example,
		/// "Widget" matches "Widget" and "Widget(Clone)" but not "MyWidget".
		/// </summary>
		private bool HasName(GameObject gameObject, string name)
		{
			return (gameObject.name.Equals(name) || (gameObject.name.Length > name.Length && gameObject.name.Substring(0, name.Length).Equals(name)));
		}
	}
}
