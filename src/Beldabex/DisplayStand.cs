/*
 * Holds what sits on one numbered display stand: at most one arrangement and at most one
 * arrangement reward, in separate slots, and raises an event whenever either slot is filled or
 * emptied. Listeners subscribe to the four events and read the stand's properties inside their
 * handlers, so each method updates its field before it raises the event.
 */
using UnityEngine;
using System;

namespace Beldabex
{
    public class DisplayStand
    {
        public delegate void ArrangementChangeDelegate(ArrangementData arrangement);
        public delegate void ArrangementRewardChangeDelegate(ArrangementRewardData arrangementReward);

        public event ArrangementChangeDelegate OnArrangementAdded;
        public event ArrangementChangeDelegate OnArrangementRemoved;
        
        public event ArrangementRewardChangeDelegate OnArrangementRewardAdded;
        public event ArrangementRewardChangeDelegate OnArrangementRewardRemoved;

        private int m_index = -1;
        public int index
        {
            get { return m_index; }
        }

        private ArrangementData m_arrangement;
        public ArrangementData arrangement
        {
            get { return m_arrangement; }
        }
        
        public void AddArrangement(ArrangementData arrangement)
        {
            // Filling an occupied slot throws instead of replacing it, so callers must remove
            // first; passing null leaves the slot empty and raises no event.
            if (m_arrangement != null) { throw new Exception("Display Stand [" + m_index + "] already has an Arrangement."); }

            m_arrangement = arrangement;
            if (m_arrangement != null && OnArrangementAdded != null) { OnArrangementAdded(m_arrangement); }
        }

        public void RemoveArrangement()
        {
            if (m_arrangement != null)
            {
                ArrangementData prev = m_arrangement;
                // The field is cleared before the event fires so handlers already see an empty
                // slot; removing from an empty slot does nothing.
                m_arrangement = null;
                if (OnArrangementRemoved != null) { OnArrangementRemoved(prev); }
            }
        }

        private ArrangementRewardData m_arrangementReward;
        public ArrangementRewardData arrangementReward
        {
            get { return m_arrangementReward; }
        }

        public void AddArrangementReward(ArrangementRewardData arrangementReward)
        {
            // Same rules as the arrangement slot: an occupied slot throws, and null is stored
            // silently.
            if (m_arrangementReward != null) { throw new Exception("Display Stand [" + m_index + "] already has an Arrangement Reward."); }

            m_arrangementReward = arrangementReward;
            if (m_arrangementReward != null && OnArrangementRewardAdded != null) { OnArrangementRewardAdded(m_arrangementReward); }
        }

        public void RemoveArrangementReward()
        {
            if (m_arrangementReward != null)
            {
                ArrangementRewardData prev = m_arrangementReward;
                m_arrangementReward = null;
                if (OnArrangementRewardRemoved != null) { OnArrangementRewardRemoved(prev); }
            }
        }

        private DisplayStand() {}
        /// <summary>
        /// The index is fixed here and shows up in the exception messages; the parameterless
        /// constructor is private, so outside code must supply an index.
        /// </summary>
        public DisplayStand(int index) { m_index = index; }
    }
}
