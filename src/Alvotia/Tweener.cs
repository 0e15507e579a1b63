/*
 * Each Tweener maps a linear 0–1 progress ratio to an eased ratio. TweenerFactory builds the
 * Tweener that matches a TweenerType.
 */
using UnityEngine;

namespace Alvotia {
	public abstract class Tweener {
		public abstract float ProcessRatio(float ratio);
	}

	public class TweenerFactory {
		public static Tweener CreateTweener(TweenerType type) {
			switch(type) {
				case TweenerType.Ease:
					return new Ease();
				case TweenerType.EaseSineIn:
					return new EaseSineIn();
				case TweenerType.EaseSineOut:
					return new EaseSineOut();
				case TweenerType.EaseSineInOut:
					return new EaseSineInOut();
				default:
					// Unmatched types yield null, which Action treats as linear progress.
					return null;
			}
		}
	}
}
