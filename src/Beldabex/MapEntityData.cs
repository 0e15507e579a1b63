/*
 * Holds a map entity's saved state: id, tag, serialize flag, grid position and facing. Setting
 * WorldPosition or Rotation stores the value and raises the matching change event even when the
 * value is unchanged, and this is how MapEntityCtrl keeps its transform and view current.
 * Switching CanMove or CanRotate to true re-assigns the stored value to itself, so listeners
 * receive it again. Switching either to false only stores the flag.
 */
using UnityEngine;

namespace Beldabex
{
    public class MapEntityData : MonoBehaviour
    {
        public event System.Action<Vector2, MapEntityData> WorldPositionChangedEvent;
        public event System.Action<MapEntityView.Rotation, MapEntityData> RotationChangedEvent;

        [SerializeField] protected MapEntityView.Rotation m_rotation;

        public bool m_doSerialize = true;
        public string m_id = string.Empty;
        public BeldabexResources.BeldabexTag m_tag = BeldabexResources.BeldabexTag.Undefined;
        [SerializeField] protected bool m_canMove = true;
        [SerializeField] protected Vector2 m_worldPosition = Vector2.zero;
        [SerializeField] protected bool m_canRotate = true;

        public bool CanMove
        {
            get { return m_canMove; }
            set
            {
                m_canMove = value;
                if (m_canMove)
                {
                    WorldPosition = m_worldPosition;
                }
            }
        }
        public Vector2 WorldPosition
        {
            get { return m_worldPosition; }
            set
            {
                // CanMove is not checked here, so setting a position while moving is disabled
                // still raises the event.
                m_worldPosition = value;
                if (WorldPositionChangedEvent != null)
                {
                    WorldPositionChangedEvent(m_worldPosition, this);
                }
            }
        }

        public bool CanRotate
        {
            get { return m_canRotate; }
            set
            {
                m_canRotate = value;
                if (m_canRotate)
                {
                    Rotation = m_rotation;
                }
            }
        }
        public MapEntityView.Rotation Rotation
        {
            get { return m_rotation; }
            set
            {
                m_rotation = value;
                if (RotationChangedEvent != null)
                {
                    RotationChangedEvent(m_rotation, this);
                }
            }
        }
    }
}
