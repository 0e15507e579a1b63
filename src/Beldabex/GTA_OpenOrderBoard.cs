/*
 * Tutorial action that opens the order board detail view on the scene's OrderBoardCtrl, skipping
 * the call when no controller is found or the view is already open.
 */
using UnityEngine;
using Alvotia.Tutorials;

namespace Beldabex
{
    public class GTA_OpenOrderBoard : ITutorialAction
    {
        public GTA_OpenOrderBoard() { }

        public void Invoke()
        {
            OrderBoardCtrl orderBoardCtrl = Object.FindObjectOfType<OrderBoardCtrl>();
            if (orderBoardCtrl != null && !orderBoardCtrl.DetailViewOpen)
            {
                orderBoardCtrl.ShowOrderBoardDetailView();
            }
        }
    }
}
