/*
 * Shows one tip in one of two layouts by toggling which child objects are active: a text-only
 * label, or a second label paired with an image. A null tip hides all three, leaving the panel
 * empty.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Alvotia.Tutorials {
	public class TipView : MonoBehaviour {
		[SerializeField]
		private AnimatedPanel m_panel;
		public AnimatedPanel Panel {
			get { return m_panel; }
		}

		[SerializeField]
		private TMP_Text m_textWithoutImage;
		[SerializeField]
		private TMP_Text m_textWithImage;
		[SerializeField]
		private Image m_image;
		public void SetTip( Tip tip ) {
			if( tip == null ) {
				m_textWithoutImage.gameObject.SetActive( false );
				m_textWithImage.gameObject.SetActive( false );
				m_image.gameObject.SetActive( false );
			} else if( tip.Sprite == null ) {
				m_textWithoutImage.SetText( tip.Text );
				m_textWithoutImage.gameObject.SetActive( true );

				m_textWithImage.gameObject.SetActive( false );
				m_image.gameObject.SetActive( false );
			} else {
				m_textWithoutImage.gameObject.SetActive( false );

				m_textWithImage.SetText( tip.Text );
				m_textWithImage.gameObject.SetActive( true );

				m_image.sprite = tip.Sprite;
				m_image.gameObject.SetActive( true );
			}
		}
	}
}
