/*
 * Drives one order note card: it shows an order's title, XP, coins and checkmark, tints it by
 * order type, and mirrors its shown and trashed flags into the order animator's bool parameters.
 * Show, Remove and Trash mostly flip those flags, while the text is written by UpdateValues,
 * either at once or from a coroutine that waits for a listed animator state. m_pendingUpdate keeps
 * that deferred write so OnDisable can still apply it. A Remove followed by Show in one frame
 * defers the show to LateUpdate.
 */
using System;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Beldabex
{
	public class OrderNoteView : MonoBehaviour
	{
		[SerializeField]
		private RectTransform m_root;
		[SerializeField]
		private TextMeshProUGUI m_title;
		[SerializeField]
		private TextMeshProUGUI m_xp;
		[SerializeField]
		private TextMeshProUGUI m_coins;
		[SerializeField]
		private Image m_checkmark;
		[SerializeField]
		private Image m_clock;
		[SerializeField]
		private GameObject m_detailsRoot;
		[SerializeField]
		private GameObject m_Rip;

		[SerializeField]
		private Colorizer[] m_colorizers;

		[SerializeField]
		private Color m_flowerOrderColor = new Color(1, 248/255f, 156/255f, 1);

		[SerializeField]
		private Color m_arrangementOrderColor = new Color(1, 172/255f, 183/255f, 1);

		/// <summary>
		/// The backing fields keep the state so OnEnable can push it back into the animator, and
		/// the setters keep field and parameter in step.
		/// </summary>
		private bool m_isShowing = false;
		public bool IsShowing { 
			get {
				return m_isShowing;
			}
			private set {
				m_isShowing = value;
				m_orderAnim.SetBool(m_showingParam, value); 
			}
		}

		private bool m_isTrashed = false;
		public bool IsTrashed { 
			get {
				return m_isTrashed;
			}
			private set {
				m_isTrashed = value;
				m_orderAnim.SetBool(m_trashedParam, value); 
			}
		}

		/// <summary>
		/// Set by Remove and cleared in LateUpdate; while it is set, Show leaves showing off and
		/// raises m_delayShow instead.
		/// </summary>
		private bool m_removedThisFrame = false;
		private bool m_delayShow = false;

		public int Index { get; set; }
		public event Action<OrderNoteView, int> SelectedEvent;

		[Space(10f)]
		[SerializeField]
		private Animator m_viewAnim;

		[Space(5f)]
		[SerializeField]
		private Animator m_orderAnim;

		[SerializeField]
		private string m_orderSelectedAnim = "OrderSelected";

		[SerializeField]
		private string m_orderTrashedSelected = "OrderTrashedSelected";

		[SerializeField]
		private string m_showingParam = "showing";

		[SerializeField]
		private string m_trashedParam = "trashed";

		[SerializeField]
		private string m_removeTrigger = "remove";

		[SerializeField]
		private string m_trashTrigger = "trash";

		/// <summary>
		/// Animator state names, checked on layer 0, during which deferred values may be written;
		/// an empty array lets them be written at once.
		/// </summary>
		[SerializeField]
		private string[] m_onlyUpdateValuesDuring = {"OrderRemovedIdle", "OrderReplaced"};
		private Coroutine UpdateValuesCoroutine;
		/// <summary>
		/// Holds the values of the latest Show while its coroutine waits; the coroutine clears it
		/// after writing them.
		/// </summary>
		private Action m_pendingUpdate;

		/// <summary>
		/// Re-applies the cached flags so the animator parameters match the stored state after the
		/// object is enabled again.
		/// </summary>
		private void OnEnable()
		{
			m_orderAnim.SetBool(m_showingParam, m_isShowing);
			m_orderAnim.SetBool(m_trashedParam, m_isTrashed);
		}

		private void LateUpdate()
		{
			if (m_removedThisFrame)
			{
				m_removedThisFrame = false;
			}

			if (m_delayShow)
			{
				IsShowing = true;
				m_delayShow = false;
			}
		}

		private void OnDisable()
		{
			if (UpdateValuesCoroutine != null)
			{
				StopCoroutine(UpdateValuesCoroutine);
				UpdateValuesCoroutine = null;
			}

			// Flushes a write the stopped coroutine never reached, so a note disabled mid-wait
			// still holds its latest order; the field is cleared before the call so it cannot run
			// twice.
			if (m_pendingUpdate != null)
			{
				var pending = m_pendingUpdate;
				m_pendingUpdate = null;
				pending();
			}
		}

		public void SetSelected(bool isSelected)
		{
			if (m_root != null)
			{
				if (isSelected)
				{
					// Tilts the note 25 degrees about z to mark it as selected.
					m_root.localRotation = Quaternion.Euler(new Vector3(0, 0, 25));
				}
				else
				{
					m_root.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
				}
			}
		}

        public void SetCooldown()
        {
            if (m_clock != null)
            {
                m_clock.gameObject.SetActive(true);
            }

            if (m_detailsRoot != null)
            {
                m_detailsRoot.SetActive(false);
            }
        }

		public void OnSelected()
		{
			FireSelectedEvent();
			PlaySelectedAnim();
		}

		protected void FireSelectedEvent()
		{
			if (SelectedEvent != null)
			{
				SelectedEvent(this, Index);
			}
		}

		public void Show(string title, int xp, int coins, bool isArrangement, bool canComplete)
		{
			// Coroutines cannot run on an inactive component, so an inactive note gets its values
			// written directly.
			if (isActiveAndEnabled)
			{
				// A newer Show replaces one still waiting, so only the latest values are written.
				if (UpdateValuesCoroutine != null)
				{
					StopCoroutine(UpdateValuesCoroutine);
				}

				m_pendingUpdate = () => UpdateValues(title, xp, coins, isArrangement, canComplete);
				// StartCoroutine runs the body up to its first yield, so if the animator is
				// already in a listed state the values are written before this call returns.
				UpdateValuesCoroutine = StartCoroutine(UpdateValueDuringAnimation(title, xp, coins, isArrangement, canComplete));
			}
			else
			{
				UpdateValues(title, xp, coins, isArrangement, canComplete);
			}

			// After a Remove this frame, showing stays false until LateUpdate turns it on, so the
			// remove is not undone within the same frame.
			if (m_removedThisFrame)
			{
				m_delayShow = true;
			}
			else
			{
				IsShowing = true;
			}

			IsTrashed = false;
		}

		public void UpdateCheckmark(bool canComplete)
		{
            if(m_checkmark != null)
            {
                m_checkmark.gameObject.SetActive(canComplete);
            }
		}

		public void Remove()
		{
			m_removedThisFrame = true;
			IsShowing = false;
			IsTrashed = false;
		}

		public void Trash()
		{
			IsShowing = true;
			IsTrashed = true;
		}

		public void PlaySelectedAnim()
		{
			// Enables the view animator, then restarts the chosen clip from normalized time 0 on
			// layer 0; an active rip object selects the trashed variant.
			m_viewAnim.enabled = true;

            if (!m_Rip.activeSelf)
			{
				m_viewAnim.Play(m_orderSelectedAnim, 0, 0);
			}
			else
			{
				m_viewAnim.Play(m_orderTrashedSelected, 0, 0);
			}
		}

		private IEnumerator UpdateValueDuringAnimation(string title, int xp, int coins, bool isArrangement, bool canComplete)
		{
			var udpateValues = false;
			// Polls once per frame until the order animator's current state matches a listed name,
			// then writes the values and ends.
			while (!udpateValues)
			{
				if (m_onlyUpdateValuesDuring.Length == 0)
				{
					udpateValues = true;
				}
				else
				{
					for (var i = 0; i < m_onlyUpdateValuesDuring.Length; ++i)
					{
						if (m_orderAnim.GetCurrentAnimatorStateInfo(0).IsName(m_onlyUpdateValuesDuring[i]))
						{
							udpateValues = true;
							break;
						}
					}
				}

				if (udpateValues)
				{
					UpdateValues(title, xp, coins, isArrangement, canComplete);
				}
				else
				{
					yield return null;
				}
			}

			UpdateValuesCoroutine = null;
			m_pendingUpdate = null;
		}

		private void UpdateValues(string title, int xp, int coins, bool isArrangement, bool canComplete)
		{
			if (m_title != null)
			{
				m_title.text = title;
			}

			if (m_xp != null)
			{
				m_xp.text = Alvotia.StringFormatter.Instance.GetFormattedString(xp);
			}

			if (m_coins != null)
			{
				m_coins.text = Alvotia.StringFormatter.Instance.GetFormattedString(coins);
			}

			if (isArrangement)
			{
				gameObject.SetColor(m_arrangementOrderColor);
			}
			else
			{
				gameObject.SetColor(m_flowerOrderColor);
			}

			if(m_checkmark != null)
            {
				m_checkmark.gameObject.SetActive(canComplete);
            }
		}
	}
}
