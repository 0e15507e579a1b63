/*
 * Tutorial condition that is true when the scene's ArrangementViewInputCtrl is in Build mode. The
 * controller is found once and cached. While none is found, the search repeats on every call and
 * the result is false.
 */
using UnityEngine;

namespace Beldabex
{
	public class GTC_ArrangementBuildMode : Alvotia.Tutorials.ITutorialCondition
	{
		private ArrangementViewInputCtrl m_arrangementViewInputCtrl;
		
		public GTC_ArrangementBuildMode()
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

			return m_arrangementViewInputCtrl.mode == ArrangementViewInputCtrl.Mode.Build;
		}
	}
}
