/*
 * Tutorial action that shows the world guide either attached to a map entity or at a fixed world
 * point. Invoke resolves the trimmed target by id and then by scene name, and adds the target's
 * position to the offset. If the target is flagged as an entity and has a MapEditableCtrl, the
 * entity overload receives the offset alone. Otherwise the point overload receives the summed
 * position.
 */
using System;
using UnityEngine;

namespace Beldabex
{
	public class GTA_ShowWorldGuide : Alvotia.Tutorials.ITutorialAction
	{
		private readonly string m_target;
		private readonly bool m_targetIsEntity;
		private readonly Vector3 m_offset;
		private readonly bool m_flip;
		private readonly bool m_focus;
		private readonly string m_text;
		private readonly Vector2 m_bubbleOffset;
		private readonly float m_bubbleWidth;

		private GTA_ShowWorldGuide() {}

		public GTA_ShowWorldGuide(string target, bool targetIsEntity, Vector2 offset, bool flip, bool focus, string text, Vector2 bubbleOffset, float bubbleWidth = 0f)
		{
			m_target = target.Trim('/', ' ');
			m_targetIsEntity = targetIsEntity;
			// The Vector2 offset is widened to a Vector3 with z = 0, and Invoke narrows it back to
			// a Vector2.
			m_offset = offset;
			m_flip = flip;
			m_focus = focus;
			m_text = text;
			m_bubbleOffset = bubbleOffset;
			m_bubbleWidth = bubbleWidth;
		}

		public void Invoke()
		{
			if (WorldGuideManager.Instance == null)
			{
				return;
			}

			MapEditableCtrl entity = null;
			// Example: an offset of (1, 2) and a target at (5, 3, 0) give (6, 5). With no target
			// found, the guide shows at (1, 2) in world space.
			var target = (Vector2)m_offset;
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
					target += (Vector2)go.transform.position;

					if (m_targetIsEntity)
					{
						entity = go.GetComponent<MapEditableCtrl>();
					}
				}
			}

			if (entity != null)
			{
				WorldGuideManager.Instance.Show(entity, (Vector2)m_offset, m_flip, m_focus, m_text, m_bubbleOffset, m_bubbleWidth);
			}
			else
			{
				WorldGuideManager.Instance.Show(target, m_flip, m_focus, m_text, m_bubbleOffset, m_bubbleWidth);
			}
		}
	}
}
