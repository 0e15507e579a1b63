using System;
using System.Collections.Generic;

namespace Beldabex
{
	/// <summary>
	/// Spawn tuning plus weights for each tool group. Whatever the groups leave of 1.0 goes to the
	/// ungrouped tools.
	/// </summary>
	public class ToolConfigs
	{
		private List<string> m_groups;
		private Dictionary<string, float> m_groupWeights;

		/// <summary>
		/// When a new tool needs to be generated, choose one randomly provided that
		/// was have less than this proportion of their total def collected.
		/// </summary>
		public readonly float m_spawnTarget = 0.2f;

		/// <summary>
		/// How many steps will be taken between min and max when increasing the offering probability.
		/// </summary>
		public readonly int m_spawnSteps = 4;

		/// <summary>
		/// Give each tool that is not fully encountered at least this probability.
		/// </summary>
		public readonly float m_spawnMin = 0.1f;

		/// <summary>
		/// Don't calculate tools without this amount of def collected when their offering
		/// probability is incremented/decremented in comparison to the other tools in the
		/// same group.
		/// </summary>
		public readonly float m_spawnMax = 0.9f;

		/// <summary>
		/// Ungrouped tools are all included in a the same group determined by
		/// the remaining weight left over from all other groups.
		/// </summary>
		public readonly float m_ungroupedWeight = 1f;

		/// <summary>
		/// With the defaults, no groups are set, so GetGroups returns null.
		/// </summary>
		public ToolConfigs() { }

		public ToolConfigs(float spawnTarget, int spawnSteps, float spawnMin, float spawnMax, KeyValuePair<string, float>[] groupWeights)
		{
			m_spawnTarget = spawnTarget;
			m_spawnSteps = spawnSteps;
			m_spawnMin = spawnMin;
			m_spawnMax = spawnMax;

			int total = groupWeights.Length;

			m_ungroupedWeight = 1f;
			m_groupWeights = new Dictionary<string, float>(total);
			m_groups = new List<string>(total);
			for (int i = 0; i < total; i++)
			{
				string weightKey = groupWeights[i].Key;
				float weightValue = groupWeights[i].Value;

				// Each weight is checked against what is left, which keeps the total at or below
				// 1. For example, 0.6 followed by 0.5 throws on the second, because only 0.4
				// remains.
				if (weightValue > m_ungroupedWeight)
				{
					throw new Exception(string.Format("Failed to add {0} with a weight of {1} because the total weight would exceed 1.0",
					                                  weightKey, weightValue));
				}

				// A repeated group key throws here.
				m_groupWeights.Add(weightKey, weightValue);
				m_groups.Add(weightKey);
				m_ungroupedWeight -= groupWeights[i].Value;
			}
		}

		public IList<string> GetGroups()
		{
			return (m_groups != null) ? m_groups.AsReadOnly() : null;
		}

		/// <summary>
		/// Unknown groups get the ungrouped weight.
		/// </summary>
		public float GetGroupWeight(string group)
		{
			if (m_groupWeights != null && m_groupWeights.ContainsKey(group))
			{
				return m_groupWeights[group];
			}

			return m_ungroupedWeight;
		}
	}
}
