/*
 * Ties a map cell's data, view and pathfinding components together and turns touch input on the
 * cell into selection. Tap, long press and pointer-down all end in OnCellSelected. A drag cancels
 * the touch and turns off the main camera's 2D touch layer. SyncCell rebuilds the grid coordinate
 * from the world position in the editor, which is the inverse of how CellFactory places cells.
 */
namespace Beldabex
{
    using Alvotia.ResourceManagement;
    using UnityEngine;
    using UnityEngine.EventSystems;

    using TouchScript.Layers;
    using TouchScript.Gestures;
    using TouchScript;

    public class CellCtrl : MonoBehaviour, IPointerDownHandler
    {
        #region MonoBehaviour Methods
        [SerializeField]
        private CellData m_data;

        [SerializeField]
        private CellView m_view;

        [SerializeField]
        private CellPathfinding m_pathfinding;

        public bool m_allowDebug = true;

    	public void Awake()
    	{
    	}

        /// <summary>
        /// All three gesture components must be on this object, and each subscription made here is
        /// undone in OnDisable so that a disabled cell stops reacting to gestures.
        /// </summary>
        void OnEnable()
        {
            GetComponent<TapGesture>().Tapped += TappedHandler;
            GetComponent<LongPressGesture>().LongPressed += LongPressHandler;
            GetComponent<ScreenTransformGesture>().Transformed += DragHandler;
		}

        void OnDisable()
        {
            GetComponent<TapGesture>().Tapped -= TappedHandler;
            GetComponent<LongPressGesture>().LongPressed -= LongPressHandler;

            GetComponent<ScreenTransformGesture>().Transformed -= DragHandler;
        }
        #endregion // MonoBehaviour Methods

        #region Public Properties
        public CellData Data
        {
        	get { return m_data; }
        }

        public CellView View
        {
        	get { return m_view; }
        }

        public CellPathfinding Path
        {
        	get { return m_pathfinding; }
        }
        #endregion // Public Properties

        #region Event Handlers
        void TouchHandler(System.Object sender, System.EventArgs e)
        {
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            OnCellSelected();
        }

        /// <summary>
        /// Only logs the cell's coordinate, and only while m_allowDebug is set; Data must be
        /// assigned or the call throws.
        /// </summary>
        public void OnCellSelected()
        {
            if(m_allowDebug) Debug.LogFormat("Cell at [{0}] hit", Data.Coord.ToString());
        }

        void LongPressHandler(System.Object sender, System.EventArgs e)
        {
            OnCellSelected();
        }

        void PressHandler(System.Object sender, System.EventArgs e)
        {
            Debug.Log("Press occured: " + TouchManager.Instance.ActiveTouches.Count);
            // With two or more fingers down, the touch is cancelled instead of being treated as a
            // press.
            if(TouchManager.Instance.ActiveTouches.Count > 1)
            {
                CancelTouch();
            }
        }
        
        void TappedHandler(System.Object sender, System.EventArgs e)
        {
            OnCellSelected();
        }

        void DragHandler(System.Object sender, System.EventArgs e)
        {
            Debug.Log("what a drag... ;)");
            CancelTouch();
        }

        /// <summary>
        /// The camera is found by its object name "Main Camera" on each call, so renaming that
        /// object makes this throw; the ScreenTransformGesture is cancelled as well.
        /// </summary>
        void CancelTouch()
        {
            Debug.Log("touch cancelled");
            GameObject.Find("Main Camera").GetComponent<CameraLayer2D>().enabled = false;
            GetComponent<TouchScript.Gestures.ScreenTransformGesture>().Cancel(true, true);
        }
        #endregion // Event Handlers

        #region Cell Methods
        /// <summary>
        /// Runs only in the editor, and fetches CellData from this object when none is serialized.
        /// </summary>
        public void SyncCell()
        {
            if(Application.isEditor)
            {
                if(m_data == null)
                {
                    m_data = GetComponent<CellData>();
                }

                if(Data != null)
                {
                    float scaleFactor = ResolutionIdentifier.ScaleFactor;
                    // Divides by the same 0.25 and 0.125 per-coordinate steps that CellFactory.Get
                    // multiplies by, so the two stay consistent only if they are changed together.
                    Vector3 pos = transform.position;
            
                    // Example: with scale 1, a position of (1, 0.5) gives coordinate (4,
                    // 4).
                    Data.Coord = new Vector2()
                    {
                        x = pos.x / (0.25f * scaleFactor),
                        y = pos.y / (0.125f * scaleFactor)
                    };
                }
            }
        }
    	#endregion // Cell Methods

    	#region [Pooling] Cell Methods
        void OnBecameVisible()
        {
            Debug.Log("CellCtrl: OnBecameVisible()");
        }

        void OnBecameInvisible()
        {
            Debug.Log("CellCtrl: OnBecameInvisible()");
        }

        /// <summary>
        /// Redraws the ground from the current data, which is where an unowned region's tint is
        /// applied; this is skipped when no view is assigned.
        /// </summary>
        public void OnUnlock()
        {
            if(m_view != null)
            {
                m_view.UpdateGround(m_data);
            }
        }
        #endregion // [Pooling] Cells
    }
}
