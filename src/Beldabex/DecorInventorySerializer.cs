/*
 * Stores decor inventory entries in JSON and adds a purchase timestamp for items that are still
 * shipping. On save, the base entry node is extended with purch_time. On load, CreateItem rebuilds
 * each DecorItemData from id, tag and the optional timestamp, and turns the tag from its string
 * form when a converter is given.
 */
using System;
using System.Collections.Generic;
using Alvotia;
using Alvotia.Inventory;
using Alvotia.Parsing;
using Alvotia.RestfulService;
using Beldabex;

namespace Beldabex
{
    public class DecorInventorySerializer : BeldabexFixedSizeInventoryJsonSerializer<FixedSizeInventory<DecorItemData>, DecorItemData>
    {
        public DecorInventorySerializer(string root) : base(root)
        {
        }

        protected override SimpleJSON.JSONNode CreateEntryNode(Inventory<DecorItemData>.ReadOnlyInventoryEntry<InventoryEntry<DecorItemData>> item, ITagConverter tagConverter)
        {
            SimpleJSON.JSONNode node = base.CreateEntryNode(item, tagConverter);
            if (item.Data.IsShipping)
            {
                // Only shipping items carry the key. For other items the timestamp is dropped.
                node["purch_time"] = DateTimeHelper.Serialize(item.Data.PurchaseTime);
            }
            return node;
        }

        protected override DecorItemData CreateItem (SimpleJSON.JSONNode node, ITagConverter tagConverter, Action<bool, Exception> resultHandler = null)
        {
            // With no purch_time key, the item keeps the default DateTime (year 1, midnight).
            DateTime purchaseTime = new DateTime();
            List<string> keys = new List<string>(node.Keys);
            if (keys.Contains("purch_time"))
            {
                bool success = false;
                purchaseTime = DateTimeHelper.Deserialize(node["purch_time"], out success);
                if (!success) // If we don't have a proper timestamp for the item then we'll use the session time
                {
                    // A timestamp that is present but unreadable falls back to the server's
                    // current time, so that item's shipping restarts from the load moment.
                    purchaseTime = ServiceSession.ServerNow;
                }
            }

            // With a converter, the tag is read as a string (empty when missing) and mapped to its
            // integer. Without one, it is read as a number.
            DecorItemData item = new DecorItemData(node["id"],
                tagConverter != null ? tagConverter.StringToTag(JsonUtil.ValidateString(node["tag"], string.Empty)) : node["tag"].AsInt,
                purchaseTime);

            return item;
        }
    }
}
