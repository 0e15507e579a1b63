/*
 * Shows a sale countdown in a TextMeshPro label: the remaining time is split into days, hours,
 * minutes and seconds, formatted with TimeFormat, and the result is placed into TimeStatement.
 */
using UnityEngine;
using Beldabex;
using Alvotia;
using Alvotia.RestfulService;
using System;
using Alvotia.Store;
using TMPro;

namespace Beldabex 
{
    public class BeldabexSaleBanner : SaleBanner
    {
        [SerializeField]
        protected TextMeshProUGUI m_saleTxtTMP;

        public override void UpdateTime(TimeSpan timeLeft)
        {
            string timeAttribute = string.Format(TimeFormat, timeLeft.Days, timeLeft.Hours, timeLeft.Minutes, timeLeft.Seconds);
            m_saleTxtTMP.text = string.Format(TimeStatement, timeAttribute);
        }
    }
}
