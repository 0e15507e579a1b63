/*
 * Holds the tuned numbers used to generate orders and answers the lookups made while building one.
 * Score rows are kept per level index, which is player level minus one, and are extended on demand
 * from the last row using the stored easy, medium and hard multipliers. Each difficulty's
 * OrderTypeConfig list is sorted by descending threshold in the constructor, so the lookup can
 * stop at the first threshold the caller reaches. Upgrade distributions, defaults plus
 * per-arrangement overrides, feed GetRandomUpgradeCount. That method builds two weighted pools and
 * blends them by how many levels have passed since the top upgrade unlocked.
 */
using UnityEngine;
using System.Collections.Generic;
using Alvotia;
using Alvotia.Parsing;

namespace Beldabex
{
	public class OrderConfigs
	{
		/// <summary>
		/// The only constructor assigns every readonly field, so these initializer values are
		/// always overwritten.
		/// </summary>
		public readonly int m_trashCooldown = 20 * 60;
		public readonly int m_baseOrderScore;
		public readonly int m_maxQuantity;
		public readonly int m_minTypes = 2;
		public readonly int m_maxTypes = 6;
		public readonly float m_coinRatio;
		public readonly float m_rewardSwing;
		public readonly KeyValuePair<string, int> m_orderRefreshPenalty = new KeyValuePair<string, int>("gems", 5);
		/// <summary>
		/// One row per level index. GetOrderBuffers appends to this list when asked for an index
		/// past its end, so the list grows during play.
		/// </summary>
		public List<OrderScoreBuffers> m_scoreBuffers = new List<OrderScoreBuffers>();

		/// <summary>
		/// Each list is reordered by descending m_threshold in the constructor, and
		/// GetOrderTypeConfigForDifficulty relies on that order.
		/// </summary>
		Dictionary<OrderData.Difficulty, List<OrderTypeConfig>> m_orderTypeConfig;
		OrderTypeConfig m_defaultOrderTypeConfig;

		float m_esyMultiplier = 1.0f;
		float m_medMultiplier = 1.0f;
		float m_hrdMultiplier = 1.0f;

		/// <summary>
		/// Setters raise values below 1.0 to 1.0, so extrapolated easy scores never fall below the
		/// previous row's easy score when scores are non-negative. For example, setting 0.8 stores
		/// 1.0.
		/// </summary>
		public float DefaultEasyMultiplier { get { return m_esyMultiplier; } set { m_esyMultiplier = value < 1.0f ? 1.0f : value; } }
		public float DefaultMediumMultiplier { get { return m_medMultiplier; } set { m_medMultiplier = value < 1.0f ? 1.0f : value; } }
		public float DefaultHardMultiplier { get { return m_hrdMultiplier; } set { m_hrdMultiplier = value < 1.0f ? 1.0f : value; } }

		public List<OrderLayoutData> m_orderTypes = new List<OrderLayoutData>();
		public CarouselList<OrderData.Difficulty> m_difficultyCycle = new CarouselList<OrderData.Difficulty>(0);

		public readonly float m_arrangementOrderScoreMultiplier = 2.0f;
		public readonly float m_flowerOrderRewardMultiplier = 1.0f;
		public readonly float m_arrangementOrderRewardMultiplier = 1.0f;
		public readonly int m_arrangementMinCustomQuantity = 3;
		public readonly float m_minFlowerOrderPercent = 0.33f;
		public readonly float m_minArrangementOrderPercent = 0.33f;
		public readonly float m_arrangementOrderRatio = 0.5f;

		List<ArrangementUpgradeDistribution> m_defaultUpgradeDistributions = new List<ArrangementUpgradeDistribution>();
		Dictionary<string, List<ArrangementUpgradeDistribution>> m_upgradeDistributions = new Dictionary<string, List<ArrangementUpgradeDistribution>>();

		public OrderConfigs(
			int trashCooldown,
			int baseScore,
			int maxQuantity,
			int minTypes,
			int maxTypes,
			float coinRatio,
			float rewardSwing,
			KeyValuePair<string, int> refreshPenalty,
			float arrangementOrderScoreMultiplier,
			float flowerOrderRewardMultiplier,
			float arrangementOrderRewardMultiplier,
			int arrangementMinCustomQuantity,
			float minFlowerOrderPercent,
			float minArrangementOrderPercent,
			float arrangementOrderRatio,
			Dictionary<OrderData.Difficulty, List<OrderTypeConfig>> orderTypeConfig
		)
		{
			m_trashCooldown = trashCooldown;
			m_baseOrderScore = baseScore;
			m_maxQuantity = maxQuantity;
			m_minTypes = minTypes;
			m_maxTypes = maxTypes;
			m_coinRatio = coinRatio;
			m_rewardSwing = rewardSwing;
			m_orderRefreshPenalty = refreshPenalty;
			m_arrangementOrderScoreMultiplier = arrangementOrderScoreMultiplier;
			m_flowerOrderRewardMultiplier = flowerOrderRewardMultiplier;
			m_arrangementOrderRewardMultiplier = arrangementOrderRewardMultiplier;
			m_arrangementMinCustomQuantity = arrangementMinCustomQuantity;
			m_minFlowerOrderPercent = minFlowerOrderPercent;
			m_minArrangementOrderPercent = minArrangementOrderPercent;
			m_arrangementOrderRatio = arrangementOrderRatio;

			m_orderTypeConfig = orderTypeConfig;

			foreach (var difficultyConfigList in m_orderTypeConfig)
			{
				var list = difficultyConfigList.Value;
				if (list != null)
				{
					// The comparer puts the larger threshold first, so thresholds 0, 10 and 5
					// become 10, 5 and 0.
					list.Sort((a, b) => { return a.m_threshold <= b.m_threshold ? 1 : -1; });
				}
			}

			m_defaultOrderTypeConfig = new OrderTypeConfig(
				threshold: 0,
				allowUnpurchasedFlowers: 1.0f,
				minUniqueFlowerTypes: m_minTypes,
				maxUniqueFlowerTypes: m_maxTypes,
				maxFlowerPerTypes: m_maxQuantity,
				priorityColours: null,
				duplicateRatio: 1.0f
			);
		}

		public OrderScoreBuffers GetOrderBuffers(int index)
		{
			// An empty table returns an all-zero row without storing it, so every later call warns
			// again.
			if (m_scoreBuffers == null || m_scoreBuffers.Count <= 0)
			{
				Debug.LogWarning("OrderConfigs.GetOrderBuffers: m_scoreBuffers is empty");
				return new OrderScoreBuffers(0, 0, 0);
			}

			OrderScoreBuffers buffer = new OrderScoreBuffers();
			if (index < m_scoreBuffers.Count)
			{
				buffer = m_scoreBuffers[index];
			}
			else // index not found so create
			{
				// find last valid and generate from there
				int LAST_VALID_INDEX = m_scoreBuffers.Count - 1;
				// Example: with rows 0 to 2 stored and index 5, dist is 3. Rows 3, 4 and 5 are
				// generated and appended, and the last one is returned.
				int dist = index - LAST_VALID_INDEX;
				buffer = m_scoreBuffers[LAST_VALID_INDEX];

				for (int i = 0; i < dist; i++)
				{
					// Each new row is derived only from the previous row's easy score. Easy 100
					// with multipliers 1.1, 1.5 and 2.0 gives 110, 150 and 200, and the next row
					// starts from 110.
					buffer = CreateScoreBuffers(buffer.m_easyScore, m_esyMultiplier, m_medMultiplier, m_hrdMultiplier);
					m_scoreBuffers.Add(buffer);
				}
			}

			return buffer;
		}

		public OrderScoreBuffers GetOrderBuffers(Player player)
		{
			return GetOrderBuffers(player.Experience.Level - 1);
		}

		public int GetScore(int bufferIndex)
		{
			// The difficulty comes from the carousel's GetNextItem rather than from the caller, so
			// this overload reads shared cycle state on every call.
			return GetScoreForDifficulty(bufferIndex, m_difficultyCycle.GetNextItem());
		}

		public int GetScore(Player player)
		{
			return GetScore(player.Experience.Level - 1);
		}

		public int GetScoreForDifficulty(int bufferIndex, OrderData.Difficulty difficulty)
		{
			OrderScoreBuffers score_bufs = GetOrderBuffers(bufferIndex);
			int score = 0;

			switch (difficulty)
			{
				case OrderData.Difficulty.Medium:
					score = score_bufs.m_mediumScore;
					break;
				case OrderData.Difficulty.Hard:
					score = score_bufs.m_hardScore;
					break;
				// Easy and any other value, such as Undefined, fall through to the easy score.
				default:
					score = score_bufs.m_easyScore;
					break;
			}

			return score;
		}

		public int GetScoreForDifficulty(Player player, OrderData.Difficulty difficulty)
		{
			return GetScoreForDifficulty(player.Experience.Level - 1, difficulty);
		}

		/// <summary>
		/// Returns the entry with the highest threshold that does not exceed thresholdIndex.
		/// Example: with thresholds sorted as 10, 5 and -1, index 7 gives the threshold-5 entry and
		/// index 3 gives the -1 entry.
		/// </summary>
		public OrderTypeConfig GetOrderTypeConfigForDifficulty(OrderData.Difficulty difficulty, int thresholdIndex)
		{
			// This default is kept when the dictionary, the difficulty's list or a matching
			// threshold is absent.
			OrderTypeConfig cfg = m_defaultOrderTypeConfig;
			if (m_orderTypeConfig != null)
			{
				if (m_orderTypeConfig.ContainsKey(difficulty))
				{
					List<OrderTypeConfig> list = m_orderTypeConfig[difficulty];
					if (list != null)
					{
						int l = list.Count;
						for (int i = 0; i < l; ++i)
						{
							OrderTypeConfig currCfg = list[i];
							// Taking the first hit gives the highest reachable threshold only
							// because the constructor sorted the list from high to low.
							if (thresholdIndex >= currCfg.m_threshold)
							{
								cfg = currCfg;
								break;
							}
						}
					}
				}
			}

			return cfg;
		}

		/// <summary>
		/// All three scores scale the same prevScore and are rounded to the nearest int. Medium and
		/// hard therefore do not compound from their own previous values.
		/// </summary>
		public static OrderScoreBuffers CreateScoreBuffers(float prevScore, float esyMul, float medMul, float hrdMul)
		{
			int esy = Mathf.RoundToInt(esyMul * prevScore);
			int med = Mathf.RoundToInt(medMul * prevScore);
			int hrd = Mathf.RoundToInt(hrdMul * prevScore);
			return new OrderScoreBuffers(esy, med, hrd);
		}

		public void SetDefaultUpgradeDistributions(IEnumerable<ArrangementUpgradeDistribution> qualityDistributions)
		{
			// Appends rather than replaces, so calling this twice keeps both sets.
			// SetUpgradeDistribution instead clears the id's list first.
			m_defaultUpgradeDistributions.AddRange(qualityDistributions);
		}

		public void SetUpgradeDistribution(string arrangementTypeId, IEnumerable<ArrangementUpgradeDistribution> qualityDistributions)
		{
			if (!m_upgradeDistributions.ContainsKey(arrangementTypeId))
			{
				m_upgradeDistributions.Add(arrangementTypeId, new List<ArrangementUpgradeDistribution>());
			}
			else
			{
				m_upgradeDistributions[arrangementTypeId].Clear();
			}
			m_upgradeDistributions[arrangementTypeId].AddRange(qualityDistributions);
		}

		/// <summary>
		/// Returns a read-only view of the stored list. An unknown id gets the default list.
		/// </summary>
		public IList<ArrangementUpgradeDistribution> GetUpgradeDistributions(string arrangementTypeId)
		{
			if (m_upgradeDistributions.ContainsKey(arrangementTypeId))
			{
				return m_upgradeDistributions[arrangementTypeId].AsReadOnly();
			}
			return m_defaultUpgradeDistributions.AsReadOnly();
		}

		public ArrangementUpgradeDistribution GetUpgradeDistribution(string arrangementTypeId, int qualityIndex)
		{
			// An override that exists but is too short for qualityIndex falls back to the default
			// list at that index. An index out of range in both lists yields a zeroed
			// distribution.
			if (m_upgradeDistributions.ContainsKey(arrangementTypeId) &&
				qualityIndex >= 0 && qualityIndex < m_upgradeDistributions[arrangementTypeId].Count)
			{
				return m_upgradeDistributions[arrangementTypeId][qualityIndex];
			}
			else if (qualityIndex >= 0 && qualityIndex < m_defaultUpgradeDistributions.Count)
			{
				return m_defaultUpgradeDistributions[qualityIndex];
			}

			return new ArrangementUpgradeDistribution();
		}

		/// <summary>
		/// Rolls how many upgrades an arrangement gets. The result runs from 0 up to the lower of
		/// entry.GetUpgradeMax(player) and the number of distributions for the entry.
		/// </summary>
		public int GetRandomUpgradeCount(ArrangementTypeEntry entry, Player player)
		{
			int upgradeMax = entry.GetUpgradeMax(player);
			if (upgradeMax > 0)
			{
				var qualityDists = GetUpgradeDistributions(entry.ID);
				if (upgradeMax > qualityDists.Count)
				{
					upgradeMax = qualityDists.Count;
				}

				if (upgradeMax == 0)
				{
					Debug.LogWarning(string.Format("No quality distributions found for {0}.", entry.ID));
					return 0;
				}

				// from knowledge of the upgrade count, players will generate
				// a random roll for the various chances for getting at least
				// the max limit of the upgrade in the current sitch

				WeightedRandom<int> maximumRandomPool = new WeightedRandom<int>();
				float remainder = 1.0f;
				// Walks results from upgradeMax down to 1, and each result takes its probability
				// of the share still unclaimed; 0 gets the rest. With probabilities [0.5, 0.4] and
				// upgradeMax 2, result 2 weighs 0.4, result 1 weighs 0.5 × 0.6 = 0.3 and result 0
				// weighs 0.3.
				for (int i = 0; i < upgradeMax; i++)
				{
					int currentResult = upgradeMax - i;
					// Entry i of the distribution list holds the chance for result i + 1.
					int probabilityIndex = currentResult - 1;
					float ratio = qualityDists[probabilityIndex].m_probability * remainder;
					maximumRandomPool.Add(currentResult, ratio);
					remainder -= ratio;
				}
				maximumRandomPool.Add(0, remainder);

				// if getting to get at least (new max - 1) upgrades, 
				// players will generate a random roll for the various 
				// probabilities for getting at least the max limit - 1 
				// of the upgrade count in the current sitch.
				// basically the same process but on a limit one less than the max 

				WeightedRandom<int> belowMaximumRandomPool = new WeightedRandom<int>();
				remainder = 1.0f;
				// The same walk, capped one lower. With the data above, result 1 weighs 0.5 and
				// result 0 weighs 0.5. When upgradeMax is 1 the loop does not run, and 0 gets the
				// full weight.
				for (int i = 0; i < upgradeMax - 1; i++)
				{
					int currentResult = upgradeMax - 1 - i;
					int probabilityIndex = currentResult - 1;
					float ratio = qualityDists[probabilityIndex].m_probability * remainder;
					belowMaximumRandomPool.Add(currentResult, ratio);
					remainder -= ratio;
				}
				belowMaximumRandomPool.Add(0, remainder);

				int maximum = player.Experience.LevelDataProvider.GetUnlockLevel(entry.UpgradeResourceKey, upgradeMax);
				float transition = qualityDists[upgradeMax - 1].m_transition;
				float diff = player.Experience.Level - maximum; // only above after unlocking
				// A player below the unlock level is treated as having just unlocked it, with diff
				// 0.
				if (diff < 0f)
				{
					Debug.LogWarning(string.Format("Upgrade {0} for arrangement {1} was unlocked at level {2} but the player is currently {3}.", upgradeMax, entry.ID, maximum, player.Experience.Level));
					diff = 0f;
				}

				// Example: a transition of 4 gives 0.25 at the unlock level and reaches 1.0 three
				// levels later. A transition of 0 or less goes straight to 1.
				float ratioTransition = transition > 0 ? (diff + 1) / transition : 1f;
				if (ratioTransition > 1) ratioTransition = 1;

				// ratioTransition is the Lerp factor from the below-maximum pool toward the
				// maximum pool.
				WeightedRandom<int> lerpedWeightedRandom = WeightedRandom<int>.Lerp(belowMaximumRandomPool, maximumRandomPool, ratioTransition);
				int randomDice = lerpedWeightedRandom.Get();

				return randomDice;
			}

			return 0;
		}

		public class OrderTypeConfig
		{
			public readonly int m_threshold;
			public readonly float m_allowUnpurchasedFlowerLowerPercentile = 1f;
			public readonly int m_minUniqueFlowerTypes = 1;
			public readonly int m_maxUniqueFlowerTypes = 6;
			public readonly int m_maxFlowersPerTypes = 50;
			public readonly List<FlowerEntry.FlowerColour> m_priorityTypes;
			public readonly float m_duplicateRatio = 1f;

			public OrderTypeConfig(int threshold, float allowUnpurchasedFlowers, int minUniqueFlowerTypes, int maxUniqueFlowerTypes, int maxFlowerPerTypes, List<FlowerEntry.FlowerColour> priorityColours, float duplicateRatio)
			{
				m_threshold = threshold;
				m_allowUnpurchasedFlowerLowerPercentile = allowUnpurchasedFlowers;
				m_minUniqueFlowerTypes = minUniqueFlowerTypes;
				m_maxUniqueFlowerTypes = maxUniqueFlowerTypes;
				m_maxFlowersPerTypes = maxFlowerPerTypes;
				m_priorityTypes = priorityColours;
				m_duplicateRatio = duplicateRatio;
			}

			/// <summary>
			/// Fields are copied one by one. m_priorityTypes is a List reference, so the copy and
			/// the source share the same list.
			/// </summary>
			public OrderTypeConfig(OrderTypeConfig configToCopy)
			{
				m_threshold = configToCopy.m_threshold;
				m_allowUnpurchasedFlowerLowerPercentile = configToCopy.m_allowUnpurchasedFlowerLowerPercentile;
				m_minUniqueFlowerTypes = configToCopy.m_minUniqueFlowerTypes;
				m_maxUniqueFlowerTypes = configToCopy.m_maxUniqueFlowerTypes;
				m_maxFlowersPerTypes = configToCopy.m_maxFlowersPerTypes;
				m_priorityTypes = configToCopy.m_priorityTypes;
				m_duplicateRatio = configToCopy.m_duplicateRatio;
			}

			public int GenerateUniqueFlowerCount()
			{
				// Taking the larger of the two stops the range from inverting. When min exceeds
				// max, the result is always min.
				int max = Mathf.Max(m_maxUniqueFlowerTypes, m_minUniqueFlowerTypes);
				// Integer Random.Range excludes its upper bound, hence the +1: min 2 and max 4
				// yield 2, 3 or 4.
				return UnityEngine.Random.Range(m_minUniqueFlowerTypes, max + 1);
			}
		}
	}

	/// <summary>
	/// One score row per level index, holding the score for each order difficulty.
	/// </summary>
	public struct OrderScoreBuffers
	{
		public int m_easyScore;
		public int m_mediumScore;
		public int m_hardScore;

		public OrderScoreBuffers(int easyScore, int mediumScore, int hardScore)
		{
			m_easyScore = easyScore;
			m_mediumScore = mediumScore;
			m_hardScore = hardScore;
		}
	}

	public struct ArrangementUpgradeDistribution
	{
		/// <summary>
		/// Chance of reaching this entry's upgrade count, taken from whatever share the higher
		/// counts left.
		/// </summary>
		public float m_probability;
		/// <summary>
		/// Number of levels after unlock over which GetRandomUpgradeCount moves from the
		/// below-maximum pool to the maximum pool.
		/// </summary>
		public int m_transition;

		public ArrangementUpgradeDistribution(float probability, int transition)
		{
			m_probability = probability;
			m_transition = transition;
		}
	}
}
