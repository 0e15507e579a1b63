/*
 * Pulses a glow and an icon in a loop that starts each time the component is enabled. Each pass
 * shows the glow and animates both scales from their curves for 2.5 seconds. It then hides the
 * glow and waits a random real-time interval whose bounds come from the flower shop config.
 * OnDisable puts both scales back to one.
 */
using UnityEngine;
using System.Collections;

namespace Beldabex
{
	public class PeriodicGlow : MonoBehaviour
	{
		[SerializeField]
		private GameObject m_glowGameObject;
	
		private Transform glowTransform;

		[SerializeField]
		private GameObject m_iconGameObject;
	
		private Transform iconTransform;

		[SerializeField]
		private AnimationCurve m_glowScaleAnimationCurve;

		[SerializeField]
		private AnimationCurve m_iconScaleAnimationCurve;

		private void Awake()
		{
			glowTransform = m_glowGameObject.transform;
			iconTransform = m_iconGameObject.transform;
		}

		private void OnEnable()
		{
			StartCoroutine(PeriodicGlow_cr());
		}

		private void OnDisable()
		{
			glowTransform.localScale = Vector2.one;
			iconTransform.localScale = Vector2.one;
		}
	
		private System.Collections.IEnumerator PeriodicGlow_cr()
		{
			Player player = Alvotia.Singleton<PlayerManager>.Instance.LocalPlayer;
			float t0, t1;

			while (true)
			{
				m_glowGameObject.SetActive(true);

				t0 = 0.0f;
				t1 = 2.5f;

				while(t0 < t1)
				{
					// Scales come from the curves at the elapsed time: a curve value of 1 gives a
					// glow scale of 0.18 and an icon scale of 1.2.
					glowTransform.localScale = Vector2.one * 0.18f * m_glowScaleAnimationCurve.Evaluate(t0);
					iconTransform.localScale = Vector2.one + (Vector2.one * 0.2f * m_iconScaleAnimationCurve.Evaluate(t0));
					yield return null;

					t0 = t0 + Time.deltaTime;
				}

				m_glowGameObject.SetActive(false);

				
				// WaitForSecondsRealtime ignores Time.timeScale, while the animation above
				// advances by Time.deltaTime.
				yield return new WaitForSecondsRealtime(Random.Range(BeldabexResources.FlowerShopConfig.m_sellButtonEffectIntervalMin, BeldabexResources.FlowerShopConfig.m_sellButtonEffectIntervalMax));
			}
		} 
	}
}
