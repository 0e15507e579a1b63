using System;
using System.Collections.Generic;
using UnityEngine;

using Alvotia.Economy;

namespace Beldabex {
  /// <summary>
  /// A utils class to create the rewards for displaying arrangements.
  /// </summary>
  public class ArrangementRewardFactory {
    #region Members

    /// <summary>
    /// Null until CreateRewardData is called; every With/Without method throws while it is null.
    /// </summary>
    protected ArrangementRewardData m_constructedData;
    protected ArrangementTypeEntry m_arrangementType;
    private string m_baseId; // base id if any
    private string m_giftId; // gift if any
    /// <summary>
    /// Created lazily on the first added flower and only cleared afterwards, never set back to
    /// null.
    /// </summary>
    private Dictionary<string, int> m_flowers; // the key is the flower id, the value is the count

    #endregion

    #region Lifecycle

    public ArrangementRewardFactory() {

    }
    #endregion

    #region Private

    /// <summary>
    /// Falls back to 1 when no arrangement type is set.
    /// </summary>
    private float rewardMultiplier {
      get {
        if (null != m_arrangementType) {
          return m_arrangementType.RewardMultiplier;
        }

        return 1.0f;
      }
    }

    private void AddFlowers(string flowerId, int amount) {
      if (null == m_flowers) {
        m_flowers = new Dictionary<string, int>();
        m_flowers.Add(flowerId, amount);
      } else {
        if (false == m_flowers.ContainsKey(flowerId)) {
          m_flowers.Add(flowerId, amount);
        } else {
          m_flowers[flowerId] += amount;
        }
      }
    }

    /// <summary>
    /// Removing as many or more than are held drops the entry entirely, so counts never go to zero
    /// or negative; unknown ids are ignored.
    /// </summary>
    private void RemoveFlowers(string flowerId, int amount) {
      if (null == m_flowers) return;

      if (! m_flowers.ContainsKey(flowerId)) return;

      if (m_flowers[flowerId] > amount) {
        m_flowers[flowerId] -= amount;
      } else {
        m_flowers.Remove(flowerId);
      }
    }
    #endregion
    #region Static

    /// <summary>
    /// Calculates the number of coins the supplied flower is worth in an arrangement.
    /// </summary>
    /// <param name="flower">Flower.</param>
    /// <returns>The number of coins the supplied flower is worth.</returns>
    public static int GetCoinReward(FlowerEntry flower, ArrangementTypeEntry arrangementType = null) {
      return GetCoinReward(BeldabexResources.EconomyConverter, flower, arrangementType);
    }

    /// <summary>
    /// Calculates the number of coins the supplied flower is worth in an arrangement.
    /// </summary>
    /// <param name="economy">Economy converter to use.</param>
    /// <param name="flower">Flower.</param>
    /// <returns>The number of coins the supplied flower is worth.</returns>
    public static int GetCoinReward(EconomyConverter economy, FlowerEntry flower, ArrangementTypeEntry arrangementType = null) {
      // Coins take the m_coinRatio share of the flower score; experience takes the rest, so the
      // two split the score between them.
      var points = (flower.Score
                   * BeldabexResources.OrderConfigs.m_coinRatio
                   * (null != arrangementType ? arrangementType.RewardMultiplier :  1.0f)
                   * BeldabexResources.FlowerShopConfig.m_arrangementRewardMultiplier);

      var value = economy.PointsToValue("coins", points);

      // Every flower is worth at least 1 coin even when the converted value rounds to 0.
      return Mathf.Max(1, Mathf.RoundToInt(value));
    }

    /// <summary>
    /// Calculates the experience points the supplied flower is worth in an arrangement.
    /// </summary>
    /// <param name="flower">Flower.</param>
    /// <returns>The experience points the supplied flower is worth.</returns>
    public static int GetExperienceReward(FlowerEntry flower, ArrangementTypeEntry arrangementType = null) {
      return GetExperienceReward(BeldabexResources.EconomyConverter, flower, arrangementType);
    }

    /// <summary>
    /// Calculates the experience points the supplied flower is worth in an arrangement.
    /// </summary>
    /// <param name="economy">Economy converter to use.</param>
    /// <param name="flower">Flower.</param>
    /// <returns>The experience points the supplied flower is worth.</returns>
    public static int GetExperienceReward(EconomyConverter economy, FlowerEntry flower, ArrangementTypeEntry arrangementType = null) {
      // Example: with score 10, coin ratio 0.6 and both multipliers 1, coins get 6 points and
      // experience 4 points before conversion.
      var points = (flower.Score * (1.0f  - BeldabexResources.OrderConfigs.m_coinRatio)
                   * (null != arrangementType ? arrangementType.RewardMultiplier :  1.0f)
                   * BeldabexResources.FlowerShopConfig.m_arrangementRewardMultiplier);
      points = economy.PointsToValue("xp", points);

      return Mathf.Max(1, Mathf.RoundToInt(points));
    }

    /// <summary>
    /// Calculates the prestige points the supplied flower is worth in an arrangement.
    /// </summary>
    /// <param name="flower">Flower.</param>
    /// <returns>The prestige points the supplied flower is worth.</returns>
    public static int GetPrestigeReward(FlowerEntry flower, ArrangementTypeEntry arrangementType = null) {
      return GetPrestigeReward(BeldabexResources.EconomyConverter, flower, arrangementType);
    }

    /// <summary>
    /// Calculates the prestige points the supplied flower is worth in an arrangement.
    /// </summary>
    /// <param name="economy">Economy converter to use.</param>
    /// <param name="flower">Flower.</param>
    /// <returns>The prestige points the supplied flower is worth.</returns>
    public static int GetPrestigeReward(EconomyConverter economy, FlowerEntry flower, ArrangementTypeEntry arrangementType = null) {
      // Prestige uses the full score and ignores the shop-wide arrangement multiplier and the coin
      // ratio.
      var points = (flower.Score
                   * (null != arrangementType ? arrangementType.RewardMultiplier :  1.0f));
      points = economy.PointsToValue("prestige", points);

      // Floors at 1, like the coin and experience rewards.
      return Mathf.Max(1, Mathf.RoundToInt(points));
    }

    /// <summary>
    /// Calculates the multipliers for Decor
    /// </summary>
    /// <param name="entry">Entry.</param>
    /// <param name="coinMultiplier">Coin multiplier.</param>
    /// <param name="experienceMultiplier">Experience multiplier.</param>
    /// <param name="prestigeMultiplier">Prestige multiplier.</param>
    public static void CalcDecorRewardMultiplier(DecorEntry entry,
                                                   out float coinMultiplier,
                                                   out float experienceMultiplier,
                                                   out float prestigeMultiplier) {
      // Defaults of 1 leave rewards unchanged when there is no decor config or no bracket for this
      // score.
      coinMultiplier = 1.0f;
      experienceMultiplier = 1.0f;
      prestigeMultiplier = 1.0f;

      var decorConfig = BeldabexResources.DecorConfig;
      if (null != decorConfig) {
        var bracket = decorConfig.GetRewardsMultiplierBracket(entry.Score);
        
        if (null != bracket) {
          coinMultiplier = bracket.GetValue("coins", entry.Score, 1.0f);
          experienceMultiplier = bracket.GetValue("xp", entry.Score, 1.0f);
          prestigeMultiplier = bracket.GetValue("prestige", entry.Score, 1.0f);
        }

      }

    }
    #endregion

    #region Interface

    /// <summary>
    /// Creates a new ArrangementRewardData to work with.
    /// </summary>
    /// <returns>The reward data.</returns>
    /// <param name="arrangementType">The type of arrangement for which to create the reward.</param>
    public ArrangementRewardFactory CreateRewardData(ArrangementTypeEntry arrangementType = null) {
      // Starting a new reward clears the previous base, gift and flowers, so state never carries
      // over between arrangements.
      DiscardRewardData();
      m_constructedData = new ArrangementRewardData();
      m_arrangementType = arrangementType;
      return this;
    }

    /// <summary>
    /// Discards the current reward data, if any.
    /// </summary>
    public void DiscardRewardData() {
      m_constructedData = null;
      m_arrangementType = null;
      m_baseId = null;
      m_giftId = null;
      if (null != m_flowers) {
        m_flowers.Clear();
      }
    }

    /// <summary>
    /// Returns the final tally of rewards for the current combination of flowers and optional base.
    /// </summary>
    /// <returns>The rewards data.</returns>
    /// <param name="bonusCoins">Optional bonus coins to add.</param>
    /// <param name="bonusExpereince">Optional bonus experience to add.</param>
    /// <param name="bonusPrestige">Optional bonus prestige to add.</param>
    public ArrangementRewardData GetRewardData(int bonusCoins = 0, int bonusExpereince = 0, int bonusPrestige = 0) {
      return GetRewardData(BeldabexResources.EconomyConverter, bonusCoins, bonusExpereince, bonusPrestige);
    }

    /// <summary>
    /// Returns the final tally of rewards for the current combination of flowers and optional base.
    /// </summary>
    /// <returns>The rewards data.</returns>
    /// <param name="converter">Economy converter to use.</param>
    /// <param name="bonusCoins">Optional bonus coins to add.</param>
    /// <param name="bonusExpereince">Optional bonus experience to add.</param>
    /// <param name="bonusPrestige">Optional bonus prestige to add.</param>
    public ArrangementRewardData GetRewardData(EconomyConverter converter, int bonusCoins = 0, int bonusExpereince = 0, int bonusPrestige = 0) {
      // Bonuses go in before any decor multiplier, so a base or gift scales them along with the
      // flower rewards.
      var coins = bonusCoins;
      var experience = bonusExpereince;
      var prestige = bonusPrestige;
      if (null != m_flowers) {
        foreach (KeyValuePair<string, int> entry in m_flowers) {
          var flower = default(FlowerEntry);
          // Unknown flower ids are logged and contribute nothing.
          if (!BeldabexResources.FlowerCatalogue.TryGetValue(entry.Key, out flower)) {
            Debug.LogWarning("Flower ID not found: " + entry.Key);
          } else {
            // Per-flower rewards are rounded and floored at 1 before multiplying by the count, so
            // 3 flowers of a 1-coin kind give 3 coins.
            coins += GetCoinReward(converter, flower, m_arrangementType) * entry.Value;
            experience += GetExperienceReward(converter, flower, m_arrangementType) * entry.Value;
            prestige += GetPrestigeReward(converter, flower, m_arrangementType) * entry.Value;
          }
        }
      }
      // Called without CreateRewardData first, this throws because m_constructedData is null.
      m_constructedData.coins = coins;
      m_constructedData.experience = experience;
      m_constructedData.prestige = prestige;

      if (false == string.IsNullOrEmpty(m_baseId)) {
        var decorEntry = default(DecorEntry);
        if (!BeldabexResources.DecorBaseCatalog.TryGetValue(m_baseId, out decorEntry)) {
          Debug.LogWarning("Base ID not found: " + m_baseId);
        } else {
          var coinMultiplier = 0.0f;
          var experienceMultiplier = 0.0f;
          var prestigeMultiplier = 0.0f;
          CalcDecorRewardMultiplier(decorEntry, out coinMultiplier, out experienceMultiplier, out prestigeMultiplier);
          // Base multipliers apply first and round half away from zero; e.g. 25 coins times 1.5
          // gives 37.5, which becomes 38.
          m_constructedData.coins = (int)Math.Round(m_constructedData.coins * coinMultiplier, MidpointRounding.AwayFromZero);
          m_constructedData.experience = (int)Math.Round(m_constructedData.experience * experienceMultiplier, MidpointRounding.AwayFromZero);
          m_constructedData.prestige = (int)Math.Round(m_constructedData.prestige * prestigeMultiplier, MidpointRounding.AwayFromZero);
        }
      }

      if (false == string.IsNullOrEmpty(m_giftId)) {
        var decorEntry = default(DecorEntry);
        if (!BeldabexResources.DecorGiftCatalog.TryGetValue(m_giftId, out decorEntry)) {
          Debug.LogWarning("Gift ID not found: " + m_giftId);
        } else {
          var coinMultiplier = 0.0f;
          var experienceMultiplier = 0.0f;
          var prestigeMultiplier = 0.0f;
          CalcDecorRewardMultiplier(decorEntry, out coinMultiplier, out experienceMultiplier, out prestigeMultiplier);
          // Gift multipliers apply to the already rounded base result, so the two multipliers
          // compound with rounding in between.
          m_constructedData.coins = (int)Math.Round(m_constructedData.coins * coinMultiplier, MidpointRounding.AwayFromZero);
          m_constructedData.experience = (int)Math.Round(m_constructedData.experience * experienceMultiplier, MidpointRounding.AwayFromZero);
          m_constructedData.prestige = (int)Math.Round(m_constructedData.prestige * prestigeMultiplier, MidpointRounding.AwayFromZero);
        }
      }

      // Returns the factory's own instance; calling again recomputes into and overwrites the same
      // object.
      return m_constructedData;
    }

    /// <summary>
    /// Sets the base to use for displaying the arrangement.
    /// </summary>
    /// <returns>The factory instance.</returns>
    /// <param name="baseId">The id for the base to use for displaying the arrangement.</param>
    public ArrangementRewardFactory WithBase(string baseId) {
      if (null == m_constructedData) {
        throw new System.ArgumentNullException("m_constructedData", "No constructed data available. Please call CreateRewardData() before proceeding.");
      }

      m_baseId = baseId;
      return this;
    }

    /// <summary>
    /// Sets the gift to use for displaying the arrangement.
    /// </summary>
    /// <returns>The factory instance.</returns>
    /// <param name="giftId">The id for the gift to use for displaying the arrangement.</param>
    public ArrangementRewardFactory WithGift(string giftId) {
      if (null == m_constructedData) {
        throw new System.ArgumentNullException("m_constructedData", "No constructed data available. Please call CreateRewardData() before proceeding.");
      }

      m_giftId = giftId;
      return this;
    }

    /// <summary>
    /// Adds flowers to use for rewards calculation.
    /// </summary>
    /// <returns>The factory instance.</returns>
    /// <param name="flowerId">The flower id.</param>
    /// <param name="amount">The amount of flowers to add.</param>
    public ArrangementRewardFactory WithFlowers(string flowerId, int amount) {
      if (null == m_constructedData) {
        throw new System.ArgumentNullException("m_constructedData", "No constructed data available. Please call CreateRewardData() before proceeding.");
      }

      AddFlowers(flowerId, amount);
      return this;
    }

    /// <summary>
    /// Adds one of the specified flower to the list of rewards.
    /// </summary>
    /// <returns>The factory instance.</returns>
    /// <param name="flowerId">The flower id.</param>
    public ArrangementRewardFactory WithFlower(string flowerId) {
      return WithFlowers(flowerId, 1);
    }

    /// <summary>
    /// Removes the specified number of flowers from the list of rewards.
    /// </summary>
    /// <returns>The factory instance.</returns>
    /// <param name="flowerId">The flower id.</param>
    public ArrangementRewardFactory WithoutFlowers(string flowerId, int amount) {
      if (null == m_constructedData) {
        throw new System.ArgumentNullException("m_constructedData", "No constructed data available. Please call CreateRewardData() before proceeding.");
      }

      RemoveFlowers(flowerId, amount);
      return this;
    }

    /// <summary>
    /// Removes one of the specified flower from the list of rewards.
    /// </summary>
    /// <returns>The factory instance.</returns>
    /// <param name="flowerId">The flower id.</param>
    public ArrangementRewardFactory WithoutFlower(string flowerId) {
      return WithoutFlowers(flowerId, 1);
    }

    /// <summary>
    /// Removes all flowers from the final reward count.
    /// </summary>
    /// <returns>The factory instance.</returns>
    public ArrangementRewardFactory WithoutFlowers() {
      if (null == m_constructedData) {
        throw new System.ArgumentNullException("m_constructedData", "No constructed data available. Please call CreateRewardData() before proceeding.");
      }

      if (null != m_flowers) {
        m_flowers.Clear();
      }
      return this;
    }
    #endregion
  }
}
