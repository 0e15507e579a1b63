/*
 * Tutorial action that shows the AnimatedPanel on a target object, which is found by id or else by
 * scene name. If no object or no panel component is found, nothing happens.
 */
using UnityEngine;

namespace Beldabex
{
	public class GTA_ShowPanel : Alvotia.Tutorials.ITutorialAction
	{
		private readonly string m_target;

		private GTA_ShowPanel() {}

		public GTA_ShowPanel(string target)
		{
			m_target = target;
		}

		public void Invoke()
		{
			var go = Alvotia.TargetId.Get(m_target);
			if (go == null)
			{
				// Fallback to search and grab first item found
				go = GameObject.Find(m_target);
			}

			if (go != null)
			{
				var panel = go.GetComponent<AnimatedPanel>();
				if (panel != null)
				{
					panel.Show();
				}
			}
		}
	}
}
