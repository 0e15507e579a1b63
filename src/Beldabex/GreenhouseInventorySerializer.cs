/*
 * Writes greenhouse inventory entries to JSON with an extra purch flag that records whether each
 * item was bought, and reads them back into GreenhouseItemData. Tags go through the converter as
 * strings when one is given and as raw integers otherwise.
 */
using System;
using Alvotia;
using Alvotia.Inventory;
using Beldabex;

namespace Beldabex
{
    public class GreenhouseInventorySerializer : BeldabexFixedSizeInventoryJsonSerializer<FixedSizeInventory<GreenhouseItemData>, GreenhouseItemData>
    {
        public GreenhouseInventorySerializer(string root) : base(root)
        {
        }

        protected override SimpleJSON.JSONNode CreateEntryNode(Inventory<GreenhouseItemData>.ReadOnlyInventoryEntry<InventoryEntry<GreenhouseItemData>> item, ITagConverter tagConverter)
        {
            SimpleJSON.JSONNode node = base.CreateEntryNode(item, tagConverter);
            // The flag is stored as the text of bool.ToString ("True" or "False") and read back
            // with AsBool in CreateItem.
            node["purch"] = item.Data.IsPurchased.ToString();
            return node;
        }

        protected override GreenhouseItemData CreateItem (SimpleJSON.JSONNode node, ITagConverter tagConverter, Action<bool, Exception> resultHandler = null)
        {
            GreenhouseItemData item = new GreenhouseItemData(node["id"],
                tagConverter != null ? tagConverter.StringToTag(Alvotia.Parsing.JsonUtil.ValidateString(node["tag"], string.Empty)) : node["tag"].AsInt,
                node["purch"].AsBool);

            return item;
        }
    }
}
