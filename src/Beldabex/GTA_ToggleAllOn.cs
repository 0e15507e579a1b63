/*
 * Tutorial action that calls ToggleObject.ToggleAllOn with no arguments.
 */
using UnityEngine;

namespace Beldabex
{
	public class GTA_ToggleAllOn : Alvotia.Tutorials.ITutorialAction
	{
		public GTA_ToggleAllOn()
		{
		}

		public void Invoke()
		{
			Alvotia.ToggleObject.ToggleAllOn();
		}
	}
}
