/*
 * Tutorial action that gives the local player one unit of a decor item and records a matching
 * decor shipment in the flower shop data. The constructor chosen sets either a custom ship time or
 * an already-arrived flag. When neither is set, the shipping time comes from whichever decor
 * catalog holds the id, base catalog first.
 */
using System;
using Alvotia;
using Alvotia.RestfulService;
using Alvotia.Tutorials;

namespace Beldabex
{
    public class GTA_AddDecorShipment : ITutorialAction
    {
        private readonly string m_id;
        private readonly int m_shipTime;
        private readonly bool m_arrived;

        private GTA_AddDecorShipment() { }

        public GTA_AddDecorShipment(string id)
        {
            m_id = id;
            m_shipTime = 0;
            m_arrived = false;
        }

        public GTA_AddDecorShipment(string id, int shipTime)
        {
            m_id = id;
            m_shipTime = shipTime;
            m_arrived = false;
        }

        public GTA_AddDecorShipment(string id, bool arrived)
        {
            m_id = id;
            m_shipTime = 0;
            m_arrived = arrived;
        }

        //NOTE: Currently copied directly from ShipFlowerPurchase
        public void Invoke()
        {
            if (Singleton<PlayerManager>.Instance.LocalPlayer != null)
            {
                Player player = Singleton<PlayerManager>.Instance.LocalPlayer;
                int tag = -1;
                if (BeldabexResources.DecorBaseCatalog.ContainsKey(m_id))
                {
                    tag = (int)BeldabexResources.BeldabexTag.DecorBase;
                }
                else if (BeldabexResources.DecorGiftCatalog.ContainsKey(m_id))
                {
                    tag = (int)BeldabexResources.BeldabexTag.DecorGift;
                }
                else
                {
                    tag = -1;
                }
                // Exactly one unit is added per invocation, whichever constructor was used.
                player.DecorInventory.IncrementCountAndClamp(m_id, 1, null, true, tag);

                // An arrived shipment is stamped with default(DateTime) instead of
                // ServiceSession.ServerNow.
                DateTime orderTime = m_arrived ? default(DateTime) : ServiceSession.ServerNow;
                int ship_time = m_shipTime;
                // Catalog lookup runs only for a pending shipment with no custom time; e.g.
                // GTA_AddDecorShipment(id) with id in the gift catalog takes that entry's
                // ShippingTime, while an arrived shipment keeps 0.
                if (!m_arrived && ship_time == 0)
                {
                    if (BeldabexResources.DecorBaseCatalog.ContainsKey(m_id))
                    {
                        ship_time = BeldabexResources.DecorBaseCatalog[m_id].ShippingTime;
                    }
                    else if (BeldabexResources.DecorGiftCatalog.ContainsKey(m_id))
                    {
                        ship_time = BeldabexResources.DecorGiftCatalog[m_id].ShippingTime;
                    }
                }

                // An id in neither catalog still gets a shipment, with ship time 0 unless a custom
                // time was given.
                DecorShipmentData data = new DecorShipmentData(m_id, ship_time, orderTime);
                player.FlowerShopData.AddDecorShipment(data);
            }
        }
    }
}
