/*
 * Shows a resource value as a formatted string and copies the configured resource sprite onto the
 * resource item's Image.
 */
using UnityEngine.UI;

namespace Beldabex
{
    using Alvotia;
    using Alvotia.Inventory;
    using Alvotia.Store;
    using UnityEngine;

    public class BeldabexStoreDisplayView : StoreDisplayView
    {
        [SerializeField]
        private Image m_resourceImage = null;

        protected override void SetValue(int value)
        {
            if (m_valueTxt != null)
            {
                m_valueTxt.text = StringFormatter.Instance.GetFormattedString(value);
            }
        }

        protected override void AssignResourceImage()
        {
            // Does nothing if the resource item has no Image or no source image is assigned.
            Image img = m_resourceItem.GetComponent<Image>();
            if (img != null && m_resourceImage != null)
            {
                img.sprite = m_resourceImage.sprite;
            }
        }
    }
}
