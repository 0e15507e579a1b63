/*
 * Wraps a child Button: Awake finds the first Button under this object, inactive ones included,
 * and forwards its clicks to the OnClick action. Hide and Show use a CanvasGroup when present,
 * fading the button and blocking input while the object stays active; otherwise they deactivate
 * the object.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Alvotia.UserInterface
{
	public class ButtonHandler : MonoBehaviour
	{
		public Button button { get; private set; }
		public CanvasGroup canvasGroup { get; private set; }

		public System.Action OnClick;

		protected void TriggerOnClickEvent()
		{
			if (OnClick != null)
			{
				OnClick();
			}
		}

		protected virtual void Awake()
		{
			button = GetComponentInChildren<Button>(true);
			canvasGroup = GetComponent<CanvasGroup>();
			// Awake expects a Button to exist. Clicks go through the virtual HandleClick, so
			// subclasses can intercept them.
			button.onClick.AddListener(HandleClick);
		}

		/// <summary>
		/// Hides this button.
		/// </summary>
		public virtual void Hide()
		{
			if (canvasGroup != null)
			{
				canvasGroup.alpha = 0f;
				canvasGroup.blocksRaycasts = false;
				canvasGroup.interactable = false;
			}
			else
			{
				gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Shows this button.
		/// </summary>
		public virtual void Show()
		{
			if (canvasGroup != null)
			{
				canvasGroup.alpha = 1f;
				canvasGroup.blocksRaycasts = true;
				canvasGroup.interactable = true;
			}
			else
			{
				gameObject.SetActive(true);
			}
		}

		protected virtual void HandleClick()
		{
			TriggerOnClickEvent();
		}
	}
}
