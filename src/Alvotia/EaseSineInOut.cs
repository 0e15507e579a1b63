/*
 * Sine ease-in-out, 0.5 - 0.5·cos(ratio·180°), which is slow at both ends. Inputs 0, 0.5 and 1 map
 * to 0, 0.5 and 1.
 */
using UnityEngine;

namespace Alvotia {
	public class EaseSineInOut : Tweener {
		public override float ProcessRatio(float ratio) {
			ratio = -0.5f * Mathf.Cos(180.0f * Mathf.Deg2Rad * ratio);
			ratio += 0.5f;
			return ratio;
		}
	}
}
