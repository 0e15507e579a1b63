/*
 * Tutorial condition that is true while the drag-and-destroy controller exists and carries an item
 * tagged Flower, negated when invert is set.
 */
using Alvotia;
using Alvotia.Tutorials;

namespace Beldabex
{
    public class GTC_Planting : ITutorialCondition
    {
        private readonly bool m_invert;

        public GTC_Planting()
        {
            m_invert = false;
        }

        public GTC_Planting(bool invert)
        {
            m_invert = invert;
        }

        public bool Evaluate()
        {
            return (m_invert ^ (DragAndDestroyCtrl.Instance != null
                    && DragAndDestroyCtrl.Instance.ItemTag == DragAndDestroyCtrl.Tag.Flower));
        }
    }
}
