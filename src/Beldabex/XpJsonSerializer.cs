/*
 * Builds Beldabex level data from a JSON table of factors, and saves and restores an experience
 * manager as JSON. FactoredXpDataProvider starts from base_xp and applies one entry of
 * level_factors per level. Each entry can scale the XP target and add item counts to the level's
 * StateData. The provider also indexes, per item id, the levels at which those items unlock.
 * XpJsonSerializer writes the current experience plus the current and next level data under its
 * Root key, and reads them back into a new ExperienceManager.
 */
using System;
using System.Collections.Generic;
using Alvotia.DataManagement;
using Alvotia.Parsing;
using Alvotia.Progression.Experience;
using SimpleJSON;
using UnityEngine;

namespace Beldabex
{
	public class FactoredXpDataProvider : ILevelDataProvider<BeldabexLevelData>
	{
		private Dictionary<string, List<int>> m_itemUnlockLevels = new Dictionary<string, List<int>>();

		private SimpleJSON.JSONNode root;
		/// <summary>
		/// This XP target is used only when the JSON could not be parsed.
		/// </summary>
		protected int m_targetXpDefault = 30;

		public FactoredXpDataProvider(string json)
		{
			root = JSON.Parse(json);
			LoadItemUnlockLevels(json);
		}

		public BeldabexLevelData GetLevelData(int level)
		{
			// This object keeps the requested level and the default target only when root is null.
			// Otherwise both are rebuilt from base_xp below.
			BeldabexLevelData levelData = new BeldabexLevelData(level, m_targetXpDefault);
			List<string> keys = new List<string>();
			if( root != null )
			{
				int target = root["base_xp"].AsInt;
				levelData.Level = 0;
				levelData.ExperienceTarget = target;

				JSONNode factors = root["level_factors"];

				// Each pass applies level_factors[i], and past the end of the array the last entry
				// is reused. Example with base_xp 30 and factors [{xp_factor 1.5}, {xp_factor 2}]:
				// level 3 gives 30 → 45 → 90 → 180. Level 0 keeps the target at base_xp.
				for( int i = 0; i < level; i++)
				{
					// LevelData doesn't know about the progression, just add it ourselves
					levelData.Level++;

					JSONNode data = (i < factors.Count) ? factors[i] : factors[factors.Count-1];
					keys.Clear();
					keys.AddRange(data.Keys);

					if( keys.Contains("xp_factor") )
					{
						JSONNode xpFactorNode = data["xp_factor"];

						// Fractions round upward: 25 with factor 1.5 gives 37.5, which is stored
						// as 38.
						levelData.ExperienceTarget = (int)Math.Ceiling(xpFactorNode.AsFloat * levelData.ExperienceTarget);
					}

					if( keys.Contains("data") )
					{
						JSONNode dataNode = data["data"];
						foreach( JSONNode state in dataNode.AsArray )
						{
							string id = (string)state["id"];
							BeldabexResources.BeldabexTag tag = BeldabexResources.StringToTag((string)state["tag"]);
							int count = state["val"].AsInt;

							// Counts add up across levels, so StateData holds the total granted
							// from level 1 to the requested level. Levels past the end of the
							// array add the last entry's counts again.
							if( !levelData.StateData.ContainsKey(id) )
							{
								levelData.StateData[id] = new StateData(id, (int)tag, count, true);
							}
							else
							{
								levelData.StateData[id].Count += count;
							}
						}
					}
				}
			}

			return levelData;
		}

		/// <summary>
		/// Reads in the level_factors for XP factors. Any level with data within the factors returns 
		/// that as an unlock for that level. Hackish.
		/// </summary>
		protected void LoadItemUnlockLevels(string m_json)
		{
			if( m_json != string.Empty )
			{
				JSONNode root = JSON.Parse(m_json);
				if( root != null )
				{
					JSONNode factors = root["level_factors"];
					for( int i = 0; i < factors.Count; i++ )
					{
						JSONArray levelDataArray = factors[i]["data"].AsArray;

						if( levelDataArray != null )
						{
							for( int j = 0; j < levelDataArray.Count; j++ )
							{
								string id = (string)levelDataArray[j]["id"];
								int val = levelDataArray[j]["val"].AsInt;

								// Levels are stored as i + 1 because index 0 describes reaching
								// level 1. On an id's first appearance its level is added once
								// before the per-count loop. Index 0 of the list is therefore the
								// first unlock level, and the following entries hold one level per
								// counted unlock. Example: val 2 at index 0 and val 1 at index 2
								// gives [1, 1, 1, 3].
								if( !m_itemUnlockLevels.ContainsKey(id) )
								{
									m_itemUnlockLevels.Add(id, new List<int>());
									m_itemUnlockLevels[id].Add(i + 1);
								}

								//Add one of each unlock for each count..i.e., "furniture_set_2": 4 = 1 unlock level becomes 4 unlock level
								for( int k = 0; k < val; k++ )
								{
									m_itemUnlockLevels[id].Add(i + 1);
								}
							}
						}
					}
				}
			}
		}

		public int GetUnlockLevel(string unlockableID)
		{
			List<int> unlockList = null;
			m_itemUnlockLevels.TryGetValue(unlockableID, out unlockList);
			// Returns the first unlock level, or 0 for an unknown id.
			return (unlockList != null && unlockList.Count > 0) ? unlockList[0] : 0;
		}

		public int GetUnlockLevel(string unlockableID, int count)
		{
			if( count < 0 ) return 0;

			List<int> unlockList = null;
			m_itemUnlockLevels.TryGetValue(unlockableID, out unlockList);

			if( unlockList == null ) return 0;

			// Uses the list built in LoadItemUnlockLevels. With [1, 1, 1, 3], count 3 gives 3 and
			// count 4 gives 0, as do unknown ids and negative counts.
			return (count < unlockList.Count) ? unlockList[count] : 0;
		}
	}

	public class BeldabexLevelData : LevelData
	{
		public BeldabexLevelData() : this(0, 0) { }
		public BeldabexLevelData(int level, int experience) : base(level, experience) { }
	}

	public class XpJsonSerializer : IJsonSerializer<ExperienceManager<BeldabexLevelData>>
	{
		public XpJsonSerializer(string root)
		{
			this.Root = root;
		}

		public string Root { get; set; }

		protected string m_level = "lvl";
		protected string m_xp = "xp";
		protected string m_xpTarget = "target";

		#region XpJsonSerializer

		public string Serialize(ExperienceManager<BeldabexLevelData> xpManager)
		{
			SimpleJSON.JSONNode root = new SimpleJSON.JSONClass();
			// The manager node is nested under the Root key, which Deserialize reads back.
			root[this.Root] = CreateManagerNode(xpManager);

			string json = root.ToString();
			return json;
		}

		public virtual SimpleJSON.JSONNode CreateManagerNode(ExperienceManager<BeldabexLevelData> manager)
		{
			SimpleJSON.JSONNode root = new SimpleJSON.JSONClass();

			// Numbers are written as strings, and AsInt parses them back when reading.
			root[m_xp] = manager.Experience.ToString();

			BeldabexLevelData data = manager.LevelData;
			if( data != null )
			{
				root[("data")] = CreateLevelDataNode(data);
			}

			data = manager.NextLevelData;
			if( data != null )
			{
				root[("next_data")] = CreateLevelDataNode(data);
			}

			return root;
		}

		protected SimpleJSON.JSONNode CreateLevelDataNode(BeldabexLevelData data)
		{
			JSONClass root = new JSONClass();
			root[("lvl")] = data.Level.ToString();
			root[("trgt")] = data.ExperienceTarget.ToString();

			JSONArray stateDataArray = new JSONArray();
			foreach( KeyValuePair<string, StateData> state in data.StateData )
			{
				JSONClass stateNode = new JSONClass();
				stateNode["id"] = state.Value.ID;
				stateNode["tag"] = BeldabexResources.TagToString((BeldabexResources.BeldabexTag)state.Value.Tag);
				stateNode["val"] = state.Value.Count.ToString();

				stateDataArray.Add(state.Key, stateNode);
			}
			root[("data")] = stateDataArray;

			return root;
		}

		public ExperienceManager<BeldabexLevelData> Deserialize(string json)
		{
			JSONNode root = JSON.Parse(json);

			// Returns null when the text does not parse or has no valid node under Root.
			if( !JsonUtil.IsNodeValid(root, new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileLineNumber()) )
			{
				// Parsing failed
				return null;
			}

			JSONNode xpNode = root[this.Root];
			if( !JsonUtil.IsNodeValid(xpNode, new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileLineNumber()) )
			{
				// This shouldn't fail as we always want to create experience
				// unless json parsing failed, but we will leave in case we
				// decide to create experience data later
				return null;
			}

			return CreateManager(xpNode);
		}

		public virtual ExperienceManager<BeldabexLevelData> CreateManager(JSONNode root)
		{
			ExperienceManager<BeldabexLevelData> manager = null;

			if( !JsonUtil.IsNodeValid(root, new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileLineNumber()) )
			{
				// An invalid node is logged, and null is returned instead of a manager.
				Debug.LogFormat("XpJsonSerializer.CreateManager: Node failed to load {0}", root);
			}
			else
			{
				manager = new ExperienceManager<BeldabexLevelData>();

				int experience = root["xp"].AsInt;
				BeldabexLevelData currentLevelData = CreateLevelData(root["data"]);
				// If next_data is absent, CreateLevelData returns level data with zero values.
				BeldabexLevelData nextLevelData = CreateLevelData(root["next_data"]);
				manager.Initialize(experience, currentLevelData, nextLevelData);
			}

			return manager;
		}

		protected BeldabexLevelData CreateLevelData(JSONNode node)
		{
			BeldabexLevelData levelData = new BeldabexLevelData();
			// Absent keys are skipped, so Level and ExperienceTarget keep the zeros from the
			// parameterless constructor.
			if( node["lvl"] != null )
			{
				levelData.Level = node["lvl"].AsInt;
			}

			if( node["trgt"] != null )
			{
				levelData.ExperienceTarget = node["trgt"].AsInt;
			}

			JSONArray stateDataArray = null;
			if( node["data"] != null )
			{
				stateDataArray = node["data"].AsArray;
			}

			if( stateDataArray != null )
			{
				foreach( JSONNode state in stateDataArray )
				{
					string id = (string)state["id"];
					int tag = (int)BeldabexResources.StringToTag(JsonUtil.ValidateString((string)state["tag"], string.Empty));
					int count = state["val"].AsInt;
					// Unlike GetLevelData, a repeated id here overwrites the earlier entry instead
					// of adding to its count.
					levelData.StateData[id] = new StateData(id, tag, count, false);
				}
			}

			return levelData;
		}

		#endregion
	}
}
