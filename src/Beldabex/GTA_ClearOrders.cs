/*
 * Tutorial action that resets the local player's order board orders; it does nothing when there is
 * no local player.
 */
using Alvotia;
using Alvotia.Tutorials;

namespace Beldabex
{
    public class GTA_ClearOrders : ITutorialAction
    {
        public GTA_ClearOrders() { }

        public void Invoke()
        {
            if (Singleton<PlayerManager>.Instance.LocalPlayer != null)
            {
                Singleton<PlayerManager>.Instance.LocalPlayer.OrderBoard.ResetOrders();
            }
        }
    }
}
