/*
 * Places the storage meter across its range by fill fraction and shows the count label.
 */
using UnityEngine;
using TMPro;
using Alvotia;

namespace Beldabex
{
    public class DecorStorageWidgetView : InvWidgetView
    {
        [SerializeField] private TextMeshProUGUI m_label;

        private float m_start;
        private float m_end = 1f;
        private float height;
        private float defaultOffsetMaxY;
        [SerializeField] private Transform m_animTarget = null;

        public Transform AnimTarget
        {
            get
            {
                return m_animTarget;
            }
        }

        public override void UpdateMeterPosition(float pct, int currentAmount, int maxAmount)
        {
            Vector2 pos = m_meter.localPosition;
            // Fraction 0 puts the meter at the range's left edge and 1 at the right edge. A width
            // of 200 and a fraction of 0.25 give -100 + 50 = -50.
            pos.x = -(m_meterRange.rect.width / 2) + m_meterRange.rect.width * pct;
            m_meter.localPosition = pos;
            m_label.text = "STORAGE: " + StringFormatter.Instance.GetFormattedString(currentAmount) + " / " + StringFormatter.Instance.GetFormattedString(maxAmount);
        }
    }
}
