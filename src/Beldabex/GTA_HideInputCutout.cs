/*
 * Tutorial action that hides the input cutout through its manager singleton, and does nothing when
 * no manager instance exists.
 */
namespace Beldabex
{
	public class GTA_HideInputCutout : Alvotia.Tutorials.ITutorialAction
	{
		public GTA_HideInputCutout() { }

		public void Invoke()
		{
			if (TutorialInputCutoutManager.Instance == null)
			{
				return;
			}
			
			TutorialInputCutoutManager.Instance.Hide();
		}
	}
}
