/*
 * AchievementData tracks one achievement's progress, which is capped at its target.
 * AchievementManager keeps the list and filters it by completion. It finds a prerequisite by
 * appending "_NAME" to the Prerequisite string and matching that against Name. LogProgress spreads
 * an amount across the tiers of one family. AllAchievements returns the list itself, so callers
 * add entries to it directly. SaveAchievements and LoadAchievements have empty bodies.
 */
using UnityEngine;
using System.Collections.Generic;

namespace WELRIVEX
{
    public class AchievementData
    {
        public bool IsCollected;
        public bool IsShared;

        public AchievementData() { }

        public string Name { get; private set; }
        public string Description { get; private set; }

        public string Prerequisite { get; private set; }
        public bool HasPrerequisite
        {
            // Null and empty both count as having no prerequisite.
            get { return !string.IsNullOrEmpty(Prerequisite); }
        }

        public string Image { get; private set; }
        public int TargetValue { get; private set; }
        public int CurrentValue { get; private set; }
        public int FamilyID { get; private set; }
        public int Tier { get; private set; }
        public int RewardID { get; private set; }
        public int RewardValue { get; private set; }

        /// <summary>
        /// LogProgress caps CurrentValue at TargetValue, so adding progress reaches equality
        /// instead of passing it. A target of 0 with no progress counts as complete.
        /// </summary>
        public bool IsComplete { get { return TargetValue == CurrentValue; } }    
        /// <summary>
        /// Float division does not throw. A target of 0 gives NaN when current is 0, and infinity
        /// otherwise.
        /// </summary>
        public float PercentComplete { get { return (float)CurrentValue / (float)TargetValue; } }

        public string GraphID { get; private set; }

        public void LogProgress(int amount)
        {
            // With current 8, target 10 and amount 5, the result is 10.
            CurrentValue = Mathf.Min(CurrentValue + amount, TargetValue);
        }

        /// <summary>
        /// Only progress and the collected and shared flags are cleared. The target, tier and
        /// reward stay as they are.
        /// </summary>
        public void ResetProgress()
        {
            CurrentValue = 0;
            IsCollected = false;
            IsShared = false;
        }
    }

	public class AchievementManager
	{
		private List<AchievementData> m_achievements = new List<AchievementData>();
		public List<AchievementData> AllAchievements { get { return m_achievements; } }

		public List<AchievementData> UnlockedAchievements
		{
			get { return m_achievements.FindAll((achievement) => achievement.IsComplete); }
		}

		public List<AchievementData> LockedAchievements
		{
			get { return m_achievements.FindAll((achievement) => !achievement.IsComplete); }
		}

		public List<AchievementData> InProgressAchievements
		{
            get
            {
                // Keeps incomplete achievements that either have no prerequisite or whose
                // prerequisite is complete. If no achievement matches the prerequisite name,
                // GetPrerequisite returns null and reading IsComplete throws.
                var condition = System.Linq.Enumerable.Where(
                    System.Linq.Enumerable.Where(m_achievements, a => !a.IsComplete),
                    a => !a.HasPrerequisite || GetPrerequisite(a).IsComplete
                );
                return new List<AchievementData>(condition);
            }
		}

        private AchievementData GetPrerequisite(AchievementData data)
        {
            // A Prerequisite of "A1" matches the achievement named "A1_NAME".
            return m_achievements.Find(a => a.Name == (data.Prerequisite + "_NAME"));
        }

		public AchievementData GetAchievementByName(string name)
		{
			return m_achievements.Find((achievement) => achievement.Name == name);
		}

		public AchievementData GetActiveAchievementInFamily(int familyID)
		{
			// Returns the first match in list order, or null.
			return InProgressAchievements.Find((achievement) => achievement.FamilyID == familyID);
		}

		public void ResetAchievementProgress(int familyID)
		{
			AchievementData data = GetActiveAchievementInFamily(familyID);

			if(data != null && !data.IsComplete)
			{
				data.ResetProgress();
			}

			// Saves even when nothing was reset.
			SaveAchievements();
		}

		public void ResetAllAchievements(bool force_local = false)
		{
			foreach(AchievementData achievement in AllAchievements)
			{
				achievement.ResetProgress();
			}

			SaveAchievements(force_local);
		}

		/// <summary>
		/// Goes through the family in list order and skips completed tiers. A tier without a
		/// prerequisite gets the full amount. A tier with a prerequisite gets only the balance left
		/// over, and the loop stops when that balance is 0 or the prerequisite is incomplete.
		/// Example: A has target 10 and current 8; B has target 20 and prerequisite A. With amount
		/// 5, A needs 2 and is capped at 10, leaving a balance of 3. A is now complete, so B gets
		/// 3, and the balance becomes max(3-20, 0) = 0.
		/// </summary>
		public void LogProgress(int familyID, int amount)
		{
            int balance = amount;
            List<AchievementData> achievements = m_achievements.FindAll(achievement => achievement.FamilyID == familyID);
            foreach (AchievementData achievement in achievements)
            {
                if (achievement.IsComplete)
                {
                    continue;
                }

                if (achievement.HasPrerequisite && balance == 0)
                {
                    break;
                }

                if (achievement.HasPrerequisite && !GetPrerequisite(achievement).IsComplete)
                {
                    break;
                }

                int required = achievement.TargetValue - achievement.CurrentValue;

                if (achievement.HasPrerequisite)
                {
                    achievement.LogProgress(balance);
                }
                else
                {
                    achievement.LogProgress(amount);
                }

                balance = Mathf.Max(balance - required, 0);
            }
			SaveAchievements();
		}

		public void SaveAchievements(bool force_local = false)
		{
		}
		
		/// <summary>
		/// Adding the full target caps each non-negative current value at the target. Nothing is
		/// saved here.
		/// </summary>
		public void UnlockAll()
		{
			foreach(AchievementData achievement in AllAchievements)
			{
				achievement.LogProgress(achievement.TargetValue);
			}
		}

		public void LoadAchievements()
		{
		}
	}
}
