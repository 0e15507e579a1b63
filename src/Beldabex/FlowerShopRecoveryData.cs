/*
 * Holds the arrangement and order id a player was working on. It converts that pair to and from
 * JSON under the keys "arrangement" and "order", and FlowerShopSerializer handles the
 * arrangement's own layout. Loading starts from a cleared record, so absent keys leave a null
 * arrangement and an empty order id.
 */
using System.Collections.Generic;

using Nucleus;
using Alvotia.Parsing;


using SimpleJSON;

namespace Beldabex
{
    public class FlowerShopRecoveryData
    {
        public ArrangementData arrangementInProgress;
        public string orderIdInProgress;
        public FlowerShopRecoveryData()
        {
        }

        public void Clear()
        {
            arrangementInProgress = null;
            orderIdInProgress = string.Empty;
        }
    }
    public class FlowerShopRecoverySerializer
    {
        public const string k_Arrangement = "arrangement";
        public const string k_Order = "order";
        private FlowerShopSerializer m_flowerShopSerializer = new FlowerShopSerializer();
        public virtual bool SaveFlowerShopRecovery(ref JSONNode root, FlowerShopRecoveryData flowerShopRecoveryData)
        {
            bool success = false;
            // Nothing is written without an arrangement. An order id is never stored on its own,
            // and an empty one is left out.
            if (flowerShopRecoveryData != null && flowerShopRecoveryData.arrangementInProgress != null)
            {
                JSONNode arrangementNode = m_flowerShopSerializer.CreateArrangementJSON(flowerShopRecoveryData.arrangementInProgress);
                root[k_Arrangement] = arrangementNode;
                if (!string.IsNullOrEmpty(flowerShopRecoveryData.orderIdInProgress))
                {
                    root[k_Order] = flowerShopRecoveryData.orderIdInProgress;
                }
            }
            return success;
        }
        public virtual bool LoadFlowerShopRecovery(JSONNode root, ref FlowerShopRecoveryData flowerShopRecoveryData)
        {
            flowerShopRecoveryData.Clear();
            // The keys are copied into a list so that membership can be tested with Contains.
            List<string> keys = new List<string>(root.Keys);
            if (keys.Contains(k_Arrangement))
            {
                JSONNode arrangementNode = root[k_Arrangement];
                flowerShopRecoveryData.arrangementInProgress = m_flowerShopSerializer.CreateArrangementData(arrangementNode);
            }
            if (keys.Contains(k_Order))
            {
                // string.Empty is passed as the fallback value for the order id.
                flowerShopRecoveryData.orderIdInProgress = JsonUtil.ValidateString(root[k_Order], string.Empty);
            }
            return true;
        }
    }
}
