/*
 * Tutorial action that replaces the world guide's text, and skips the call when no world guide
 * manager exists.
 */
namespace Beldabex
{
	public class GTA_UpdateWorldGuideText : Alvotia.Tutorials.ITutorialAction
	{
		private readonly string m_text;

		private GTA_UpdateWorldGuideText() { }

		public GTA_UpdateWorldGuideText(string text)
		{
			m_text = text;
		}

		public void Invoke()
		{
			if (WorldGuideManager.Instance == null)
			{
				return;
			}
			
			WorldGuideManager.Instance.UpdateText(m_text);
		}
	}
}
