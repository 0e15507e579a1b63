/*
 * Debug harness for any Action. While F1 is held, keys 1 to 4 call Restart, Reset, Stop and Run.
 * Every frame, three texts show elapsed time, eased ratio and running state. Update does nothing
 * until the action and all three texts are assigned.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Alvotia {
	public class TweenerTest : MonoBehaviour {
	    public Action m_action;

		public Text m_elapsedTxt;
		public Text m_ratioTxt;
		public Text m_isRunningTxt;

	    private void Start() {
	        if(m_action == null) {
	            Debug.LogWarning("TweenerTest: Tweener not found");
	        }

		    if(m_elapsedTxt == null || m_ratioTxt == null || m_isRunningTxt == null) {
			    Debug.LogWarning("TweenerTest: Text not found");
		    }
		}

	    private void Update() {
	        if(m_action == null || m_elapsedTxt == null || m_ratioTxt == null || m_isRunningTxt == null) {
	            return;
	        }

	        if(Input.GetKey(KeyCode.F1) && Input.GetKeyDown(KeyCode.Alpha1)) {
	            m_action.Restart();
	        }

	        if(Input.GetKey(KeyCode.F1) && Input.GetKeyDown(KeyCode.Alpha2)) {
	            // Reset only zeroes ElapsedTime and leaves IsRunning as it is, so a running action
	            // starts over.
	            m_action.Reset();
	        }

	        if(Input.GetKey(KeyCode.F1) && Input.GetKeyDown(KeyCode.Alpha3)) {
	            m_action.Stop();
	        }

			if(Input.GetKey(KeyCode.F1) && Input.GetKeyDown(KeyCode.Alpha4)) {
				// Run rewinds an action whose ratio is at least 1. Otherwise it resumes from the
				// current elapsed time.
				m_action.Run();
			}
            
		    // Only {0} appears in the format, so TimeSpan is not printed.
		    m_elapsedTxt.text = string.Format("Tweener ElapsedTime = {0}", m_action.ElapsedTime, m_action.TimeSpan);
            m_ratioTxt.text = string.Format("Tweener ProgressionRatio = {0}", m_action.ProgressionRatio);
            m_isRunningTxt.text = string.Format("Tweener State = {0}", m_action.IsRunning ? "Running" : "Stopped");

	    }
	}
}
