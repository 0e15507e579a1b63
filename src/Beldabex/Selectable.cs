/*
 * A Draggable UI item driven by TouchScript gestures: a press picks it up, a drag moves it to the
 * first active touch, and a release drops it. Moving too far from the pickup point also drops it.
 * Dropping returns the item to where it was picked up, tells the controller, and then moves it
 * under the active drop target; a shop target's view root takes precedence. Start sizes the drag
 * threshold from the parent rect. Every handler is virtual so subclasses can wrap it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TouchScript;
using TouchScript.Gestures;
using Alvotia;
using Alvotia.ResourceManagement;

namespace Beldabex
{
	public class Selectable : Draggable
	{
		public const float		k_dragThresholdRatio		= 1.0f;
		
		public int				m_index						= -1;
		protected Vector3		m_origPos					= Vector3.zero;

		private	ITouchManager	m_manager					= null;
		protected Player		m_player					= null;
		protected Image			m_draggableTex				= null;
		
		[SerializeField]
		protected TapGesture	m_tapGesture;
		[SerializeField]
		protected PressGesture	m_pressGesture				= null;
		[SerializeField]
		protected ReleaseGesture m_releaseGesture			= null;
		[SerializeField]
		protected ScreenTransformGesture m_dragGesture		= null;
		[SerializeField]
		protected Vector2 m_dragThreshold					= Vector2.zero;

		public void SetDraggableTex(Image img)	{ m_draggableTex = img; }
		public Image DraggableTexture			{ get { return m_draggableTex; } }

		protected 	virtual void 	Start()						
		{
			m_manager				= TouchManager.Instance;
			m_player 				= PlayerManager.Instance.CurrentPlayer as Player;

			m_origPos				= transform.position;

			RectTransform r = transform.parent as RectTransform;
			if (r != null)
			{
				Rect rect = r.rect;

				// The threshold is half the parent rect times the ratio and the resolution scale:
				// a 200x100 parent with ratio 1 and scale factor 2 gives (200, 100).
				m_dragThreshold = new Vector2()
				{
					x = rect.width * k_dragThresholdRatio * 0.5f * ResolutionIdentifier.ScaleFactor,
					y = rect.height * k_dragThresholdRatio * 0.5f * ResolutionIdentifier.ScaleFactor
				};
			}
		}

		protected	virtual void 	Update()					{}

		public 		virtual void	OnEnable()		
		{ 
			m_draggableTex = GetComponent<Image>();
			if (m_tapGesture != null) { m_tapGesture.Tapped += this.OnTap; }
			// The press, drag and release gestures must be assigned; only the tap gesture is
			// checked for null.
			m_pressGesture.Pressed 						+= this.OnPress;
			m_dragGesture.Transformed  					+= this.OnDrag;
			m_releaseGesture.Released					+= this.OnRelease;
		}
		public 		virtual void 	OnDisable()		
		{
			if (m_tapGesture != null) { m_tapGesture.Tapped -= this.OnTap; }
			m_pressGesture.Pressed 						-= this.OnPress;
			m_dragGesture.Transformed  					-= this.OnDrag;
			m_releaseGesture.Released					-= this.OnRelease;
		}



		protected	virtual	void	OnDrag(object sender, EventArgs e)
		{
			// Drags made with more than one touch are ignored.
			if( m_manager.NumberOfTouches > 1 )
				return;

			if( m_allowDebug )	Debug.Log( "ShopItemCtrl.OnDrag: reached" );
			
			// The offset is taken from the position saved at pickup; the z part is dropped in the
			// conversion to Vector2.
			Vector2 _delta			= (Input.mousePosition - m_origPos);

			// Only a leftward or vertical move past the threshold drops the item: with a threshold
			// of (100, 50), an offset of (-120, 10) drops it while (300, 10) keeps dragging.
			if( Mathf.Abs( _delta.y ) > m_dragThreshold.y
			|| 	_delta.x < -m_dragThreshold.x )
				OnDropped();
			else
				OnDrag();
		}

		protected 	virtual void 	OnRelease(object sender, EventArgs e)
		{
			if( m_allowDebug )	Debug.Log( "ShopItemCtrl.OnRelease: reached" );
			OnDropped();
		}

		protected 	virtual 	void 	OnPress(object sender, EventArgs e)
		{
			if( m_allowDebug )	Debug.Log( "ShopItemCtrl.OnPress: reached" );
			OnPickedUp();
		}

		protected	virtual	void	OnTap(object sender, EventArgs e)	{}

		public	virtual	void	OnDrag()
		{
			if( !IsDragging )
				return;

			Vector2	touch				= default(Vector2);

			// If the mouse button is no longer held, the drag ends as a drop.
			if( Input.GetMouseButton(0) )
			{
				Vector2 screenpos		= m_manager.ActiveTouches[0].Position;
				touch					= new Vector2 (screenpos.x, screenpos.y); 

				gameObject.transform.position = new Vector3(touch.x, touch.y, 0);
				OnDragged();
			}
			else	OnDropped();
		}

		public	override 	void 	OnPickedUp()
		{
			IsDragging					= true;
			// The pickup position is refreshed on every press, so a drop returns the item to where
			// this drag began; IsDragging is set even when a multi-touch press returns early.
			m_origPos					= transform.position;

			if( m_manager.NumberOfTouches > 1 )
				return;

			base.OnPickedUp();
			base.OnDragged();
		}

		public	override	void 	OnDropped()
		{
			IsDragging				= false;

			transform.position		= m_origPos;
			if( m_allowDebug )	Debug.Log( "Draggable " + base.ToString() + ": OnDropped()" );

			// The controller is told before any reparenting happens.
			if( m_controller != null )
				m_controller.OnDraggableDropped( this, ActiveDropTarget );

			if( m_activeDropTarget != null )
			{
				transform.SetParent( m_activeDropTarget.transform );
				transform.localPosition = Vector3.zero;
			}

			// For a shop drop target, the item ends up under the view's SelectableRoot rather than
			// the target itself.
			var shopDropTarget		= m_activeDropTarget as ShopDropTarget;
			if( shopDropTarget != null )
			{
				var v				= shopDropTarget.GetView();
				transform.SetParent( v.SelectableRoot );

				transform.localPosition	= Vector3.zero;
			}
		}

		public override void OnDropTargetExited(DropTarget dropTarget)
		{
			// Leaving a drop target counts as a drop.
			OnDropped();
		}
	}
}
