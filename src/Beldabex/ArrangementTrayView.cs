/*
 * Drives a horizontally scrolling tray of drop targets, along with its capacity counter, upgrade
 * button and two fading scroll arrows. Drop targets are cloned from a template and kept in
 * m_dropTargets, and their press events are relayed out through the view's public delegates. Each
 * add or remove resizes the scroll content to the reference width plus padding. The show and hide
 * calls set the arrow target flags, and Update eases each arrow's progress values toward those
 * flags every frame and repaints the images.
 */
using Alvotia;
using Alvotia.UserInterface;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Beldabex
{
	public class ArrangementTrayView : MonoBehaviour
	{
		[SerializeField, Header("Flower List")]
		private GameObject m_flowerListButtonParent;
		[SerializeField]
		private GameObject m_flowerListTextParent;
		[SerializeField]
		private AnimatedPanel m_panel;
		[SerializeField]
		private ScrollRect m_scrollRect;
		/// <summary>
		/// Found or added in Awake. ScrollPosition and CreateDropTarget use it, so Awake must run
		/// before either.
		/// </summary>
		private ScrollToContent m_scrollToContent;
		[SerializeField]
		private RectTransform m_contentSizeReference;
		[SerializeField]
		private float m_padding = 20.0f;
		[SerializeField, Header("Scroll Arrows")]
		private Image m_leftScrollArrow;
		[SerializeField]
		private Image m_rightScrollArrow;
		[SerializeField]
		private Color m_enabledColor;
		[SerializeField]
		private Color m_disabledColor;
		[SerializeField]
		private float m_arrowTransitionTime = 0.25f;
		private bool m_leftScrollArrowEnabled;
		private bool m_rightScrollArrowEnabled;
		private bool m_scrollArrowsVisible;
		/// <summary>
		/// Colour progress runs from 0 (m_disabledColor) to 1 (m_enabledColor), and alpha progress
		/// runs from 0 (hidden) to 1 (shown). Each frame moves them by deltaTime /
		/// m_arrowTransitionTime.
		/// </summary>
		private float leftColorProgress = 1.0f;
		private float rightColorProgress = 1.0f;
		private float leftAlphaProgress;
		private float rightAlphaProgress;
		[SerializeField, Header("Capacity")]
		private TMP_Text[] m_capacityTexts;
		[SerializeField]
		private TMP_Text[] m_fullCapacityTexts;
		/// <summary>
		/// Shown as "quantity/capacity". A quantity at or above capacity switches to the
		/// full-capacity texts.
		/// </summary>
		private int m_quantity;
		private int m_capacity;
		[Header("Upgrade"), SerializeField]
		private GameObject m_upgradeButtonParent;
		[SerializeField]
		private GameObject m_upgradeLockedParent;
		[SerializeField]
		private TMP_Text m_lockedText;
		[SerializeField, Multiline]
		private string m_lockedTextFormat = "Unlocks at level {0}";
		public System.Action OnUpgradeButtonClicked;
		[SerializeField, Header("Drop Targets")]
		private Transform m_draggablesParent;
		[SerializeField]
		private ArrangementDropTarget m_dropTargetTemplate;
		private List<ArrangementDropTarget> m_dropTargets = new List<ArrangementDropTarget>();
		public ArrangementDropTarget.ItemEventDelegate OnItemAdded;
		public ArrangementDropTarget.ItemEventDelegate OnItemRemoved;
		public ArrangementDropTarget.ItemEventDelegate OnItemHoverEnter;
		public ArrangementDropTarget.ItemEventDelegate OnItemHoverExit;
		public ArrangementDropTarget.PressDelegate OnPressBegan;
		public ArrangementDropTarget.PressDelegate OnPressEnded;
		public ArrangementDropTarget.PressProgressDelegate OnPressProgressUpdate;
		public ArrangementDropTarget.ItemEventDelegate OnFlowerHoverEnter;
		public ArrangementDropTarget.ItemEventDelegate OnFlowerHoverExit;

		private void Awake()
		{
			m_scrollToContent = m_scrollRect.gameObject.GetComponent<ScrollToContent>();
			if (m_scrollToContent == null)
				m_scrollToContent = m_scrollRect.gameObject.AddComponent<ScrollToContent>();
		}

		private void OnEnable()
		{
			// Resets both arrows to fully transparent in the enabled colour. If
			// m_scrollArrowsVisible is still true, Update fades them back in.
			UpdateScrollRectContentSize();
			leftColorProgress = 1.0f;
			rightColorProgress = 1.0f;
			leftAlphaProgress = 0.0f;
			rightAlphaProgress = 0.0f;
			if (m_leftScrollArrow != null)
				m_leftScrollArrow.color = new Color(m_enabledColor.r, m_enabledColor.g, m_enabledColor.b, 0.0f);
			if (m_rightScrollArrow != null)
				m_rightScrollArrow.color = new Color(m_enabledColor.r, m_enabledColor.g, m_enabledColor.b, 0.0f);
		}

		private void Update()
		{
			UpdateArrows();
		}

		public void SetFlowerListEnabled(bool enabled)
		{
			m_flowerListButtonParent.SetActive(enabled);
			m_flowerListTextParent.SetActive(!enabled);
		}

		public void ShowFlowerList()
		{
			m_panel.Show(this);
		}

		public void HideFlowerList()
		{
			m_panel.Hide(this);
		}

		public bool IsShowing
		{
			get { return m_panel.isShowing; }
		}

		/// <summary>
		/// Widens the scroll content to the reference rect's width plus m_padding, e.g. 900 + 20 =
		/// 920. With no reference, the content size is left as it is.
		/// </summary>
		void UpdateScrollRectContentSize()
		{
			if (m_contentSizeReference != null)
				m_scrollRect.content.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, m_contentSizeReference.rect.width + m_padding);
		}

		public bool ScrollEnabled
		{
			get { return m_scrollRect.enabled; }
			set { m_scrollRect.enabled = value; }
		}

		float scrollWidth
		{
			// Distance the content can travel. Content 1200 wide in an 800 viewport gives 400, and
			// content narrower than the viewport gives 0 rather than a negative width.
			get { return Mathf.Max(0.0f, m_scrollRect.content.rect.width - m_scrollRect.viewport.rect.width); }
		}

		public float NormalizedScrollPosition
		{
			get { return m_scrollRect.horizontalNormalizedPosition; }
		}

		public float ScrollPosition
		{
			get { return m_scrollRect.horizontalNormalizedPosition * scrollWidth; }

			set
			{
				m_scrollToContent.CancelScroll();
				// A value of 200 over a width of 400 gives 0.5, and 600 clamps to 1. With no
				// scrollable width the division is skipped and the view sits at 0.
				if (scrollWidth > 0)
					m_scrollRect.horizontalNormalizedPosition = Mathf.Clamp01(value / scrollWidth);
				else
					m_scrollRect.horizontalNormalizedPosition = 0.0f;
			}
		}

		public void ShowScrollArrows(bool leftEnabled, bool rightEnabled, bool animate)
		{
			var leftChanged = m_leftScrollArrowEnabled != leftEnabled;
			var rightChanged = m_rightScrollArrowEnabled != rightEnabled;
			var arrowsShowing = !m_scrollArrowsVisible;

			m_scrollArrowsVisible = true;
			m_leftScrollArrowEnabled = leftEnabled;
			m_rightScrollArrowEnabled = rightEnabled;
			// With animate, only the flags change and Update eases toward them. Without it, newly
			// shown arrows jump to full alpha and each affected arrow is repainted at once.
			if (!animate)
			{
				if (leftChanged)
					leftColorProgress = 1.0f;
				if (arrowsShowing)
					leftAlphaProgress = 1.0f;
				if (leftChanged || arrowsShowing)
					UpdateLeftArrow();

				if (rightChanged)
					rightColorProgress = 1.0f;
				if (arrowsShowing)
					rightAlphaProgress = 1.0f;
				if (rightChanged || arrowsShowing)
					UpdateRightArrow();
			}
		}

		public void HideScrollArrows(bool animate)
		{
			// Already hidden arrows are left alone. Hiding clears only visibility and alpha; the
			// enabled flags and colour progress are untouched.
			if (m_scrollArrowsVisible)
			{
				m_scrollArrowsVisible = false;
				if (!animate)
				{
					leftAlphaProgress = 0.0f;
					rightAlphaProgress = 0.0f;
					UpdateLeftArrow();
					UpdateRightArrow();
				}
			}
		}

		/// <summary>
		/// Alpha moves toward 1 while the arrows are visible and toward 0 otherwise, and colour
		/// moves toward enabled or disabled for each arrow. With deltaTime 0.05 and a 0.25
		/// transition each step is 0.2, so a full fade takes five frames. Only arrows whose values
		/// moved are repainted.
		/// </summary>
		void UpdateArrows()
		{
			var leftChanged = false;
			var rightChanged = false;
			if (m_scrollArrowsVisible)
			{
				if (leftAlphaProgress < 1.0f)
				{
					leftAlphaProgress = Mathf.Clamp01(leftAlphaProgress + Time.deltaTime / m_arrowTransitionTime);
					leftChanged = true;
				}
				if (rightAlphaProgress < 1.0f)
				{
					rightAlphaProgress = Mathf.Clamp01(rightAlphaProgress + Time.deltaTime / m_arrowTransitionTime);
					rightChanged = true;
				}
			}
			else
			{
				if (leftAlphaProgress > 0.0f)
				{
					leftAlphaProgress = Mathf.Clamp01(leftAlphaProgress - Time.deltaTime / m_arrowTransitionTime);
					leftChanged = true;
				}
				if (rightAlphaProgress > 0.0f)
				{
					rightAlphaProgress = Mathf.Clamp01(rightAlphaProgress - Time.deltaTime / m_arrowTransitionTime);
					rightChanged = true;
				}
			}

			if (m_leftScrollArrowEnabled && leftColorProgress < 1.0f)
			{
				leftColorProgress = Mathf.Clamp01(leftColorProgress + Time.deltaTime / m_arrowTransitionTime);
				leftChanged = true;
			}
			if (!m_leftScrollArrowEnabled && leftColorProgress > 0.0f)
			{
				leftColorProgress = Mathf.Clamp01(leftColorProgress - Time.deltaTime / m_arrowTransitionTime);
				leftChanged = true;
			}

			if (m_rightScrollArrowEnabled && rightColorProgress < 1.0f)
			{
				rightColorProgress = Mathf.Clamp01(rightColorProgress + Time.deltaTime / m_arrowTransitionTime);
				rightChanged = true;
			}
			if (!m_rightScrollArrowEnabled && rightColorProgress > 0.0f)
			{
				rightColorProgress = Mathf.Clamp01(rightColorProgress - Time.deltaTime / m_arrowTransitionTime);
				rightChanged = true;
			}

			if (leftChanged)
				UpdateLeftArrow();
			if (rightChanged)
				UpdateRightArrow();
		}

		private void UpdateLeftArrow()
		{
			// The alpha of the enabled/disabled blend is scaled by alpha progress: a blended alpha
			// of 1 at progress 0.5 gives 0.5.
			Color color = Color.Lerp(m_disabledColor, m_enabledColor, leftColorProgress);
			color.a = Mathf.Lerp(0.0f, color.a, leftAlphaProgress);
			m_leftScrollArrow.color = color;
		}

		private void UpdateRightArrow()
		{
			Color color = Color.Lerp(m_disabledColor, m_enabledColor, rightColorProgress);
			color.a = Mathf.Lerp(0.0f, color.a, rightAlphaProgress);
			m_rightScrollArrow.color = color;
		}

		public void SetCapacity(int capacity)
		{
			m_capacity = capacity;
			UpdateCapacityTexts();
		}

		public void SetQuantity(int quantity)
		{
			m_quantity = quantity;
			UpdateCapacityTexts();
		}

		/// <summary>
		/// Texts are paired by index with m_fullCapacityTexts. Below capacity the normal text
		/// shows, e.g. 3/5; at or above it the full text shows, e.g. 5/5. Normal texts with no full
		/// partner are only rewritten, never hidden.
		/// </summary>
		private void UpdateCapacityTexts()
		{
			for (int i = 0; i < m_capacityTexts.Length; i++)
			{
				if (i < m_fullCapacityTexts.Length)
				{
					if (m_quantity < m_capacity)
					{
						m_fullCapacityTexts[i].gameObject.SetActive(false);
						m_capacityTexts[i].gameObject.SetActive(true);
						m_capacityTexts[i].text = string.Format("{0}/{1}", m_quantity, m_capacity);
					}
					else
					{
						m_capacityTexts[i].gameObject.SetActive(false);
						m_fullCapacityTexts[i].gameObject.SetActive(true);
						m_fullCapacityTexts[i].text = string.Format("{0}/{1}", m_quantity, m_capacity);
					}
				}
				else
					m_capacityTexts[i].text = string.Format("{0}/{1}", m_quantity, m_capacity);
			}
		}

		public void ShowUpgradeButton()
		{
			m_upgradeButtonParent.SetActive(true);
			m_upgradeLockedParent.SetActive(false);
		}

		public void LockUpgradeButton(int unlockLevel)
		{
			m_upgradeButtonParent.SetActive(false);
			m_upgradeLockedParent.SetActive(true);
			m_lockedText.text = string.Format(m_lockedTextFormat, unlockLevel);
		}

		public void HideUpgradeButton()
		{
			m_upgradeButtonParent.SetActive(false);
			m_upgradeLockedParent.SetActive(false);
		}

		public void UpgradeButtonClicked()
		{
			if (OnUpgradeButtonClicked != null)
				OnUpgradeButtonClicked();
		}

		public IList<ArrangementDropTarget> DropTargets
		{
			// A read-only wrapper over the live list. It reflects targets added or removed later
			// but cannot be used to change them.
			get { return m_dropTargets.AsReadOnly(); }
		}

		/// <summary>
		/// Prefers the first target already holding an item whose ItemId compares equal, then falls
		/// back to the first empty target. It returns null only when every target holds some other
		/// flower, so an id not yet placed yields a free slot.
		/// </summary>
		public ArrangementDropTarget GetDropTarget(string flowerTypeId)
		{
			for (int i = 0; i < m_dropTargets.Count; ++i)
			{
				if (m_dropTargets[i].CurrentItem != null && m_dropTargets[i].CurrentItem.ItemId.CompareTo(flowerTypeId) == 0)
					return m_dropTargets[i];
			}

			for (int i = 0; i < m_dropTargets.Count; ++i)
			{
				if (m_dropTargets[i].CurrentItem == null)
					return m_dropTargets[i];
			}

			return null;
		}

		public ArrangementDropTarget CreateDropTarget(bool autoScroll = false)
		{
			// Clones the template under the template's own parent, keeping its world position.
			// Only the three press events are subscribed here.
			ArrangementDropTarget dropTarget = Instantiate(m_dropTargetTemplate, m_dropTargetTemplate.transform.parent, true) as ArrangementDropTarget;
			m_dropTargets.Add(dropTarget);
			dropTarget.OnPressBegan += handlePressBegan;
			dropTarget.OnPressProgressUpdate += handlePressProgressUpdate;
			dropTarget.OnPressEnded += handlePressEnded;
			dropTarget.gameObject.SetActive(true);
			// Rebuild the layout now so the new target is counted when the content width is
			// measured and when BringIntoView reads its position.
			LayoutRebuilder.ForceRebuildLayoutImmediate((RectTransform)dropTarget.transform.parent);
			UpdateScrollRectContentSize();
			
			if (autoScroll)
				m_scrollToContent.BringIntoView((RectTransform)dropTarget.transform);

			return dropTarget;
		}

		/// <summary>
		/// Lookup goes through GetDropTarget, so when no target holds this flower the first empty
		/// target is removed instead.
		/// </summary>
		public void RemoveDropTarget(string flowerTypeId, bool animate = true)
		{
			ArrangementDropTarget dropTarget = GetDropTarget(flowerTypeId);

			if (dropTarget != null)
				RemoveDropTarget(dropTarget, animate);
		}

		public void RemoveDropTarget(ArrangementDropTarget dropTarget, bool animate = true)
		{
			// Detach the item and clear its back-reference, then either animate it out or destroy
			// it immediately.
			ArrangementDraggable item = dropTarget.CurrentItem;
			if (item != null)
			{
				dropTarget.RemoveItem();
				item.currentArrangementDropTarget = null;
				if (animate)
					item.AnimateOut(false);
				else
					GameObject.Destroy(item.gameObject);
			}

			// Unsubscribe so the destroyed target no longer calls back into this view.
			dropTarget.OnPressBegan -= handlePressBegan;
			dropTarget.OnPressProgressUpdate -= handlePressProgressUpdate;
			dropTarget.OnPressEnded -= handlePressEnded;

			GameObject.Destroy(dropTarget.gameObject);
			m_dropTargets.Remove(dropTarget);
			UpdateScrollRectContentSize();
		}

		public void RemoveEmptyDropTargets()
		{
			// Walks backward because each removal shifts later entries down the list.
			for (int i = m_dropTargets.Count - 1; i >= 0; --i)
			{
				if (m_dropTargets[i].CurrentItem == null)
					RemoveDropTarget(m_dropTargets[i]);
			}
		}

		public void RemoveAllDropTargets(bool animate = true)
		{
			// Each pass removes the last target and shrinks the list by one, so the loop ends when
			// the list is empty.
			while (m_dropTargets.Count > 0)
			{
				var index = m_dropTargets.Count - 1;
				RemoveDropTarget(m_dropTargets[index], animate);
			}
		}

		public void Clear()
		{
			// Removes without animation, so any held items are destroyed rather than animated out.
			RemoveAllDropTargets(false);
		}

		private void handleItemAdded(ArrangementDropTarget sender, ArrangementDraggable item)
		{
			if (OnItemAdded != null)
				OnItemAdded(sender, item);
		}

		private void handleItemRemoved(ArrangementDropTarget sender, ArrangementDraggable item)
		{
			if (OnItemRemoved != null)
				OnItemRemoved(sender, item);
		}

		private void handleItemHoverEnter(ArrangementDropTarget sender, ArrangementDraggable item)
		{
			if (OnItemHoverEnter != null)
				OnItemHoverEnter(sender, item);
		}

		private void handleItemHoverExit(ArrangementDropTarget sender, ArrangementDraggable item)
		{
			if (OnItemHoverExit != null)
				OnItemHoverExit(sender, item);
		}

		/// <summary>
		/// Relays a target's press start to OnPressBegan listeners. The null check skips the call
		/// when nothing is subscribed.
		/// </summary>
		private void handlePressBegan(ArrangementDropTarget sender)
		{
			if (OnPressBegan != null)
				OnPressBegan(sender);
		}

		private void handlePressProgressUpdate(ArrangementDropTarget sender, float progress)
		{
			if (OnPressProgressUpdate != null)
				OnPressProgressUpdate(sender, progress);
		}

		private void handlePressEnded(ArrangementDropTarget sender)
		{
			if (OnPressEnded != null)
				OnPressEnded(sender);
		}
	}
}
