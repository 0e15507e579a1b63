/*
 * Tutorial action that turns horizontal and vertical scrolling on or off for a ScrollRect on a
 * target object, which is looked up by id and then by scene name. Each axis flag is nullable, and
 * a null flag leaves that axis unchanged. For example, horizontal false with vertical null
 * disables only horizontal scrolling.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Beldabex
{
	public class GTA_SetScrollEnabled : Alvotia.Tutorials.ITutorialAction
	{
		private readonly string m_target;
		private readonly bool? m_horizontal;
		private readonly bool? m_vertical;

		private GTA_SetScrollEnabled() {}

		public GTA_SetScrollEnabled(string target, bool? horizontal, bool? vertical)
		{
			m_target = target;
			m_horizontal = horizontal;
			m_vertical = vertical;
		}

		public void Invoke()
		{
			var go = Alvotia.TargetId.Get(m_target);
			if (go == null)
			{
				// Fallback to search and grab first item found
				go = GameObject.Find(m_target);
			}

			if (go != null)
			{
				var scrollRect = go.GetComponent<ScrollRect>();
				if (scrollRect != null)
				{
					if (m_horizontal.HasValue)
					{
						scrollRect.horizontal = m_horizontal.Value;
					}

					if (m_vertical.HasValue)
					{
						scrollRect.vertical = m_vertical.Value;
					}
				}
			}
		}
	}
}
