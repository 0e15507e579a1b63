/*
 * Linear tweener that returns the ratio unchanged, so 0.25 stays 0.25.
 */
namespace Alvotia {
	public class Ease : Tweener {
		public override float ProcessRatio(float ratio) {
			return ratio;
		}
	}
}
