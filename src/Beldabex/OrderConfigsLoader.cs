/*
 * Builds an OrderConfigs from JSON text. Top-level numbers are read first, and the limits on type
 * counts and per-type quantity are reconciled into loader fields. Those fields persist across
 * calls and also seed the base entry of each difficulty's threshold list, so they must be updated
 * before the difficulty configs load. Score rows are then chained from the base score, the
 * difficulty cycle is filled in file order, and arrangement upgrade distributions are stored as
 * defaults and per-id overrides. Within each difficulty, threshold entries are applied in
 * ascending order, and each inherits any field it leaves unset from the entry before it.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;
using Alvotia.Parsing;

namespace Beldabex
{
	public class OrderConfigsLoader
	{
		public const string k_baseScore = "base";
		public const string k_maxQuantity = "flwr_quan";
		public const string k_minTypes = "min_flwr_type";
		public const string k_maxTypes = "max_flwr_type";
		public const string k_coinPercentage = "coins";
		public const string k_resourceSwing = "swing";
		public const string k_trashCooldown = "cooldown";
		public const string k_penaltyCost = "penalty_val";
		public const string k_penaltyCurrencyID = "penalty_id";
		public const string k_scoreBuffers = "buffers";
		public const string k_difficultyCycle = "cycle";
		public const string k_orderTypes = "types";
		public const string k_numberOfFlowerTypes = "flowers";
		public const string k_minFlowers = "min";
		public const string k_maxFlowers = "max";
		public const int k_esyBuffer = 0;
		public const int k_medBuffer = 1;
		public const int k_hrdBuffer = 2;
		public const string k_arngOrderScoreMult = "arng_order_score_mult";
		public const string k_flwrOrderRewardMult = "flwr_order_reward_mult";
		public const string k_arngOrderRewardMult = "arng_order_reward_mult";
		public const string k_minFlowerOrderPercent = "min_flwr";
		public const string k_minArrangementOrderPercent = "min_arng";
		public const string k_arrangementOrderRatio = "arng_ratio";
		public const string k_arngMinCustomQty = "arng_min_custom_qty";

		public const string k_arngDist = "arng_dist";
		public const string k_default = "default";
		public const string k_overrides = "overrides";
		public const string k_id = "id";
		public const string k_dist = "dist";
		public const string k_probability = "prob";
		public const string k_transition = "trans";

		const string k_unpurchasedFlowerLowerPercentile = "unpurch_lq";
		const string k_threshold = "threshold";
		const string k_minUniqueFlowerTypes = "min_uniq_flwr_types";
		const string k_maxUniqueFlowerTypes = "max_uniq_flwr_types";
		const string k_maxFlowersPerTypes = "max_flwrs_per_type";
		const string k_inspectionTypes = "inspect_types";
		const string k_priorityColours = "colours";
		const string k_duplicateRatio = "dup_ratio";

		const string k_easy_shortname = "esy";
		const string k_medium_shortname = "med";
		const string k_hard_shortname = "hrd";

		const string k_easyConfigs = "esy_configs";
		const string k_mediumConfigs = "med_configs";
		const string k_hardConfigs = "hrd_configs";

		/// <summary>
		/// These carry over between calls on the same instance, so a later JSON that omits a limit
		/// keeps the value from the earlier one.
		/// </summary>
		protected int m_globalOrderMinTypes = 2;
		protected int m_globalOrderMaxTypes = 4;
		protected int m_globalOrderMaxQuantityPerType = 50;

		public OrderConfigsLoader()
		{

		}

		public virtual OrderConfigs CreateConfigsFromJson(string json)
		{
			var info = JSON.Parse(json);

			// An invalid root node returns null instead of a config.
			if (!JsonUtil.IsNodeValid(
				node: info,
				caller: new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileLineNumber()))
			{
				return null;
			}

			// The key list lets the float settings below tell a missing key from an explicit 0 and
			// fall back to their defaults.
			List<string> fields = new List<string>(info.Keys);

			int baseScore = info[k_baseScore].AsInt;
			int maxQuantity = info[k_maxQuantity].AsInt;
			int minTypes = info[k_minTypes].AsInt;
			int maxTypes = info[k_maxTypes].AsInt;
			int trashCooldown = info[k_trashCooldown].AsInt;
			int penaltyCost = info[k_penaltyCost].AsInt;
			// A value of 0 or less (including a missing key) keeps the current field. The minimum
			// is capped by the configured maximum when one is given, else by the current maximum,
			// and the maximum below then uses that minimum.
			m_globalOrderMinTypes = minTypes > 0 ? Mathf.Min(minTypes, maxTypes > 0 ? maxTypes : m_globalOrderMaxTypes) : m_globalOrderMinTypes;
			// Example: min 5 with max 3 gives min 3 and max 3. Min 2 with max 0 gives min 2 and
			// keeps the earlier max of 4.
			m_globalOrderMaxTypes = maxTypes > 0 ? Mathf.Max(maxTypes, m_globalOrderMinTypes) : m_globalOrderMaxTypes;
			m_globalOrderMaxQuantityPerType = maxQuantity > 0 ? maxQuantity : m_globalOrderMaxQuantityPerType;
			float coinRatio = info[k_coinPercentage].AsFloat;
			float rewardSwing = info[k_resourceSwing].AsFloat;
			string penaltyCurrencyID = info[k_penaltyCurrencyID];

			float arrangementOrderScoreMultiplier = fields.Contains(k_arngOrderScoreMult) ? info[k_arngOrderScoreMult].AsFloat : 2.0f;
			float flowerOrderRewardMultiplier = fields.Contains(k_flwrOrderRewardMult) ? info[k_flwrOrderRewardMult].AsFloat : 1.0f;
			float arrangementOrderRewardMultiplier = fields.Contains(k_arngOrderRewardMult) ? info[k_arngOrderRewardMult].AsFloat : 1.0f;
			// Read without a presence check, so a missing key gives 0.
			int arrangementMinCustomQuantity = info[k_arngMinCustomQty].AsInt;
			float minFlowerOrderPercent = fields.Contains(k_minFlowerOrderPercent) ? info[k_minFlowerOrderPercent].AsFloat : 0.33f;
			float minArrangementOrderPercent = fields.Contains(k_minArrangementOrderPercent) ? info[k_minArrangementOrderPercent].AsFloat : 0.33f;
			float arrangementOrderRatio = fields.Contains(k_arrangementOrderRatio) ? info[k_arrangementOrderRatio].AsFloat : 0.50f;

			Dictionary<OrderData.Difficulty, List<OrderConfigs.OrderTypeConfig>> orderTypeConfig = null;
			// Must run after the global limits above are set, because each difficulty's base entry
			// copies them.
			LoadOrderDifficultyConfigs(info, out orderTypeConfig);

			OrderConfigs configs = new OrderConfigs(
				trashCooldown: trashCooldown,
				baseScore: baseScore,
				maxQuantity: m_globalOrderMaxQuantityPerType,
				minTypes: m_globalOrderMinTypes,
				maxTypes: m_globalOrderMaxTypes,
				coinRatio: coinRatio,
				rewardSwing: rewardSwing,
				refreshPenalty: new KeyValuePair<string, int>(penaltyCurrencyID, penaltyCost),
				arrangementOrderScoreMultiplier: arrangementOrderScoreMultiplier,
				flowerOrderRewardMultiplier: flowerOrderRewardMultiplier,
				arrangementOrderRewardMultiplier: arrangementOrderRewardMultiplier,
				arrangementMinCustomQuantity: arrangementMinCustomQuantity,
				minFlowerOrderPercent: minFlowerOrderPercent,
				minArrangementOrderPercent: minArrangementOrderPercent,
				arrangementOrderRatio: arrangementOrderRatio,
				orderTypeConfig: orderTypeConfig
			);

			// set scoring buffers
			JSONArray buffersArray = null;
			int arraySize = 0;
			buffersArray = info[k_scoreBuffers].AsArray;
			arraySize = buffersArray.Count;
			configs.m_scoreBuffers.Capacity = arraySize;

			// Seed row: only its easy score feeds the chain, so the first configured row is
			// computed from baseScore.
			OrderScoreBuffers bufferData = new OrderScoreBuffers(
				easyScore: baseScore,
				mediumScore: 0,
				hardScore: 0
			);

			JSONArray bufferArray;
			for (int i = 0; i < arraySize; ++i)
			{
				bufferArray = buffersArray[i].AsArray;

				// The properties end up holding only the last row's multipliers, clamped to at
				// least 1. GetOrderBuffers uses them to extrapolate rows beyond the configured
				// ones.
				configs.DefaultEasyMultiplier = bufferArray[k_esyBuffer].AsFloat;
				float esyBuffer = bufferArray[k_esyBuffer].AsFloat;

				configs.DefaultMediumMultiplier = bufferArray[k_medBuffer].AsFloat;
				float medBuffer = bufferArray[k_medBuffer].AsFloat;

				configs.DefaultHardMultiplier = bufferArray[k_hrdBuffer].AsFloat;
				float hrdBuffer = bufferArray[k_hrdBuffer].AsFloat;

				// The raw, unclamped values are used here. Example: baseScore 100 with rows [1,
				// 1.5, 2] then [1.2, 1.5, 2] gives 100/150/200 and then 120/150/200, since both
				// rows scale the easy score of 100.
				bufferData = OrderConfigs.CreateScoreBuffers(bufferData.m_easyScore, esyBuffer, medBuffer, hrdBuffer);
				configs.m_scoreBuffers.Add(bufferData);
			}

			// difficulty cycle
			buffersArray = info[k_difficultyCycle].AsArray;
			arraySize = buffersArray.Count;
			for (int i = 0; i < arraySize; ++i)
			{
				// Entries are appended in file order.
				configs.m_difficultyCycle.Add(OrderData.StringToDifficulty(buffersArray[i]));
			}

			// arrangement distributions
			LoadArrangementDistributions(info[k_arngDist], ref configs);

			return configs;
		}

		void LoadOrderDifficultyConfigs(JSONNode node, out Dictionary<OrderData.Difficulty, List<OrderConfigs.OrderTypeConfig>> orderTypeConfig)
		{
			// All three difficulties always get a list, even when their section is missing.
			orderTypeConfig = new Dictionary<OrderData.Difficulty, List<OrderConfigs.OrderTypeConfig>>(3);

			orderTypeConfig[OrderData.Difficulty.Easy] = LoadOrderDifficultyConfig(node[k_easyConfigs], OrderData.Difficulty.Easy);
			orderTypeConfig[OrderData.Difficulty.Medium] = LoadOrderDifficultyConfig(node[k_mediumConfigs], OrderData.Difficulty.Medium);
			orderTypeConfig[OrderData.Difficulty.Hard] = LoadOrderDifficultyConfig(node[k_hardConfigs], OrderData.Difficulty.Hard);
		}

		List<OrderConfigs.OrderTypeConfig> LoadOrderDifficultyConfig(JSONNode node, OrderData.Difficulty difficulty)
		{
			// The base entry has threshold -1, so GetOrderTypeConfigForDifficulty finds a match
			// for any index of -1 or more. Its limits come from the global fields.
			var configSet = new List<OrderConfigs.OrderTypeConfig>() { new OrderConfigs.OrderTypeConfig(
				threshold: -1,
				allowUnpurchasedFlowers: 1.0f,
				minUniqueFlowerTypes: m_globalOrderMinTypes,
				maxUniqueFlowerTypes: m_globalOrderMaxTypes,
				maxFlowerPerTypes: m_globalOrderMaxQuantityPerType,
				priorityColours: null,
				duplicateRatio: 1.0f)
			};

			// cfg always holds the previously built entry, which supplies the values an entry
			// omits.
			OrderConfigs.OrderTypeConfig cfg = configSet[0];

			if (node != null)
			{
				JSONArray arrayNode = node["threshold_data"].AsArray;
				if (arrayNode != null)
				{
					int nodeArraySize = arrayNode.Count;
					var thresholdIndexPair = new List<Indexer>(nodeArraySize);
					for (int i = 0; i < nodeArraySize; ++i)
					{
						JSONNode childNode = arrayNode[i];
						int value = childNode[k_threshold].AsInt;
						// The first occurrence of a threshold wins, and later duplicates are
						// logged and skipped. A missing threshold reads as 0 here and below, so it
						// collides with an explicit 0.
						var index = thresholdIndexPair.Find(a => a.Value == value);
						if (index == null)
						{
							int nodeIndex = i;
							thresholdIndexPair.Add(new Indexer(value, nodeIndex));
						}
						else
						{
							Debug.LogErrorFormat("Entry already exists for value:{0} in difficulty:{1}. Ignoring values at index:{2} due to threshold conflict.", value, difficulty, i);
						}
					}

					// Sorting ascending makes inheritance flow from lower thresholds to higher
					// ones. Values are unique after the check above.
					thresholdIndexPair.Sort((a, b) => { return a.Value > b.Value ? 1 : -1; });

					nodeArraySize = thresholdIndexPair.Count;
					configSet.Capacity += nodeArraySize;
					for (int i = 0; i < nodeArraySize; ++i)
					{
						// Indexer.Index points back to the original array position of the sorted
						// entry.
						JSONNode childNode = arrayNode[thresholdIndexPair[i].Index];

						if (childNode != null)
						{
							List<string> thresholdFields = new List<string>(childNode.Keys);

							int threshold = thresholdFields.Contains(k_threshold) ? childNode[k_threshold].AsInt : 0;
							// Clamped to 0..1 when given; otherwise inherited from the previous
							// entry.
							float allowUnpurchased = thresholdFields.Contains(k_unpurchasedFlowerLowerPercentile) ? Mathf.Clamp01(childNode[k_unpurchasedFlowerLowerPercentile].AsFloat) : cfg.m_allowUnpurchasedFlowerLowerPercentile;
							int minUniqueFlowerTypes = childNode[k_minUniqueFlowerTypes].AsInt;
							// A zero, negative or missing count inherits the previous entry's
							// value. Min and max are left as read, and GenerateUniqueFlowerCount
							// handles a min above max.
							minUniqueFlowerTypes = minUniqueFlowerTypes > 0 ? minUniqueFlowerTypes : cfg.m_minUniqueFlowerTypes;
							int maxUniqueFlowerTypes = childNode[k_maxUniqueFlowerTypes].AsInt;
							maxUniqueFlowerTypes = maxUniqueFlowerTypes > 0 ? maxUniqueFlowerTypes : cfg.m_maxUniqueFlowerTypes;
							int maxFlowersPerTypes = childNode[k_maxFlowersPerTypes].AsInt;
							maxFlowersPerTypes = maxFlowersPerTypes > 0 ? maxFlowersPerTypes : cfg.m_maxFlowersPerTypes;

							// Inherited by reference unless the key is present with an array, in
							// which case a new list is built from the colour names.
							List<FlowerEntry.FlowerColour> priorityColours = cfg.m_priorityTypes;
							if (thresholdFields.Contains(k_priorityColours))
							{
								JSONArray priorityColoursArray = childNode[k_priorityColours].AsArray;
								if (priorityColoursArray != null)
								{
									int colourCount = priorityColoursArray.Count;
									priorityColours = new List<FlowerEntry.FlowerColour>(colourCount);
									for (int j = 0; j < colourCount; ++j)
									{
										priorityColours.Add(FlowerEntry.StringToColour(priorityColoursArray[j]));
									}
								}
							}

							float duplicateRatio = thresholdFields.Contains(k_duplicateRatio) ? childNode[k_duplicateRatio].AsFloat : cfg.m_duplicateRatio;
							// Example: a threshold-0 entry with max_uniq_flwr_types 3, followed by
							// a threshold-10 entry without that key, gives the threshold-10 entry
							// a maximum of 3.
							cfg = new OrderConfigs.OrderTypeConfig(threshold, allowUnpurchased, minUniqueFlowerTypes, maxUniqueFlowerTypes, maxFlowersPerTypes, priorityColours, duplicateRatio);
							configSet.Add(cfg);
						}
					}
					thresholdIndexPair = null;
				}
			}

			// Returned in ascending threshold order; the OrderConfigs constructor sorts it
			// descending.
			return configSet;
		}

		OrderData.Difficulty TypeShortNameToDifficulty(string typeShortname)
		{
			switch (typeShortname)
			{
				case k_easy_shortname: return OrderData.Difficulty.Easy;
				case k_medium_shortname: return OrderData.Difficulty.Medium;
				case k_hard_shortname: return OrderData.Difficulty.Hard;
				// Any short name other than the three constants maps to Undefined.
				default: return OrderData.Difficulty.Undefined;
			}
		}

		/// <summary>
		/// List position i is the distribution for upgrade count i + 1, matching the lookup in
		/// GetRandomUpgradeCount.
		/// </summary>
		private void LoadArrangementDistributions(JSONNode distNode, ref OrderConfigs configs)
		{
			var distArray = distNode[k_default].AsArray;
			// An empty or missing default array leaves the stored defaults untouched.
			if (distArray.Count > 0)
			{
				var arrangUpgradeDist = new ArrangementUpgradeDistribution[distArray.Count];
				for (int i = 0; i < distArray.Count; i++)
				{
					// Default probabilities are clamped to 0..1.
					float probability = Mathf.Clamp01(distArray[i][k_probability].AsFloat);
					int transition = distArray[i][k_transition].AsInt;
					arrangUpgradeDist[i] = new ArrangementUpgradeDistribution(probability, transition);
				}
				configs.SetDefaultUpgradeDistributions(arrangUpgradeDist);
			}

			var overrideArray = distNode[k_overrides].AsArray;
			for (int i = 0; i < overrideArray.Count; i++)
			{
				string id = JsonUtil.ValidateString(overrideArray[i][k_id], string.Empty);
				distArray = overrideArray[i][k_dist].AsArray;
				// An override with an empty dist array is skipped, which keeps any list already
				// stored for that id. A non-empty array replaces that list.
				if (distArray.Count > 0)
				{
					var arrangUpgradeDist = new ArrangementUpgradeDistribution[distArray.Count];
					for (int j = 0; j < distArray.Count; j++)
					{
						float probability = distArray[j][k_probability].AsFloat;
						int transition = distArray[j][k_transition].AsInt;
						arrangUpgradeDist[j] = new ArrangementUpgradeDistribution(probability, transition);
					}
					configs.SetUpgradeDistribution(id, arrangUpgradeDist);
				}

			}
		}

		/// <summary>
		/// Pairs a threshold value with its position in the JSON array, so entries can be sorted by
		/// threshold and still be read from their original node.
		/// </summary>
		class Indexer
		{
			public Indexer(int value, int index)
			{
				this.Value = value;
				this.Index = index;
			}

			#region Properties

			public int Value { get; set; }

			#endregion

			#region Properties

			public int Index { get; set; }

			#endregion
		}
	}
}
