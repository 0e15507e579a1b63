/*
 * Closes the shop when a touch begins on a point where no UI object belonging to the shop is hit.
 * Start waits frame by frame for a ShopCtrl and the touch manager, then subscribes to new touches;
 * OnDestroy unsubscribes. Each touch is raycast against the current EventSystem and the hits are
 * checked for being under the shop's transform.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using TouchScript;

namespace Beldabex
{
	public class ShopOutsideTapCloser : MonoBehaviour
	{
		private ITouchManager m_touchManager;
		private ShopCtrl m_shopCtrl;

        /// <summary>
        /// Reused by every raycast and cleared before each one.
        /// </summary>
        private List<RaycastResult> raycastResults = new List<RaycastResult>();

		/// <summary>
		/// Runs as a coroutine, retrying once per frame until both objects exist; no touch is
		/// handled before that.
		/// </summary>
		private IEnumerator Start()
		{
			while (m_shopCtrl == null)
			{
				yield return null;
				m_shopCtrl = FindObjectOfType<ShopCtrl>();
			}

			while (m_touchManager == null)
			{
				yield return null;
				m_touchManager = TouchManager.Instance;
			}
			m_touchManager.TouchesBegan += handleTouchBegan;
		}

        private void OnDestroy()
        {
            if( m_touchManager != null )
            {
                m_touchManager.TouchesBegan -= handleTouchBegan;
			}
		}

        protected virtual void handleTouchBegan( object sender, TouchEventArgs args )
        {
            for ( int i = 0; i < args.Touches.Count; ++i )
            {
                // Checked for every touch, so once one touch closes the shop, the remaining
                // touches in the same event are ignored.
                if( m_shopCtrl == null || m_shopCtrl.IsShopOpen == false || m_shopCtrl.IsGenerallyAccessible == false )
                    return;

                PointerEventData pointerEventData = new PointerEventData( EventSystem.current );
                pointerEventData.position = args.Touches[ i ].Position;
                pointerEventData.pointerId = -1;
                if( !OverlapsShop( pointerEventData ) )
                    m_shopCtrl.ForceClose( false );
            }
        }

		private bool OverlapsShop(PointerEventData pointerEventData)
		{
			raycastResults.Clear();
            EventSystem.current.RaycastAll(pointerEventData, raycastResults);
            for (int i = 0; i < raycastResults.Count; ++i)
            {
                // IsChildOf is also true for the shop transform itself, so a hit anywhere in its
                // hierarchy counts as inside.
                if (raycastResults[i].gameObject.transform.IsChildOf(m_shopCtrl.transform))
                {
					return true;
				}
			}

			return false;
		}
	}
}
