/*
 * Scores an arrangement by listening for flower additions and removals. Each flower's quality
 * feeds a per-characteristic total, and its points feed a running score that never goes below
 * zero. After each change, the characteristics whose totals tie for the highest positive value are
 * marked active, and their count becomes the number of active tiers shown on the view. Completion
 * is reported when all three tiers are active and no node is free, and incompleteness on any
 * removal that leaves either condition unmet.
 */
using System.Collections.Generic;
using Alvotia;
using UnityEngine;

namespace Beldabex.Deprecated
{
    public class ArrangementRulesCtrl
    {
        private Dictionary<SeedEntry.CharacteristicType, int> m_characteristics =
            new Dictionary<SeedEntry.CharacteristicType, int>();

        protected int m_activeTiers;
        protected ArrangementRulesView m_rulesView;


        public delegate void ArrangementCompleteHandler();
        public event ArrangementCompleteHandler ArrangementCompleteEvent;
        public event ArrangementCompleteHandler ArrangementIncompleteEvent;


        /// <summary>
        /// All three characteristics start at 0, so the initial balance check marks none active and
        /// the score display starts at 0.
        /// </summary>
        public ArrangementRulesCtrl(ArrangementRulesView view, int maxScore)
        {
            m_rulesView = view;
            MaxScore = maxScore;
            Score = 0;

            m_characteristics[SeedEntry.CharacteristicType.Brilliance] = 0;
            m_characteristics[SeedEntry.CharacteristicType.Fragrance] = 0;
            m_characteristics[SeedEntry.CharacteristicType.Longevity] = 0;

            ValidateCharacteristicBalance();
            UpdateScore(0);
        }


        public int MaxScore { get; protected set; }

        public int Score { get; protected set; }

        /* interface rules */
        public void OnFlowerAdded(ArrangementFlower flower, ArrangementNode node, Arrangement arrangement)
        {
            if (flower != null)
            {
                // Assumes the flower has seed data; quality is added to its characteristic and
                // points to the score.
                var characteristic = flower.SeedData.Characteristic;
                IncrementCharacteristicValue(characteristic, flower.SeedData.Quality);
                IncrementScore(flower, node, arrangement);
            }

            // Three active tiers means all three totals are equal and positive, for example 4, 4,
            // 4; totals of 4, 4, 2 give only two.
            if ((m_activeTiers >= 3) && (arrangement.AvailableNodes <= 0))
            {
                FireArrangementCompleteEvent();
            }
        }

        public void OnFlowerRemoved(ArrangementFlower flower, ArrangementNode node, Arrangement arrangement)
        {
            if (flower != null)
            {
                var characteristic = flower.SeedData.Characteristic;
                IncrementCharacteristicValue(characteristic, -flower.SeedData.Quality);
                DecrementScore(flower, node, arrangement);
            }

            if ((m_activeTiers < 3) || (arrangement.AvailableNodes > 0))
            {
                FireArrangementIncompleteEvent();
            }
        }

        private void IncrementCharacteristicValue(SeedEntry.CharacteristicType characteristic, int value)
        {
            m_characteristics[characteristic] += value;
            // Tiers are recounted only when a view is present, so without one m_activeTiers keeps
            // its last value.
            if (m_rulesView)
            {
                m_rulesView.SetCharacteristicValue(characteristic, m_characteristics[characteristic]);
                ValidateCharacteristicBalance();
            }
        }

        private void ValidateCharacteristicBalance()
        {
            // Starts from Undefined with 0 so that only a strictly positive total can become the
            // maximum. Ties keep the first one found, which does not matter because only the value
            // is used.
            var max = new KeyValuePair<SeedEntry.CharacteristicType, int>(SeedEntry.CharacteristicType.Undefined, 0);
            foreach (var kvPair in m_characteristics)
            {
                if (max.Key != kvPair.Key && max.Value < kvPair.Value)
                {
                    max = kvPair;
                }
            }

            var active = 0;
            foreach (var kvPair in m_characteristics)
            {
                // Every total equal to the maximum counts, so 3, 3, 1 activates two
                // characteristics and all zeros activate none.
                var sufficient = kvPair.Value == max.Value && kvPair.Value > 0;
                m_rulesView.SetCharacteristicActive(kvPair.Key, sufficient);
                if (sufficient)
                {
                    active++;
                }
            }

            if (m_activeTiers != active)
            {
                m_activeTiers = active;

                if (m_rulesView)
                {
                    m_rulesView.SetActiveTiers(m_activeTiers);
                }
            }
        }

        private void IncrementScore(ArrangementFlower flower, ArrangementNode node, Arrangement arrangement)
        {
            UpdateScore(flower.SeedData.Points);
        }

        private void DecrementScore(ArrangementFlower flower, ArrangementNode node, Arrangement arrangement)
        {
            UpdateScore(-flower.SeedData.Points);
        }

        private void UpdateScore(int scoreDelta)
        {
            var unclamped = Score + scoreDelta;
            // Clamping between 0 and the value itself only raises negatives to 0: a score of 3
            // with a delta of -5 becomes 0, not -2.
            Score = Mathf.Clamp(unclamped, 0, unclamped);
            if (m_rulesView)
            {
                m_rulesView.UpdateScore(Score, MaxScore);
            }
        }

        /* event handling */
        protected void FireArrangementCompleteEvent()
        {
            if (ArrangementCompleteEvent != null)
            {
                ArrangementCompleteEvent();
            }
        }

        protected void FireArrangementIncompleteEvent()
        {
            if (ArrangementIncompleteEvent != null)
            {
                ArrangementIncompleteEvent();
            }
        }
    }
}
