/*
 * Tutorial condition that is true when the overworld camera's orthographic size lies in the closed
 * range from m_min to m_max, with XOR by m_invert. With no overworld scene, the uninverted result
 * is false.
 */
using UnityEngine;

namespace Beldabex
{
	public class GTC_CameraZoom : Alvotia.Tutorials.ITutorialCondition
	{
		private readonly float m_min;
		private readonly float m_max;
		private readonly bool m_invert;

		private GTC_CameraZoom() {}
		
		public GTC_CameraZoom(float min, float max)
		{
			m_min = min;
			m_max = max;
			m_invert = false;
		}
		
		public GTC_CameraZoom(float min, float max, bool invert)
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

			var value = OverWorldScene.Instance.OverWorldCtrl.NavCtrl.Camera.orthographicSize;
			// Example: min 3 and max 6 accept sizes 3 through 6, while a min greater than the max
			// accepts no size.
			var inBounds = (value <= m_max && value >= m_min);
			
			return m_invert ^ inBounds;
		}
	}
}
