namespace Beldabex
{
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// UI Single view is used to allow any Game Object with an Image attached to be either greyed out or have the normal status restored.     
    /// </summary>
    /// <example>
    /// <code>'UISingleView' would be attached to the Game Object with the image component and we set this Game Object with a separate script to mange state</code>
    /// </example>
    /// <seealso cref="UnityEngine.UI.Image"/>
    /// <seealso cref="UnityEngine.RectTransform"/>
    public class UISingleView : MonoBehaviour
    {
        [SerializeField]
        private Image m_singleView;
        [SerializeField]
        private Image m_parentView;

        private Color m_originalViewColour;
        private Color m_originalParentColour;

        private bool m_raycastFlag;
        private bool m_parentRaycastFlag;

        /// <summary>
        /// Captures the inspector colours and raycast flags once, so ResetView and SetToActive
        /// restore what was authored rather than whatever state was last applied.
        /// </summary>
        private void Awake() 
		{
            if (m_parentView != null)
            {
                m_originalParentColour = m_parentView.color;
                m_parentRaycastFlag = m_parentView.raycastTarget;
            }

            if (m_singleView != null)
            {
                m_originalViewColour = m_singleView.color;
                m_raycastFlag = m_singleView.raycastTarget;
            }
		}

		/// <summary>
        /// Resets this instance to initial values.
        /// </summary>
		public void ResetView()
        {
			if (m_singleView != null) 
			{
                m_singleView.color = m_originalViewColour;
                m_singleView.raycastTarget = m_raycastFlag;
			}

			if (m_parentView != null)
			{
                m_parentView.color = m_originalParentColour;
                m_parentView.raycastTarget = m_parentRaycastFlag;
            }
        }
		
		/// <summary>
        /// Enables or disables the view.
        /// </summary>
        /// <param name="isDisabled"> State of the UIObject value</param>
		public void SetUsabilityState(bool isDisabled)
        {
            if (m_parentView != null)
            {
                m_parentView.raycastTarget = !isDisabled;
                m_parentView.color = m_originalParentColour;
            }

			// SetToDisabled and SetToActive write to m_singleView without a null check, so this
			// method needs m_singleView assigned.
			if (m_singleView != null)
			{
                m_singleView.raycastTarget = !isDisabled;
            }

            if (isDisabled)
            {
                SetToDisabled();
            }
            else
            {
                SetToActive();
            }
        }

        private void SetToDisabled()
        {
            // Tint of 0.4 on each channel with alpha 1, for example a white image shows as (0.4,
            // 0.4, 0.4, 1).
            float f = 0.4f;
            Color newColor = new Color(f, f, f);
            m_singleView.color = newColor;
        }

        private void SetToActive()
        {
            m_singleView.color = m_originalViewColour;
        }
    }
}
