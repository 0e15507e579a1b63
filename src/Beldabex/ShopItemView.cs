/*
 * Drives one cell of an infinite-scroll shop list: it shows an item's name, description, stored or
 * inventory count, resource cost and purchase button, and it tints or hides parts of the cell for
 * locked or disabled items. The shop's list controller is expected to call ResetCell before
 * reusing a cell, then SetShop, SetCellItem and the various Set/Show methods to fill it. ResetCell
 * recycles the dragged item's texture and resource icons and restores the default background
 * color. A purchase tap is forwarded to the owning SubshopCtrl, while a pulsing coroutine on the
 * button runs until the shared m_confirmEffectActive flag is cleared.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Alvotia;
using UnityEngine;
using UnityEngine.Serialization;
using TMPro;
using UnityEngine.UI;

namespace Beldabex
{
	public class ShopItemView : InfiniteScrollCell
	{
		#region Nested Types
		/// <summary>
		/// Chooses which description field SetDescription fills and whether the resource row and
		/// drag arrow are switched on.
		/// </summary>
		public enum CellState
		{
			Default,
			Locked,
			Unavailable,
			SneakPeek
		}
		public delegate string FormatType( string s );
		public bool m_allowDebug = false;

		// Used to stop the 'confirmation' effect
		private bool m_confirmEffectActive;
		#endregion

		#region Cell Properties
		[HideInInspector]
		public int			m_entryIndex;			// Index in collection of entries. Used for debugging.
		[HideInInspector]
		public SubshopCtrl	m_shop;					// The shop this cell is currently being displayed in.
		#endregion

		#region Cell Children
		[Space(5)]
		[Header( "Cell Children" )]
		public TextMeshProUGUI	Name;
		public TMP_Text			m_description;
		public TMP_Text			m_lockedDesc;	// Locked field.
		public TMP_Text			m_storedCount;	// The amount stored.
		#endregion

		#region Draggable
		[Header( "Draggable" )]
		[Space(5)]
		public Transform	m_selectableRoot;
		public Image		m_dropTargetBackground;
		public GameObject	m_dropTargetArrow;
		public Image		m_dropTarget;
		/// <summary>
		/// Background tint that ResetCell writes back onto the drop target background.
		/// </summary>
		protected Color		m_defaultCellBGColor = new Color( 0.89f, 0.69f, 0.31f );
		/// <summary>
		/// The view most recently handed to SetCellItem; it is recycled when replaced, and its
		/// draggable texture is recycled by ResetCell.
		/// </summary>
		protected GameObject m_instantiatedShopItem;
		public GameObject m_questionMark;
		#endregion

		#region Overlay
		public GameObject m_overlay;
		public Color m_overlayDefaultColor;
		#endregion

		#region Inventory Count
		[Space( 5 )]
		[Header( "Inventory Count" )]
		public Transform	m_inventoryParent;
		public TMP_Text		m_inventoryCount;
		public TMP_Text		m_zeroInventoryCount;
		#endregion

		#region Purchase Button
		[Space( 5 )]
		[Header( "Purchase Button" )]
		public Image	m_button;		
		public TMP_Text	purchaseValueText;
		#endregion

		#region Resources
		[Space( 5 )]
		[Header( "Resources" )]
		public GameObject		m_resourcesParent;
		public RectTransform[]	m_resourceIconParent;
		public TMP_Text[]		m_resourceAmountTMP;
		public Text[]			m_resourceAmountText;
		/// <summary>
		/// Icons placed by SetResourceAmount; ResetCell recycles and clears them.
		/// </summary>
		protected List<GameObject> m_resourceIcon = new List<GameObject>();
		#endregion

		#region Toast
		public GameObject m_toastLabel;
		private bool m_isNewItem;
		#endregion

		#region Properties
		/// <summary>
		/// Write-only: setting it also shows or hides the toast label, so m_toastLabel must be
		/// assigned before use.
		/// </summary>
		public bool IsNewItem
		{
			set
			{
				m_toastLabel.SetActive( value );
				m_isNewItem = value;
			}
		}
		#endregion

		#region Unity Overrides
		protected virtual void Awake()
		{
		}

		protected virtual void Start()
		{
			// The inspector flag only stays true in debug builds, so the SetDescription error log
			// never fires in release.
			m_allowDebug = Debug.isDebugBuild && m_allowDebug;
		}

		protected virtual void OnDestroy()
		{
			m_confirmEffectActive = false;
			this.StopAllCoroutines();
		}
		#endregion

		public virtual Transform SelectableRoot  { get { return m_selectableRoot; } }
		/// <summary>
		/// Cell size comes from the cell's own RectTransform rect, so the cell must sit on a
		/// RectTransform.
		/// </summary>
		public override Rect CellSize { get { return ( (RectTransform)transform ).rect; } }

		/// <summary>
		/// Returns the cell to a blank state for reuse. Coroutines are stopped first so a running
		/// confirmation pulse cannot keep scaling the button.
		/// </summary>
		public override void ResetCell()
		{
			m_confirmEffectActive = false;
			this.StopAllCoroutines();

			if( m_instantiatedShopItem != null )
			{
				var view = m_instantiatedShopItem.GetComponent<ShopSelectable>();
				if( view != null && view.DraggableTexture != null )
				{
					view.DraggableTexture.Recycle();
				}
			}

			// The Default branch of SetDescription switches the resource row and drag arrow on, so
			// this call must come before the lines below that hide them again.
			SetDescription( string.Empty, CellState.Default );
			Name.text = string.Empty;

			DeactivateTextObject( m_description );
			DeactivateTextObject( m_storedCount );
			DeactivateTextObject( m_lockedDesc );			
			DeactivateTextObject( purchaseValueText );

			if( m_inventoryParent != null )
			{
				m_inventoryParent.gameObject.SetActive( false );
			}

			if( m_questionMark != null )
			{
				m_questionMark.gameObject.SetActive( false );
			}

			if( m_button != null )
			{
				m_button.gameObject.SetActive( false );
			}

			if( m_dropTargetBackground != null )
			{
				m_dropTargetBackground.enabled = true;
			}

			if( m_dropTargetArrow != null )
			{
				m_dropTargetArrow.SetActive( false );
			}

			if( m_dropTarget != null )
			{
				m_dropTarget.enabled = true;
			}

			if( m_resourcesParent != null )
			{
				m_resourcesParent.SetActive( false );
			}
			if( m_resourceIcon != null )
			{
				foreach( var item in m_resourceIcon )
				{
					item.Recycle();
				}
				m_resourceIcon.Clear();
			}

			Image bg = m_dropTargetBackground.GetComponent<Image>();
			if( bg != null )
			{
				bg.color = m_defaultCellBGColor;
			}
		}

		// Override in derived class for proper casting if a new view is requried.
		public virtual void SetShop( SubshopCtrl shop )
		{
			m_shop = shop;
		}

		// Added like this to reduce a lot of text object duplication and wasted lines of code.
		protected virtual void DeactivateTextObject( TMP_Text textObject )
		{
			if( textObject != null )
			{
				textObject.text = string.Empty;
				textObject.gameObject.SetActive( false );
			}
		}

		public virtual void SetName( string name )
		{
			if( Name != null )
			{
				Name.gameObject.SetActive( true );
				Name.text = name;
			}
		}

		/// <summary>
		/// Sets the plain name first, then compares the name rect's width with its parent's rect
		/// width; only when the name rect is wider is the format delegate applied, e.g. to shorten
		/// the name.
		/// </summary>
		public virtual void SetName( string name, FormatType format )
		{
			if( Name != null )
			{
				Name.gameObject.SetActive( true );
				Name.text = name;
				if( Name.transform.parent.transform is RectTransform parentRect )
				{
					if( Name.rectTransform.rect.width > parentRect.rect.width )
					{
						Name.text = format( name );
					}
				}
			}
		}

		/// <summary>
		/// The formatter runs before the state routing, so the same formatted text lands in
		/// whichever field the state selects.
		/// </summary>
		public virtual void SetDescription( string text, FormatType format, CellState state )
		{
			SetDescription( format( text ), state );
		}

		/// <summary>
		/// Locked writes to the locked field, Unavailable and SneakPeek to the normal description,
		/// and any other state also activates the resource row and drag arrow.
		/// </summary>
		public virtual void SetDescription( string text, CellState state )
		{		
			switch( state )
			{
				case CellState.Locked:
					SetDescription( text, m_lockedDesc, null );
					break;

				case CellState.Unavailable:
				case CellState.SneakPeek:
					SetDescription( text, m_description, null );
					break;

				default:
				{
					if( m_resourcesParent != null )
					{
						m_resourcesParent.SetActive( true );
					}

					if( m_dropTargetArrow != null )
					{
						m_dropTargetArrow.SetActive( true );
					}
					SetDescription( text, m_description, null );
				}
				break;
			}
		}

		/// <summary>
		/// Prefers the TextMeshPro field, falls back to the legacy Text field, and logs only when
		/// debugging is allowed and neither is given.
		/// </summary>
		protected virtual void SetDescription( string text, TMP_Text descTMP, Text desc )
		{
			if( descTMP != null )
			{
				descTMP.text = text;
				descTMP.gameObject.SetActive( true );
			}
			else if( desc != null )
			{
				desc.text = text;
				desc.gameObject.SetActive( true );
			}
			else if( m_allowDebug )
			{
				Debug.LogError( "ShopItemView: SetDescription was not passed a valid text field to edit!" );
			}
		}

		public void SetDragArrowVisible( bool visible )
		{
			if( m_dropTargetArrow != null )
			{
				m_dropTargetArrow.SetActive( visible );
			}
		}

		// For UI elements placed in a ui.prefab:
		public virtual void SetCellItem( GameObject view, bool scale2BG = false )
		{
			if( m_instantiatedShopItem != null )
			{
				m_instantiatedShopItem.Recycle();
			}
			m_instantiatedShopItem = view;

			var cont = SelectableRoot as RectTransform;		
			view.transform.SetParent( SelectableRoot );
			view.transform.localPosition = Vector3.zero;
			view.transform.localScale = scale2BG ? ScaleImage( cont, view.transform as RectTransform ) : Vector3.one;
		}

		public virtual void HideInventoryCount()
		{
			m_inventoryParent.gameObject.SetActive( false );
		}

		/// <summary>
		/// A positive stored count or forceShow hides the resource row and shows "STORED: n";
		/// otherwise the stored label is hidden but still reset to "STORED: 0".
		/// </summary>
		public virtual void SetInventoryCount( int stored, int used, int max, bool forceShow = false )
		{
			HideInventoryCount();

			if( stored > 0 ||forceShow )
			{
				if( m_resourcesParent != null )
				{
					m_resourcesParent.SetActive( false );
				}
			}

			if( stored > 0 )
			{
				if( m_storedCount != null )
				{
					m_storedCount.gameObject.SetActive( true );
					m_storedCount.text = "STORED: " + stored.ToString();
				}
			}
			else if( forceShow )
			{
				m_storedCount.gameObject.SetActive( true );
				m_storedCount.text = "STORED: 0";
			}
			else
			{
				m_storedCount.gameObject.SetActive( false );
				m_storedCount.text = "STORED: 0";
			}
		}

		public void SetResourceAmount( GameObject uiElement, int val, bool forceShow = false )
		{
			if( forceShow )
			{
				if( m_resourcesParent != null )
				{
					m_resourcesParent.SetActive( true );
				}
			}

			// The icon in slot 0 is recycled and replaced by the new one, so the list holds at
			// most one icon.
			if( m_resourceIcon.Count > 0 && m_resourceIcon[0] != null )
			{
				m_resourceIcon[0].Recycle( );
			}
			m_resourceIcon.Clear();
			m_resourceIcon.Add( uiElement );

			var text = Alvotia.StringFormatter.Instance.GetFormattedString( val );
			if( m_resourceAmountTMP.Length > 0 )
			{
				m_resourceAmountTMP[0].text = text;
			}
			if( m_resourceAmountText.Length > 0 )
			{
				m_resourceAmountText[0].text = text;
			}

			uiElement.transform.SetParent( m_resourceIconParent[0] );
			uiElement.transform.localPosition = Vector3.zero;
			uiElement.transform.localScale = ScaleImage( m_resourceIconParent[0], uiElement.transform as RectTransform );
		}

		/// <summary>
		/// A positive value shows the number; zero or less shows the dedicated zero label if one
		/// exists, otherwise writes "0" into the normal count.
		/// </summary>
		public virtual void SetFlowerShopInventoryAmount( int value, int max = 0)
		{
			m_inventoryParent.gameObject.SetActive( true );
			if( value > 0 )
			{
				if( m_zeroInventoryCount != null ) { m_zeroInventoryCount.gameObject.SetActive( false ); }
				m_inventoryCount.text = value.ToString();
				m_inventoryCount.gameObject.SetActive( true );
			}
			else
			{
				if( m_zeroInventoryCount != null )
				{
					m_zeroInventoryCount.gameObject.SetActive( true );
					m_inventoryCount.gameObject.SetActive( false );
				}
				else
				{
					m_inventoryCount.text = "0";
					m_inventoryCount.gameObject.SetActive( true );
				}
			}
		}

		/// <summary>
		/// Does nothing unless both the button image and its text are assigned.
		/// </summary>
		public virtual void SetButtonValue( string text, int textSize = 20, bool displayCurrency = true )
		{
			if( purchaseValueText != null && m_button != null )
			{
				m_button.gameObject.SetActive( true );
				purchaseValueText.text = text;
				purchaseValueText.fontSize = textSize;
				purchaseValueText.gameObject.SetActive( true );
			}
		}

		public virtual void ShowPurchaseButton( int value, int currencyIndex = 0 )
		{
			ShowPurchaseButton( value, string.Empty, currencyIndex );
		}

		/// <summary>
		/// Always uses font size 20 and the StringFormatter text of value.
		/// </summary>
		public virtual void ShowPurchaseButton( int value, string id, int currencyIndex = 0 )
		{
			m_button.gameObject.SetActive( true );
			purchaseValueText.gameObject.SetActive( true );
			purchaseValueText.text = StringFormatter.Instance.GetFormattedString( value );
			purchaseValueText.fontSize = 20;
		}

		// proceed with purchase attempt, i.e. try to spend the resources were spending
		public virtual void OnConfirmationTap()
		{
			m_shop.ProceedWithPurchaseAttempt( this );
		}

		/// <summary>
		/// Starts the button pulse; it keeps running until OnConfirmationTapCancelled, ResetCell or
		/// OnDestroy clears the flag or stops coroutines.
		/// </summary>
		public virtual void OnConfirmationTapWaiting()
		{
			StartCoroutine( ConfirmationEffect_cr() );
		}

		public virtual void OnConfirmationTapCancelled()
		{
			m_confirmEffectActive = false;
		}

		/// <summary>
		/// Each frame subtracts (sin(2t)/4)^2 of the button's current scale from its starting
		/// scale, so the shrink is largest, 1/16, near t ≈ 0.785 s and repeats every π/2 s. When
		/// the flag drops, the loop exits after the next frame and the starting scale is restored.
		/// </summary>
		private IEnumerator ConfirmationEffect_cr()
		{
			Transform btnTransform = m_button.transform;
			Vector3 scale = btnTransform.localScale;

			float time = 0;

			m_confirmEffectActive = true;

			while( m_confirmEffectActive )
			{
				btnTransform.localScale = scale + ( btnTransform.localScale * -Mathf.Pow( ( Mathf.Sin( time * 2 ) / 4 ), 2 ) );
				yield return null;

				time += Time.deltaTime;
			}

            if (btnTransform != null)
                btnTransform.localScale = scale;
		}

		public void SetActiveItemOverlay( bool enabled )
		{
			SetActiveItemOverlay( enabled, m_overlayDefaultColor );
		}

		/// <summary>
		/// The color is applied before activation, so the overlay never shows a frame in its
		/// previous color.
		/// </summary>
		public void SetActiveItemOverlay( bool enabled, Color color )
		{
			var image = m_overlay.GetComponent<Image>();
			if( image != null )
			{
				image.color = color;
			}
			m_overlay.SetActive( enabled );
		}

		/// <summary>
		/// Returns a uniform scale that fits the child's longest side into the parent's shortest
		/// side, e.g. parent 100×80 and child 200×50 give 80/200 = 0.4. Missing transforms or a
		/// zero size give scale 1.
		/// </summary>
		public Vector3 ScaleImage( RectTransform parent, RectTransform child )
		{
			float newScale = 1f;
			if( parent != null && child != null )
			{
				Vector2 temp = parent.sizeDelta;
				float a = Mathf.Min( temp.x, temp.y );
				temp = child.sizeDelta;
				float b = Mathf.Max( temp.x, temp.y );

				if( a > 0 && b > 0 )
				{
					newScale = a / b;
				}
				else
				{
					newScale = 1;
				}
			}

			return new Vector3( newScale, newScale, 1 );
		}

		/// <summary>
		/// When disabled, shows the question mark, hides the arrow, tints the image
		/// half-transparent black, hides all of its children and turns off its Shadow. Enabling
		/// only restores the question mark and arrow, not the tint or children.
		/// </summary>
		public void DisableFlowerUI( Image ui, bool disable )
		{
			m_questionMark.gameObject.SetActive( disable );

			// Turn off the ARROW
			m_dropTargetArrow.SetActive( !disable );

			if( disable && ui != null )
			{
				var c = new Color( 0, 0, 0, 0.5f );
				ui.color = c;

				for( int i = 0; i < ui.transform.childCount; ++i )
				{
					ui.transform.GetChild( i ).gameObject.SetActive( false );
				}

				var shadow = ui.GetComponent<Shadow>();
				if( shadow != null )
				{
					shadow.enabled = false;
				}
			}
		}

		/// <summary>
		/// The question mark is always hidden here; disabling applies a 0.4 gray to the image, the
		/// drop target background and every child Image.
		/// </summary>
		public void DisablePlanterUI( Image ui, bool disable )
		{
			m_questionMark.gameObject.SetActive( false );
			
			m_dropTargetArrow.SetActive( !disable );

			if( disable )
			{
				float val	= 0.4f;
				Color c		= new Color( val, val, val );

				ui.color							= c;
				m_dropTargetBackground.color		= c;

				foreach( Transform child in ui.transform )
				{
					Image img = child.GetComponent<Image>();
					if( img != null )
					{
						child.GetComponent<Image>().color = c;
					}
				}
			}
		}

		/// <summary>
		/// Disabling swaps the drag arrow for the item overlay.
		/// </summary>
		public void DisableToolUI( Image ui, bool disable )
		{
			m_questionMark.gameObject.SetActive( false );

			m_dropTargetArrow.SetActive( !disable );
			m_overlay.gameObject.SetActive( disable );
		}
	}
}
