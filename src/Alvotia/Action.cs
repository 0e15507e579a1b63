/*
 * Base component for timed actions. While IsRunning is true, Update adds Time.deltaTime to
 * ElapsedTime. Once ElapsedTime reaches TimeSpan, Update stops the action, clamps the time through
 * Finish and raises OnActionFinishedEvent. ProgressionRatio turns the elapsed fraction into an
 * eased value using the Tweener that Awake builds from m_tweenerType. Subclasses read that ratio
 * every frame.
 */
using UnityEngine;

namespace Alvotia {
	public class Action : MonoBehaviour {
		public delegate void ActionFinishedHandler(Action action);

		public event ActionFinishedHandler OnActionFinishedEvent;

		public float TimeSpan {
            get { return m_timeSpan; }
            set { m_timeSpan = value; }
		}
		public float ElapsedTime { get; protected set; }

		public TweenerType m_tweenerType;

		protected Tweener m_tweener;
		protected virtual void Awake() {
			m_tweener = TweenerFactory.CreateTweener(m_tweenerType);
			IsRunning = false;
		}
		protected virtual void Start() { }

		[SerializeField] protected float m_timeSpan;
        public bool IsRunning { get; protected set; }

		public virtual float ProgressionRatio {
			get {
				// The raw ratio is elapsed time over TimeSpan, so 0.5 s of a 2 s span gives 0.25
				// before easing.
				float ratio = ElapsedTime > 0.0f ? ElapsedTime / TimeSpan : 0.0f;
				// CreateTweener returns null for an unmatched type, and the linear ratio is then
				// used as is.
				if(m_tweener != null) {
					ratio = m_tweener.ProcessRatio(ratio);
				}
				return ratio;
			}
		}

		public virtual void Run() {
			// A finished action is rewound first. Restart calls Run again, which then sees a ratio
			// of 0 and only sets IsRunning.
			if(ProgressionRatio >= 1.0f) {
				Restart();
			}
			IsRunning = true;
		}

		public virtual void Stop() {
			IsRunning = false;
		}
		
		public virtual void Reset() {
			ElapsedTime = 0.0f;
		}

		public virtual void Restart() {
			Reset();
			Run();
		}

		protected virtual void Update() {
			if(!IsRunning) {
				return;
			}
			ElapsedTime += Time.deltaTime;
			// Stop runs before the event so that listeners see IsRunning as false and can call Run
			// or Restart.
			if(ElapsedTime >= TimeSpan) {
				Stop();
				Finish();
				FireActionFinishedEvent();
			}
		}

		protected virtual void Finish() {
			// This snaps away the overshoot from the last deltaTime so that the raw ratio ends at
			// exactly 1.
			ElapsedTime = TimeSpan;
		}

		protected virtual void FireActionFinishedEvent() {
			if(OnActionFinishedEvent != null) {
				OnActionFinishedEvent(this);
			}
		}
	}
}
