using System.Collections;
using System.Collections.Generic;
using Alvotia.Utils;
using UnityEngine;
using UnityEngine.EventSystems;
using TouchScript;
using TouchScript.Gestures;


#region MAP EDITABLE ENTITIY
namespace Beldabex
{
	public class MapEditableCtrl : MapEntityCtrl, IPurchasable
	{
		#region VARIABLES
		public const int EDIT_LAYER = 9;
		public const int WORLD_LAYER = 10;
		public const int BOUNDARY_LAYER = 11;

        [SerializeField]
        protected Transform m_widgetRoot;
        [SerializeField]
		private EditWidgetView m_editWidgetPrototype = null;
		protected EditWidgetView m_editWidget;
		protected MapEditableView m_editableView;
        public bool EditWillStart { get; protected set; }
        protected List<FootprintCellView> m_footprintViews = new List<FootprintCellView>();
        private Dictionary<Collider2D, HashSet<Vector2>> m_colliderFootprints = new Dictionary<Collider2D, HashSet<Vector2>>();

		protected SeedShopWidgetCtrl m_seedShopWidget;
        protected ToolShopWidgetCtrl m_toolShopWidget;

        private Rigidbody2D m_rigidBody;
		#endregion

		#region DELEGATES and EVENTS
		public delegate void MapEditableStartedEventHandler(MapEditableCtrl mapEditable);
		public event MapEditableStartedEventHandler EditMapStartedEvent;

		public delegate void MapEditableFinishedEventHandler(MapEditableCtrl mapEditable, bool didConfirmed);
		public event MapEditableFinishedEventHandler EditMapFinishedEvent;

		public event System.Action<MapEditableCtrl> EditableDroppedEvent;
		public event System.Action<MapEditableCtrl> PurchaseEntityCanceledEvent;
		public event System.Action<MapEditableCtrl> PurchaseEntityEvent;
		public event System.Action<MapEditableCtrl> StoreEntityEvent;
		#endregion

		#region PROPERTIES
		public EditWidgetView EditWidgetView { get { return m_editWidget; } }
        public Transform WidgetRoot { get { return m_widgetRoot; } }
        public bool IsDragging { get; protected set; }
		public bool IsEditingMap { get; protected set; }
        public bool IsBlocked
        {
            get
            {
                bool isBlocked = IsTouchingWorldObject || IsTouchingBoundary;

                return isBlocked;
            }
        }
        public bool IsTouchingWorldObject
        {
            get
            {
                bool isTouching = m_colliderFootprints.Count > 0;
                
                return isTouching;
            }
        }
        public bool IsTouchingBoundary
        {
            get
            {
                bool isTouching = m_footprintCollider.IsTouchingLayers(1 << BOUNDARY_LAYER);

                return isTouching;
            }
        }
        [SerializeField]
        protected bool m_isStorable = true;
        public bool IsStorable { get { return m_isStorable; } }
        [SerializeField]
        protected bool m_selectOnTap = true;

        private bool m_isPurchasing;
		public bool IsPurchasing
		{
			get { return m_isPurchasing; }
			set
			{
				if(m_isPurchasing != value)
				{
					m_isPurchasing = value;
					UpdateWidgetEditOptions();
				}

				if(m_data != null)
				{
					m_data.m_doSerialize = !m_isPurchasing;
				}
			}
		}

		public SeedShopWidgetCtrl SeedShopWidget { get { return m_seedShopWidget; } set{ m_seedShopWidget = value; }}
        public ToolShopWidgetCtrl ToolShopWidget { get { return m_toolShopWidget; } set { m_toolShopWidget = value; } }

		public int Tag { get { return (int)m_data.m_tag; } }

		public string EntityID { get { return m_data.m_id; } }
        #endregion

        #region EVENT HANDLERS
        protected virtual void Awake()
        {
			IsEditingMap = false;
			IsEditingEntity = false;

			m_editableView = m_entityView as MapEditableView;

			if (m_touchManager == null)
            {
				m_touchManager = TouchManager.Instance;
			}
        }

        public override void OnEnable()
        {
            if (m_tapGesture != null)
            {
                m_tapGesture.StateChanged += OnTapStateChanged;
            }

            if (m_longPressGesture != null)
            {
                m_longPressGesture.StateChanged += OnLongPressStateChanged;
            }

            base.OnEnable();
        }

        public override void OnDisable()
        {
            if (m_tapGesture != null)
            {
                m_tapGesture.StateChanged -= OnTapStateChanged;
            }

            if (m_longPressGesture != null)
            {
                m_longPressGesture.StateChanged -= OnLongPressStateChanged;
            }

            base.OnDisable();
        }

        public override void UpdateEntity(float deltaTime)
        {
            if (m_touchManager == null)
            {
                m_touchManager = TouchManager.Instance;
            }

            if (IsEditingMap && IsDragging)
            {
                MoveEntity();
            }
        }
		#endregion

		#region GESTURE EVENT CALLBACKS
        protected override void OnTap(object sender, System.EventArgs e)
        {
            if (m_selectOnTap)
            {
                base.OnTap(sender, e);
            }
        }
        protected virtual void OnTapStateChanged(object sender, System.EventArgs e)
        {
            if (m_allowDebug)
            {
                Debug.Log("MapEntityCtrl.OnTapCanceled: reached");
            }

            if (((GestureStateChangeEventArgs)e).State == Gesture.GestureState.Failed)
            {
                if (EditWillStart && m_editWidget == null)
                {
                    CreateWidget();
                    StartCoroutine(UpdateEditWidget());
                }

            }
        }

        protected virtual void OnLongPressStateChanged(object sender, System.EventArgs e)
        {
            switch (((GestureStateChangeEventArgs)e).State)
            {
                case Gesture.GestureState.Cancelled:
                case Gesture.GestureState.Failed:
                    break;
            }
        }

        protected override void OnPress(object sender, System.EventArgs e)
        {
            SetIsDragging(true);
            EditWillStart = MapEntityCtrl.IsLocalPlayer;

            base.OnPress(sender, e);
        }

        protected override void OnLongPress(object sender, System.EventArgs e)
        {
            if (m_allowDebug)
            {
                Debug.Log("MapEntityCtrl.OnLongPress: reached");
            }

            if (!IsEditingMap && EditWillStart)
            {
                OnEditMapStarted();

                if (m_seedShopWidget != null)
                {
                    m_seedShopWidget.OnEntityDeselected(this.transform);
                }
                if (m_toolShopWidget != null)
                {
                    m_toolShopWidget.OnEntityDeselected(this.transform);
                }
            }
        }
        protected override void OnDrag(object sender, System.EventArgs e)
        {
            if (m_allowDebug)
            {
                Debug.Log("MapEntityCtrl.OnDrag: reached");
            }

            if (!IsEditingMap || !IsLocalPlayer)
            {
                base.OnDrag(sender, e);
            }
        }
        protected override void OnRelease(object sender, System.EventArgs e)
        {
            if (m_allowDebug)
            {
               Debug.Log("MapEntityCtrl.OnRelease: reached");
            }

            if (!IsEditingMap)
            {
                DestroyEditWidget();
            }
            FireEditableDropped();
        }

        public override void OnDeselected()
        {
            EditWillStart = false;
            SetIsDragging(false);
            if (IsEditingMap)
            {
                bool didConfirm = !IsPurchasing;
                OnEditMapFinished(didConfirm);
            }
            DestroyEditWidget();
            base.OnDeselected();
        }

        public override void OnEditEntityOnce(string itemID, GameObject triggedBy)
        {
			base.OnEditEntityOnce(ID, triggedBy);
        }

        public override void OnEditEntityStarted()
        {
			if (!IsEditingMap)
			{
				EditWillStart = false;
				DestroyEditWidget();

				base.OnEditEntityStarted();
			}
        }

        public virtual void OnEditMapStarted()
        {
            MoveEntity();
			EditWillStart = false;
			IsEditingMap = true;
            SetIsDragging(true);

			if(m_editWidget == null)
			{
				CreateWidget();
			}
			if(m_editWidget != null)
			{
				m_editWidget.ToggleDisplay(false);
			}

            if (m_rigidBody == null)
            {
                m_rigidBody = gameObject.AddComponent<Rigidbody2D>();
                m_rigidBody.isKinematic = true;
            }

			this.gameObject.layer = EDIT_LAYER;
			SetViewSelected(IsEditingMap);

			AddMarkerViews();

			SyncWorldPosition();

			FireEditMapStartedEvent();
		}
		public virtual void OnEditMapFinished(bool tryConfirmPosition)
		{
			IsEditingMap = false;

            bool didConfirm = false;
            if (tryConfirmPosition)
            {
                didConfirm = ValidateEdit();
            }
			else
            {
                CancelPlacement();
            }

			RemoveMarkerViews();
            m_colliderFootprints.Clear();

            if (m_rigidBody != null)
            {
                Destroy(m_rigidBody);
                m_rigidBody = null;
            }

			this.gameObject.layer = WORLD_LAYER;
			SetViewSelected(IsEditingMap);
			FireEditMapFinishedEvent(didConfirm);
		}
        #endregion

        #region EXTERNAL EVENT HANDLERS
        protected virtual void OnTriggerEnter2D(Collider2D collider)
        {
            if (IsEditingMap && !m_colliderFootprints.ContainsKey(collider))
            {
                switch (collider.gameObject.layer)
                {
                    case BOUNDARY_LAYER:
                        {
                            HandleBoundaryCollision(collider);
                        }
                        break;
                    case WORLD_LAYER:
                    default:
                        {
                            HandleWorldObjectCollision(collider);
                        }
                        break;
                }
            }
        }

        protected void HandleWorldObjectCollision(Collider2D collider)
        {
            MapEntityCtrl entityCtrl = collider.GetComponent<MapEntityCtrl>();
            if (entityCtrl != null)
            {
                HashSet<Vector2> footprint = null;
                entityCtrl.GetFootprint(out footprint);

                if (footprint != null)
                {
                    m_colliderFootprints.Add(collider, footprint);

                    RefreshFootprintViews();
                }
            }
        }

        protected void HandleBoundaryCollision(Collider2D collider)
        {
            RefreshFootprintViews();
        }
        protected virtual void OnTriggerExit2D(Collider2D collider)
        {
            if (m_allowDebug)
            {
                Debug.LogFormat("Intersection finished between {0} and {1} ", name, collider.name);
            }

            if (IsEditingMap)
            {
                if (collider.gameObject.layer == WORLD_LAYER
                    && m_colliderFootprints.ContainsKey(collider))
                {
                    m_colliderFootprints.Remove(collider);
                }

                RefreshFootprintViews();
            }
        }

        public virtual void OnChildTriggerEnter2D(Collider2D collider)
        {

        }

        public virtual void OnChildTriggerStay2D(Collider2D collider)
        {

        }

        public virtual void OnChildTriggerExit2D(Collider2D collider)
        {

        }

        void OnBecameVisible()
        {
            Debug.Log("became visible");
        }

        void OnBecameInvisible()
        {
            Debug.Log("became invisible");
        }
        #endregion

        #region INTERNAL EVENT HANDLERS
        protected virtual void OnWidgetOptionSelected(EditWidgetView.WidgetOption option)
        {
            switch (option)
            {
                case EditWidgetView.WidgetOption.Confirm:
                    {
                        if (IsPurchasing)
                        {
                            FirePurchaseEntityEvent();
                        }
                        else
                        {
                            OnEditMapFinished(true);
                        }
                    }
                    break;
                case EditWidgetView.WidgetOption.Storage:
                    {
                        FireStoreEntityEvent();
                    }
                    break;
                case EditWidgetView.WidgetOption.Cancel:
                    {
                        if (IsPurchasing)
                        {
                            FirePurchaseEntityCanceledEvent();
                        }
						else
						{
							OnEditMapFinished(false);
						}
					}
                    break;
                case EditWidgetView.WidgetOption.Rotate:
                    {
                        Rotate();
                    }
                    break;
            }
        }

        protected override void OnDestroy()
        {
            DestroyEditWidget();
            base.OnDestroy();
        }

        #endregion

        #region MAP EDIT ENTITY INTERFACE
        public void OnSetWorldPos()
        {
            RestingWorldPosition = Map.SnapToWorldGrid(transform.position);
        }

		public virtual bool ValidateEdit()
		{
            bool didConfirm = !IsBlocked;
            if(didConfirm)
            {
                ConfirmPlacement();
            }
            else
            {
                CancelPlacement();
            }
			return didConfirm;
		}
        protected void ConfirmPlacement()
        {
            RestingWorldPosition = transform.position;
            SyncWorldPosition();
        }

        protected void CancelPlacement()
        {
            transform.position = RestingWorldPosition;
            SyncWorldPosition();
        }
        #endregion

        #region INTERNAL
        public void RefreshFootprintViews()
        {
            if (IsTouchingBoundary)
            {
                BlockFootprint();
            }
            else if (IsTouchingWorldObject)
            {
                bool cleanup = false;

                int markerCount = m_footprintViews.Count;
                for (int j = 0; j < markerCount; ++j)
                {
                    FootprintCellView cellView = m_footprintViews[j];
                    cellView.SetOpen();

                    var iter = m_colliderFootprints.GetEnumerator();
                    while (iter.MoveNext())
                    {
                        if (iter.Current.Key == null)
                        {
                            cleanup = true;
                        }
                        else
                        {
                            var element = iter.Current.Value.GetEnumerator();
                            while (element.MoveNext())
                            {
                                Vector2 pos = Map.WorldToCoord(cellView.transform.position);
                                if (pos.Equals(element.Current))
                                {
                                    cellView.SetBlocked();
                                    break;
                                }
                            }

                            if (!cellView.IsOpen)
                            {
                                break;
                            }
                        }
                    }

                }
                if (cleanup)
                {
                    Dictionary<Collider2D, HashSet<Vector2>> footprints = new Dictionary<Collider2D, HashSet<Vector2>>();
                    foreach (var pair in m_colliderFootprints)
                    {
                        if (pair.Key != null)
                        {
                            footprints.Add(pair.Key, pair.Value);
                        }
                    }

                    m_colliderFootprints.Clear();
                    m_colliderFootprints = footprints;

                    footprints = null;
                }
            }
            else
            {
                OpenFootprint();
            }
        }

        protected void BlockFootprint()
        {
            if(m_footprintViews != null)
            {
                int markerCount = m_footprintViews.Count;
                for (int i = 0; i < markerCount; ++i)
                {
                    FootprintCellView cellView = m_footprintViews[i];
                    cellView.SetBlocked();
                }
            }
        }

        protected void OpenFootprint()
        {
            if (m_footprintViews != null)
            {
                int markerCount = m_footprintViews.Count;
                for (int i = 0; i < markerCount; ++i)
                {
                    FootprintCellView cellView = m_footprintViews[i];
                    cellView.SetOpen();
                }
            }
        }

        protected override void MoveEntity()
        {
            if (m_allowDebug)
            {
                Debug.Log("MapEditableEntity.MoveEntity: reached");
            }

            /* The user has only given us one touch point but there's technically no upper bound. Even if the user passes
             * multiple touch points we only use the first one.
             */
            if(m_touchManager.ActiveTouches.Count > 0) {
                SetPositionFromScreenPoint(m_touchManager.ActiveTouches[0].Position);
            }
            else
            {
                SetIsDragging(false);
            }
        }

        protected void SetPositionFromScreenPoint(Vector2 pos)
        {
			
			Vector3 newPosition = Camera.main.ScreenToWorldPoint(pos);
			transform.position = Map.SnapToWorldGrid(newPosition);
			SyncWorldPosition();

            RefreshFootprintViews();
        }

        protected virtual void SetIsDragging(bool isDragging)
        {
            if (IsDragging != isDragging)
            {
                IsDragging = isDragging;
                ToggleEditWidget(!IsDragging);

                if(m_editWidget != null)
                {
                    if(!IsBlocked)
                    {
                        m_editWidget.SetEnabledOptions( EditWidgetView.WidgetOption.All);
                    }
                    else
                    {
                        m_editWidget.SetEnabledOptions( EditWidgetView.WidgetOption.Rotate
                                                        | EditWidgetView.WidgetOption.Cancel
                                                        | EditWidgetView.WidgetOption.Storage
                                                    );
                    }
                }

                RefreshFootprintViews();
            }
        }

		private void ToggleEditWidget(bool doShow)
		{
            if (m_editWidget != null)
			{
                m_editWidget.ToggleDisplay(doShow);

                if (doShow)
                {
                    m_editWidget.transform.position = m_widgetRoot.position;

                    float size = Camera.main.orthographicSize;
                    m_editWidget.transform.localScale = new Vector3(size, size, size);

                    if (IsEditingMap)
                    {
                        UpdateWidgetEditOptions();
                        m_editWidget.DisplayEditOptions();
                    }
                }
			}
		}

		private void UpdateWidgetEditOptions()
        {
            if (m_editWidget != null)
            {
                EditWidgetView.WidgetOption visibleOption = EditWidgetView.WidgetOption.None;

                if (m_isStorable && !IsPurchasing)
                {
                    visibleOption |= EditWidgetView.WidgetOption.Storage;
                }

                visibleOption |= EditWidgetView.WidgetOption.Confirm
                                | EditWidgetView.WidgetOption.Cancel;

                if (Data.CanRotate)
                {
                    visibleOption |= EditWidgetView.WidgetOption.Rotate;
                }

                if ((int)visibleOption != 0)
                {
                    m_editWidget.SetVisibleOptions(visibleOption);
                }
                else
                {
                    m_editWidget.ToggleDisplay(false);
                }
            }
        }

		protected virtual void CreateWidget()
        {
            if(m_editWidget == null && m_editWidgetPrototype != null && m_widgetRoot != null)
            {
                m_editWidget = Instantiate<EditWidgetView>(m_editWidgetPrototype);

                if (m_editWidget != null)
                {
                    m_editWidget.transform.SetParent(null);
                    m_editWidget.OptionSelectedEvent += OnWidgetOptionSelected;
                    m_editWidget.DisplayEditCountdown(true);
                    ToggleEditWidget(true);
                }
            }
		}

        protected virtual void DestroyEditWidget()
        {
            if (m_editWidget != null)
            {
                m_editWidget.OptionSelectedEvent -= OnWidgetOptionSelected;
                Destroy(m_editWidget.gameObject);
                m_editWidget = null;
            }
        }

        protected virtual IEnumerator UpdateEditWidget()
        {
            float alreadyElapse = m_longPressGesture.ElapsedPressTime;
            float remainingTime = m_longPressGesture.TimeToPress - m_longPressGesture.ElapsedPressTime;

            while (m_longPressGesture.State == Gesture.GestureState.Possible
                   && m_editWidget != null
                   && m_editWidget.IsDisplaying)
            {
                m_editWidget.SetEditCountdown((m_longPressGesture.ElapsedPressTime - alreadyElapse) / remainingTime);
                yield return null;
            }
        }
        #endregion

        #region OVERRIDES
        public override void SyncWorldPosition()
		{
			float newZPos = IsEditingMap ? Camera.main.transform.position.z + 1.0f : transform.position.y * MapCtrl.Y_TO_Z_AXIS_RATIO;
			transform.position = new Vector3(transform.position.x, transform.position.y, newZPos);
		}

		protected override void OnRepositioned(Vector2 position, MapEntityData mapData)
		{
            if (!m_isPurchasing)
            {
                transform.position = position;
            }
            else
            {
                MoveEntity();
            }

            SyncWorldPosition();
		}
        #endregion

        #region MARKERS
        private void AddMarkerViews()
        {
            foreach (Transform footprintTransform in m_footprintMarkers)
            {
                if (footprintTransform.CompareTag("FootprintMarker"))
                {
                    GameObject markerGameObject = Alvotia.ResourceManagement.ResourceManager.Inventory.CreateResourceAtPath(BeldabexResources.FootprintCell);
                    markerGameObject.transform.SetParent(footprintTransform.transform);

					markerGameObject.transform.localPosition = Vector3.zero;
					m_footprintViews.Add(markerGameObject.GetComponent<FootprintCellView>());
				}
                else
                {
                    #if DEBUG
                        Debug.LogFormat("MapEntityCtrl.AddMarkerViews() - Requires footprint markers to have tag '{0}'", "FootprintMarker");
                    #endif
                }
            }
		}
        
        private void RemoveMarkerViews()
        {
            foreach (FootprintCellView markerView in m_footprintViews)
            {
                Destroy(markerView.gameObject);
            }
            m_footprintViews.Clear();
        }
        #endregion

        #region FIRING EVENTS
        protected void FireEditMapStartedEvent()
		{
			if(EditMapStartedEvent != null)
			{
				EditMapStartedEvent(this);
			}
		}
        protected void FireEditMapFinishedEvent(bool didConfirm)
		{
			if(didConfirm)
			{
				FireEntityChangedEvent();
			}

			if(EditMapFinishedEvent != null)
			{
				EditMapFinishedEvent(this, didConfirm);
			}
		}

        protected void FirePurchaseEntityEvent()
        {
            if(PurchaseEntityEvent != null)
            {
                PurchaseEntityEvent(this);
            }
        }

        protected void FirePurchaseEntityCanceledEvent()
        {
			if (PurchaseEntityCanceledEvent != null)
			{
                PurchaseEntityCanceledEvent(this);
            }
        }

        protected void FireStoreEntityEvent()
        {
			if (StoreEntityEvent != null)
			{
                StoreEntityEvent(this);
            }
        }

        protected void FireEditableDropped()
        {
            if (EditableDroppedEvent != null)
            {
                EditableDroppedEvent(this);
            }
        }
        #endregion
	}
}
#endregion
