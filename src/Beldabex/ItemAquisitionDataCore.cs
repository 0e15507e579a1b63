/*
 * Keeps the set of items the player has newly acquired, keyed by item ID, and tells listeners when
 * a shop or decor location gains or loses a new item and when the set changes. AddNewItem and
 * AddNewItems fill the dictionary, GetItemWithID reads or consumes an entry, and Clear empties it.
 * Each of them reports a location through ItemLocationListUpdated to the updated or emptied event.
 * Reads return nothing until the current player holds the toast_cert resource.
 * ItemAquisitionSerializer writes the entries as a JSON array of id, tag and location strings and
 * loads them back through AddNewItems.
 */
using System.Collections.Generic;
using Alvotia;
using Beldabex;

namespace Beldabex
{
    #region Public Classes and Structures
    #region ItemAquisitionData
    // This class is responsible for recording a list of new items from the user
    public class ItemAquisitionData
    {
        #region Public Delegates
        /// <summary>
        /// location is a NewItemLocation value cast to int. containsNewItem is true for the updated
        /// event and false for the emptied one.
        /// </summary>
        public delegate void ItemLocationUpdate(int location, bool containsNewItem);
        #endregion

        #region Public Events
        /// <summary>
        /// Raised after the dictionary changes through the add or remove paths. Clear does not
        /// raise it.
        /// </summary>
        public event StateInfo StateDataChangedEvent;
        public event ItemLocationUpdate ItemLocationUpdatedEvent;
        public event ItemLocationUpdate ItemLocationEmptiedEvent;
        #endregion

        #region Public Members
        public Dictionary<string, NewItemData> NewItemData { get { return m_newItemData; } }
        /// <summary>
        /// Each value is its own bit, from 2 up to 256 for All. Lookups compare
        /// NewItemData.Location for equality, so an item stored with a combined value matches no
        /// single location.
        /// </summary>
        public enum NewItemLocation
        {
            Unknown = 1 << 1,
            SeedShop = 1 << 2,
            ToolShop = 1 << 3,
            CultivationShop = 1 << 4,
            VanityShop = 1 << 5,
            DecorBase = 1 << 6,
            DecorGift = 1 << 7,
            All = 1 << 8,
        }
        #endregion

        #region Public Interface
        /// <summary>
        /// Adds the new item.
        /// </summary>
        /// <param name="itemID">Item ID.</param>
        public void AddNewItem(string itemID, ref NewItemData itemData)
        {
            if (string.IsNullOrEmpty(itemID) || itemData == null)
            {
                return;
            }

            // An existing entry is looked up by itemData.ID and replaced there, while a new one is
            // stored under itemID. Both events fire even when the entry is only replaced.
            if (m_newItemData.ContainsKey(itemData.ID))
            {
                m_newItemData[itemData.ID] = itemData;
            }
            else
            {
                m_newItemData.Add(itemID, itemData);
            }

            if (itemData != null)
            {
                ItemLocationListUpdated(itemData.Location, true);
            }

            FireStateChanged();
        }

        /// <summary>
        /// Unlike AddNewItem, entries whose ID already exists are skipped rather than replaced.
        /// StateDataChangedEvent fires at most once per batch, and only if something was added.
        /// </summary>
        public void AddNewItems(NewItemData[] itemData)
        {
            if (itemData.Length <= 0)
            {
                return;
            }

            bool wasUpdated = false;
            for (int i = 0; i < itemData.Length; ++i)
            {
                if (itemData[i] != null && !m_newItemData.ContainsKey(itemData[i].ID))
                {
                    // The location event fires once per added item, so three new seed-shop items
                    // raise it three times.
                    ItemLocationListUpdated(itemData[i].Location, true);
                    m_newItemData.Add(itemData[i].ID, itemData[i]);
                    wasUpdated = true;
                }
            }

            if (wasUpdated)
            {
                FireStateChanged();
            }
        }

        public NewItemData GetItemWithID(string itemID, bool removeItem = false)
        {
            // no items will be filled until the new certificate is approved
            if (!this.Player.Resources.Contains(k_toastCert))
            {
                return null;
            }

            if (m_newItemData.ContainsKey(itemID))
            {
                NewItemData itemData = m_newItemData[itemID];
                // Removing an entry tells the item's location that it lost an entry, even if other
                // new items remain there.
                if (removeItem)
                {
                    m_newItemData.Remove(itemID);

                    if (itemData != null)
                    {
                        ItemLocationListUpdated(itemData.Location, false);
                    }

                    FireStateChanged();
                }
                return itemData;
            }
            return null;
        }

        /// <summary>
        /// Determines whether new item is available from the specified location
        /// </summary>
        /// <returns><c>true</c> if this instance contains new item the specified location; otherwise, <c>false</c>.</returns> 
        public bool ContainsNewItem(ItemAquisitionData.NewItemLocation location)
        {
            // no items will be filled until the new certificate is approved
            if (!this.Player.Resources.Contains(k_toastCert))
            {
                return false;
            }

            foreach (NewItemData itemData in m_newItemData.Values)
            {
                if (itemData != null && itemData.Location == (int)location)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Listeners get one emptied event with All (256) rather than one per location, and
        /// StateDataChangedEvent is not raised.
        /// </summary>
        public void Clear()
        {
            m_newItemData.Clear();
            ItemLocationListUpdated((int)NewItemLocation.All, false);
        }
        #endregion

        #region Private Members
        private Player Player
        {
            get
            {
                // CurrentPlayer is read only while the cache is null. After that, the same Player
                // object is reused.
                if (m_player == null)
                {
                    m_player = Singleton<PlayerManager>.Instance.CurrentPlayer;
                }

                return m_player;
            }
        }
        private void FireStateChanged()
        {
            if (StateDataChangedEvent != null)
            {
                StateDataChangedEvent();
            }
        }

        /// <summary>
        /// Routes to exactly one event: emptied when containsNewItem is false, updated when it is
        /// true.
        /// </summary>
        private void ItemLocationListUpdated(int location, bool containsNewItem)
        {
            if (!containsNewItem)
            {
                if (ItemLocationEmptiedEvent != null)
                {
                    ItemLocationEmptiedEvent(location, containsNewItem);
                }
            }
            else
            {
                if (ItemLocationUpdatedEvent != null)
                {
                    ItemLocationUpdatedEvent(location, containsNewItem);
                }
            }
        }

        private Player m_player = null;

        private readonly Dictionary<string, NewItemData> m_newItemData = new Dictionary<string, NewItemData>();

        private const string k_cultivationShop = "CultivationShop";
        private const string k_seedShop = "SeedShop";
        private const string k_toolShop = "ToolShop";
        private const string k_vanityShop = "VanityShop";
        /// <summary>
        /// The only public constant. It names the player resource that GetItemWithID and
        /// ContainsNewItem require before they return anything.
        /// </summary>
        public const string k_toastCert = "toast_cert";
        #endregion

        #region Public Delegates
        public delegate void StateInfo();
        #endregion
    }

    // This class is responsible for handling the setup for the new item in data
    public class NewItemData
    {
        public string ID = string.Empty;
        /// <summary>
        /// -1 marks a tag or location that was never set. The serializer writes it as the string
        /// "-1".
        /// </summary>
        public int Tag = -1;
        public int Location = -1;
    }

    // This class is responsible for saving/loading the itemdata
    public class ItemAquisitionSerializer
    {
        #region Private: Members
        const string k_newItems = "items";
        const string k_id = "id";
        const string k_tag = "tag";
        const string k_description = "description";
        const string k_location = "location";
        const string k_date = "date";
        #endregion

        #region Protected: Methods
        /// <summary>
        /// Returns true whenever data is given, even with no items. The items key is only written
        /// when at least one item exists, so an empty set leaves root unchanged.
        /// </summary>
        public virtual bool SaveItemAquisitionData(ref SimpleJSON.JSONNode root, ItemAquisitionData itemAquisitionData)
        {
            bool writeDataSuccessful = false;
            if (itemAquisitionData != null)
            {
                SimpleJSON.JSONArray newItems = new SimpleJSON.JSONArray();
                Dictionary<string, NewItemData> dictionary = itemAquisitionData.NewItemData;
                foreach(NewItemData newItemData in dictionary.Values)
                {
                    newItems.Add(CreateEntryNode(newItemData));
                }

                if (newItems.Count > 0)
                {
                    root[k_newItems] = newItems;
                }
                writeDataSuccessful = true;
            }
            return writeDataSuccessful;
        }

        public virtual bool LoadItemAquisitionData(SimpleJSON.JSONNode root, ref ItemAquisitionData itemAquisitionData)
        {
            bool writeDataSuccessful = false;
            if (itemAquisitionData != null)
            {
                // Existing entries are cleared first, so the loaded set replaces the old one
                // instead of merging with it.
                itemAquisitionData.Clear();

                List<NewItemData> itemList = new List<NewItemData>();
                if (root != null && root.Count > 0)
                {
                    // Items are read from root's first child, not by the items key, so the array
                    // is expected to be the first entry in root.
                    for (int i = 0; i < root[0].Count; i++)
                    {
                        SimpleJSON.JSONNode itemNode = root[0][i];
                        // Empty objects are skipped. A tag or location that is not an integer
                        // makes int.Parse throw and stops the load.
                        if (itemNode.Count > 0)
                        {
                            NewItemData itemData = new NewItemData();
                            itemData.ID = itemNode[k_id];
                            itemData.Tag = int.Parse(itemNode[k_tag]);
                            itemData.Location = int.Parse(itemNode[k_location]);
                            itemList.Add(itemData);
                        }
                    }
                    // AddNewItems drops repeated IDs, so the first occurrence in the file wins.
                    itemAquisitionData.AddNewItems(itemList.ToArray());
                }
                writeDataSuccessful = true;
            }
            return writeDataSuccessful;
        }

        protected virtual SimpleJSON.JSONNode CreateEntryNode(NewItemData item)
        {
            SimpleJSON.JSONNode node = new SimpleJSON.JSONClass();
            node[k_id] = item.ID;
            // Numbers are stored as strings, matching the int.Parse calls in
            // LoadItemAquisitionData.
            node[k_tag] = item.Tag.ToString();
            node[k_location] = item.Location.ToString();
            return node;
        }
        #endregion
    }
    #endregion
    #endregion
}
