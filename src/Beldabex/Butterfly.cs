/*
 * Abstract Unity component base for wandering movers: subclasses pick a direction in SetDirection,
 * which runs every time the component is enabled, and supply a coroutine for motion. On destroy,
 * every coroutine running on this component is stopped, so subclass coroutines need no cleanup of
 * their own.
 */
using System.Collections;

using UnityEngine;

namespace Beldabex
{
    public abstract class Butterfly : MonoBehaviour
    {
        [SerializeField]
        protected float m_maxMovementSpeed = 1f;

        [SerializeField]
        protected float m_secondsUntilNextDirection = 5f;

        [Header( "Base" )]

        [SerializeField]
        protected float m_worldOriginRange;

        [SerializeField]
        protected Vector3 m_worldOriginPoint;

        protected Vector2 m_direction;

        protected abstract void SetDirection();

        protected abstract IEnumerator UpdateMovement_cr();

        protected virtual void OnEnable()
        {
            this.SetDirection();
        }
        
        /// <summary>
        /// Empty hook kept virtual so subclasses can add per-frame work after Update.
        /// </summary>
        protected virtual void LateUpdate()
        {
        }

        protected virtual void OnDestroy()
        {
            this.StopAllCoroutines();
        }
    }
}
