/*
 * Shows one checklist row: an icon built from a flower id, and a "value/required" count that
 * changes colour and shows a checkmark once the requirement is met. SetIcon rebuilds the icon on
 * every call. The bounce trigger fires when a new icon is built and whenever the shown value
 * changes.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Beldabex
{
    public class ArrangementOrderChecklistItemView : MonoBehaviour
    {
        [SerializeField] private Transform iconParent;
        /// <summary>
        /// The previous icon, destroyed before the next one is built.
        /// </summary>
        private GameObject m_iconInstance;

        [SerializeField] private Animator iconAnimator;
        [SerializeField] private string m_bounceTriggerName = "Bounce";

        /// <summary>
        /// Starts at -1 so the first SetValues call with any count triggers the bounce.
        /// </summary>
        private int m_value = -1;
        [SerializeField] private Text valueText;
        [SerializeField] private TMP_Text valueTMP;
        [SerializeField] private Text requiredValueText;
        [SerializeField] private TMP_Text requiredValueTMP;
        [SerializeField] private GameObject checkmark;
        [SerializeField] private Color incompleteColor;
        private Color normalColor;

        public void SetIcon(string flowerId, FlowerPathCatalog flowerPathCatalog)
        {
            if (m_iconInstance != null)
            {
                Destroy(m_iconInstance);
                m_iconInstance = null;
            }
            // A null or empty id only clears the icon; UpdateIcons passes null for rows beyond the
            // order's entries.
            if (string.IsNullOrEmpty(flowerId))
            {
                return;
            }

            BeldabexUIFactory uiFactory = BeldabexUIFactory.Instance.CreateUI(flowerId, flowerPathCatalog, 0);
            m_iconInstance = uiFactory.GetUI();
            // After parenting, the position and scale are reset so the icon sits at the parent's
            // origin at unit scale.
            m_iconInstance.transform.SetParent(iconParent);
            m_iconInstance.transform.localPosition = Vector3.zero;
            m_iconInstance.transform.localScale = Vector3.one;
            if (iconAnimator != null)
                iconAnimator.SetTrigger(m_bounceTriggerName);
        }

        public void SetValues(int value, int requiredValue)
        {
            if (valueTMP != null)
            {
                valueTMP.SetText(value.ToString());
                // A count below the requirement uses incompleteColor; otherwise it copies the
                // colour of the required label. For example, 2 of 3 is incomplete, while 3 of 3
                // matches.
                valueTMP.color = (value < requiredValue) ? incompleteColor : requiredValueTMP.color;
            }    

            if (valueText != null)
            {
                valueText.text = value.ToString();
                valueText.color = (value < requiredValue) ? incompleteColor : requiredValueText.color;
            }
            if (requiredValueTMP != null)
                requiredValueTMP.SetText("/" + requiredValue.ToString());
            if (requiredValueText != null)
                requiredValueText.text = "/" + requiredValue.ToString();

            // Uses >=, so a count above the requirement also shows the checkmark.
            checkmark.SetActive(value >= requiredValue);

            // The bounce fires only when the count differs from the last one shown.
            if (iconAnimator != null && value != m_value)
                iconAnimator.SetTrigger(m_bounceTriggerName);

            m_value = value;
        }
    }
}
