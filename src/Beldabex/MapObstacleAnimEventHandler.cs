/*
 * Passes an animation event on this object to the MapObstacleCtrl found on itself or a parent at
 * Start.
 */
using UnityEngine;

namespace Beldabex
{
    public class MapObstacleAnimEventHandler : MonoBehaviour
    {
        protected MapObstacleCtrl m_obstacleCtrl;

        protected virtual void Start()
        {
            m_obstacleCtrl = GetComponentInParent<MapObstacleCtrl>();
        }

        public virtual void OnMapObstacleCultivated()
        {
            m_obstacleCtrl.MapObstacleCultivated();
        }
    }
}
