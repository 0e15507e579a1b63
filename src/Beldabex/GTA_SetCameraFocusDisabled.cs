/*
 * Tutorial action that writes a fixed flag to FocusDisabled on the first NavigationCtrl found in
 * the scene, and does nothing when none is present.
 */
using UnityEngine;

namespace Beldabex
{
	public class GTA_SetCameraFocusDisabled : Alvotia.Tutorials.ITutorialAction
	{
		private readonly bool m_isDisabled;

		private GTA_SetCameraFocusDisabled() {}

		public GTA_SetCameraFocusDisabled(bool disabled)
		{
			m_isDisabled = disabled;
		}

		public void Invoke()
		{
			var camera = Object.FindObjectOfType<NavigationCtrl>();
			if (camera != null)
			{
				camera.FocusDisabled = m_isDisabled;
			}
		}
	}
}
