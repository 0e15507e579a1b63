/*
 * Loading screen that fades its background, title and description from nearly clear to opaque over
 * m_fadeTime. It then shows the progress slider and reports that it is shown. Hiding hides the
 * slider first, then fades the parts out and reports that it is hidden. Each UI part is optional
 * and is skipped when unassigned. ShowRoutine and HideRoutine hand these coroutines to the base
 * class.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Alvotia {
	
	public class SimpleLoadingView : LoadingView {
		
		public Slider m_loadingBar;
		public Image m_background;
		public Text m_title;
		public Text m_description;

		public float m_fadeTime = 0.3f;	//Default fade time

		public override IEnumerator ShowRoutine () {
			yield return FadeIn (m_fadeTime);
		}

		public override IEnumerator HideRoutine () {
			yield return FadeOut (m_fadeTime);
		}

		public IEnumerator FadeIn(float seconds) {
			// Fade In Canvas
			if(m_background != null) {
				// Alpha starts at 0.01, and CrossFadeAlpha then ramps it to 1 over the given
				// seconds.
				m_background.canvasRenderer.SetAlpha(0.01f);
				// Passing false uses scaled time, the same clock WaitForSeconds uses below, so the
				// wait matches the fade.
				m_background.CrossFadeAlpha(1, seconds, false);
			}
			if(m_title != null) {
				m_title.canvasRenderer.SetAlpha(0.01f);
				m_title.CrossFadeAlpha(1, seconds, false);
			}
			if(m_description != null) {
				m_description.canvasRenderer.SetAlpha(0.01f);
				m_description.CrossFadeAlpha(1, seconds, false);
			}

			// The slider appears only after the fade time has passed, and the shown event comes
			// after that.
			yield return new WaitForSeconds(seconds);	//Wait for "seconds"
			if(m_loadingBar != null) {
				m_loadingBar.gameObject.SetActive(true);
			}

			FireLoadingViewShownEvent(); // This must call at the end to notify finishing the showing routine
		}

		public IEnumerator FadeOut(float seconds) {
			if(m_loadingBar != null) {
				// The slider is hidden at once, before the other parts start to fade.
				m_loadingBar.gameObject.SetActive(false);
			}
			// Fade out Canvas
			if(m_background != null) {
				m_background.canvasRenderer.SetAlpha(1);
				m_background.CrossFadeAlpha(0, seconds, false);
			}
			if(m_title != null) {
				m_title.canvasRenderer.SetAlpha(1);
				m_title.CrossFadeAlpha(0, seconds, false);
			}
			if(m_description != null) {
				m_description.canvasRenderer.SetAlpha(1);
				m_description.CrossFadeAlpha(0, seconds, false);
			}

			yield return new WaitForSeconds(seconds); // Wait for "seconds"

			// Raised only after the fade-out wait.
			FireLoadingViewHiddenEvent();
		}

		public override void SetTitle (string title) {
			if(m_title != null) {
				m_title.text = title;
			}
		}

		public override void SetDescription (string description) {
			if(m_description != null) {
				m_description.text = description;
			}
		}

		public override void SetProgress (float progress)
		{
			if(m_loadingBar != null) {
				// A Slider clamps the value to its own min and max.
				m_loadingBar.value = progress;
			}
		}
	}


}
