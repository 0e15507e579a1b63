/*
 * Tutorial action that replaces the UI guide's text and tap-to-continue flag through the guide
 * manager, and does nothing when no manager instance exists.
 */
namespace Beldabex
{
	public class GTA_UpdateUIGuideText : Alvotia.Tutorials.ITutorialAction
	{
		private readonly string m_text;
		private readonly bool m_tapToContinue;

		private GTA_UpdateUIGuideText() { }

		public GTA_UpdateUIGuideText(string text, bool tapToContinue)
		{
			m_text = text;
			m_tapToContinue = tapToContinue;
		}

		public void Invoke()
		{
			if (UIGuideManager.Instance == null)
			{
				return;
			}
			
			UIGuideManager.Instance.UpdateText(m_text, m_tapToContinue);
		}
	}
}
