/*
 * Action that moves the object's local position from m_fromPos to m_toPos. It lerps by the eased
 * ProgressionRatio after the base Update has advanced time.
 */
using UnityEngine;

namespace Alvotia {
	public class MoveTo : Action {
		public Vector3 m_fromPos = new Vector3();
		public Vector3 m_toPos = new Vector3();

        protected override void Start() {
	        base.Start();
		    // This overwrites the Inspector start point with the object's current local position.
		    m_fromPos = transform.localPosition;
		}

		protected override void Update() {
			base.Update();
			// This also runs while stopped, which holds the object at the lerp for the current
			// ratio.
			transform.localPosition = Vector3.Lerp(m_fromPos, m_toPos, ProgressionRatio);
		}

		public virtual void Run(Vector3 from, Vector3 to, float timeSpan) {
			m_fromPos = from;
			m_toPos = to;
			m_timeSpan = timeSpan;
	        base.Run();
		}

		public virtual void Run(Vector3 from, Vector3 to) {
			// The stored m_timeSpan is kept as the duration.
			Run(from, to, m_timeSpan);
		}
	}
}
