/*
 * Shows a countdown for one growth period, driven by m_startDate and m_growthTime, with a progress
 * bar, a remaining-time label and a gem cost that shrinks as time passes. ToggleDisplay(true)
 * activates the object, starts the timer and starts a per-frame coroutine. The coroutine updates
 * the bar and texts until the object is inactive or the period ends, at which point the object
 * destroys itself. The Confirm button reports through OptionSelectedEvent, and Current tracks the
 * most recently enabled widget.
 */
using Alvotia;
using TMPro;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


namespace Beldabex
{

	/// <summary>
	/// Progress bar display.
	/// </summary>
	public class GrowthWidgetView : MonoBehaviour
	{
		#region Inspector
		[SerializeField]
		private RectTransform m_progressBarBG;

		[SerializeField]
		private RectTransform m_progressBar;

		[SerializeField]
		private UnityEngine.UI.Button m_confirm;
		public Transform m_defaultIconImage;
		public Transform m_confirmationIcon;

		[SerializeField]
		private GameObject m_optionsRoot;
		public TextMeshProUGUI m_name;
		public TextMeshProUGUI m_timeRemaining;
		public TextMeshProUGUI m_cost;
		private ScaleUI m_UiFx;
		#endregion

		public float m_growthTime;

		[SerializeField]
		private WELRIVEX.Timer m_timer;

		[SerializeField]
		private RectTransform m_viewRect = null;

		/// <summary>
		/// Values are bit flags, tested with a bitwise AND in SetVisibleOptions and
		/// SetEnabledOptions.
		/// </summary>
		public enum Option
		{
			Undefined = -1,
			Confirm = 0x01,
		}
		public Action<Option> OptionSelectedEvent;

		public static GrowthWidgetView Current { get; protected set; }

		protected virtual void OnEnable()
		{
			Current = this;
		}

		protected virtual void OnDisable()
		{
			// Only the widget that is still Current clears it, so disabling an older widget after
			// a newer one was enabled keeps the newer reference.
			if (Current == this)
			{
				Current = null;
			}
		}

		public GameObject Controller { get; set; }

		public RectTransform CanvasRect
		{
			get { return m_viewRect; }
		}

		private void Awake()
		{
			m_UiFx = GetComponent<ScaleUI>();
		}

		public System.DateTime m_startDate = DateTime.MinValue;

		private IEnumerator UpdateWidget_cr()
		{
			while (IsDisplaying)
			{
				// End time is start plus growth minutes, measured against server time rather than
				// the device clock.
				TimeSpan timeRemaining = m_startDate.AddMinutes(m_growthTime) - Alvotia.RestfulService.ServiceSession.ServerNow;
				// pct is the fraction still remaining, then inverted to elapsed. With 60 growth
				// minutes and 15 left it is 0.25, then 0.75, so the bar is scaled to three
				// quarters of the background's x scale.
				float pct = timeRemaining > TimeSpan.Zero ? (float)timeRemaining.TotalMinutes / m_growthTime : 0.0f;
				// reversing this, so we are CountForward, rather than CountBackward.
				pct = 1 - pct;
				Vector3 scale = m_progressBar.localScale;
				scale.x = m_progressBarBG.localScale.x * pct;
				m_progressBar.localScale = scale;

				m_timeRemaining.text = Alvotia.DateTimeHelper.GetTimeDisplayString((float)timeRemaining.TotalMinutes, false, null);

				float cost = 0.0f;
				if (m_growthTime != 0.0f)
				{
					// The gem cost is the full-period value scaled by the remaining fraction,
					// clamped at zero; with 15 of 60 minutes left it is a quarter of the full
					// value, rounded up below.
					float score = BeldabexResources.GetDecayedScore(m_growthTime, "flwrs", BeldabexResources.EconomyConverter);
					float ratio = (float)timeRemaining.TotalMinutes / m_growthTime;
					cost = BeldabexResources.EconomyConverter.PointsToValue("gems", score) * Mathf.Max(ratio, 0.0f);
				}

				m_cost.text = Mathf.CeilToInt(cost).ToString();

				if (timeRemaining <= TimeSpan.Zero)
				{
					// Destroy is deferred to the end of the frame, so the loop yields once more
					// and stops with the object.
					Destroy(gameObject);
				}

				yield return null;
			}
		}

		public void SetVisibleOptions(int optionBits)
		{
			SetDisplayConfirm((optionBits & (int)Option.Confirm) > 0);
		}

		public void SetEnabledOptions(int optionBits)
		{
			m_confirm.interactable = (optionBits & (int)Option.Confirm) > 0;
		}

		public void DisplayEditOptions()
		{
			if (m_optionsRoot != null)
			{
				m_optionsRoot.SetActive(true);
			}
		}

		public void DisplayEditCountdown(bool resetCount)
		{
			if (m_optionsRoot != null)
			{
				m_optionsRoot.SetActive(false);
			}
		}

		public void SetDisplayConfirm(bool doDisplay)
		{
			if (m_confirm != null)
			{
				m_confirm.gameObject.SetActive(doDisplay);
			}
		}

		public bool IsDisplaying
		{
			get { return gameObject.activeSelf; }
		}

		public void ToggleDisplay(bool doDisplay)
		{
			gameObject.SetActive(doDisplay);

            if (doDisplay)
            {
                // Timeout is the number of seconds from server now to m_startDate.
                m_timer.Timeout = (m_startDate - Alvotia.RestfulService.ServiceSession.ServerNow).TotalSeconds;
                m_timer.Run();
                // Deactivating the object stops this coroutine, and each call with true starts a
                // new one.
                StartCoroutine(UpdateWidget_cr());
            }
		}

		public void StartScaling()
		{
			if (m_confirmationIcon == null)
			{
				return;
			}

			if (m_UiFx != null)
			{
				m_UiFx.StartScaling(ref m_confirmationIcon, 1);
			}
		}

		public void StopScaling()
		{
			if (m_defaultIconImage == null)
			{
				return;
			}

			// Snaps the confirmation icon back to the default icon's scale before the scaling
			// effect is stopped.
			m_confirmationIcon.localScale = m_defaultIconImage.localScale;

			if (m_UiFx != null)
			{
				m_UiFx.Stop();
			}
		}

		public void OnConfirmSelected()
		{
			FireOptionSelectedEvent(Option.Confirm);
		}

		protected void FireOptionSelectedEvent(Option option)
		{
			if (OptionSelectedEvent != null)
			{
				OptionSelectedEvent(option);
			}
		}
	}
}
