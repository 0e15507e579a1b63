/*
 * Tutorial action that hides the UI guide, and skips the call when no guide manager instance
 * exists.
 */
namespace Beldabex
{
	public class GTA_HideUIGuide : Alvotia.Tutorials.ITutorialAction
	{
		public GTA_HideUIGuide() { }

		public void Invoke()
		{
			if (UIGuideManager.Instance == null)
			{
				return;
			}
			
			UIGuideManager.Instance.Hide();
		}
	}
}
