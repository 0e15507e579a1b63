/*
 * Tutorial action that adds a fixed count of one decor item to the local player's decor inventory.
 * The inventory tag comes from the explicit tag string when one is given. Otherwise it is inferred
 * from which decor catalog holds the id.
 */
using Alvotia;
using Alvotia.Tutorials;

namespace Beldabex
{
    public class GTA_AddDecor : ITutorialAction
    {
        private readonly string m_id;
        private readonly string m_tag;
        private readonly int m_count;

        private GTA_AddDecor() { }

        public GTA_AddDecor(string id, int count)
        {
            m_id = id;
            m_tag = null;
            m_count = count;
        }

        public GTA_AddDecor(string id, string tag, int count)
        {
            m_id = id;
            m_tag = tag;
            m_count = count;
        }

        //NOTE: Currently copied directly from ShipFlowerPurchase
        public void Invoke()
        {
            if (Singleton<PlayerManager>.Instance.LocalPlayer != null)
            {
                Player player = Singleton<PlayerManager>.Instance.LocalPlayer;

                // -1 stays as the tag when no tag string is given and the id is in neither
                // catalog; the item is still added with that tag.
                int tag = -1;
                if (string.IsNullOrEmpty(m_tag))
                {
                    // The base catalog is checked first, so an id in both catalogs gets the DecorBase
                    // tag.
                    if (BeldabexResources.DecorBaseCatalog.ContainsKey(m_id))
                    {
                        tag = (int)BeldabexResources.BeldabexTag.DecorBase;
                    }
                    else if (BeldabexResources.DecorGiftCatalog.ContainsKey(m_id))
                    {
                        tag = (int)BeldabexResources.BeldabexTag.DecorGift;
                    }
                }
                else
                {
                    // An explicit tag string overrides the catalog lookup, even when the id is
                    // listed in a catalog under a different tag.
                    tag = (int)BeldabexResources.StringToTag(m_tag);
                }
                // The tag is passed last, and the null and true arguments are the same ones every
                // action in this set passes.
                player.DecorInventory.IncrementCountAndClamp(m_id, m_count, null, true, tag);
            }
        }
    }
}
