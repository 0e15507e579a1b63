/*
 * Does the same job as the fixed-size variant, but for growable Inventory types: each public
 * serialize, build, deserialize and create call is forwarded to the base overload with the tag
 * converter from BeldabexTagConverter.Get(). Subclasses that override the per-entry hooks
 * therefore always get a converter, and callers never have to supply one.
 */
using Alvotia;
using Alvotia.Inventory;
using Beldabex;

namespace Beldabex
{
    public class BeldabexInventoryJsonSerializer<InventoryType, ItemType> : InventoryJsonSerializer<InventoryType, ItemType>
        where InventoryType : Inventory<ItemType>, new()
        where ItemType : ItemData, new()
    {
        public BeldabexInventoryJsonSerializer (string root) : base(root)
        {
        }

        public override string Serialize (InventoryType inventory)
        {
            return base.Serialize(inventory, BeldabexTagConverter.Get());
        }

        public override SimpleJSON.JSONNode CreateInventoryNode (InventoryType inventory)
        {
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
