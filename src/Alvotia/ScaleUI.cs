/*
 * Action that pulses a transform's scale with a squared sine wave, using its own clock instead of
 * the base timer. StartScaling targets a given transform. Plain Run falls back to this object's
 * own transform. Stop restores the saved scale and forgets the target.
 */
using UnityEngine;

namespace Alvotia {
	public class ScaleUI : Action {
		private Transform m_UI;
		private float m_time;

		private Vector3 m_scale = Vector3.zero;
		private int m_direction = -1;
		private float m_speed = 2.0f, m_range = 0.5f;
		
		public float Speed {
			get { return m_speed; }
			set { m_speed = value; }
		}
		
		public float Range {
			get { return m_range; }
			set { m_range = value; }
		}

		public void StartScaling(ref Transform ui, int dir = -1) {
			m_UI = ui;
			m_scale = ui.localScale;
			m_direction = dir;
			m_time = 0.0f;

			Run();
		}

		protected override void Update() {
			if(!IsRunning) {
				// If the action is not running but still holds a target, Stop is called, which
				// restores the scale and clears the target.
				if(m_UI != null) {
					Stop();
				}
				return;
			}
			
			// With direction -1, speed 2, range 0.5 and t = π/4, (sin(π/2)·0.5)² is 0.25. The new
			// scale is then the start scale minus a quarter of the current scale.
			m_UI.localScale = m_scale + m_UI.localScale * (m_direction * Mathf.Pow(Mathf.Sin(m_time * m_speed) * m_range, 2.0f));

            m_time += Time.deltaTime;
		}

		public override void Run() {
			// Defaults are captured only when no target is set, so a target set by StartScaling is
			// kept.
			if(m_UI == null) {
				m_UI = transform;
				m_scale = m_UI.localScale;
				m_direction = -1;
				m_time = 0.0f;
			}
			IsRunning = true;
		}

		public override void Stop() {
			base.Stop();
			if(m_UI != null) m_UI.localScale = m_scale;
			m_UI = null;
		}
	}
}
