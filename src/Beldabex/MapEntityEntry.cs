/*
 * Catalog entry for a map entity that carries a base score, a cost type and a range for the amount
 * per purchase. Score scales the base by a level only when both providers are set; otherwise it
 * returns the stored value.
 */
using UnityEngine;
using WELRIVEX;
using Alvotia.Utils;

namespace Beldabex
{
    public class MapEntityEntry : CatalogEntry
    {
        private float m_score;

        public MapEntityEntry(string id) : base(id) {}

        public IScoreProvider ScoreProvider { get; set; }

        public IValueProvider ValueProvider { get; set; }

        public float BaseScore { get { return m_score; } }

        public float Score
        {
            get
            {
                if (ValueProvider == null || ScoreProvider == null)
                {
                    return m_score;
                }
                float level = ValueProvider.GetValue();
                // Mathf.RoundToInt rounds halves to the even number, so a level of 2.5 passes 2.
                return ScoreProvider.GetScoreForValue(m_score, Mathf.RoundToInt(level));
            }
            set
            {
                m_score = value;
            }
        }

        public string CostType { get; set; }

        public MinMax AmtPerPurchase { get; set; }
    }
}
