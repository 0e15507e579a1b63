/*
 * Tutorial action that stores the text and layout of a UI guide bubble and passes them unchanged
 * to the guide manager's Show, skipping the call when no manager exists.
 */
using UnityEngine;

namespace Beldabex
{
	public class GTA_ShowUIGuide : Alvotia.Tutorials.ITutorialAction
	{
		private readonly string m_text;
		private readonly bool m_tapToContinue;
		private readonly bool m_left;
		private readonly Vector2 m_bubbleOffset;
		private readonly float m_bubbleWidth;
		private readonly bool m_autoHide;

		private GTA_ShowUIGuide() {}

		/// <summary>
		/// Bubble width, left placement and auto hide are optional and default to 0, false and
		/// false; the manager decides how to treat a width of 0.
		/// </summary>
		public GTA_ShowUIGuide(string text, bool tapToContinue, Vector2 bubbleOffset, float bubbleWidth = 0f, bool left = false, bool autoHide = false)
		{
			m_text = text;
			m_tapToContinue = tapToContinue;
			m_bubbleOffset = bubbleOffset;
			m_bubbleWidth = bubbleWidth;
			m_left = left;
			m_autoHide = autoHide;
		}

		public void Invoke()
		{
			if (UIGuideManager.Instance == null)
			{
				return;
			}
			
			UIGuideManager.Instance.Show(m_text, m_tapToContinue, m_bubbleOffset, m_bubbleWidth, m_left, m_autoHide);
		}
	}
}
