/*
 * Holds the saved state of one planter: the planted flower id (empty when nothing is planted),
 * when growth started, how long it takes and a legendary flag. ResetData returns all four to the
 * same defaults a new object starts with.
 */
namespace Beldabex
{
    using Alvotia.RestfulService;
    using System;
    using System.Runtime.CompilerServices;

    public class PlanterData : MapEntityData
    {
        public float m_growthTime;
        public string m_flowerID = string.Empty;
        /// <summary>
        /// Defaults to the server clock at construction, so a new planter's start date is already
        /// set.
        /// </summary>
        public DateTime m_startDate = ServiceSession.ServerNow;
        public bool m_isLegendary;

        public void ResetData()
        {
            this.m_flowerID = string.Empty;
            this.m_startDate = ServiceSession.ServerNow;
            this.m_growthTime = 0f;
            this.m_isLegendary = false;
        }
    }
}
