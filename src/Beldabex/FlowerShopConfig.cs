/*
 * Holds shop tuning values in readonly fields. The parameterless constructor keeps the initializer
 * defaults, and the full constructor replaces them. Layout slot costs are parallel arrays of score
 * and type. The getters clamp indexes into range, count free slots, and find the price of the next
 * purchasable slot within m_layoutSlotMax.
 */
using System.Collections.ObjectModel;

namespace Beldabex
{
	public class FlowerShopConfig {

		public readonly bool  m_simultaneousRotateAndScale = false;
		public readonly float m_arrangementRewardMultiplier = 0.50f;
		public readonly int   m_adTimeInterval = 15;
		public readonly int   m_stockedAds = 3;
		public readonly float m_sellButtonEffectIntervalMin = 4.0f;
		public readonly float m_sellButtonEffectIntervalMax = 7.0f;
		public readonly int   m_adTimeValue = 20;
		public readonly bool  m_disableAdSwitch = true;
		public readonly float m_customizationZoomMin = 1.25f;
		public readonly float m_customizationZoomMax = 2.5f;
		public readonly float m_customizationScaleMin = 0.5f;
		public readonly float m_customizationScaleMax = 1.5f;
		public readonly float m_customizationScaleThreshold = 0.20f;
		public readonly float m_customizationRotationThreshold = 3f;
		public readonly float m_arrangementFlowerRemoveDistance = 60f;
		public readonly int   m_layoutSlotMax = 5;
		/// <summary>
		/// Slot costs in slot order; an entry of zero or less marks a free slot. The defaults give
		/// one slot costing 100 of type gems.
		/// </summary>
		private readonly int[] m_layoutSlotCostScore = new int[]{100};
		private readonly string[] m_layoutSlotCostType = new string[]{"gems"};
		public readonly string[] m_arrangementUpgradeNames = new string[3] {"Standard", "Deluxe", "Premium"};


		public FlowerShopConfig()
		{
		}
		/// <summary>
		/// Sets every field except the customization zoom bounds, which keep 1.25 and 2.5. The
		/// arrays are stored as passed.
		/// </summary>
		public FlowerShopConfig(float arrangementRewardMultiplier, float sellButtonEffectIntervalMin, float sellButtonEffectIntervalMax, int adTimeInterval, int stockedAds, int adTimeValue, bool disableAdSwitch, float customizationScaleMin, float customizationScaleMax, 
			float customizationScaleThreshold, float customizationRotationThreshold, bool simultaneousRotateAndScale, float arrangementFlowerRemoveDistance, int layoutSlotMax, int[] layoutSlotCostScore, string[] layoutSlotCostType, string[] arrangementUpgradeNames)
		{
			this.m_arrangementRewardMultiplier			= arrangementRewardMultiplier;
			this.m_adTimeInterval						= adTimeInterval;
			this.m_stockedAds							= stockedAds;
			this.m_sellButtonEffectIntervalMin			= sellButtonEffectIntervalMin;
			this.m_sellButtonEffectIntervalMax			= sellButtonEffectIntervalMax;
			this.m_adTimeValue							= adTimeValue;
			this.m_disableAdSwitch						= disableAdSwitch;
			this.m_customizationScaleMin				= customizationScaleMin;
			this.m_customizationScaleMax				= customizationScaleMax;
			this.m_customizationScaleThreshold			= customizationScaleThreshold;
			this.m_customizationRotationThreshold		= customizationRotationThreshold;
			this.m_simultaneousRotateAndScale			= simultaneousRotateAndScale;
			this.m_arrangementFlowerRemoveDistance		= arrangementFlowerRemoveDistance;
			this.m_layoutSlotMax						= layoutSlotMax;
			this.m_layoutSlotCostScore					= layoutSlotCostScore;
			this.m_layoutSlotCostType					= layoutSlotCostType;
			this.m_arrangementUpgradeNames				= arrangementUpgradeNames;
		}

		public ReadOnlyCollection<int> getLayoutSlotCostScores()
		{
			return System.Array.AsReadOnly(m_layoutSlotCostScore);
		}

		/// <summary>
		/// Out-of-range indexes clamp to the first or last entry, so with the default {100}, index
		/// 3 returns 100. An empty array clamps to -1 and the indexing throws.
		/// </summary>
		public int getLayoutSlotCostScore(int index)
		{
			if(index < 0)
				index = 0;
			if(index >= m_layoutSlotCostScore.Length)
				index = m_layoutSlotCostScore.Length - 1;

			return m_layoutSlotCostScore[index];
		}

		/// <summary>
		/// Counts over the whole array, without the m_layoutSlotMax limit that getNextPurchaseCost
		/// applies.
		/// </summary>
		public int getFreeLayoutSlotCount()
		{
			int n = 0;
			for(int i = 0; i < m_layoutSlotCostScore.Length; ++i)
			{
				if(m_layoutSlotCostScore[i] <= 0)
					++n;
			}
			return n;
		}

		/// <summary>
		/// Skips free entries and returns the (purchasedSlots + 1)-th positive cost among the first
		/// m_layoutSlotMax entries. With costs {0, 100, 200} and 1 slot bought, index 1 is the
		/// first positive cost and index 2 the second, so 200 is returned. With the defaults and 1
		/// slot bought, the result is 0.
		/// </summary>
		public int getNextPurchaseCost(int purchasedSlots)
		{
			int n = 0;
			for(int i = 0; i < m_layoutSlotCostScore.Length && i < m_layoutSlotMax; ++i)
			{
				if(m_layoutSlotCostScore[i] > 0)
				{
					++n;
					if(n > purchasedSlots)
					{
						return m_layoutSlotCostScore[i];
					}
				}
			}
			return 0; // end of cost array reach and no positive values returned
		}

		public ReadOnlyCollection<string> getLayoutSlotCostTypes()
		{
			return System.Array.AsReadOnly(m_layoutSlotCostType);
		}

		/// <summary>
		/// Clamped like getLayoutSlotCostScore, so the default array returns gems for any index.
		/// </summary>
		public string getLayoutSlotCostType(int index)
		{
			if(index < 0)
				index = 0;
			if(index >= m_layoutSlotCostType.Length)
				index = m_layoutSlotCostType.Length - 1;

			return m_layoutSlotCostType[index];
		}

		/// <summary>
		/// With the default names, 0 or less gives Standard and 2 or more gives Premium.
		/// </summary>
		public string GetUpgradeName(int upgradeCount)
		{
			// constrain input parameter to bounds of the array
			if(upgradeCount < 0)
				upgradeCount = 0;
			if(upgradeCount >= m_arrangementUpgradeNames.Length)
				upgradeCount = m_arrangementUpgradeNames.Length - 1;

			return m_arrangementUpgradeNames[upgradeCount];
		}
	}
}
