/*
 * A tab in a tab bar that shows or hides itself, can take its icon from another SpriteSubstituter,
 * and flags new content with a toast icon.
 */
using UnityEngine;

namespace Beldabex
{
	public class TabView : MonoBehaviour
	{
        [SerializeField]
		private SpriteSubstituter m_icon;

        [SerializeField]
        private GameObject m_toastIcon;

		protected bool m_containsNewItem;

        /// <summary>
        /// Tint applied to the toast icon's Image each time ContainsNewItem is set.
        /// </summary>
        private Color m_toastIconColour = new Color( 0.9296875f, 0.18359375f, 0.18359375f );

        /// <summary>
        /// Stays -1 unless it is set from outside this class; Index only reads it.
        /// </summary>
        public int m_index = -1;

		public int Index
		{
			get
			{
				return m_index;
			}
        }

        public bool ContainsNewItem
        {
            get
            {
                    return m_containsNewItem;
                }

            // Expects an Image on the toast icon object. The flag is stored even when no toast
            // icon is assigned.
            set
            {
                if( m_toastIcon != null )
                {
                    var image = m_toastIcon.GetComponent<UnityEngine.UI.Image>();
                    image.color = m_toastIconColour;
                    m_toastIcon.SetActive( value );
			}
                m_containsNewItem = value;
		}
        }

        public virtual void Show()
        {
			gameObject.SetActive(true);
		}

        public virtual void Hide()
        {
			gameObject.SetActive(false);
		}

		/// <summary>
		/// Copies the catalog and image name and then calls UpdateAssets to refresh the sprite; a
		/// null argument leaves the icon unchanged.
		/// </summary>
		public virtual void SetIcon(SpriteSubstituter substitutor)
		{
            if (substitutor != null)
            {
                m_icon.resourceCatalog = substitutor.resourceCatalog;
                m_icon.imageName = substitutor.imageName;
                m_icon.UpdateAssets();
			}
		}
	}
}
