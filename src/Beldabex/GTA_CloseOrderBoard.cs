/*
 * Tutorial action that hides the order board detail view of the scene's OrderBoardCtrl, but only
 * when that controller exists and the view is open.
 */
using UnityEngine;
using Alvotia.Tutorials;

namespace Beldabex
{
    public class GTA_CloseOrderBoard : ITutorialAction
    {
        public GTA_CloseOrderBoard() { }

        public void Invoke()
        {
            OrderBoardCtrl orderBoardCtrl = Object.FindObjectOfType<OrderBoardCtrl>();
            if (orderBoardCtrl != null && orderBoardCtrl.DetailViewOpen)
            {
                orderBoardCtrl.HideOrderBoardDetailView();
            }
        }
    }
}
