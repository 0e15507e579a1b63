/*
 * Shows one arrangement type entry as a selectable card. Each label exists both as a TMP_Text and
 * as a legacy Text, and every text setter writes to whichever of the pair is assigned and skips
 * the other, so a prefab may wire either kind. Setting arrangementTypeEntry fills the name and
 * prep time, while capacity and upgrade labels come from their own setters. SetLocked and
 * SetUnlocked switch which labels are visible and whether the selection button is interactable,
 * and Tap forwards to OnTapped only while unlocked. AddCustomIcon swaps the default button image
 * for an instantiated prefab, and RemoveCustomIcon restores it.
 */
using Alvotia;
using Alvotia.ResourceManagement;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Beldabex
{
	/// <summary>
	/// Displays an arrangement type
	/// </summary>
	public class ArrangementTypeView : MonoBehaviour
	{
		/// <summary>
		/// The text components fo rthe name.
		/// </summary>
		[SerializeField]
		private TMP_Text m_nameTMP;

		/// <summary>
		/// Legacy counterpart of m_nameTMP; either one may be left unassigned.
		/// </summary>
		[SerializeField]
		private Text m_nameText;

        /// <summary>
        /// The upgrade text.
        /// </summary>
        [SerializeField]
        private TMP_Text m_upgradeTMP;

        [SerializeField]
        private Text m_upgradeText;

        /// <summary>
        /// The selection button.
        /// </summary>
        [SerializeField]
		private Button m_selectionButton;

		/// <summary>
		/// The button icon.
		/// </summary>
		[SerializeField]
		private Image m_buttonIcon;
		/// <summary>
		/// Not serialized; holds the instance made by AddCustomIcon, and while it is non-null the
		/// default m_buttonIcon is hidden.
		/// </summary>
		private GameObject m_customButtonIcon;

		/// <summary>
		/// TThe flower capacity.
		/// </summary>
		[SerializeField]
		private TMP_Text m_flowerCapacityTMP;

		[SerializeField]
		private Text m_flowerCapacityText;

		/// <summary>
		/// The prep time text.
		/// </summary>
		[SerializeField]
		private TMP_Text m_prepTimeTMP;

		[SerializeField]
		private Text m_prepTimeText;

		/// <summary>
		/// The locked text.
		/// </summary>
		[SerializeField]
		private TMP_Text m_lockedTMP;

		[SerializeField]
		private Text m_lockedText;

		/// <summary>
		/// The arrangement type this references.
		/// </summary>
		private ArrangementTypeEntry m_arrangementTypeEntry;

		/// <summary>
		/// Occurs when this view is tapped.
		/// </summary>
		public System.Action<ArrangementTypeView> OnTapped;

		/// <summary>
		/// Gets a value indicating whether this instance is locked.
		/// </summary>
		public bool Locked { get; private set; }

		/// <summary>
		/// The unlock level.
		/// </summary>
		public int UnlockLevel { get; private set; }

		/// <summary>
		/// Gets or sets the arrangement type.
		/// </summary>
		public ArrangementTypeEntry arrangementTypeEntry
		{
			get
			{
				return m_arrangementTypeEntry;
			}

			set
			{
				m_arrangementTypeEntry = value;
				// A null entry takes the else branch, which blanks the labels instead of leaving
				// the previous entry's text.
				if(m_arrangementTypeEntry != null)
				{
					if(m_nameTMP != null)
					{
						m_nameTMP.text = m_arrangementTypeEntry.Name;
					}

					if(m_nameText != null)
					{
						m_nameText.text = m_arrangementTypeEntry.Name;
					}

					if(m_prepTimeTMP != null)
					{
						m_prepTimeTMP.text = DateTimeHelper.GetTimeDisplayString(m_arrangementTypeEntry.PrepTime);
					}

					if(m_prepTimeText != null)
					{
						m_prepTimeText.text = DateTimeHelper.GetTimeDisplayString(m_arrangementTypeEntry.PrepTime);
					}
				}
				else
				{
					if(m_nameTMP != null)
					{
						m_nameTMP.text = string.Empty;
					}

					if(m_nameText != null)
					{
						m_nameText.text = string.Empty;
					}

					if(m_prepTimeTMP != null)
					{
						m_prepTimeTMP.text = string.Empty;
					}

					if(m_prepTimeText != null)
					{
						m_prepTimeText.text = string.Empty;
					}

					// Only clearing the entry drops the custom icon; assigning a different
					// non-null entry keeps any existing one.
					RemoveCustomIcon();
				}
			}
		}

		public void AddCustomIcon(string prefabPath)
		{
			// A null or empty path returns before RemoveCustomIcon, so the current custom icon
			// stays in place.
			if(string.IsNullOrEmpty(prefabPath))
			{
				return;
			}

			// Removing first means repeated calls replace the icon rather than stacking several.
			RemoveCustomIcon();
			if(ResourceManager.Inventory != null)
			{
				m_customButtonIcon = ResourceManager.Inventory.CreateResourceAtPathParentedTo(prefabPath, m_buttonIcon.transform.parent);
			}
			else
			{
				GameObject prefab = Resources.Load<GameObject>(prefabPath);
				if(prefab != null)
				{
					m_customButtonIcon = Instantiate(prefab);
					// Passing false keeps the prefab's local transform values instead of
					// preserving its world position under the new parent.
					m_customButtonIcon.transform.SetParent(m_buttonIcon.transform.parent, false);
				}
				else
				{
					Debug.LogError("Cannot find base prefab: " + prefabPath);
				}
			}

			// Both icons share the same parent, so copying the default icon's local position
			// places the custom one where the default was; the default is hidden only if creation
			// succeeded.
			if(m_customButtonIcon != null)
			{
				m_customButtonIcon.transform.localPosition = m_buttonIcon.transform.localPosition;
				m_customButtonIcon.transform.localScale = Vector3.one;
				m_buttonIcon.gameObject.SetActive(false);
			}
		}

		public void RemoveCustomIcon()
		{
			if(m_customButtonIcon != null)
			{
				Destroy(m_customButtonIcon);
				m_customButtonIcon = null;
				// Brings the default icon back once the custom one is gone.
				m_buttonIcon.gameObject.SetActive(true);
			}
		}

		public void SetUpgradeText(string qualityText)
		{
			if(m_upgradeTMP != null)
			{
			    m_upgradeTMP.text = qualityText;
			}

            if(m_upgradeText != null)
			{
				m_upgradeText.text = qualityText;
			}
		}

		public void SetCapacityText(string capacityText)
		{
			if(m_flowerCapacityTMP != null)
			{
				m_flowerCapacityTMP.text = capacityText;
			}

            if(m_flowerCapacityText != null)
			{
				m_flowerCapacityText.text = capacityText;
			}
		}

		/// <summary>
		/// Sets the arrangement to locked.
		/// </summary>
		/// <param name="unlockLevel">The level required to unlock this item.</param>
		public void SetLocked(int unlockLevel = 0)
		{
			this.Locked = true;
			// UnlockLevel is clamped to zero or more, e.g. -3 is stored as 0; the label check
			// below uses the raw argument, so zero or negative shows plain "Locked".
			this.UnlockLevel = Mathf.Max(unlockLevel, 0);

			if(unlockLevel > 0)
			{
				if(m_lockedTMP != null)
				{
					m_lockedTMP.text = $"Unlocks at level {unlockLevel}";
				}

				if(m_lockedText != null)
				{
					m_lockedText.text = $"Unlocks at level {unlockLevel}";
				}
			}
			else
			{
				if(m_lockedTMP != null)
				{
					m_lockedTMP.text = "Locked";
				}

				if(m_lockedText != null)
				{
					m_lockedText.text = "Locked";
				}
			}

            // Capacity and prep time are hidden while locked so only the locked label shows.
            if(m_flowerCapacityTMP != null)
			{
				m_flowerCapacityTMP.gameObject.SetActive(false);
            }
            if(m_flowerCapacityText != null)
            {
                m_flowerCapacityText.gameObject.SetActive(false);
            }

            if(m_prepTimeTMP != null)
			{
				m_prepTimeTMP.gameObject.SetActive(false);
            }
            if(m_prepTimeText != null)
            {
                m_prepTimeText.gameObject.SetActive(false);
            }

            if(m_lockedTMP != null)
			{
				m_lockedTMP.gameObject.SetActive(true);
            }
            if(m_lockedText != null)
            {
                m_lockedText.gameObject.SetActive(true);
            }

            // m_selectionButton has no null check here or in SetUnlocked, so it must be assigned
            // in the prefab.
            m_selectionButton.interactable = false;
		}

		/// <summary>
		/// Sets the arrangement to unlocked.
		/// </summary>
		public void SetUnlocked()
		{
			this.Locked = false;
			// Resetting to 0 keeps UnlockLevel consistent with the unlocked state.
			this.UnlockLevel = 0;

			if(m_flowerCapacityTMP != null)
			{
				m_flowerCapacityTMP.gameObject.SetActive(true);
			}

			if(m_flowerCapacityText != null)
			{
				m_flowerCapacityText.gameObject.SetActive(true);
			}

            if(m_prepTimeTMP != null)
			{
				m_prepTimeTMP.gameObject.SetActive(true);
			}

			if(m_prepTimeText != null)
			{
				m_prepTimeText.gameObject.SetActive(true);
			}

			if(m_lockedTMP != null)
			{
				m_lockedTMP.gameObject.SetActive(false);
			}

			if(m_lockedText != null)
			{
				m_lockedText.gameObject.SetActive(false);
			}

            m_selectionButton.interactable = true;
		}

		/// <summary>
		/// Tap this view.
		/// </summary>
		public void Tap()
		{
			// Checking Locked here means calls from code are also ignored while locked, not just
			// taps on the disabled button.
			if(this.Locked)
			{
				return;
			}

			if(OnTapped != null)
			{
				OnTapped(this);
			}
		}
	}

}
