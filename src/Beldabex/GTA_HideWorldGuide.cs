/*
 * Tutorial action that hides the world guide, and skips the call when no world guide manager
 * exists.
 */
namespace Beldabex
{
	public class GTA_HideWorldGuide : Alvotia.Tutorials.ITutorialAction
	{
		public GTA_HideWorldGuide() { }

		public void Invoke()
		{
			if (WorldGuideManager.Instance == null)
			{
				return;
			}
			
			WorldGuideManager.Instance.Hide();
		}
	}
}
