/*
 * Tutorial action that asks ArrowManager to show the recipe purchase arrow for the recipe id given
 * at construction, with the stored offset, text and input delay; it returns early when no
 * ArrowManager instance exists.
 */
using UnityEngine;
using Alvotia.Tutorials;

namespace Beldabex
{
    public class GTA_ShowPurchaseRecipeArrow : ITutorialAction
    {
        private readonly string m_recipeId;
        private readonly Vector2 m_offset;
        private readonly string m_text;
        private readonly int m_inputDelay;

        private GTA_ShowPurchaseRecipeArrow() { }

        public GTA_ShowPurchaseRecipeArrow(string recipeId, Vector2 offset, string text, int inputDelay)
        {
            m_recipeId = recipeId;
            m_offset = offset;
            m_text = text;
            m_inputDelay = inputDelay;
        }

        public void Invoke()
        {
            if (ArrowManager.Instance == null)
            {
                return;
            }
            ArrowManager.Instance.ShowPurchaseRecipeArrow(m_recipeId, m_offset, m_text, m_inputDelay);
        }
    }
}
