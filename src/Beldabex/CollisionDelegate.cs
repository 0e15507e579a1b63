/*
 * Forwards 2D trigger enter, stay and exit events from this object's collider to the nearest
 * MapEditableCtrl on this object or its parents.
 */
namespace Beldabex
{
    using UnityEngine;

    public class CollisionDelegate : MonoBehaviour 
    {
        protected MapEditableCtrl entity;
        protected virtual void Start ()
        {
            // Looked up only once, so events that arrive before Start, or on an object with no
            // such parent, are dropped.
            entity = transform.GetComponentInParent<MapEditableCtrl>();
        }

        protected virtual void OnTriggerEnter2D(Collider2D collider)
        {
            if(entity != null)
            {
                entity.OnChildTriggerEnter2D(collider);
            }
        }

        protected virtual void OnTriggerStay2D(Collider2D collider)
        {
            if(entity != null)
            {
                entity.OnChildTriggerStay2D(collider);
            }
        }

        protected virtual void OnTriggerExit2D(Collider2D collider)
        {
            if(entity != null)
            {
                entity.OnChildTriggerExit2D(collider);
            }
        }
    }
}
