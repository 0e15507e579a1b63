/*
 * Displays the state computed by ArrangementRulesCtrl: one CharacteristicView per characteristic,
 * a row of stars for active tiers, and a score meter with a text label. The characteristic lookup
 * is filled in Start, so the Set methods rely on Start having run.
 */
using System.Collections.Generic;
using Alvotia;
using UnityEngine;
using UnityEngine.UI;

namespace Beldabex.Deprecated
{
    public class ArrangementRulesView : MonoBehaviour
    {

        [SerializeField]
        protected CharacteristicView m_brillianceView;

        [SerializeField]
        protected CharacteristicView m_fragranceView;

        [SerializeField]
        protected CharacteristicView m_longevityView;

        [SerializeField]
        protected Image m_scoreMeterFill;
        [SerializeField]
        protected Image m_scoreMeterBackground;
        [SerializeField]
        protected Text m_scoreTxt;
        [SerializeField]
        protected List<ArrangementStarView> m_stars = new List<ArrangementStarView>();

        Dictionary<SeedEntry.CharacteristicType, CharacteristicView> m_characteristicViews =
            new Dictionary<SeedEntry.CharacteristicType, CharacteristicView>();

        protected virtual void Start()
        {
            m_characteristicViews[SeedEntry.CharacteristicType.Brilliance] = m_brillianceView;
            m_characteristicViews[SeedEntry.CharacteristicType.Fragrance] = m_fragranceView;
            m_characteristicViews[SeedEntry.CharacteristicType.Longevity] = m_longevityView;
        }

        public void SetCharacteristicValue(SeedEntry.CharacteristicType characteristic, int value)
        {
            // The dictionary indexer throws KeyNotFoundException for a characteristic not added in
            // Start, such as Undefined; an unassigned view is skipped.
            var view = m_characteristicViews[characteristic];
            if (view != null)
            {
                view.SetValue(value);
            }
        }

        public void SetCharacteristicActive(SeedEntry.CharacteristicType characteristic, bool isActive)
        {
            var view = m_characteristicViews[characteristic];
            if (view != null)
            {
                view.SetActivated(isActive);
            }
        }

        /// <summary>
        /// Star i is lit when the tier count exceeds i, so 2 tiers with 3 stars lights the first
        /// two.
        /// </summary>
        public void SetActiveTiers(int teirs)
        {
            for (int i = 0; i < m_stars.Count; i++)
            {
                m_stars[i].SetStarActive(teirs > i);
            }
        }

        public void UpdateScore(long currentScore, long maxScore)
        {
            if (m_scoreMeterFill != null)
            {
                // The fill is scaled horizontally by the score's fraction of the maximum, clamped
                // to 0 to 1: 30 of 120 gives 0.25, and 150 of 120 gives 1.
                var scale = Mathf.Clamp01((float) currentScore/(float) maxScore);
                var localScale = m_scoreMeterFill.transform.localScale;
                localScale.x = scale;
                m_scoreMeterFill.transform.localScale = localScale;
            }

            if (m_scoreTxt != null)
            {
                m_scoreTxt.text = currentScore.ToString();
            }
        }
    }
}
