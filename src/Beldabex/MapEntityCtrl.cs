/*
 * Drives a map entity from touch gestures and keeps its transform and view in step with a
 * MapEntityData component. Start reads gesture settings for the entity's id and tag, subscribes to
 * the data's position and rotation events, and then corrects the Z axis. OnEnable and OnDisable
 * hook and unhook the gesture handlers. A tap made with no touches down starts editing, a press
 * selects, and a drag deselects, which first ends any edit that is running. Each state change is
 * published through the four entity events, and footprint coordinates come from marker child
 * transforms.
 */
using Alvotia;
using Alvotia.EntityManagement;
using TouchScript.Gestures;
using UnityEngine;

namespace Beldabex
{
    public class MapEntityCtrl : Entity, IMapInteractable
    {
        public delegate void EntityEventHandler(MapEntityCtrl entity);
        public event EntityEventHandler SelectedEvent;
        public event EntityEventHandler DeselectedEvent;
        public event EntityEventHandler EditEntityStartedEvent;
        public event EntityEventHandler EditEntityFinishedEvent;

        /// <summary>
        /// Read on every access, so it follows whichever player PlayerManager reports as current at
        /// that moment.
        /// </summary>
        protected static bool IsLocalPlayer => PlayerManager.Instance.CurrentPlayer.isLocal;
        protected TouchScript.ITouchManager m_touchManager;

        [Header("Map Entity Gestures")]
        [SerializeField] protected TapGesture                   m_tapGesture;
        [SerializeField] protected PressGesture                 m_pressGesture;
        [SerializeField] protected LongPressGesture             m_longPressGesture;
        [SerializeField] protected ScreenTransformGesture       m_dragGesture;
        [SerializeField] protected ReleaseGesture               m_releaseGesture;
        
        [SerializeField] protected MapEntityData                m_data;
        [SerializeField] protected MapEntityView                m_entityView;
        [Header("Map Entity Data")]
        [SerializeField] protected bool                         m_isEditable = true;

        /// <summary>
        ///     The collider used to define the entity's footprint. Expected to be a box collider.
        ///     NOTE: This should not be a trigger collider, or touch events will not work.
        /// </summary>
        [SerializeField] protected Collider2D                   m_footprintCollider;
        /// <summary>
        /// A list of child transforms used to specify coordinates as being part of the footprint area.
        /// This allows the footprint to take on a more diverse range of shapes than what a simple box
        /// collider can provide.
        /// </summary>

        [SerializeField] protected System.Collections.Generic.List<Transform> m_footprintMarkers = new System.Collections.Generic.List<Transform>();
        [Header("Sfx Players")]

		[SerializeField] private Alvotia.Audio.SfxPlayer			m_onTappedSfx;
        /// <summary>
        /// Converts between the data's Vector2 position and a Vector3: reading gives z = 0 and
        /// writing drops z, so (3, 4, 7) is stored as (3, 4). Setting it raises the data's position
        /// event, which moves this transform when the controller is subscribed.
        /// </summary>
        public Vector3 RestingWorldPosition
        {
            get { return Data.WorldPosition; }
            set { Data.WorldPosition = value; }
        }
        public MapEntityData Data => m_data;
        /// <summary>
        /// OnEditEntityStarted sets this to true and OnEditEntityFinished sets it to false.
        /// OnDeselected checks it so that it can end an edit before reporting deselection.
        /// </summary>
        public bool IsEditingEntity { get; protected set; }


        protected virtual void Start()
        {
            // CheckForActiveTouches reads this field, so it must be set before a tap or long press
            // is handled.
            m_touchManager = TouchScript.TouchManager.Instance;

            if (m_footprintCollider == null && AllowDebug)
            {
                Debug.Log ("Component \"m_footprintCollider\" missing! Please make the connection in the inspector, if footprint is required. " + gameObject.name);
            }

            // InitGestureValues uses m_data as assigned in the inspector, or empty lookup keys
            // when none is set.
            InitGestureValues();

            SubscribeToData();

            // Runs after SubscribeToData, which may already have moved the transform, so the Z
            // correction applies to the final position.
            SyncWorldPosition ();
        }

        /// <summary>
        /// Subscribes to the data's change events and calls each handler once by hand, so the
        /// transform and view match the stored position and rotation.
        /// </summary>
        private void SubscribeToData()
        {
            if (m_data != null)
            {
                // Handlers are hooked only for abilities enabled at this moment; turning CanMove
                // or CanRotate on later does not subscribe them.
                if (m_data.CanMove)
                {
                    m_data.WorldPositionChangedEvent += OnRepositioned;
                    OnRepositioned(m_data.WorldPosition, m_data);
                }

                if (m_data.CanRotate)
                {
                    m_data.RotationChangedEvent += OnRotated;
                    OnRotated(m_data.Rotation, m_data);
                }
                // The entity ID follows the data's id, so replacing the data through UpdateData
                // also replaces the ID.
                ID = m_data.m_id;
            }
        }

        /// <summary>
        /// Copies tap, press, long press and drag limits from the map's gesture configuration onto
        /// whichever gestures are assigned, and skips any that are missing. The lookup keys are the
        /// data's id and its tag as a string, or two empty strings when there is no data.
        /// </summary>
        protected virtual void InitGestureValues()
        {
            GestureValues gestureValues;
            if (m_data != null)
            {
                MapCtrl.GestureConfig.GetGestureValues(m_data.m_id, BeldabexResources.TagToString (m_data.m_tag), out gestureValues);
            }
            else
            {
                MapCtrl.GestureConfig.GetGestureValues (string.Empty, string.Empty, out gestureValues);
            }

            if (m_tapGesture != null)
            {
                m_tapGesture.TimeLimit = gestureValues.TapValues.Time;
                m_tapGesture.MaxTouches = gestureValues.TapValues.MaxTouchCount;
                m_tapGesture.MinTouches = gestureValues.TapValues.MinTouchCount;
            }

            if (m_pressGesture != null)
            {
                m_pressGesture.MaxTouches = gestureValues.PressValues.MaxTouchCount;
                m_pressGesture.MinTouches = gestureValues.PressValues.MinTouchCount;
            }

            if (m_longPressGesture != null)
            {
                m_longPressGesture.TimeToPress = gestureValues.LongPressValues.Time;
                m_longPressGesture.MaxTouches = gestureValues.LongPressValues.MaxTouchCount;
                m_longPressGesture.MinTouches = gestureValues.LongPressValues.MinTouchCount;
                if (m_dragGesture != null)
                {
                    // Marks drag as friendly to long press so TouchScript can recognize both at
                    // once instead of one blocking the other.
                    m_longPressGesture.AddFriendlyGesture(m_dragGesture);
                }
            }
            if (m_dragGesture != null)
            {
                m_dragGesture.ScreenTransformThreshold = gestureValues.DragValues.ScreenTransformThreshold;
                m_dragGesture.MinScreenPointsDistance = gestureValues.DragValues.MinScreenPointsDistance;
                m_dragGesture.MaxTouches = gestureValues.DragValues.MaxTouchCount;
                m_dragGesture.MinTouches = gestureValues.DragValues.MinTouchCount;
            }
        }
        
        protected virtual void MoveEntity()
        {
            return;
        }

        /// <summary>
        /// The old data component is destroyed before the new one is taken. Change events are
        /// moved from the old data to the new one.
        /// </summary>
        public virtual void UpdateData(MapEntityData data)
        {
            if (m_data != null)
            {
                // Removing both handlers does no harm even if SubscribeToData skipped one, since
                // removing a delegate that was never added is a no-op.
                m_data.WorldPositionChangedEvent -= OnRepositioned;
                m_data.RotationChangedEvent -= OnRotated;
                // Unity's Destroy takes effect at the end of the frame, so the old component
                // exists briefly but no longer drives this entity.
                Destroy(m_data);
            }
            m_data = data;
            // Re-subscribing snaps the transform and view to the new data's position and rotation.
            SubscribeToData();
        }

        /// <summary>
        /// Logs the frame time when AllowDebug is on and otherwise does nothing.
        /// </summary>
        public override void UpdateEntity(float deltaTime)
        {
            if (AllowDebug)
            {
                Debug.LogFormat("Entity {0} updated with time: {1}", ToString(), deltaTime);
            }
        }

        /// <summary>
        /// Hooks each assigned gesture to its handler, and OnDisable removes the same set, so a
        /// disabled entity ignores gestures.
        /// </summary>
        public virtual void OnEnable()
        {
            if (m_tapGesture != null)
            {
                m_tapGesture.Tapped += OnTap;
            }

            if (m_pressGesture != null)
            {
                m_pressGesture.Pressed += OnPress;
            }

            if (m_longPressGesture != null)
            {
                m_longPressGesture.LongPressed += OnLongPress;
            }

            if (m_dragGesture != null)
            {
                m_dragGesture.Transformed += OnDrag;
            }

            if (m_releaseGesture != null)
            {
                m_releaseGesture.Released += OnRelease;
            }
        }

        public virtual void OnDisable()
        {
            if (m_tapGesture != null)
            {
                m_tapGesture.Tapped -= OnTap;
            }

            if (m_pressGesture != null)
            {
                m_pressGesture.Pressed -= OnPress;
            }

            if (m_longPressGesture != null)
            {
                m_longPressGesture.LongPressed -= OnLongPress;
            }

            if (m_dragGesture != null)
            {
                m_dragGesture.Transformed -= OnDrag;
            }

            if (m_releaseGesture != null)
            {
                m_releaseGesture.Released -= OnRelease;
            }
        }

        public virtual void OnSelected()
        {
            FireSelectedEvent();
        }

        /// <summary>
        /// Finishes an active edit first, so EditEntityFinishedEvent fires before DeselectedEvent,
        /// and deselection listeners already see IsEditingEntity as false.
        /// </summary>
        public virtual void OnDeselected()
        {
            if (IsEditingEntity)
            {
                OnEditEntityFinished();
            }
            FireDeselectedEvent();
        }

        protected virtual void OnTap(object sender, System.EventArgs e)
        {
            // CheckForActiveTouches returns the current touch count and cancels touches when there
            // are two or more. Any count of one or more ends the tap here, so the tap goes on only
            // when no touches are still down.
            if (CheckForActiveTouches() >= 1)
                return;
            
            if (AllowDebug)
            {
                Debug.Log("MapEntityCtrl.OnTap: reached");
            }

            // A non-editable entity still plays the tap sound but never enters edit mode.
            if (m_isEditable)
            {
                OnEditEntityStarted();
            }

            if (m_onTappedSfx != null)
            {
                m_onTappedSfx.PlaySfx();
            }
        }

        protected virtual void OnPress(object sender, System.EventArgs e)
        {
            if (AllowDebug)
            {
                Debug.Log("MapEntityCtrl.OnPress: reached");
            }
            // A press selects without starting an edit; editing begins only on a tap.
            OnSelected();
        }

        protected virtual void OnLongPress(object sender, System.EventArgs e)
        {
            if (CheckForActiveTouches() >= 1)
                return;

            if (AllowDebug)
            {
                Debug.Log("MapEntityCtrl.OnLongPress: reached");
            }
        }

        protected virtual void OnDrag(object sender, System.EventArgs e)
        {
            if (AllowDebug)
            {
                Debug.Log("MapEntityCtrl.OnDrag: reached");
            }
            // Dragging ends the selection, and any active edit, through OnDeselected.
            OnDeselected();
        }

        protected virtual void OnRelease(object sender, System.EventArgs e)
        {
            if (AllowDebug)
            {
                Debug.Log("MapEntityCtrl.OnRelease: reached");
            }
        }

        /// <summary>
        /// Empty here; MapObstacleCtrl overrides it to react to a tool dropped onto the entity.
        /// </summary>
        public virtual void OnEditEntityOnce(string itemID, GameObject triggedBy)
        {}

        public virtual void OnEditEntityStarted()
        {
            IsEditingEntity = true;
            // The view's selected look follows the edit state rather than the Selected event: it
            // turns on here and turns off in OnEditEntityFinished.
            SetViewSelected(IsEditingEntity);
            FireEditEntityStartedEvent();
        }

        public virtual void OnEditEntityFinished()
        {
            IsEditingEntity = false;
            SetViewSelected(IsEditingEntity);
            FireEditEntityFinishedEvent();
        }

        /// <summary>
        /// Collects the map coordinate of each non-null marker. The set drops markers that convert
        /// to the same coordinate, so three markers over two cells give two entries. With no
        /// markers the set is empty, and m_footprintCollider is not used here.
        /// </summary>
        public void GetFootprint(out System.Collections.Generic.HashSet<Vector2> coords)
        {
            coords = new System.Collections.Generic.HashSet<Vector2>();
            int count = m_footprintMarkers.Count;
            for (int i = 0; i < count; ++i)
            {
                if (m_footprintMarkers[i] != null)
                {
                    coords.Add(Map.WorldToCoord(m_footprintMarkers[i].position));
                }
            }
        }

        /// <summary>
        /// Rebuilds the marker list from transforms tagged FootprintMarker. GetComponentsInChildren
        /// includes this object's own transform and, by default, skips inactive children, so
        /// markers on disabled objects are left out.
        /// </summary>
        public void SyncMarkers()
        {
            m_footprintMarkers.Clear ();
            foreach (var t in GetComponentsInChildren<Transform>()) 
        	{
        		if (t.tag == "FootprintMarker") 
        		{
                    m_footprintMarkers.Add (t);
        		}
        	}
        }

        public virtual void SyncWorldPosition()
        {
            // MapCtrl.SyncZAxis sets only the Z value here; X and Y stay where the caller put
            // them.
            transform.position = MapCtrl.SyncZAxis(transform.position);
        }

        protected virtual void SetViewSelected(bool isSelected)
        {
            if (m_entityView != null)
            {
                m_entityView.SetSelected(isSelected);
            }
        }

        /// <summary>
        /// Steps the rotation through the enum by index: North (0) becomes East (1), and West (3)
        /// wraps to (3 + 1) % 4 = 0, which is North. Setting Data.Rotation raises
        /// RotationChangedEvent, which reaches OnRotated only if the data allowed rotation when
        /// this controller subscribed.
        /// </summary>
        protected virtual void Rotate()
        {
            if (m_data != null)
            {
                MapEntityView.Rotation currentDir = m_data.Rotation;
                currentDir = (MapEntityView.Rotation)(((int)currentDir + 1) % 4);
                m_data.Rotation = currentDir;
            }
        }

        protected virtual void OnRotated(MapEntityView.Rotation direction, MapEntityData mapData)
        {
            if (m_entityView != null)
            {
                m_entityView.SetRotation(direction);
            }
        }

        /// <summary>
        /// Assigning a Vector2 sets z to 0, so SyncWorldPosition must run afterward to restore the
        /// map's Z value.
        /// </summary>
        protected virtual void OnRepositioned(Vector2 position, MapEntityData mapData)
        {
            transform.position = position;
            SyncWorldPosition();
        }

        /// <summary>
        /// Each Fire helper checks for subscribers first, so raising an event with no listeners
        /// does nothing.
        /// </summary>
        protected void FireSelectedEvent()
        {
            if (SelectedEvent != null)
            {
                SelectedEvent(this);
            }
        }

        protected void FireDeselectedEvent()
        {
            if(DeselectedEvent != null)
            {
                DeselectedEvent(this);
            }
        }

        protected void FireEditEntityStartedEvent()
        {
            if (EditEntityStartedEvent != null)
            {
                EditEntityStartedEvent(this);
            }
        }

        protected void FireEditEntityFinishedEvent()
        {
            if (EditEntityFinishedEvent != null)
            {
                EditEntityFinishedEvent(this);
            }
        }

		protected virtual void OnDestroy()
		{}

        /// <summary>
        /// Returns the touch count read on entry. With more than one touch it also cancels touches
        /// by index before returning; with zero or one it changes nothing. For example, three
        /// fingers down returns 3, and callers that require zero touches skip their work.
        /// </summary>
        protected int CheckForActiveTouches()
        {
            int count = m_touchManager.NumberOfTouches;
            if (count > 1)
            {
                for (int i = 0; i < m_touchManager.NumberOfTouches; ++i)
                {
                    int touchPointId = m_touchManager.TouchAtIndex(i).Id;
                    m_touchManager.CancelTouch(touchPointId, false);
                }
                return count;
            }
            return count;
        }
    }
}
