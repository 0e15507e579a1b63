/*
 * Sine ease-in, 1 - cos(ratio·90°), which starts slow and speeds up. An input of 0.5 maps to about
 * 0.29.
 */
using UnityEngine;

namespace Alvotia {
	public class EaseSineIn : Tweener {
		public override float ProcessRatio(float ratio) {
			ratio = 1.0f - Mathf.Cos(90.0f * Mathf.Deg2Rad * ratio);
			return ratio;
		}
	}
}
