/*
 * Writes the coin, experience and prestige amounts of a reward into whichever legacy Text and
 * TextMeshPro fields are assigned, using the shared string formatter. Null reward data blanks
 * every field. If enabled, the panel shows itself when any amount is positive. Show, Hide and
 * IsShowing use the animated panel when present and otherwise the GameObject's active state.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Beldabex
{
    public class ArrangementRewardValuesView : MonoBehaviour
    {
        [SerializeField] private Text coinText;
        [SerializeField] private TMP_Text coinTMP;
        [SerializeField] private Text experienceText;
        [SerializeField] private TMP_Text experienceTMP;
        [SerializeField] private Text perstigeText;
        [SerializeField] private TMP_Text perstigeTMP;

        [SerializeField, Header("Animated Panel")] private AnimatedPanel m_panel;

        public void Show()
        {
            if (m_panel != null)
                m_panel.Show(this);
            else
                gameObject.SetActive(true);
        }

        public void Hide()
        {
            if (m_panel != null)
                m_panel.Hide(this);
            else
                gameObject.SetActive(false);
        }

        public bool IsShowing
        {
            get { return (m_panel != null) ? m_panel.isShowing : gameObject.activeSelf; }
        }

        [SerializeField] private bool m_autoShow = true;

        public void UpdateValues(ArrangementRewardData rewardData)
        {
            if (coinTMP != null)
            {
                // Null reward data writes an empty string instead of a formatted number.
                coinTMP.SetText((rewardData != null) ? Alvotia.StringFormatter.Instance.GetFormattedString(rewardData.coins) : string.Empty);
            }
            if (coinText != null)
            {
                coinText.text = (rewardData != null) ? Alvotia.StringFormatter.Instance.GetFormattedString(rewardData.coins) : string.Empty;
            }

            if (experienceTMP != null)
            {
                experienceTMP.SetText((rewardData != null) ? Alvotia.StringFormatter.Instance.GetFormattedString(rewardData.experience) : string.Empty);
            }
            if (experienceText != null)
            {
                experienceText.text = (rewardData != null) ? Alvotia.StringFormatter.Instance.GetFormattedString(rewardData.experience) : string.Empty;
            }

            if (perstigeTMP != null)
            {
                perstigeTMP.SetText((rewardData != null) ? Alvotia.StringFormatter.Instance.GetFormattedString(rewardData.prestige) : string.Empty);
            }
            if (perstigeText != null)
            {
                perstigeText.text = (rewardData != null) ? Alvotia.StringFormatter.Instance.GetFormattedString(rewardData.prestige) : string.Empty;
            }

            // Shows only when the sum is positive. For example, 0 coins, 10 experience and 0
            // prestige sums to 10 and shows the panel, while all zeros leaves it as it is. The
            // view never hides itself here.
            if (m_autoShow && !IsShowing && rewardData != null && (rewardData.coins + rewardData.experience + rewardData.prestige) > 0)
            {
                Show();
            }

        }
    }
}
