/*
 * Answers a decor shipment arrival by showing the package on the assigned overworld flower shop.
 */
namespace Beldabex
{
    public class OverWorldDecorShipmentTimerListener : DecorShipmentTimerListener
    {
        [UnityEngine.SerializeField]
        private OverWorldFlowerShopCtrl m_flowerShop;

        protected override void handleDecorShipmentArrived(DecorShipmentData decorShipment)
        {
            m_flowerShop.ShowPackage();
        }
    }
}
