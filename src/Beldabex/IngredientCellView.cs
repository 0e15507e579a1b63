using UnityEngine;
using TMPro;

namespace Beldabex
{
    public class IngredientCellView : MonoBehaviour 
    {
		//================ Cell's UI Elements ================//
        [SerializeField]
        private Transform m_imageRoot;
        [SerializeField]
        private TextMeshProUGUI m_amountText;
		private GameObject m_uieElement;

        /// <summary>
        /// Apply uie resource to cell
        /// </summary>
        /// <param name="image">model image</param>
        public void ApplyResourceImage( Transform image )
        {
            if( m_uieElement != null )
            {
                Destroy( m_uieElement );
            }

            // The image is reparented and kept in m_uieElement, so the destroy check
            // above removes it on the next call.
            m_uieElement = image.gameObject;
            image.SetParent( m_imageRoot );
            // Scales uniformly so the child's longer side matches the root's shorter side, keeping
            // the image inside the cell on both axes.
            image.localScale = ScaleImage( m_imageRoot as RectTransform, image as RectTransform );
            image.localPosition = Vector3.zero;
        }

        /// <summary>
        /// Sets the text shown by the cell
        /// </summary>
        /// <param name="text">String to show..</param>
        public void SetText( string text )
        {
            m_amountText.text = text;
        }

		/// <summary>
		/// scales the image to fit in cell properly.
		/// </summary>
		/// <returns>The image.</returns>
		/// <param name="parent">Parent.</param>
		/// <param name="child">Child.</param>
        private Vector3 ScaleImage(RectTransform parent, RectTransform child)
        {
            float ratio = 1.0f;
            // If either transform is not a RectTransform, the cast gives null and the scale stays
            // at 1.
            if (parent != null && child != null)
            {
                Vector2 threshhold = parent.sizeDelta;
                float min = Mathf.Min(threshhold.x, threshhold.y);

                Vector2 input = child.sizeDelta;
                float max = Mathf.Max(input.x, input.y);

                // Worked example: a 100x80 root and a 200x50 image give 80/200 = 0.4. A child with
                // zero size on both axes divides by zero.
                ratio = min/max;
            }
            return new Vector3(ratio, ratio, 1.0f);
        }
    }
}
