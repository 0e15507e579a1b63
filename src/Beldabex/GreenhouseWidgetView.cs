/*
 * A storage meter widget that fades its CanvasGroup in and out with a small state machine and
 * places a meter marker along a range. Show and Hide start a fade only from Idle. Show during a
 * fade-out cancels it and snaps to full alpha, while Hide during a fade-in is ignored. Fade_cr
 * runs about a quarter of a second, and only a completed fade-out clears IsShowing.
 */
using UnityEngine;
using TMPro;
using System.Collections;
using Alvotia.Inventory;
using Alvotia;

namespace Beldabex 
{
	public class GreenhouseWidgetView : InvWidgetView 
	{
		public bool m_allowDebug = false;
		public enum FadeState
		{
			Idle,
			FadeIn,
			FadeOut
		}

		[SerializeField]
		private CanvasGroup 	m_canvasGrp;
		[SerializeField]
		private TextMeshProUGUI m_label;

		protected FadeState m_currentState = FadeState.Idle;
		private float m_widgetAlpha = 0f;
		private float m_start = 0;
		[SerializeField]
		private Transform m_greenhouse;
		private float m_end = 1f;

		public bool AllowDebug {
			// Logging needs both the serialized flag and a debug build.
			get { return m_allowDebug && Debug.isDebugBuild; }
		}

		public Transform Greenhouse {
			get {
				return m_greenhouse;
			}
		}
		
		protected override void Start()
		{
			base.Start();
		}

		public override void Show() 
		{
			if(m_currentState == FadeState.Idle) {
				if(m_canvasGrp != null) {
					base.Show();
					// Clears any fade still running before a fade-in starts from alpha 0.
					StopAllCoroutines();

					m_start = 0f;
					m_end = 1f;
					
					// A group already at full alpha gets no fade, and the state stays Idle.
					if(m_canvasGrp.alpha != m_end) {
						StartCoroutine(Fade_cr(true));
					}
				}
			} else if (m_currentState == FadeState.FadeOut) {
				StopAllCoroutines();
				// This skips Fade_cr's final step, so m_currentState is reset here and IsShowing
				// is not cleared.
				m_currentState = FadeState.Idle;
				m_canvasGrp.alpha = 1f;
			}
		}

		public override void Hide() 
		{
			if(m_currentState == FadeState.Idle) {
				m_start = 1f;
				m_end = 0.0f;

				if (m_canvasGrp.alpha != m_end) {
					StartCoroutine(Fade_cr(false));
				}
			}
		}

		public override void UpdateMeterPosition(float pct , int currentAmount, int maxAmount) 
		{
			pct = Mathf.Clamp01(pct);

			Vector2 instantPos = (Vector2)m_meter.localPosition;
			// The marker moves from the left edge of the range, e.g. a width of 200 at pct 0.25
			// gives x = -100 + 50 = -50; clamping keeps it inside the range.
			instantPos.x = -(m_meterRange.rect.width / 2) + (m_meterRange.rect.width * pct);
			m_meter.localPosition = instantPos;

			m_label.text = "Storage: " + StringFormatter.Instance.GetFormattedString(currentAmount) + " / " + StringFormatter.Instance.GetFormattedString(maxAmount);
		}

		private IEnumerator Fade_cr(bool fadeIn) 
		{
			m_currentState = fadeIn ? FadeState.FadeIn : FadeState.FadeOut;
			if(m_canvasGrp != null) 
			{
				float pct = 0.0f;
				while(pct <= 1.0f) {
					if (AllowDebug) {
						Debug.Log(pct);
					}

					// Fading in gives alpha = pct; fading out gives 1 - pct. With pct rising by 4
					// × deltaTime, the loop lasts about 0.25 seconds.
					float correctedAlpha = (m_end - m_start) * pct;
					correctedAlpha = Mathf.Abs(correctedAlpha);
					
					if (m_end == 0f) {
						correctedAlpha = (1f - correctedAlpha);
					}
					
					m_canvasGrp.alpha = correctedAlpha;
					pct += (Time.deltaTime * 4f);
					yield return null;
				}

				// The loop stops once pct passes 1, so alpha is set to its exact end value here.
				m_canvasGrp.alpha = m_end;
				if(!fadeIn) {
					IsShowing = false;
				}
			}
			m_currentState = FadeState.Idle;
		}
	}
}
