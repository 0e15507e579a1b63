/*
 * Shows a resource count as text and animates changes to it. When an origin point is given, copies
 * of a resource item fly from that origin to m_animTarget while the text counts from the old value
 * to the new one. UpdateValue turns the change into an item count relative to Normalizer, splits
 * m_animationTime between the flight and the count, and starts both coroutines. Only the counting
 * coroutine is tracked, so a newer update can stop it. When the object is inactive, the text jumps
 * straight to the value.
 */
using Alvotia.Player;
using Alvotia.Inventory;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Alvotia.Store
{
	public class StoreDisplayView : MonoBehaviour
	{
		[SerializeField] public Transform m_animTarget;

		[SerializeField] protected TMPro.TextMeshProUGUI m_valueTxt;

		public string ResourceItemID { get; set; }
		/// <summary>
		/// This is the value from the last UpdateValue call and the start point of the next count.
		/// It is updated at once, not when the animation ends.
		/// </summary>
		protected float m_value;

		[SerializeField] protected GameObject m_resourceItem;

		public float Normalizer { get; set; }

		private Coroutine m_coroutine;

		public float m_maxAnimItems = 15f;
		public float m_minAnimItems = 1f;
		public float m_animationTime = 1f;
		public float m_baseAnimDelay = 0.05f;
		
		public Vector3 ResourceTarget { get { return m_animTarget.position; } }
		

		#region Initialization
		private void Awake()
		{
			// This is the scale used until the controller sets one from its catalogue; at 100, a
			// rise of 100 or more gives the maximum number of items.
			Normalizer = 100f;

		}

		protected virtual void SetValue(int value)
		{
			if (m_valueTxt != null)
			{
				m_valueTxt.text = StringFormatter.Instance.GetFormattedString(value);
			}
		}

		#endregion


		#region State Display
		public void UpdateValue(float value, Vector3 animOrigin = default(Vector3))
		{
			// Worked example: with m_value 20, value 70 and Normalizer 100, increase is 0.5,
			// giving 7.5 items. A drop or no change clamps up to m_minAnimItems, so the count is
			// never below one.
			var increase = (value - m_value) / Normalizer;
			var itemsToAnimate = increase * m_maxAnimItems;
			itemsToAnimate = Mathf.Clamp(itemsToAnimate, 
										 m_minAnimItems, 
										 m_maxAnimItems);
			// With 7.5 items this is 1 - 0.05*7.5 = 0.625 seconds of flight, and the count then
			// uses the remaining 0.375 seconds.
			var itemAnimTime = m_animationTime - (m_baseAnimDelay * itemsToAnimate);

			// An origin equal to Vector3.zero is taken as "no origin", so no items fly and the
			// count starts without delay.
			if (m_resourceItem != null && animOrigin != default(Vector3))
			{
				StartCoroutine(AnimateItems(itemAnimTime, itemsToAnimate, animOrigin));
			}
			else
			{
				itemAnimTime = 0;
			}

			// Only the previous count is stopped; item coroutines from earlier calls keep
			// spawning.
			if (m_coroutine != null)
			{
				StopCoroutine(m_coroutine);
			}

			// StartCoroutine cannot run on an inactive object, so that case sets the text
			// directly.
			if (gameObject.activeSelf && gameObject.activeInHierarchy)
			{
				m_coroutine = StartCoroutine(AnimateValue(m_value, value, itemAnimTime));
			}
			else
			{
				SetValue(Mathf.RoundToInt(value));
			}
			m_value = value;
		}

		private void OnResourceItemFinished(TweenPositionWithCurve tween)
		{
			// Each flying copy is destroyed once its own tween finishes.
			Destroy(tween.gameObject);
		}

		protected virtual void AssignResourceImage()
		{
			var image = m_resourceItem.GetComponent<Image>();
			if (image != null)
			{
				image.sprite = Store.Instance.GetSpriteForKey(ResourceItemID);
			}
		}

		private IEnumerator AnimateItems(float itemAnimTime, float itemsToAnimate, Vector3 animOrigin)
		{
			var itemsAnimated = 0f;
			AssignResourceImage();
			// The do-while always spawns at least one item; with 7.5 items it spawns 8, one every
			// m_baseAnimDelay seconds.
			do
			{
				var resourceItem = Instantiate(m_resourceItem);
				if (resourceItem != null)
				{
					var t = gameObject.transform;
					resourceItem.transform.SetParent(t, false);
					var tween = resourceItem.GetComponent<TweenPositionWithCurve>();
					tween.StartTween(animOrigin, ResourceTarget, itemAnimTime);
					tween.TweenFinishedEvent += OnResourceItemFinished;
				}
				itemsAnimated++;

				yield return new WaitForSeconds(m_baseAnimDelay);
			} while (itemsAnimated < itemsToAnimate);
		}

		IEnumerator AnimateValue(float fromValue, float toValue, float itemAnimTime)
		{
			// The count waits until the items have had their flight time.
			yield return new WaitForSeconds(itemAnimTime);
			var elapsedTime = 0f;
			var animationTime = m_animationTime - itemAnimTime;
			do
			{
				elapsedTime += Time.deltaTime;
				float ratio = elapsedTime / animationTime;
				// Each frame the value is truncated to a whole number, and Lerp clamps the ratio
				// when the last frame overshoots the time.
				float newValue = (int)Mathf.Lerp(fromValue, toValue, ratio);
				SetValue((int)newValue);
				yield return null;
			}
			while (elapsedTime < animationTime);
			// This sets the exact target, whatever the last frame showed.
			SetValue((int)toValue);
		}
		#endregion
	}
}
