/*
 * Tutorial action that toggles the object registered under an id on or off. The on flag defaults
 * to false, so a single-argument action toggles the object off.
 */
using UnityEngine;

namespace Beldabex
{
	public class GTA_ToggleObject : Alvotia.Tutorials.ITutorialAction
	{
		private readonly string m_toggleId;
		private readonly bool m_toggleOn;

		private GTA_ToggleObject() {}

		public GTA_ToggleObject(string toggleId, bool toggleOn = false)
		{
			m_toggleId = toggleId;
			m_toggleOn = toggleOn;
		}

		public void Invoke()
		{
			if (m_toggleOn)
			{
				Alvotia.ToggleObject.ToggleOn(m_toggleId);
			}
			else
			{
				Alvotia.ToggleObject.ToggleOff(m_toggleId);
			}
		}
	}
}
