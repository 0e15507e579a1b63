/*
 * Sine ease-out, sin(ratio·90°), which is fast at first and then slows. An input of 0.5 maps to
 * about 0.71.
 */
using UnityEngine;

namespace Alvotia {
	public class EaseSineOut : Tweener {
		public override float ProcessRatio(float ratio) {
			ratio = Mathf.Sin(90.0f * Mathf.Deg2Rad * ratio);
			return ratio;
		}
	}
}
