/*
 * Tutorial condition that is true when the scene's ArrangementViewInputCtrl is in Customize mode.
 * The controller is found once and cached. While none is found, the search repeats on every call
 * and the result is false.
 */
using UnityEngine;

namespace Beldabex
{
	public class GTC_ArrangementCustomizeMode : Alvotia.Tutorials.ITutorialCondition
	{
		private ArrangementViewInputCtrl m_arrangementViewInputCtrl;
		
		public GTC_ArrangementCustomizeMode()
		{
		}
		
		public bool Evaluate()
		{
			if (m_arrangementViewInputCtrl == null)
			{
				m_arrangementViewInputCtrl = Object.FindObjectOfType<ArrangementViewInputCtrl>();
			}

			if (m_arrangementViewInputCtrl == null)
			{
				return false;
			}

			return m_arrangementViewInputCtrl.mode == ArrangementViewInputCtrl.Mode.Customize;
		}
	}
}
