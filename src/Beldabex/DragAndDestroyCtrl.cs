/*
 * Moves a dragged item under the first active touch, and as it moves, casts a ray along its path
 * to hand its ID to any map entity it crosses. A tooltip appears once the item has stayed still
 * for a set delay. The item destroys itself, raising OnItemDestroyed, when the touch ends or the
 * local player's rewards become pending. The first instance to wake is kept in Instance until it
 * is removed.
 */
namespace Beldabex
{
    using TouchScript;
    using Alvotia;
    using UnityEngine;

    public class DragAndDestroyCtrl : MonoBehaviour
    {
        public Canvas m_canvas;

        static public DragAndDestroyCtrl Instance { get; private set;}
        private Player m_player;
        private PrestigeLeagueData m_prestigeData;

        public string m_id;

        private Vector3 m_lastPosition = Vector3.zero;
        private Vector3 m_newPosition = Vector3.zero;
        private GameObject m_toolTip;
        private float m_delayUntilShow;
        private float m_currentDelayTimer;
        
        private ITouchManager m_touchManager;

        public Tag ItemTag { get; set; }

        public enum Tag
        {
            Undefined = -1,
            Tool = 0,
            ExpTool,
            Currency,
            Flower
        }

        public delegate void GameObjectRemoved(bool state);
        public event GameObjectRemoved OnItemDestroyed;
        
        void Awake()
        {
            // The first instance wins; later instances run normally but cannot be reached through
            // Instance.
            if (Instance == null)
            {
                Instance = this;
            }
        }

    	void Start()
    	{
            // if player can pend currency when the tool is being draggged, clean up this tool
            m_touchManager = TouchManager.Instance;

            m_player = PlayerManager.Instance.LocalPlayer;
            if (m_player != null)
            {
                m_prestigeData = m_player.PrestigeLeague;
                if (m_prestigeData != null)
                {
                    m_prestigeData.RewardsPendingEvent += OnPendedRewards;
                }
            }

            // The touch is captured only here; if no touch is active at Start, point stays null
            // and the first Update removes the item.
            if (m_touchManager.ActiveTouches != null && m_touchManager.ActiveTouches.Count > 0)
            {
                point = m_touchManager.ActiveTouches[0];
            }
        }
        
        TouchPoint point;
        void Update()
        {
            if (point == null || 
                m_touchManager.ActiveTouches == null || m_touchManager.ActiveTouches.Count <= 0)
            {
                Remove();
                // Destroy takes effect only at the end of the frame, so returning here stops this
                // frame from using the ended touch.
                return;
            }

            m_newPosition = point.Position;
            m_newPosition = Camera.main.ScreenToWorldPoint(m_newPosition);
            // A fixed z of -0.1 keeps the item just off the z 0 plane where cells are placed.
            m_newPosition.z = -0.1f;
            transform.position = m_newPosition;

            IMapInteractable entity = null;
            if (HasOverlapedEntity(ref entity))
            {
                if (entity != null)
                {
                    entity.OnEditEntityOnce(m_id, gameObject);
                }
            }

            // Skipped while m_lastPosition is still zero, as on the first frame. Example with a
            // delay of 0.5: any movement hides the tip and resets the timer to 0.5, still frames
            // count it down, and the tip shows once the timer reaches 0.
            if (m_toolTip != null && m_lastPosition != Vector3.zero)
            {
                
                if (m_lastPosition != m_newPosition)
                {
                    m_toolTip.SetActive(false);
                    m_currentDelayTimer = m_delayUntilShow;
                }
                else if(m_currentDelayTimer > 0)
                {
                     m_currentDelayTimer -= Time.deltaTime;
                }
                else
                {
                    m_toolTip.SetActive(true);
                }
            }

            m_lastPosition = m_newPosition;
        }

        private bool HasOverlapedEntity(ref IMapInteractable entity)
        {
            bool status = false;

            // prev to current pos
            Vector2 pos = m_newPosition - m_lastPosition;
            // The ray runs from the last position to the new one, so entities passed over between
            // frames are still found; a hit with no IMapInteractable parent still returns true,
            // with entity left null.
            RaycastHit2D hit = Physics2D.Raycast(m_lastPosition, pos.normalized, pos.magnitude);

            if (hit.collider != null)
            {
                status = true;
                entity = hit.collider.gameObject.GetComponentInParent<IMapInteractable>();
            }

            return status;
        }

        private void OnPendedRewards(int val)
        {
            Remove();
        }

        public void SetToolTip(GameObject obj, float delay = 0)
        {
            m_toolTip = obj;
            m_delayUntilShow = delay;
        }

        public void Remove()
        {
            if (OnItemDestroyed != null)
            {
                OnItemDestroyed(true);
            }
		
            // Unsubscribes from the reward event so that a destroyed item receives no more calls.
            if (m_player != null && m_prestigeData != null)
            {
                m_prestigeData.RewardsPendingEvent -= OnPendedRewards;
            }

            if (Instance == this)
            {
                DragAndDestroyCtrl.Instance = null;
            }

            Destroy(gameObject);
        }
    }

}
