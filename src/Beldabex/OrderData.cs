/*
 * Holds one serializable order: its identity fields, difficulty, a list of item entries and a
 * string-keyed reward table, plus a trash state stamped with server time. Trash records that time
 * once. CoolDownRemaining and IsCoolDownComplete measure elapsed server minutes against the
 * configured trash cooldown, and RefreshGemCost turns the remaining minutes into a gem price
 * through the economy converter. Totals are summed from each OrderEntry, whose score times count
 * gives that entry's score. Equals compares trash state, difficulty, title, entries in list order
 * and rewards by key, and the difficulty helpers map enum values to three-letter codes.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Beldabex
{
    [System.Serializable]
    public class OrderData : System.IEquatable<OrderData>
    {
        public enum Difficulty
        {
            /// <summary>
            /// Undefined is the field default before a difficulty is assigned; DifficultyToString
            /// writes it as "esy", so it reads back as Easy.
            /// </summary>
            Undefined = -1,
            Easy = 0,
            Medium,
            Hard,
        }

        public string m_id              = string.Empty;
        public string m_type            = string.Empty;
        public int m_index              = -1;
        public string m_title           = string.Empty;
        public Difficulty m_difficulty  = Difficulty.Undefined;

        public bool m_isTrashed             = false;
        /// <summary>
        /// Only meaningful while m_isTrashed is true; the cooldown math and Equals ignore it
        /// otherwise.
        /// </summary>
        public System.DateTime m_timeTrashed    = new System.DateTime();
        
        public List<OrderEntry> m_entries       = new List<OrderEntry>();
        /// <summary>
        /// Reward amounts keyed by a string id; Equals compares them by key, so insertion order
        /// does not matter.
        /// </summary>
        public Dictionary<string, int> m_rewards= new Dictionary<string, int>();

        public static int GetRefreshGemCost(float cooldownRemaining)
        {
            // Negative remaining time is clamped to zero before the conversion from time to gems.
            float cost = BeldabexResources.EconomyConverter.ValueToValue("time", Mathf.Max(0.0f, cooldownRemaining), "gems");
            // The price never drops below one gem, even when no cooldown is left; Unity rounds
            // halves to the even integer, so a converted 2.5 becomes 2.
            return Mathf.Max(1, Mathf.RoundToInt(cost));
        }

        public void Trash()
        {
            // Repeat calls keep the first trash time, so the cooldown is not restarted.
            if(!m_isTrashed) {
                m_isTrashed = true;
                m_timeTrashed = Alvotia.RestfulService.ServiceSession.ServerNow;
            }
        }

        public bool IsCoolDownComplete()
        {
            // An order that was never trashed reports false here, not complete.
            return (m_isTrashed && Alvotia.RestfulService.ServiceSession.ServerNow.Subtract(m_timeTrashed).TotalMinutes >= BeldabexResources.OrderConfigs.m_trashCooldown);
        }
        
        public float CoolDownRemaining
        {
            get {
                // Here the cooldown setting is read as minutes, as in IsCoolDownComplete, and
                // remaining time is in minutes.
                var deadlineTime  = m_timeTrashed.AddMinutes(BeldabexResources.OrderConfigs.m_trashCooldown);
                var remainingTime = deadlineTime.Subtract(Alvotia.RestfulService.ServiceSession.ServerNow).TotalMinutes;
                // Example: with a 30-minute cooldown and a trash 10 minutes ago this returns 20;
                // past the deadline it stays at 0, and an untrashed order gives 0.
                return (m_isTrashed) ? Mathf.Max(0.0f, (float)remainingTime) : 0.0f;
            }
        }
        
        public int RefreshGemCost
        {
            get {
                // An untrashed or expired order passes 0 and so still costs the minimum of one
                // gem.
                return GetRefreshGemCost(this.CoolDownRemaining);
            }
        }
        
        public int TotalItems
        {
            get {
                int itemCount = 0;
                // An empty entry list gives 0 here and in TotalScore.
                for(int i=0; i<m_entries.Count; ++i) {
                    itemCount += m_entries[i].ItemCount;
                }
                return itemCount;
            }
        }
        
        public int TotalScore
        {
            get {
                int score = 0;
                for(int i=0; i<m_entries.Count; ++i) {
                    score += m_entries[i].TotalScore;
                }
                return score;
            }
        }
        
        public override string ToString()
        {
            string str = string.Empty;
            for(int i=0; i<m_entries.Count; ++i) {
                str += " " + m_entries[i].ItemID + ":" + m_entries[i].ItemCount;
            }
            
            // A null or empty m_type leaves the Arrangement field out of the text.
            if(string.IsNullOrEmpty(m_type)) {
                return string.Format("[OrderData: TotalItems={0}, TotalScore={1}, Title={2}, Items={3}, Difficulty={4}]", this.TotalItems, this.TotalScore, m_title, str, m_difficulty);
            }

            return string.Format("[OrderData: TotalItems={0}, TotalScore={1}, Title={2}, Arrangement={3}, Items={4}, Difficulty={5}]", this.TotalItems, this.TotalScore, m_title, m_type, str, m_difficulty);
        }
        
        /// <summary>
        /// The fields m_id, m_type and m_index take no part in this comparison.
        /// </summary>
        public virtual bool Equals(OrderData data)
        {
            bool equal = false;
            
            // first check if the trash status is equal
            if(m_isTrashed == data.m_isTrashed) {
                // then check if the trash time hasn't changed
                if(!m_isTrashed || m_timeTrashed.Equals(data.m_timeTrashed)) {
                    // finally check if the difficulty and the title are equal
                    if(m_difficulty == data.m_difficulty && m_title.Equals(data.m_title)) {
                        equal = true;
                    }
                }
            }

            // if so, check the entries
            if(equal) {
                equal = true;
                
                // Entries must match pairwise in list order, so the same items in another order
                // make the orders unequal; OrderEntry.Equals ignores item score.
                int count = m_entries.Count;
                if(count == data.m_entries.Count) {
                    for(int i=0; i<count; ++i) {
                        if(!m_entries[i].Equals(data.m_entries[i])) {
                            equal = false;
                            break;
                        }
                    }
                } else {
                    equal = false;
                }
            }
            
            // finally check the rewards
            if(equal) {
                equal = true;
                
                int rewardCount = m_rewards.Count;
                if(rewardCount == data.m_rewards.Count) {
                    // Equal counts plus every key of this table found in the other with the same
                    // value means both tables hold exactly the same pairs.
                    foreach(var reward in m_rewards) {
                        int otherValue;
                        if(!data.m_rewards.TryGetValue(reward.Key, out otherValue) || !reward.Value.Equals(otherValue)) {
                            equal = false;
                            break;
                        }
                    }
                } else {
                    equal = false;
                }
            }
            
            return equal;
        }

        public static Difficulty StringToDifficulty(string key)
        {
            switch(key)
            {
                // Any key other than "hrd" or "med", including null, maps to Easy.
                case "hrd": return Difficulty.Hard;
                case "med": return Difficulty.Medium;
                case "esy":
                default:    return Difficulty.Easy;
            }
        }

        public static string DifficultyToString(Difficulty difficulty)
        {
            switch(difficulty)
            {
                case Difficulty.Hard:   return "hrd";
                case Difficulty.Medium: return "med";
                case Difficulty.Easy:
                default:                return "esy";
            }
        }
    }
    
    [System.Serializable]
    public class OrderEntry : System.IEquatable<OrderEntry>
    {
        /// <summary>
        /// ID and score are set only by the constructors; ItemCount alone stays writable after
        /// construction.
        /// </summary>
        protected int m_itemScore   = 0;
        protected string m_itemID   = string.Empty;
        
        public OrderEntry(string itemID, int itemCount, int itemScore)
        {
            m_itemID    = itemID;
            ItemCount   = itemCount;
            m_itemScore = itemScore;
        }
        
        public OrderEntry(OrderEntry entryToCopy)
        {
            // Copies the source's three values, so later count changes on either entry do not
            // affect the other.
            m_itemID    = entryToCopy.ItemID;
            m_itemScore = entryToCopy.ItemScore;
            ItemCount   = entryToCopy.ItemCount;
        }
        
        public string ItemID
        {
            get {
                return m_itemID;
            }
        }
        
        public int ItemScore
        {
            get {
                return m_itemScore;
            }
        }
        
        public int ItemCount
        {
            get; set;
        }
        
        public virtual bool Equals(OrderEntry entry)
        {
            // IDs match ignoring case under ordinal rules; score is not compared, so entries with
            // different scores can be equal.
            return ItemID.Equals(entry.ItemID, System.StringComparison.OrdinalIgnoreCase) && this.ItemCount == entry.ItemCount;
        }
        
        public int TotalScore
        {
            get {
                // Example: a score of 5 and a count of 3 give 15.
                return m_itemScore * this.ItemCount;
            }
        }
    }
}
