/*
 * Turns touch gestures on an arrangement view into selection, flower moves, rotation, scaling,
 * reordering and view panning and zooming, switching between a Build mode and a Customize mode.
 * Gesture callbacks update shared drag and two-finger state (start position, dragged transform,
 * accumulators, flags), then call into the arrangement controller. LateUpdate reads the same mode
 * and flags every frame and eases the view's position and scale toward the target for the current
 * mode. Selection events from the arrangement view wire and unwire the customization panel's flip
 * and order controls, and the undo stack can push the mode back to Build.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TouchScript.Gestures;

namespace Beldabex
{
	/// <summary>
	/// Needs m_arrangementCtrl assigned before Awake runs, because Awake subscribes to its events
	/// without a null check.
	/// </summary>
	public class ArrangementViewInputCtrl : MonoBehaviour
	{
		public enum Mode
		{
			Build = 0,
			Customize = 1,
		}

		/// <summary>
		/// Raised on every frame of a flower move; the flag reports whether letting go now would
		/// remove the flower.
		/// </summary>
		public delegate void FlowerMovedDelegate( string flowerInstanceId, Transform flowerTransform, bool willRemoveOnRelease );
		public event FlowerMovedDelegate OnFlowerMoved;

		public delegate void FlowerReleaseDelegate( string flowerInstanceId, Transform flowerTransform );
		public event FlowerReleaseDelegate OnFlowerReleased;

		private Canvas m_canvas;

		[SerializeField]
		private ArrangementCtrl m_arrangementCtrl;
		[SerializeField]
		private ArrangementDragAndDropCtrl m_dragAndDropCtrl;

		[SerializeField, Header("Gestures (auto-added if null)")]
		private PressGesture m_pressGesture;
		[SerializeField]
		private ReleaseGesture m_releaseGesture;
		[SerializeField]
		private TapGesture m_tapGesture;

		[SerializeField]
		private ScreenTransformGesture m_dragGesture;
		/// <summary>
		/// Drag state is set when the one-finger drag begins and cleared when it ends or is
		/// cancelled; LateUpdate reads m_dragging and leaves the view's position alone while it is
		/// true.
		/// </summary>
		private bool m_dragging = false;
		private Vector2 m_dragStartPosition;
		private Transform m_dragTransform;
		/// <summary>
		/// Screen-space gap between the touch start and the flower's own screen point, captured on
		/// the first move frame so the flower keeps its grip point instead of jumping under the
		/// finger.
		/// </summary>
		private Vector2 m_dragOffset;
		private bool m_removeFlowerOnRelease = false;

		[SerializeField]
		private ScreenTransformGesture m_twoFingerTransformGesture;
		/// <summary>
		/// Two-finger state is reset when the gesture ends. The accumulators collect rotation and
		/// scale until a threshold is crossed, and whichever of m_rotating or m_scaling starts
		/// first locks out the other unless m_simultaneousRotateAndScale is set.
		/// </summary>
		private bool m_twoFingerTransforming = false;
		private float m_twoFingerStartDistance;
		private bool m_moving = false;
		private bool m_rotating = false;
		private float m_accumulatedRotation = 0f;
		private bool m_scaling = false;
		private float m_accumulatedScale = 0f;
		[SerializeField]
		private bool m_simultaneousRotateAndScale;

		[SerializeField, Header("Customization UI")]
		private AnimatedPanel m_customizationPanel;
		[SerializeField]
		private Button m_flipButton;
		[SerializeField]
		private GameObject m_orderParent;
		[SerializeField]
		private bool m_hideSliderForOneFlower;
		[SerializeField]
		private Slider m_orderSlider;
		[SerializeField]
		private Button m_pushBackButton;
		[SerializeField]
		private Button m_pullForwardButton;

		public UnityEvent OnEnterBuildMode;
		public UnityEvent OnEnterCustomizeMode;

		private Mode m_mode = Mode.Build;

		[SerializeField, Header("View control")]
		private RectTransform m_viewParent;
		[SerializeField]
		private Vector2 m_customizeModePosition;
		private Vector2 m_defaultPosition;
		/// <summary>
		/// True once the user has panned, zoomed or tapped in Customize mode; LateUpdate then stops
		/// re-centering on the foliage and only clamps the view. Entering Customize resets it.
		/// </summary>
		private bool m_panned = false;

		[SerializeField]
		private bool m_allowDebug = true;
		[SerializeField]
		private bool m_panAndZoom = true;
		/// <summary>
		/// Local-space distance between where a dragged flower ended up and where the finger wants
		/// it; in Build mode a gap beyond this marks the flower for removal on release.
		/// </summary>
		private float m_removeDistance = 60f;
		/// <summary>
		/// Computed when a view is created; the zoom LateUpdate grows the view toward in Customize
		/// mode. The min and max values are replaced from config in Awake.
		/// </summary>
		private float m_customizeZoom = 1f;
		private float m_minZoom = 1.25f;
		private float m_maxZoom = 2.5f;
		[SerializeField]
		private bool m_centerOnSelection = true;

		[SerializeField, Header("Transition Animation Smoothing")]
		private float m_localScaleSmoothTime = 0.167f;
		[SerializeField]
		private float m_localPositionSmoothTime = 0.083f;
		[SerializeField]
		private float m_anchoredPositionSmoothTime = 0.167f;

		/// <summary>
		/// SmoothDamp velocities shared by both modes, so a mode switch continues from the current
		/// motion instead of restarting from rest.
		/// </summary>
		private Vector2 anchoredPositionVelocity = Vector2.zero;
		private Vector3 localScaleVelocity = Vector3.zero;
		private Vector3 localPositionVelocity = Vector3.zero;


		public Canvas canvas
		{
			get
			{
				// Resolved lazily from the parent hierarchy and cached after the first successful
				// lookup.
				if ( m_canvas == null )
				{
					m_canvas = GetComponentInParent<Canvas>();
				}
				return m_canvas;
			}
		}

		public ArrangementView arrangementView
		{
			get
			{
				return m_arrangementCtrl != null ? m_arrangementCtrl.arrangementView : null;
			}
		}

		public PressGesture pressGesture
		{
			get
			{
				return m_pressGesture;
			}
		}

		public ReleaseGesture releaseGesture
		{
			get
			{
				return m_releaseGesture;
			}
		}

		public TapGesture tapGesture
		{
			get
			{
				return m_tapGesture;
			}
		}

		public ScreenTransformGesture dragGesture
		{
			get
			{
				return m_dragGesture;
			}
		}

		public ScreenTransformGesture twoFingerTransformGesture
		{
			get
			{
				return m_twoFingerTransformGesture;
			}
		}

		private void handleArrangmentViewCreated( ArrangementView arrangementView )
		{
			arrangementView.OnFlowerSelected += handleFlowerSelected;
			arrangementView.OnFlowerDeselected += handleFlowerDeselected;

			// Update max zoom-out based on size of the view.
			float viewHeight = arrangementView.foliage.GetComponent<RectTransform>().GetScreenRect( RectTransformExtension.OriginPosition.BottomLeft ).height / arrangementView.transform.localScale.y;
			// Divides the foliage's on-screen height by the view's current y scale to get its
			// height at scale 1. For example, a screen 1920 pixels high and a foliage 960 pixels
			// high gives a customize zoom of 2, enough to fill the screen height.
			m_customizeZoom = Screen.height / viewHeight;
		}

		private void handleArrangmentViewDestroyed( ArrangementView arrangementView )
		{
			arrangementView.OnFlowerSelected -= handleFlowerSelected;
			arrangementView.OnFlowerDeselected -= handleFlowerDeselected;
		}

		private void handleUndoStackChanged()
		{
			// An undo or redo can remove the selected flower; with nothing selected, Customize
			// mode has no target, so the view drops back to Build.
			if ( mode == Mode.Customize && string.IsNullOrEmpty( arrangementView.SelectedFlowerInstanceId ) )
			{
				mode = Mode.Build;
			}
		}

		private void handleFlowerSelected( ArrangementView sender, Transform selectedTransform, string selectedFlowerInstanceId )
		{
			// Listeners are added on every selection and removed on deselection, so the panel's
			// buttons act only on the current selection.
			m_flipButton.onClick.AddListener( handleFlipButtonClicked );

			int flowerCount = m_arrangementCtrl.arrangement.GetFlowerCount();
			// Order controls are wired when there is more than one flower, or when hiding is not
			// configured. With a single flower and hiding enabled, the order group is hidden
			// instead.
			if ( flowerCount > 1 || !m_hideSliderForOneFlower )
			{
				if ( m_hideSliderForOneFlower )
				{
					m_orderParent.SetActive( true );
				}

				// Orders are zero-based, so four flowers give a slider range of 0 to 3.
				m_orderSlider.maxValue = flowerCount - 1;
				m_orderSlider.value = m_arrangementCtrl.arrangement.GetFlowerOrder( selectedFlowerInstanceId );
				m_orderSlider.onValueChanged.AddListener( handleSliderValueChanged );

				m_pushBackButton.onClick.AddListener( handlePushBackButtonClicked );
				m_pullForwardButton.onClick.AddListener( handlePullForwardButtonClicked );
			}
			else if ( m_hideSliderForOneFlower )
			{
				m_orderParent.SetActive( false );
			}

			m_customizationPanel.Show( this );
		}

		private void handleFlowerDeselected( ArrangementView sender, Transform selectedTransform, string selectedFlowerInstanceId )
		{
			m_flipButton.onClick.RemoveListener( handleFlipButtonClicked );

			// The order listeners are removed only while the order group is active, matching the
			// case where handleFlowerSelected shows the group.
			if ( m_orderParent.activeSelf )
			{
				m_orderSlider.onValueChanged.RemoveListener( handleSliderValueChanged );

				m_pushBackButton.onClick.RemoveListener( handlePushBackButtonClicked );
				m_pullForwardButton.onClick.RemoveListener( handlePullForwardButtonClicked );
			}

			m_customizationPanel.Hide( this );
		}

		private void handleFlipButtonClicked()
		{
			if ( !string.IsNullOrEmpty( arrangementView.SelectedFlowerInstanceId ) )
			{
				m_arrangementCtrl.FlipFlower( arrangementView.SelectedFlowerInstanceId, true );
			}
		}

		private void handleSliderValueChanged( float value )
		{
			if ( !string.IsNullOrEmpty( arrangementView.SelectedFlowerInstanceId ) )
			{
				// The slider value is a float, so it is rounded to the nearest whole order before
				// it goes to the controller.
				m_arrangementCtrl.SetFlowerOrder( arrangementView.SelectedFlowerInstanceId, Mathf.RoundToInt( value ), true );
			}
		}

		private void handlePushBackButtonClicked()
		{
			// Changing the slider value fires onValueChanged, which reaches
			// handleSliderValueChanged and reorders the flower; the bounds check keeps the value
			// within range.
			if ( m_orderSlider.value > m_orderSlider.minValue )
			{
				m_orderSlider.value--;
			}
		}

		private void handlePullForwardButtonClicked()
		{
			if ( m_orderSlider.value < m_orderSlider.maxValue )
			{
				m_orderSlider.value++;
			}
		}

		/// <summary>
		/// Static, so it applies to every instance. While set, the mode setter refuses the switch
		/// to Customize.
		/// </summary>
		public static bool CustomizeModeDisabled
		{
			get;
			set;
		}

		public Mode mode
		{
			get
			{
				return m_mode;
			}
			private set
			{
				// Setting the current mode again returns early, so the shop and the mode events
				// fire only on a real change.
				if ( m_mode == value )
				{
					return;
				}

				if ( CustomizeModeDisabled && value == Mode.Customize )
				{
					return;
				}

				// The mode is stored before the shop call and the UnityEvents, so listeners
				// reading mode see the new value.
				m_mode = value;

				if ( m_mode == Mode.Build )
				{
					HUDScene.Instance.shopCtrl.ForceOpen();

					OnEnterBuildMode.Invoke();
				}
				else if ( m_mode == Mode.Customize )
				{
					// Each entry into Customize starts unpanned, so LateUpdate first centers the
					// view again.
					m_panned = false;

					HUDScene.Instance.shopCtrl.ForceClose( false );

					OnEnterCustomizeMode.Invoke();
				}
			}
		}

		// ----------------------------------------------------------------------------
		// State transitions

		public void EnterBuildMode()
		{
			// Deselecting before the mode change keeps the mode setter from running with a flower
			// still selected. Cancelling every gesture afterwards stops an in-progress touch from
			// carrying on into Build mode.
			if ( m_mode == Mode.Build )
			{
				return;
			}

			arrangementView.DeselectFlower();
			mode = Mode.Build;

			pressGesture.Cancel();
			releaseGesture.Cancel();
			tapGesture.Cancel();
			dragGesture.Cancel();
			twoFingerTransformGesture.Cancel();
		}

		// ----------------------------------------------------------------------------
		// View management

		private Vector3 GetOffsetFromCenter( Transform t )
		{
			// Returns the world-space x and y distance from the view parent's rect center to t;
			// LateUpdate subtracts it from the view position to bring t to the center. z stays
			// zero.
			if ( t == null || m_viewParent == null )
			{
				return Vector3.zero;
			}

			Rect rectWorld = GetWorldRect( m_viewParent, Vector2.one );

			Vector3 offset = Vector3.zero;
			offset.x = t.position.x - rectWorld.center.x;
			offset.y = t.position.y - rectWorld.center.y;

			return offset;
		}

		/// <summary>
		/// Returns how far the arrangement's pivot lies outside the range allowed inside the view
		/// parent, treating the pivot as the rect center. For example, with a view spanning x 0 to
		/// 100 and an arrangement 40 wide, the pivot may sit between 20 and 80; at 90 the offset is
		/// 10.
		/// </summary>
		private Vector3 GetOffsetFromClampedPosition()
		{
			if ( arrangementView == null || m_viewParent == null )
			{
				return Vector3.zero;
			}

			RectTransform tForViewBounds = ( arrangementView.foliage != null ? arrangementView.foliage.transform : arrangementView.transform ) as RectTransform;

			Rect viewRect = GetWorldRect( m_viewParent, Vector2.one );
			Rect arrangementRect = GetWorldRect( tForViewBounds, arrangementView.transform.localScale );

			// Calculate van allowed position for transform's pivot point.
			Vector3 actualMin = Vector3.zero;
			Vector3 actualMax = Vector3.zero;
			if ( viewRect.size.x > arrangementRect.size.x )
			{
				actualMin.x = viewRect.min.x + ( arrangementRect.size.x * 0.5f );
				actualMax.x = viewRect.max.x - ( arrangementRect.size.x * 0.5f );
			}
			else
			{
				// When the arrangement is wider than the view, the two limits are swapped: min is
				// measured from the view's far edge and max from its near edge, so the limits
				// apply to the arrangement covering the view instead of fitting inside it.
				actualMin.x = viewRect.max.x - ( arrangementRect.size.x * 0.5f );
				actualMax.x = viewRect.min.x + ( arrangementRect.size.x * 0.5f );
			}

			if ( viewRect.size.y > arrangementRect.size.y )
			{
				actualMin.y = viewRect.min.y + ( arrangementRect.size.y * 0.5f );
				actualMax.y = viewRect.max.y - ( arrangementRect.size.y * 0.5f );
			}
			else
			{
				actualMin.y = viewRect.max.y - ( arrangementRect.size.y * 0.5f );
				actualMax.y = viewRect.min.y + ( arrangementRect.size.y * 0.5f );
			}

			// Clamp current position.
			Vector3 offset = Vector2.zero;
			offset.x = tForViewBounds.position.x - Mathf.Clamp( tForViewBounds.position.x, actualMin.x, actualMax.x );
			offset.y = tForViewBounds.position.y - Mathf.Clamp( tForViewBounds.position.y, actualMin.y, actualMax.y );

			return offset;
		}

		/// <summary>
		/// Takes its origin from the first corner that GetWorldCorners returns. The size comes from
		/// the rect's own size times the given scale and the canvas scale factor, not from the
		/// corners.
		/// </summary>
		private Rect GetWorldRect( RectTransform rectTransform, Vector2 scale )
		{
			// Convert the rectangle to world corners and grab the bottom left
			Vector3[] corners = new Vector3[4];
			rectTransform.GetWorldCorners( corners );
			Vector3 topLeft = corners[0];

			Vector2 scaled_size = new Vector2( rectTransform.rect.size.x * scale.x * canvas.scaleFactor, rectTransform.rect.size.y * scale.y * canvas.scaleFactor );

			return new Rect( topLeft, scaled_size );
		}

		// ----------------------------------------------------------------------------
		// MonoBehaviour methods

		private void Awake()
		{
			// Config values replace the serialized zoom limits and the rotate-and-scale setting,
			// so editing those in the inspector has no effect at runtime.
			m_minZoom = BeldabexResources.FlowerShopConfig.m_customizationZoomMin;
			m_maxZoom = BeldabexResources.FlowerShopConfig.m_customizationZoomMax;
			m_simultaneousRotateAndScale = BeldabexResources.FlowerShopConfig.m_simultaneousRotateAndScale;

			if ( m_viewParent != null )
			{
				m_defaultPosition = m_viewParent.anchoredPosition;
			}

			// Each gesture slot is filled with a new component when left empty. The two
			// ScreenTransformGestures become separate components, one limited to one touch and one
			// to exactly two.
			if ( m_pressGesture == null )
			{
				m_pressGesture = gameObject.AddComponent<PressGesture>();
			}

			pressGesture.MinTouches = 1;
			pressGesture.MaxTouches = 1;

			if ( m_releaseGesture == null )
			{
				m_releaseGesture = gameObject.AddComponent<ReleaseGesture>();
			}

			if ( m_tapGesture == null )
			{
				m_tapGesture = gameObject.AddComponent<TapGesture>();
			}

			// A tap must finish within 0.2 seconds, which keeps slower presses free to start a
			// drag instead.
			tapGesture.TimeLimit = 0.2f;
			tapGesture.MinTouches = 1;
			tapGesture.MaxTouches = 1;

			if ( m_dragGesture == null )
			{
				m_dragGesture = gameObject.AddComponent<ScreenTransformGesture>();
			}

			dragGesture.ScreenTransformThreshold = 0.1f;
			dragGesture.MaxTouches = 1;
			dragGesture.MinTouches = 1;

			if ( m_twoFingerTransformGesture == null )
			{
				m_twoFingerTransformGesture = gameObject.AddComponent<ScreenTransformGesture>();
			}

			twoFingerTransformGesture.MinScreenPointsDistance = 0.5f;
			twoFingerTransformGesture.MaxTouches = 2;
			twoFingerTransformGesture.MinTouches = 2;

			// Lets a two-finger touch block the tap, so a pinch does not also select or deselect a
			// flower.
			twoFingerTransformGesture.CanPreventGesture( tapGesture );

			// StateChanged handlers are attached once here and stay attached across disable, while
			// the per-frame handlers are added in OnEnable and removed in OnDisable.
			dragGesture.StateChanged += handleDragStateChanged;

			twoFingerTransformGesture.StateChanged += handleTwoFingerTransformStateChanged;

			m_arrangementCtrl.OnArrangementViewCreated += handleArrangmentViewCreated;
			m_arrangementCtrl.OnArrangementViewDestroyed += handleArrangmentViewDestroyed;
			m_arrangementCtrl.OnUndoStackCountChanged += handleUndoStackChanged;
		}

		private void OnEnable()
		{
			pressGesture.Pressed += handlePress;
			releaseGesture.Released += handleRelease;
			tapGesture.Tapped += handleTap;
			dragGesture.Transformed += handleDrag;
			twoFingerTransformGesture.Transformed += handleTwoFingerTransform;
		}

		private void OnDisable()
		{
			if ( pressGesture != null )
			{
				pressGesture.Pressed -= handlePress;
			}

			if ( releaseGesture != null )
			{
				releaseGesture.Released -= handleRelease;
			}

			if ( tapGesture != null )
			{
				tapGesture.Tapped -= handleTap;
			}

			if ( dragGesture != null )
			{
				dragGesture.Transformed -= handleDrag;
			}

			if ( twoFingerTransformGesture != null )
			{
				twoFingerTransformGesture.Transformed -= handleTwoFingerTransform;
			}
		}

		/// <summary>
		/// Runs after the gesture callbacks each frame and eases the view toward the target for the
		/// current mode, using the shared velocities.
		/// </summary>
		private void LateUpdate()
		{
			if ( m_viewParent != null )
			{
				if ( mode == Mode.Customize )
				{
					m_viewParent.anchoredPosition = Vector2.SmoothDamp( m_viewParent.anchoredPosition, m_customizeModePosition, ref anchoredPositionVelocity, m_anchoredPositionSmoothTime );
				}
				else
				{
					m_viewParent.anchoredPosition = Vector2.SmoothDamp( m_viewParent.anchoredPosition, m_defaultPosition, ref anchoredPositionVelocity, m_anchoredPositionSmoothTime );
				}
			}

			if ( arrangementView != null )
			{
				if ( mode == Mode.Customize )
				{
					// Scale only grows toward the customize zoom here, so a pinch-zoom above it is
					// kept and is not pulled back down.
					if ( arrangementView.transform.localScale.x < m_customizeZoom || arrangementView.transform.localScale.y < m_customizeZoom )
					{
						arrangementView.transform.localScale = Vector3.SmoothDamp( arrangementView.transform.localScale, m_customizeZoom * Vector3.one, ref localScaleVelocity, m_localScaleSmoothTime );
					}

					// Repositioning is skipped while a finger drag or two-finger transform is
					// active, so it does not fight the user's input.
					if ( !m_dragging && !m_twoFingerTransforming )
					{
						// Priority: center on the selected flower; otherwise center on the foliage
						// until the user pans; after panning, only pull the view back within
						// bounds.
						if ( m_centerOnSelection && arrangementView.SelectedFlowerTransform != null )
						{
							Vector3 centeredPosition = arrangementView.transform.localPosition - GetOffsetFromCenter( arrangementView.SelectedFlowerTransform );
							arrangementView.transform.localPosition = Vector3.SmoothDamp( arrangementView.transform.localPosition, centeredPosition, ref localPositionVelocity, m_localPositionSmoothTime );
						}
						else if ( !m_panAndZoom || !m_panned )
						{
							Vector3 centeredPosition = arrangementView.transform.localPosition - GetOffsetFromCenter( arrangementView.foliage != null ? arrangementView.foliage.transform : arrangementView.transform );
							arrangementView.transform.localPosition = Vector3.SmoothDamp( arrangementView.transform.localPosition, centeredPosition, ref localPositionVelocity, m_localPositionSmoothTime );
						}
						else
						{
							Vector3 clampedPosition = arrangementView.transform.localPosition - GetOffsetFromClampedPosition();
							arrangementView.transform.localPosition = Vector3.SmoothDamp( arrangementView.transform.localPosition, clampedPosition, ref localPositionVelocity, m_localPositionSmoothTime );
						}
					}
				}
				else
				{
					// In Build mode the view eases back to its resting position and scale of one.
					arrangementView.transform.localPosition = Vector3.SmoothDamp( arrangementView.transform.localPosition, Vector3.zero, ref localPositionVelocity, m_localPositionSmoothTime );
					arrangementView.transform.localScale = Vector3.SmoothDamp( arrangementView.transform.localScale, Vector3.one, ref localScaleVelocity, m_localScaleSmoothTime );
				}
			}
		}

		// ----------------------------------------------------------------------------
		// Gesture handlers

		protected virtual void handlePress( object sender, System.EventArgs e )
		{
			// Logging only; press handling has no other effect here.
			if ( m_allowDebug )
			{
				Debug.Log( string.Format( "ArrangementViewInputCtrl.handlePress at {0}", pressGesture.ScreenPosition.ToString() ) );
			}
		}

		/// <summary>
		/// Besides logging, this is where the tap gesture is re-enabled after a two-finger
		/// transform disabled it.
		/// </summary>
		protected virtual void handleRelease( object sender, System.EventArgs e )
		{
			if ( m_allowDebug )
			{
				Debug.Log( string.Format( "ArrangementViewInputCtrl.handleRelease at {0}", releaseGesture.ScreenPosition.ToString() ) );
			}

			// Reset in case two-finger gesture was aborted.
			if ( !tapGesture.enabled && TouchScript.TouchManager.Instance.ActiveTouches.Count == 0 )
			{
				// Waits until every touch is lifted, so the remaining finger of a pinch cannot
				// register a tap.
				tapGesture.enabled = true;
			}
		}

		protected virtual void handleTap( object sender, System.EventArgs e )
		{
			if ( m_allowDebug )
			{
				Debug.Log( string.Format( "ArrangementViewInputCtrl.handleTap at {0}", tapGesture.ScreenPosition.ToString() ) );
			}

			// While selection is locked, taps change neither the selection nor the mode.
			if ( arrangementView == null || arrangementView.LockSelection )
			{
				return;
			}

			if ( mode == Mode.Customize )
			{
				Transform currentFlower = arrangementView.SelectedFlowerTransform;
				arrangementView.SelectFlowerAt( tapGesture.ScreenPosition );

				// Tapping empty space or the flower that is already selected ends customization
				// and returns to Build.
				if ( arrangementView.SelectedFlowerTransform == null || arrangementView.SelectedFlowerTransform == currentFlower )
				{
					arrangementView.DeselectFlower();
					mode = Mode.Build;
				}

				// Counts as user interaction, so LateUpdate stops re-centering on the foliage.
				m_panned = true;
			}
			else if ( m_mode == Mode.Build )
			{
				arrangementView.SelectFlowerAt( tapGesture.ScreenPosition );

				if ( !string.IsNullOrEmpty( arrangementView.SelectedFlowerInstanceId ) )
				{
					mode = Mode.Customize;
				}
			}
		}

		/// <summary>
		/// Runs on every frame of the one-finger drag. What it does depends on the mode and on the
		/// transform found under the drag's start point in handleDragStateChanged.
		/// </summary>
		protected virtual void handleDrag( object sender, System.EventArgs e )
		{
			if ( m_allowDebug )
			{
				Debug.Log( string.Format( "ArrangementViewInputCtrl.handleDrag at {0}", dragGesture.ScreenPosition.ToString() ) );
			}

			if ( arrangementView == null )
			{
				return;
			}

			if ( mode == Mode.Customize )
			{
				if ( arrangementView.SelectedFlowerTransform != null )
				{
					// The drag began on another flower than the one now selected. The start point
					// is hit-tested again and that flower is selected; clearing m_dragTransform
					// stops this branch from running again during the same drag.
					if ( m_dragTransform != null && m_dragTransform != arrangementView.SelectedFlowerTransform )
					{
						// Continuation of drag from previously unselected flower directly into newly selected flower.
						Transform dragTransform = arrangementView.GetChildAt( m_dragStartPosition );
						string flowerInstanceId;
						if ( arrangementView.IsFlower( dragTransform, out flowerInstanceId ) )
						{
							arrangementView.SelectFlower( flowerInstanceId );
							m_dragTransform = null;
						}
					}

					MoveFlower( arrangementView.SelectedFlowerInstanceId, dragGesture.ScreenPosition );
				}
				else if ( m_panAndZoom )
				{
					// If not touching a flower, drag on the background pans the view.
					arrangementView.transform.localPosition += dragGesture.DeltaPosition / arrangementView.canvas.scaleFactor;
					m_panned = true;
				}
			}
			else if ( m_mode == Mode.Build )
			{
				// In Build mode only the object under the drag start is acted on. A base or gift
				// is handed to the drag-and-drop controller once, and clearing m_dragTransform
				// stops later frames from picking it up again.
				if ( m_dragTransform != null )
				{
					string flowerInstanceId;
					if ( arrangementView.IsFlower( m_dragTransform, out flowerInstanceId ) )
					{
						MoveFlower( flowerInstanceId, dragGesture.ScreenPosition );
					}
					else if ( arrangementView.IsBase( m_dragTransform ) )
					{
						PickUpBase( dragGesture.ScreenPosition );
						m_dragTransform = null;
					}
					else if ( arrangementView.IsGift( m_dragTransform ) )
					{
						PickUpGift( dragGesture.ScreenPosition );
						m_dragTransform = null;
					}
				}
			}
		}
		
		/// <summary>
		/// Moves a flower so the grip point captured on the first frame follows the finger, and
		/// reports the move through OnFlowerMoved.
		/// </summary>
		private void MoveFlower( string flowerInstanceId, Vector3 dragGestureScreenPosition )
		{
			RectTransform tFlower = arrangementView.GetFlowerTransform( flowerInstanceId ) as RectTransform;

			if ( !m_moving )
			{
				// The first frame of a move records an undo state once; later frames pass false
				// and add none.
				m_arrangementCtrl.RecordState();
				m_moving = true;
				m_dragOffset = m_dragStartPosition - tFlower.GetScreenPoint( arrangementView.canvas );
			}

			Vector2 screenPoint = (Vector2) dragGestureScreenPosition - m_dragOffset;
			// Converts the target screen point into the flower parent's local space, the same
			// space as tFlower.localPosition.
			Vector3 localPoint = (Vector3) ( tFlower.parent as RectTransform ).ScreenPointToLocalPoint( screenPoint, arrangementView.canvas );
			// The local difference is multiplied by the canvas scale factor before it goes to the
			// controller's MoveFlower.
			Vector3 delta = ( localPoint - tFlower.localPosition ) * arrangementView.canvas.scaleFactor;

			m_arrangementCtrl.MoveFlower( flowerInstanceId, delta, false );

			if ( mode == Mode.Build )
			{
				// Compares the flower's position after the controller applied the move with the
				// finger's target. For example, if the flower stayed 80 units behind the target,
				// which is over 60, it is placed at the target and marked for removal when
				// released.
				if ( Vector2.Distance( tFlower.localPosition, localPoint ) > m_removeDistance )
				{
					m_removeFlowerOnRelease = true;
					m_arrangementCtrl.SetFlowerPosition( flowerInstanceId, new Vector2(localPoint.x, localPoint.y ) );
				}
				else
				{
					m_removeFlowerOnRelease = false;
				}
			}

			if ( OnFlowerMoved != null )
			{
				OnFlowerMoved( flowerInstanceId, tFlower, m_removeFlowerOnRelease );
			}
		}

		/// <summary>
		/// Runs on every frame of the two-finger gesture. With a flower selected it rotates and
		/// scales the flower; with none selected it zooms and pans the view around the fingers.
		/// </summary>
		protected virtual void handleTwoFingerTransform( object sender, System.EventArgs e )
		{
			if ( m_allowDebug )
			{
				Debug.Log( string.Format( "ArrangementViewInputCtrl.handleTwoFingerTransform at {0}", twoFingerTransformGesture.ScreenPosition.ToString() ) );
			}

			if ( arrangementView == null )
			{
				return;
			}

			if ( m_mode == Mode.Build )
			{
				// In Build mode a two-finger gesture enters Customize only when pan and zoom is
				// allowed; otherwise it is ignored.
				if ( m_panAndZoom )
				{
					mode = Mode.Customize;
				}
				else
				{
					return;
				}
			}

			if ( mode == Mode.Customize )
			{
				if ( arrangementView.SelectedFlowerTransform != null )
				{
					ScreenTransformGesture gesture = twoFingerTransformGesture;

					float deltaRotation = gesture.DeltaRotation;
					// DeltaScale is a per-frame ratio, so 1.05 becomes +0.05 to add to the scale.
					float deltaScale = gesture.DeltaScale - 1f;

					if ( !m_scaling )
					{
						if ( !m_rotating || m_simultaneousRotateAndScale )
						{
							m_accumulatedScale += deltaScale;

							float currentTwoFingerDistance = GetTwoFingerDistance( gesture.ActiveTouches[0], gesture.ActiveTouches[1] );
							// Scaling starts only once the finger spacing has changed by the
							// configured threshold in centimeters since the gesture began. The
							// scale accumulated so far is then applied at once, so the early
							// motion is not lost.
							if ( Mathf.Abs( m_twoFingerStartDistance - currentTwoFingerDistance ) >= BeldabexResources.FlowerShopConfig.m_customizationScaleThreshold )
							{
								Debug.Log( string.Format( "Scale started with accumulated scale: {0} (from {1}cm to {2}cm))", m_accumulatedScale, Round( m_twoFingerStartDistance ), Round( currentTwoFingerDistance ) ) );

								m_arrangementCtrl.RecordState();

								deltaScale = m_accumulatedScale;
								m_scaling = true;
							}
						}
					}

					if ( !m_rotating )
					{
						if ( !m_scaling || m_simultaneousRotateAndScale )
						{
							m_accumulatedRotation += deltaRotation;
							// Rotation starts only after the accumulated angle reaches the
							// configured threshold. With a threshold of 10, frames of 4, 4 and 3
							// degrees start it on the third frame with a delta of 11.
							if ( Mathf.Abs( m_accumulatedRotation ) >= BeldabexResources.FlowerShopConfig.m_customizationRotationThreshold )
							{
								Debug.Log( string.Format( "Rotation started with accumulated angle: {0}", m_accumulatedRotation ) );

								// Each of rotation and scaling records its own undo state when it
								// starts, so both running together record two.
								m_arrangementCtrl.RecordState();

								deltaRotation = m_accumulatedRotation;
								m_rotating = true;
							}
						}
					}

					if ( m_rotating )
					{
						m_arrangementCtrl.RotateFlower( arrangementView.SelectedFlowerInstanceId, deltaRotation, false );
					}

					if ( m_scaling )
					{
						m_arrangementCtrl.ScaleFlower( arrangementView.SelectedFlowerInstanceId, deltaScale, false );
					}
				}
				else if ( m_panAndZoom )
				{
					// Zoom view relative to position of fingers.
					// Temporarily zoom parent to put world coordinates into local space.
					Vector2 pivotPosition = twoFingerTransformGesture.ScreenPosition;
					// The point under the fingers is captured in the view's local space before the
					// zoom, so it can be mapped back afterwards.
					Vector2 localPoint = arrangementView.transform.InverseTransformPoint( pivotPosition );

					// Zoom relative to pivot.
					float deltaScale = twoFingerTransformGesture.DeltaScale - 1f;
					// Adds the ratio change directly to the current y scale and clamps it to the
					// configured limits; for example, 1.5 with a ratio of 1.1 becomes 1.6.
					float newZoom = Mathf.Clamp( arrangementView.transform.localScale.y + deltaScale, m_minZoom, m_maxZoom );
					arrangementView.transform.localScale = new Vector3( newZoom, newZoom, arrangementView.transform.localScale.z );

					// Put pivot position back into local space to calcuate how far to move.
					pivotPosition = arrangementView.transform.TransformPoint( localPoint );
					// The distance the pivot point drifted because of the zoom; subtracting it
					// keeps the same content under the fingers.
					Vector2 deltaPosition = pivotPosition - twoFingerTransformGesture.ScreenPosition;

					// Also apply the two finger pan.
					arrangementView.transform.localPosition += twoFingerTransformGesture.DeltaPosition / arrangementView.canvas.scaleFactor - (Vector3) deltaPosition;

					// Marks the view as user-controlled, so LateUpdate only clamps it from now on
					// instead of re-centering.
					m_panned = true;
				}
			}
		}

		/// <summary>
		/// Begin sets the start point and the transform under it, which handleDrag and MoveFlower
		/// rely on. End or cancel reports the release, removes a flower flagged for removal and
		/// resets the drag flags.
		/// </summary>
		protected virtual void handleDragStateChanged( object sender, GestureStateChangeEventArgs e )
		{
			switch( e.State )
			{
				case Gesture.GestureState.Began:
					m_dragging = true;
					// Uses the previous screen position, the point before the movement that passed
					// the drag threshold, as the start of the drag.
					m_dragStartPosition = dragGesture.PreviousScreenPosition;
					m_dragTransform = arrangementView.GetChildAt( m_dragStartPosition );

					if ( m_allowDebug )
					{
						Debug.Log( "Drag Began" );
					}
					break;
				case Gesture.GestureState.Ended:
				case Gesture.GestureState.Cancelled:
					if ( arrangementView != null )
					{
						string flowerInstanceId = arrangementView.SelectedFlowerInstanceId;
						// In Build mode nothing is selected, so the released flower is taken from
						// the transform that was under the drag start.
						if ( string.IsNullOrEmpty( flowerInstanceId ) && mode == Mode.Build && m_dragTransform != null )
						{
							arrangementView.IsFlower( m_dragTransform, out flowerInstanceId );
						}

						if ( !string.IsNullOrEmpty( flowerInstanceId ) )
						{
							// Listeners are told about the release before the flower is removed,
							// while its transform still exists.
							if ( OnFlowerReleased != null )
							{
								OnFlowerReleased( flowerInstanceId, arrangementView.GetFlowerTransform( flowerInstanceId ) );
							}

							if ( m_removeFlowerOnRelease )
							{
								m_arrangementCtrl.RemoveFlower( flowerInstanceId, true, false );
							}
						}
					}

					m_removeFlowerOnRelease = false;
					m_dragging = false;
					m_moving = false;

					if ( m_allowDebug )
					{
						Debug.Log( "Drag Ended or Cancelled" );
					}
					break;
			}
		}

		/// <summary>
		/// Begin records the starting finger spacing and disables taps; end or cancel resets all
		/// rotate and scale accumulators so the next gesture starts from its thresholds again.
		/// </summary>
		protected virtual void handleTwoFingerTransformStateChanged( object sender, GestureStateChangeEventArgs e )
		{
			switch( e.State )
			{
				case Gesture.GestureState.Began:
					m_twoFingerTransforming = true;
					m_twoFingerStartDistance = GetTwoFingerDistance( m_twoFingerTransformGesture.ActiveTouches[0], m_twoFingerTransformGesture.ActiveTouches[1] );
					tapGesture.enabled = false;

					if ( m_allowDebug )
					{
						Debug.Log( string.Format( "Two Finger Transform Began (dist = {0}cm)", Round( m_twoFingerStartDistance ) ) );
					}
					break;
				case Gesture.GestureState.Ended:
				case Gesture.GestureState.Cancelled:
					m_twoFingerTransforming = false;
					m_scaling = false;
					m_accumulatedScale = 0f;
					m_rotating = false;
					m_accumulatedRotation = 0f;

					if ( m_allowDebug )
					{
						Debug.Log( "Two Finger Transform Ended or Cancelled" );
					}
					break;
			}
		}

		/// <summary>
		/// Divides the pixel distance by the touch manager's dots per centimeter to get
		/// centimeters, so 300 pixels at 60 dots per centimeter gives 5.
		/// </summary>
		private float GetTwoFingerDistance( TouchScript.TouchPoint touch1, TouchScript.TouchPoint touch2 )
		{
			float pixelsDistance = Vector2.Distance( touch1.Position, touch2.Position );
			float dotsDistance = pixelsDistance / TouchScript.TouchManager.Instance.DotsPerCentimeter;

			return dotsDistance;
		}

		/// <summary>
		/// Rounds to one decimal place for the log messages, so 3.14159 becomes 3.1.
		/// </summary>
		private float Round( float value )
		{
			return Mathf.Round( value * 10f ) / 10f;
		}

		/// <summary>
		/// Only a base other than the default one can be picked up. Any existing draggable is
		/// destroyed, a new one is created under the finger and picked up, then the base is removed
		/// from the arrangement.
		/// </summary>
		private void PickUpBase( Vector2 screenPoint )
		{
			if ( m_arrangementCtrl.arrangement.baseId != m_arrangementCtrl.arrangement.defaultBaseId )
			{
				m_dragAndDropCtrl.DestroyDraggable( false );
				m_dragAndDropCtrl.CreateBaseDraggable( m_arrangementCtrl.arrangement.baseId, m_arrangementCtrl.arrangement.baseVariant , screenPoint ).PickUp(-1);
				m_arrangementCtrl.RemoveBase( true );
			}
		}

		/// <summary>
		/// Hands the arrangement's gift to a new draggable under the finger and removes it from the
		/// arrangement, with no check that a gift is set.
		/// </summary>
		private void PickUpGift( Vector2 screenPoint )
		{
			m_dragAndDropCtrl.DestroyDraggable( false );
			m_dragAndDropCtrl.CreateGiftDraggable( m_arrangementCtrl.arrangement.giftId, screenPoint ).PickUp(-1);
			m_arrangementCtrl.RemoveGift( true );
		}

		/// <summary>
		/// Replaces the placed flower with a draggable of the same flower type under the finger,
		/// then removes the flower from the arrangement.
		/// </summary>
		private void PickUpFlower( string flowerInstanceId, Vector2 screenPoint )
		{
			m_dragAndDropCtrl.DestroyDraggable( false );
			m_dragAndDropCtrl.CreateFlowerDraggable( m_arrangementCtrl.arrangement.GetFlowerTypeId( flowerInstanceId ), screenPoint ).PickUp(-1);
			m_arrangementCtrl.RemoveFlower( flowerInstanceId, false, true );
		}
	}
}
