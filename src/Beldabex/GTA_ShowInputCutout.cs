/*
 * Tutorial action that shows the input cutout around a target UI element, passing the buffer,
 * opacity and round flag on to the manager. The target string is trimmed when the action is built,
 * then resolved by id and then by scene name. The cutout is shown only if the object has a
 * RectTransform.
 */
using System;
using UnityEngine;

namespace Beldabex
{
	public class GTA_ShowInputCutout : Alvotia.Tutorials.ITutorialAction
	{
		private readonly string m_target;
		private readonly int m_buffer;
		private readonly float m_opacity;
		private readonly bool m_round;

		private GTA_ShowInputCutout() {}

		public GTA_ShowInputCutout(string target, int buffer, float opacity, bool round)
		{
			// The target must not be null. Example: " /Canvas/Button/ " becomes "Canvas/Button",
			// and a target that trims to empty makes Invoke do nothing.
			m_target = target.Trim('/', ' ');
			m_buffer = buffer;
			m_opacity = opacity;
			m_round = round;
		}

		public void Invoke()
		{
			if (TutorialInputCutoutManager.Instance == null)
			{
				return;
			}

			if (!string.IsNullOrEmpty(m_target))
			{
				var go = Alvotia.TargetId.Get(m_target);
				if (go == null)
				{
					// Fallback to search and grab first item found
					go = GameObject.Find(m_target);
				}
				
				if (go != null)
				{
					// The cast yields null for objects that have a plain Transform, so such
					// targets show no cutout.
					var buttonRect = go.transform as RectTransform;
					if (buttonRect != null)
					{
						TutorialInputCutoutManager.Instance.Show(buttonRect, m_buffer, m_opacity, m_round);
					}
				}
			}
		}
	}
}
