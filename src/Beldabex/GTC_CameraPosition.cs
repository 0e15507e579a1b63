/*
 * Tutorial condition that is true when the overworld camera's x and y lie inside the box from
 * m_min to m_max, edges included, with XOR by m_invert. With no overworld scene, the uninverted
 * result is false.
 */
using UnityEngine;
using Alvotia;

namespace Beldabex
{
	public class GTC_CameraPosition : Alvotia.Tutorials.ITutorialCondition
	{
		private readonly Vector2 m_min;
		private readonly Vector2 m_max;
		private readonly bool m_invert;

		private GTC_CameraPosition() {}

		public GTC_CameraPosition(Vector2 min, Vector2 max)
		{
			m_min = min;
			m_max = max;
			m_invert = false;
		}

		public GTC_CameraPosition(Vector2 min, Vector2 max, bool invert)
		{
			m_min = min;
			m_max = max;
			m_invert = invert;
		}
		
		public bool Evaluate()
		{
			if (OverWorldScene.Instance == null)
			{
				return m_invert ^ false;
			}
			
			var pos = (Vector2)OverWorldScene.Instance.OverWorldCtrl.NavCtrl.Camera.transform.position;
			// Example: with min (0, 0) and max (10, 5), a camera at (10, 2) is inside and one at
			// (10.1, 2) is not.
			var inBounds = !(pos.x < m_min.x || pos.x > m_max.x || pos.y < m_min.y || pos.y > m_max.y);
			
			return m_invert ^ inBounds;
		}
	}
}
