/*
 * Switches a flower image between its normal look and a disabled look. Awake records each addition
 * image's starting colour so SetToActive can restore them by index. The disabled look is either a
 * silhouette, with additions, shadow and highlights hidden and the head tinted, or a grey version
 * with a mid-grey head and white highlights and additions. A context-menu helper copies the
 * current head and highlight colours into the serialized fields.
 */
using Alvotia;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Beldabex
{
    public class UIFlowerView : MonoBehaviour
    {
        [SerializeField]
        [Header("Reset Component References")]
        private GameObject m_UIPrefab;

        [SerializeField]
        private Color m_flowerHeadOriginalColor;
        [SerializeField]
        private Color m_flowerHeadSilhouetteColor;
        [SerializeField]
        private Color m_flowerShadowOriginalColor;

        [SerializeField]
        protected Image m_flowerHead;

        [SerializeField]
        protected Shadow m_flowerHeadShadow;
        
        [SerializeField]
        protected Image m_flowerHighlights;

        [SerializeField]
        protected List<Image> m_additions;
        /// <summary>
        /// Matches m_additions by index and is filled in Awake, and SetToActive assumes it holds at
        /// least as many colours as m_additions has images.
        /// </summary>
        protected List<Color> m_additionsColours;

        private void Awake()
        {
            m_additionsColours = new List<Color>();

            foreach (Image im in m_additions)
                m_additionsColours.Add(im.color);
        }

        private void OnEnable()
        {
        }

        /// <summary>
        /// Sets the flower active OR disabled.
        /// </summary>
        /// <remarks>
        /// active: flower looks normal.
        /// disabled: either made black SILHOUETTE color OR equally grey color.
        /// </remarks>
		public void SetUsabilityState(bool isUsabled, bool useGreyScale = false)
		{
            // With useGreyScale left false, a disabled flower takes the silhouette look.
            if (isUsabled)
                SetToActive();
            else
                SetToDisabled(useGreyScale);
        }

		#region Private Methods
        private void SetToDisabled(bool useGreyScale)
        {
            if (!useGreyScale)
            {
                // disable all the additions
                for (int i = 0; i < m_additions.Count; ++i)
                    m_additions[i].enabled = false;

                // go black...
                m_flowerHead.color = m_flowerHeadSilhouetteColor;
                // The silhouette path hides the shadow and highlights but leaves the highlight
                // colour as it was.
                m_flowerHeadShadow.enabled = false;
                m_flowerHighlights.enabled = false;

                return;
            }

            // The grey path never re-enables the additions, shadow or highlights, so after a
            // silhouette call they stay hidden until SetToActive runs.
            Color gray = new Color(0.5f, 0.5f, 0.5f, 1.0f);
            // head to light gray
            m_flowerHead.color = gray;
            m_flowerHighlights.color = Color.white;
            // additions update too!
            foreach (var addition in m_additions)
                addition.color = Color.white;
        }

        private void SetToActive()
        {
            // additions back on, with the ORIGINAL color...
            for (int i = 0; i < m_additions.Count; ++i)
            {
                m_additions[i].enabled = true;
                // Restoring from the captured list undoes the white grey-mode tint and any other
                // colour change made since Awake.
                m_additions[i].color = m_additionsColours[i];
            }

            // restore
            m_flowerHead.color = m_flowerHeadOriginalColor;
            // The highlights get back m_flowerShadowOriginalColor, which SetColour captures from
            // the highlights image, not from the shadow.
            m_flowerHighlights.color = m_flowerShadowOriginalColor;
            m_flowerHeadShadow.enabled = true;
            m_flowerHighlights.enabled = true;
        }

        [ContextMenu("Set Flower Colours")]
        private void SetColour()
        {
            m_flowerHeadOriginalColor = m_flowerHead.color;
            // The silhouette colour is always reset to black at half alpha, which overwrites any
            // value set in the inspector.
            m_flowerHeadSilhouetteColor = new Color(0f, 0f, 0f, 0.5f);
            m_flowerShadowOriginalColor = m_flowerHighlights.color;
        }
        #endregion
    }
}
