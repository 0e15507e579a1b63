using Alvotia;
using System.Collections.Generic;
using UnityEngine;

namespace Beldabex
{
	/// <summary>
	/// Picks a tool group by weight, then a tool within it. The "default" group holds every catalog
	/// tool that no configured group claims.
	/// </summary>
	public class ToolSpawner
	{
		private const string k_default = "default";

		private Player m_player;
		private WeightedRandom<string> m_groupRandom;
		private Dictionary<string, ExpansionData> m_expansionData;
		private List<string> m_ungroupedTools;

		private ToolSpawner() { }

		public ToolSpawner(Player player)
		{
			m_player = player;
			m_ungroupedTools = new List<string>(BeldabexResources.ToolCatalog.Keys);
			m_groupRandom = new WeightedRandom<string>();
			m_expansionData = new Dictionary<string, ExpansionData>();
			// Throws if the configs have no groups, because GetGroups then returns null.
			IList<string> configGroups = BeldabexResources.ToolConfigs.GetGroups();

			for (int i = 0; i < configGroups.Count; i++)
			{
				string group = configGroups[i];
				BeldabexStorageData expansion = new BeldabexStorageData(group);
				ExpansionData data = expansion.GetExpansionData();

				m_expansionData.Add(group, data);

				// need to have at least one tool data to add this group
				if (data.ItemData.Count > 0)
				{
					m_groupRandom.Add(group, BeldabexResources.ToolConfigs.GetGroupWeight(group));
					foreach (ExpansionItemData expItem in data.ItemData)
					{
						m_ungroupedTools.Remove(expItem.id);
					}
				}
				else
				{
					Debug.LogError(string.Format("Tool group {0} has no expansion tools.", group));
				}
			}

			// The default group is added only if some tool is left ungrouped.
			if (m_ungroupedTools.Count > 0)
			{
				m_groupRandom.Add(k_default, BeldabexResources.ToolConfigs.m_ungroupedWeight);
			}
			else
			{
				Debug.Log("No ungrouped tools found in the tool catalog.");
			}
		}

		/// <summary>
		/// Gets a random tool.
		/// </summary>
		/// <returns>The random tool.</returns>
		public string GetRandomTool()
		{
			// select group
			string group = m_groupRandom.Get();

			// do ungrouped tools
			if (group.Equals(k_default))
			{
				return m_ungroupedTools[Random.Range(0, m_ungroupedTools.Count)];
			}
			

			// get data for group and create array of completion percentages
			ExpansionData expansionData = m_expansionData[group];
			// Each ratio is the collected count over the target count, clamped to 0..1. For
			// example, 3 collected of a target of 4 gives 0.75.
			float[] ratios = new float[expansionData.ItemData.Count];
			float delta = 0f;
			int encountered = 0;

			for (int i = 0; i < ratios.Length; i++)
			{
				string id = expansionData.ItemData[i].id;
				int targetCount = expansionData.ItemData[i].count;
				int currentCount = 0;
				if (m_player.Greenhouse.Contains(id))
				{
					currentCount = m_player.Greenhouse[id].Count;
				}

				ratios[i] = Mathf.Clamp01((float)currentCount / (float)targetCount);

				if (currentCount >= targetCount)
				{
					encountered++;
				}
				else
				{
					// Holds the shortfall of the last unfinished tool only.
					delta = 1f - ratios[i];
				}
			}
				
			// If all but one have been encountered and the missing part
			// of the last one (1f - ratio) is within the target,
			// no tool is spawned for this group; otherwise pick randomly.
			if (encountered == ratios.Length - 1 && delta <= BeldabexResources.ToolConfigs.m_spawnTarget)
			{
				// do not spawn a tool for this group
			}
			else
			{
				return expansionData.ItemData[Random.Range(0, expansionData.ItemData.Count)].id;
			}

			// An empty string means no tool is offered this time.
			return string.Empty;
		}
	}
}
