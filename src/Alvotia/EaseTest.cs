/*
 * Debug harness for four MoveTo components. Holding F2 and pressing 1 runs all four together, so
 * their easing curves can be compared side by side. Every frame, three UI texts show the first
 * one's elapsed time, eased ratio and running state. Start only warns about missing references.
 * Update does nothing until all four MoveTo fields are assigned.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Alvotia {
	public class EaseTest : MonoBehaviour {
		public MoveTo m_ease;
		public MoveTo m_easeSinOut;
		public MoveTo m_easeSinIn;
		public MoveTo m_easeSinInOut;

		public Text m_elapsedTxt;
		public Text m_ratioTxt;
		public Text m_isRunningTxt;

		private void Start() {
			if(m_ease == null) {
				Debug.LogWarning("EaseTest: Ease not found");
			}
			if(m_easeSinOut == null) {
				Debug.LogWarning("EaseTest: EaseSinOut not found");
			}
			if(m_easeSinIn == null) {
				Debug.LogWarning("EaseTest: EaseSinIn not found");
			}
			if(m_easeSinInOut == null) {
				Debug.LogWarning("EaseTest: EaseSinInOut not found");
			}
		}

		private void Update() {
			if(m_ease == null || m_easeSinOut == null || m_easeSinIn == null || m_easeSinInOut == null) {
				return;
			}

			// Run restarts a finished action and resumes a stopped one.
			if(Input.GetKey(KeyCode.F2) && Input.GetKeyDown(KeyCode.Alpha1)) {
				m_ease.Run();
				m_easeSinOut.Run();
				m_easeSinIn.Run();
				m_easeSinInOut.Run();
			}
			
			// Only {0} appears in the format, so only ElapsedTime is printed.
			m_elapsedTxt.text = string.Format("Tweener ElapsedTime = {0}", m_ease.ElapsedTime, m_ease.TimeSpan);
			m_ratioTxt.text = string.Format("Tweener ProgressionRatio = {0}", m_ease.ProgressionRatio);
			m_isRunningTxt.text = string.Format("Tweener State = {0}", m_ease.IsRunning? "Running" : "Stopped");
		}
	}
}
