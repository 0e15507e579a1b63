/*
 * Coroutine tween that moves m_transform in world space from one point to another over a time
 * frame. Along the way it bows sideways on x by m_slideDist·sin(ratio·π), then raises
 * TweenFinishedEvent. Nothing starts when m_transform is unassigned.
 */
using UnityEngine;
using System.Collections;

namespace Alvotia {
	public class TweenPositionWithCurve : MonoBehaviour {
		public delegate void TweenFinishedHandler(TweenPositionWithCurve tween);

		public event TweenFinishedHandler TweenFinishedEvent;

		public float m_slideDist = -200.0f; //default slide distance
		public Transform m_transform;
		public float Ratio { get; protected set; }

		private Vector3 m_fromVec;
		private Vector3 m_toVec;
		private float m_timeFrame;
		
		
		public void StartTween(Vector3 fromVec, Vector3 toVec, float timeFrame){			
			m_fromVec = fromVec;
			m_toVec = toVec;
			m_timeFrame = timeFrame;
			
			if(m_transform) {
				StartCoroutine("MoveTo");
			}
		}
		
		private IEnumerator MoveTo() {
			float elapsedTime = 0.0f;
			// The do-while applies at least one frame. With a zero time frame, a positive
			// deltaTime gives a ratio clamped to 1.
			do {
				elapsedTime += Time.deltaTime;
				Ratio = Mathf.Clamp01(elapsedTime / m_timeFrame);

				Vector3 position = Vector3.Lerp(m_fromVec, m_toVec, Ratio);
				// The sideways bow peaks at the full m_slideDist when the ratio is 0.5. At ratios
				// 0 and 1 it is about 0, so the ends land on fromVec and toVec.
				position.x += m_slideDist * Mathf.Sin(Ratio * Mathf.PI);
				m_transform.position = position;

				yield return null;
			} while (elapsedTime < m_timeFrame);

			FireTweenFinishedEvent();
		}

		private void FireTweenFinishedEvent() {
			if(TweenFinishedEvent != null) {
				TweenFinishedEvent(this);
			}
		}
	}
}
