/*
 * Makes every serialize, node-building, deserialize and inventory-creation call of the fixed-size
 * inventory JSON serializer run the base logic with the tag converter from
 * BeldabexTagConverter.Get(). Callers only use the one-argument overrides. The converter is
 * fetched again on each call rather than kept in a field, so the subclasses for decor and
 * greenhouse items always receive one.
 */
using Alvotia;
using Alvotia.Inventory;
using Beldabex;

namespace Beldabex
{
    public class BeldabexFixedSizeInventoryJsonSerializer<InventoryType, ItemType> : FixedSizeInventoryJsonSerializer<InventoryType, ItemType>
        where InventoryType : FixedSizeInventory<ItemType>, new()
        where ItemType : ItemData, new()
    {
        public BeldabexFixedSizeInventoryJsonSerializer (string root) : base(root)
        {
        }

        public override string Serialize (InventoryType inventory)
        {
            return base.Serialize(inventory, BeldabexTagConverter.Get());
        }

        public override SimpleJSON.JSONNode CreateInventoryNode (InventoryType inventory)
        {
            // The two-argument overload receives the converter, which the entry-level overrides in
            // subclasses then get as their tagConverter argument.
            return CreateInventoryNode(inventory, BeldabexTagConverter.Get());
        }

        public override InventoryType Deserialize (string json)
        {
            return base.Deserialize(json, BeldabexTagConverter.Get());
        }

        public override InventoryType CreateInventory(SimpleJSON.JSONNode root)
        {
            return base.CreateInventory(root, BeldabexTagConverter.Get());
        }
    }
}
