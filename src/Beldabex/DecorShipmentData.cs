/*
 * Tracks one decor shipment's travel time in minutes from its creation time. It derives the time
 * remaining and the cost of speeding the shipment up, and reports ship-time changes through
 * OnShipTimeChanged.
 */
using System;
using System.Linq;
using UnityEngine;


namespace Beldabex
{
    public class DecorShipmentData
    {
        private string m_id;
        private int m_shipTime;
        private float m_speedUpCostPerMinute;
        private string m_speedUpCostCurrency = string.Empty;
        private DateTime m_creationTime = default(DateTime);


        public System.Action<DecorShipmentData> OnShipTimeChanged;

        public DecorShipmentData(string id, int shipTime, DateTime creationTime)
        {
            m_id = id;
            m_shipTime = shipTime;
            m_creationTime = creationTime;
        }

        public string id
        {
            get { return m_id; }
            set { m_id = value; }
        }

        public int shipTime
        {
            // In fast mode the stored minutes are divided by 60 and rounded, never below 1: 120
            // reads as 2 and 30 as 1.
            get { return (BeldabexDebug.FastMode) ? Mathf.Max(1, Mathf.RoundToInt(m_shipTime / 60.0f)) : m_shipTime; }
            set
            {
                // Negative values are clamped to 0 before listeners are told.
                m_shipTime = Mathf.Max(0, value);
                if (OnShipTimeChanged != null)
                    OnShipTimeChanged(this);
            }
        }

        public float speedUpCostPerMinute { get { return m_speedUpCostPerMinute; } }
        public string speedUpCostCurrency { get { return m_speedUpCostCurrency; } }
        public void SetSpeedUpCostPerMinute(float cost, string currency) { m_speedUpCostPerMinute = cost; m_speedUpCostCurrency = currency; }

        public DateTime creationTime
        {
            get { return m_creationTime; }
            set { m_creationTime = value; }
        }

        /// <summary>
        /// A shipment without a creation time counts as arrived.
        /// </summary>
        public bool arrived { get { return m_creationTime == default(DateTime) || shipTimeRemaining <= 0; } }

        public float shipTimeRemaining { get { return (creationTime == default(DateTime)) ? shipTime : Alvotia.DateTimeHelper.GetMinutesRemaining(m_creationTime, shipTime); } }

        public string GetShipTimeRemainingString()
        {
            return Alvotia.DateTimeHelper.GetTimeDisplayString(shipTimeRemaining, false, null);
        }

        public int GetSpeedUpCost()
        {
            // Remaining minutes times the per-minute price, rounded up, with a minimum of 1: 2.5
            // minutes at 3 gives 8, and zero minutes still costs 1.
            return Mathf.Max(1, Mathf.CeilToInt(shipTimeRemaining * speedUpCostPerMinute));
        }
    }
}
