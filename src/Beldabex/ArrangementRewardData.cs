/*
 * Holds the coins, prestige and experience for one sold arrangement, together with an id and a
 * display stand index. The copy constructor copies all five fields, and equality compares the id
 * only.
 */
using System;
using UnityEngine;

namespace Beldabex {
  /// <summary>
  /// Represents the reward for selling an arrangement
  /// </summary>
  [System.Serializable]
  public class ArrangementRewardData : IEquatable<ArrangementRewardData> {
    #region Fields

    private string m_id;
    private int m_coins;
    private int m_prestige;
    private int m_experience;
    /// <summary>
    /// Starts at -1 rather than 0 until a stand index is set, and the copy constructor carries the
    /// value over.
    /// </summary>
    private int m_displayStandIndex = -1;

    #endregion

    #region Lifecycle

    public ArrangementRewardData() {

    }

    public ArrangementRewardData(ArrangementRewardData other) {
      m_id = other.m_id;
      m_displayStandIndex = other.m_displayStandIndex;
      m_coins = other.m_coins;
      m_prestige = other.m_prestige;
      m_experience = other.m_experience;
    }
    #endregion

    #region Properties

    public string id {
      get { return m_id; }
      set { m_id = value; }
    }

    public int displayStandIndex {
      get { return m_displayStandIndex; }
      set { m_displayStandIndex = value; }
    }

    public int coins {
      get { return m_coins; }
      set { m_coins = value; }
    }

    public int prestige {
      get { return m_prestige; }
      set { m_prestige = value; }
    }

    public int experience {
      get { return m_experience; }
      set { m_experience = value; }
    }

    #endregion

    #region Interface

    public virtual bool Equals(ArrangementRewardData other) {
      // Only the ids are compared, through string CompareTo, so two rewards with the same id but
      // different amounts count as equal.
      return other.id.CompareTo(id) == 0;
    }
    #endregion
  }
}
