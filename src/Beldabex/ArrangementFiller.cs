/*
 * Fills the current flower arrangement automatically, either from the player's greenhouse stock or
 * from the current order. The colour-filter overload gathers the candidate flower entries and a
 * per-node fill quantity list from the recommended layout and the arrangement's capacity, then
 * passes both to the core overload. That overload assigns flower ids to layout slots in repeated
 * two-phase rounds, compacts the result, sorts it by the slot transforms' sibling indices and
 * starts the Fill coroutine. Fill clears the arrangement and adds flowers one at a time behind an
 * input blocker. Instance holds the first awakened filler; later copies destroy their GameObject.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace Beldabex
{
    public class ArrangementFiller : MonoBehaviour
    {
        /// <summary>
        /// Order in which nodes are visited in each phase: LargestToSmallest groups nodes by
        /// remaining capacity, largest first, and any other value visits them in the lookup
        /// dictionary's key order.
        /// </summary>
        public enum NodeFillOrder
        {
            LeftToRight,
            LargestToSmallest,
        }

        /// <summary>
        /// Caller-supplied filter; greenhouse flowers whose colour returns false are left out when
        /// there is no active order.
        /// </summary>
        public delegate bool GetColourIsSelected(FlowerEntry.FlowerColour colour);

        [SerializeField] bool m_allowDebug;
        public bool AllowDebug
        {
            // True only in debug builds with the serialized flag set; all logging in this class
            // checks it.
            get { return m_allowDebug && Debug.isDebugBuild; }
        }

        public static ArrangementFiller Instance { get; private set; }

        [SerializeField] FlowerShopCtrl m_flowerShopCtrl;
        ArrangementCtrl arrangementCtrl { get { return m_flowerShopCtrl.arrangementCtrl; } }
        /// <summary>
        /// Null when no order is active; AutoFill then draws from the greenhouse instead of the
        /// order entries.
        /// </summary>
        OrderData orderData { get { return m_flowerShopCtrl.currentOrderData; } }
        public NodeFillOrder defaultNodeFillOrder = NodeFillOrder.LargestToSmallest;
        /// <summary>
        /// Replaces defaultNodeFillOrder only when the current order has at least one entry.
        /// </summary>
        public NodeFillOrder orderNodeFillOrder;
        /// <summary>
        /// Total seconds spread evenly across all flowers placed by Fill.
        /// </summary>
        [SerializeField] float m_fillAnimationTime = 2f;
        /// <summary>
        /// Hidden at Awake and shown only while Fill is running.
        /// </summary>
        [SerializeField] GameObject m_inputBlocker;

        [Tooltip("Events do not fire if no flowers are being added.")]
        [SerializeField] UnityEvent m_beginEvent;
        [Tooltip("Events do not fire if no flowers are being added.")]
        [SerializeField] UnityEvent m_completeEvent;

        void Awake()
        {
            // The first filler to wake becomes Instance; any later one destroys its whole
            // GameObject.
            if (Instance == null)
            {
                Instance = this;

                if (m_inputBlocker != null)
                    m_inputBlocker.SetActive(false);
            }
            else Destroy(gameObject);
        }

        private void OnDestroy()
        {
            // Only the registered instance clears Instance, so a destroyed duplicate cannot unset
            // the live one.
            if (Instance == this)
                Instance = null;
        }

        public bool AutoFill(bool fillEmptySpaceInOrder = false)
        {
            return AutoFill(null, fillEmptySpaceInOrder);
        }

        /// <summary>
        /// Returns false when no FlowerShopCtrl is assigned or when the core overload places
        /// nothing; a true result means the Fill coroutine has started and finishes later.
        /// </summary>
        public bool AutoFill(GetColourIsSelected getColourSelected, bool fillEmptySpaceInOrder = false)
        {
            if (m_flowerShopCtrl == null)
            {
                if (AllowDebug)
                    Debug.LogError("Unable to fill arrangement because FlowerShopCtrl has not been assigned.", this);
                return false;
            }

            // Build a list of arrangement node capacities, index is arrangement node index
            var arrangementView = arrangementCtrl.arrangementView;
            var recommendedLayout = arrangementView.RecommendedLayout;
            var arrangementTypeEntry = BeldabexResources.ArrangementTypeCatalog[arrangementCtrl.arrangement.typeId];
            var localPlayer = PlayerManager.Instance.LocalPlayer;
            int arrangementUpgradeVersion = 0;
            // The player's count of the type's upgrade resource is the upgrade version, and
            // capacity depends on it.
            localPlayer.Resources.TryGetCount(arrangementTypeEntry.UpgradeResourceKey, out arrangementUpgradeVersion);
            int arrangementCapacity = arrangementTypeEntry.GetCapacity(arrangementUpgradeVersion);

            NodeFillOrder nodeFillOrder = defaultNodeFillOrder;

            // Build a list of flowers that could be used to fill the arrangement, index is arrangement node index
            List<Alvotia.Inventory.InventoryEntry<GreenhouseItemData>> availableFlowers = new List<Alvotia.Inventory.InventoryEntry<GreenhouseItemData>>();
            if (orderData == null)
            {
                // Copy the first 5 flower entries from the player's Greenhouse, sorted by user-defined order
                Alvotia.Inventory.InventoryEntry<GreenhouseItemData>[] greenhouseFlowers;
                localPlayer.Greenhouse.CopyTo(out greenhouseFlowers, 5);
                // With a filter, greenhouse entries that have no FlowerCatalogue entry are
                // dropped; without one, every copied entry is kept.
                if (getColourSelected != null)
                {
                    // Filter flowers copied from the player's Greenhouse by those whose colour is selected (i.e. pinned)
                    for (int i = 0; i < greenhouseFlowers.Length; i++)
                    {
                        FlowerEntry flowerEntry;
                        if (BeldabexResources.FlowerCatalogue.TryGetValue(greenhouseFlowers[i].ID, out flowerEntry) && getColourSelected(flowerEntry.Colour))
                            availableFlowers.Add(greenhouseFlowers[i]);
                    }
                }
                else availableFlowers.AddRange(greenhouseFlowers);
            }
            else
            {
                // Order path: capacity minus each ordered count is the room left over for extra
                // flowers.
                int emptyOrderSpace = arrangementCapacity;

                // Add flowers to final flower id list index by index in order to meet the order requirements
                for (int i = 0; i < orderData.m_entries.Count; i++)
                {
                    var orderEntry = orderData.m_entries[i];
                    var flowerEntry = localPlayer.Greenhouse.GetEntry(orderEntry.ItemID);
                    // Count on the entry returned by GetEntry is overwritten with the ordered
                    // amount, so the core fill uses exactly the order's quantities.
                    flowerEntry.Count = orderEntry.ItemCount;
                    emptyOrderSpace -= orderEntry.ItemCount;

                    // overwrite the node fill order if there is a flower order.
                    availableFlowers.Add(flowerEntry);
                    // Assigned inside the loop, so an order with no entries keeps the default fill
                    // order.
                    nodeFillOrder = orderNodeFillOrder;
                }

                // Fill any remaining space in the order with flowers from the greenhouse
                if (fillEmptySpaceInOrder && emptyOrderSpace > 0)
                {
                    // Get a flat copy of the Player's Greenhouse that we can remove [inventoried] items from until we're done
                    Alvotia.Inventory.InventoryEntry<GreenhouseItemData>[] greenhouseFlowers;
                    localPlayer.Greenhouse.CopyTo(out greenhouseFlowers, 5);
                    var remainingFlowers = new List<Alvotia.Inventory.InventoryEntry<GreenhouseItemData>>(greenhouseFlowers);

                    // Start by removing flowers in the order as these should not also be added to any remaining space
                    for (int x = 0; x < orderData.m_entries.Count; x++)
                    {
                        OrderEntry orderEntry = orderData.m_entries[x];

                        for (int i = remainingFlowers.Count - 1; i >= 0; i--)
                        {
                            // Subtracts the ordered count from the matching stock copy, or drops
                            // the copy when the order needs at least as many; e.g. 5 roses in
                            // stock with 3 ordered leave 2 spare, while 3 in stock with 3 ordered
                            // leave none.
                            if (orderEntry.ItemID.Equals(remainingFlowers[i].ID))
                            {
                                if (remainingFlowers[i].Count > orderEntry.ItemCount)
                                    remainingFlowers[i].Count -= orderEntry.ItemCount;
                                else remainingFlowers.RemoveAt(i);
                            }
                        }
                    }

                    // Remove any remaining flowers from the player list whose counts drop to 0
                    for (int i = remainingFlowers.Count - 1; i >= 0; i--) if (remainingFlowers[i].Count == 0) remainingFlowers.RemoveAt(i);
                    

                    // While there is still room in the order pick a random flower from the remainder and add it to the arrangement
                    while (emptyOrderSpace > 0 && remainingFlowers.Count > 0)
                    {
                        // Each pass adds one flower; every remaining entry has the same chance
                        // regardless of how many it holds.
                        var randomEntry = UnityEngine.Random.Range(0, remainingFlowers.Count);
                        var addFlowerToArrangement = false;
                        if (remainingFlowers[randomEntry].Count > 0)
                        {
                            // Check to see if the flower already exists in the final flower id list

                                // was the flower already in the order, increase the count
                                for (int i = 0; i < availableFlowers.Count; i++)
                                {
                                    // A flower already present, from the order or an earlier pick,
                                    // just has its count raised.
                                    if (availableFlowers[i].ID.Equals(remainingFlowers[randomEntry].ID))
                                    {
                                        availableFlowers[i].Count++;
                                        addFlowerToArrangement = true;
                                        break;
                                    }
                                }

                                // if the flower is still not accounted for in the available flowers list add a new entry
                                if (!addFlowerToArrangement)
                                {
                                    // New entries start at count 1 and carry the source entry's
                                    // Data, Min and Max.
                                    var avalableEntry = new Alvotia.Inventory.InventoryEntry<GreenhouseItemData>(remainingFlowers[randomEntry].Data, 1, remainingFlowers[randomEntry].Min, remainingFlowers[randomEntry].Max);
                                    availableFlowers.Add(avalableEntry);
                                }

                            // continue looping until empty space runs out
                            emptyOrderSpace--;

                            // Removing entries at zero keeps every remaining entry positive, so
                            // each pass shrinks either the space or the stock and the loop ends.
                            remainingFlowers[randomEntry].Count--;
                            if (remainingFlowers[randomEntry].Count == 0)
                            {
                                remainingFlowers.RemoveAt(randomEntry);
                            }
                        }
                    }

                }
            }

            // build a list of fill quantities per node, index is layout node index
            int emptyNodeSpace = arrangementCapacity;
            List<int> nodeFillQuantities = new List<int>();
            // Nodes take slots in layout order until capacity runs out; e.g. capacity 7 with four
            // nodes of 3 slots gives [3, 3, 1] and the fourth node gets no entry.
            for (int i = 0; i < recommendedLayout.Count && emptyNodeSpace > 0; i++)
            {
                int nodeResetCount = Mathf.Min(emptyNodeSpace, recommendedLayout[i].Values.Count);
                nodeFillQuantities.Add(nodeResetCount);
                emptyNodeSpace -= nodeResetCount;
            }
            
            return AutoFill(availableFlowers, nodeFillQuantities, nodeFillOrder);
        }

        /// <summary>
        /// Core fill: nodeQuantities[i] is how many flowers layout node i should hold. The Count of
        /// each passed entry is reduced as flowers are assigned, ending at what was not used.
        /// Returns false when nothing could be placed.
        /// </summary>
        public bool AutoFill(List<Alvotia.Inventory.InventoryEntry<GreenhouseItemData>> entries, List<int> nodeQuantities, NodeFillOrder fillOrder)
        {
            if (AllowDebug)
            {
                Debug.Log("=========== AutoFill ===========");
                int ic = 0;
                string s = string.Empty;
                foreach (var e in entries)
                {
                    s += e.ID + "=" + e.Count + ", ";
                    ic += e.Count;
                }
                Debug.Log("AutoFill: requested inventory: " + s + "total=" + ic);
            }

            // Sorted list of available quantities.
            List<int> inventoryQuantities = new List<int>();
            // Buckets entries by their count; inventoryQuantities holds each distinct count once
            // and is sorted ascending below.
            Dictionary<int, List<Alvotia.Inventory.InventoryEntry<GreenhouseItemData>>> inventoryEntries = new Dictionary<int, List<Alvotia.Inventory.InventoryEntry<GreenhouseItemData>>>();
            for (int i = 0; i < entries.Count; i++)
            {
                int amt = entries[i].Count;
                if (!inventoryEntries.ContainsKey(amt))
                {
                    inventoryEntries.Add(amt, new List<Alvotia.Inventory.InventoryEntry<GreenhouseItemData>>());
                    inventoryQuantities.Add(amt);
                }
                inventoryEntries[amt].Add(entries[i]);
            }
            inventoryQuantities.Sort();
            
            if (AllowDebug)
            {
                string s = string.Empty;
                foreach (var k in inventoryQuantities)
                {
                    foreach (var v in inventoryEntries[k])
                    {
                        if (s.Length > 0)
                            s += ", ";
                        s += v.ID + "=" + v.Count;
                    }
                }
                Debug.Log("AutoFill: sorted inventory from smallest to largest: " + s);
            }

            // Get total space in arrangement. 
            int totalFillSpace = 0;
            // Start offset of each node's run in the flat id array; e.g. quantities [3, 3, 1] give
            // offsets 0, 3, 6 and a total of 7.
            Dictionary<int, int> nodeFlowerIdListIndex = new Dictionary<int, int>();
            int nodeCount = 0;
            // Slots already filled in each node; the next free slot of node n is its offset plus
            // this count.
            Dictionary<int, int> nodeFlowerCount = new Dictionary<int, int>();
            for (int i = 0; i < nodeQuantities.Count; i++) nodeFlowerCount.Add(i, 0);
            List<int> sortedCapacityKeys = new List<int>();
            List<Alvotia.Inventory.InventoryEntry<GreenhouseItemData>> availableInventoryEntries = new List<Alvotia.Inventory.InventoryEntry<GreenhouseItemData>>();
            List<int> sortedNodeKeys = new List<int>();
            // nodeCapacities maps a remaining capacity to node indices, sortedNodeKeys lists those
            // capacities ascending, and nodeQuantityLookup maps node to remaining capacity; all
            // three are rebuilt after each phase.
            Dictionary<int, List<int>> nodeCapacities = new Dictionary<int, List<int>>();
            Dictionary<int, int> nodeQuantityLookup = new Dictionary<int, int>();
            for (int i = 0; i < nodeQuantities.Count; i++)
            {
                int nodeIdx = i;
                int nodeQuantity = nodeQuantities[i];
                if (!nodeCapacities.ContainsKey(nodeQuantity))
                {
                    nodeCapacities.Add(nodeQuantity, new List<int>());
                    sortedNodeKeys.Add(nodeQuantity);
                }
                nodeCapacities[nodeQuantity].Add(nodeIdx);
                nodeQuantityLookup.Add(nodeIdx, nodeQuantity);
                nodeFlowerIdListIndex.Add(nodeIdx, totalFillSpace);
                totalFillSpace += nodeQuantity;
                nodeCount++;
            }
            sortedNodeKeys.Sort();

            if (AllowDebug)
            {
                string s = string.Empty;
                foreach (var k in sortedNodeKeys)
                {
                    foreach (var v in nodeCapacities[k])
                    {
                        if (s.Length > 0)
                            s += ", ";
                        s += "Node[" + v + "]=" + k;
                    }
                }
                Debug.Log("AutoFill: sorted arrangeement view nodes from smallest to largest: " + s);
            }

            // One entry per flower slot across all nodes; null marks a slot not yet filled.
            string[] nodeFlowerIdList = new string[totalFillSpace];
            List<string> finalFlowerIdQuantities = new List<string>();
            int updatedSpace = 0;
            bool complete = false;
            // Each round runs phase one then phase two, and the loop ends once every slot is
            // filled or phase two places nothing.
            while (!complete && (updatedSpace < totalFillSpace))
            {

                // Pass One - start with the largest node and totally fill it, continue until we cannot fill any nodes with capacity of 1
                if (AllowDebug)
                    Debug.Log("AutoFill: Phase One - Fill nodes completely where possible, largest remaining capacity to smallest");
                List<int> sortedNodeIndexes = new List<int>();
                switch (fillOrder)
                {
                    case NodeFillOrder.LargestToSmallest:
                        for (int i = sortedNodeKeys.Count - 1; i >= 0; i--)
                        {
                            var nodeCapacity = sortedNodeKeys[i];
                            for (int j = 0; j < nodeCapacities[nodeCapacity].Count; j++)
                            {
                                sortedNodeIndexes.Add(nodeCapacities[nodeCapacity][j]);
                            }
                        }
                        break;
                    default:
                        sortedNodeIndexes.AddRange(nodeQuantityLookup.Keys);
                        break;
                }

                
                for (int i = 0; i < sortedNodeIndexes.Count; i++)
                {
                    int nodeIdx = sortedNodeIndexes[i];
                    int nodeCapacity = nodeQuantityLookup[nodeIdx];
                    availableInventoryEntries.Clear();
                    // Walks distinct counts from largest down and stops at the first below the
                    // node's remaining capacity, so every candidate can fill the node alone; e.g.
                    // counts {2, 4, 6} and capacity 4 give the entries holding 6 and 4.
                    for (int j = inventoryQuantities.Count - 1; j >= 0; j--)
                    {
                        int inventoryQuantity = inventoryQuantities[j];
                        if (inventoryQuantity < nodeCapacity) break;
                        for (int k = 0; k < inventoryEntries[inventoryQuantity].Count; k++)
                        {
                            var inventoryEntry = inventoryEntries[inventoryQuantity][k];
                            availableInventoryEntries.Add(inventoryEntry);
                        }
                    }
                    if (availableInventoryEntries.Count > 0)
                    {
                        // One random candidate fills the whole remainder of the node, so a node
                        // completed here holds a single flower type.
                        int rndEntryIdx = UnityEngine.Random.Range(0, availableInventoryEntries.Count);
                        var inventoryEntry = availableInventoryEntries[rndEntryIdx];
                        for (int j = 0; j < nodeCapacity; j++)
                        {
                            int flowerIdListIdx = nodeFlowerIdListIndex[nodeIdx] + nodeFlowerCount[nodeIdx] + j;
                            nodeFlowerIdList[flowerIdListIdx] = inventoryEntry.ID;
                        }
                        nodeFlowerCount[nodeIdx] += nodeCapacity;

                        if (!finalFlowerIdQuantities.Contains(inventoryEntry.ID))
                            finalFlowerIdQuantities.Add(inventoryEntry.ID);

                        updatedSpace += nodeCapacity;
                        // Moves the entry from its old count bucket, dropping the bucket and its
                        // quantity when empty, to the bucket for its reduced count; e.g. 6 filling
                        // capacity 4 moves to bucket 2. A count of 0 gets a bucket but no
                        // quantity, so it is never chosen again.
                        inventoryEntries[inventoryEntry.Count].Remove(inventoryEntry);
                        if (inventoryEntries[inventoryEntry.Count].Count == 0)
                        {
                            inventoryEntries.Remove(inventoryEntry.Count);
                            inventoryQuantities.Remove(inventoryEntry.Count);
                        }
                        inventoryEntry.Count -= nodeCapacity;
                        if (!inventoryEntries.ContainsKey(inventoryEntry.Count))
                        {
                            inventoryEntries.Add(inventoryEntry.Count, new List<Alvotia.Inventory.InventoryEntry<GreenhouseItemData>>());
                            if (inventoryEntry.Count > 0)
                            {
                                inventoryQuantities.Add(inventoryEntry.Count);
                                inventoryQuantities.Sort();
                            }
                        }
                        inventoryEntries[inventoryEntry.Count].Add(inventoryEntry);
                    }
                }
                if (updatedSpace == totalFillSpace)
                {
                    if (AllowDebug) Debug.Log("AutoFill: Flower count has reached capacity.");
                    break;
                }

                // Recomputes remaining capacity per node; nodes already full are left out of the
                // next phase.
                sortedNodeKeys.Clear();
                nodeCapacities.Clear();
                nodeQuantityLookup.Clear();
                for (int i = 0; i < nodeQuantities.Count; i++)
                {
                    int nodeIdx = i;
                    int nodeCapacity = nodeQuantities[i] - nodeFlowerCount[nodeIdx];
                    if (nodeCapacity > 0)
                    {
                        if (!nodeCapacities.ContainsKey(nodeCapacity))
                        {
                            nodeCapacities.Add(nodeCapacity, new List<int>());
                            sortedNodeKeys.Add(nodeCapacity);
                        }
                        nodeCapacities[nodeCapacity].Add(nodeIdx);
                        nodeQuantityLookup.Add(nodeIdx, nodeCapacity);
                    }
                }
                sortedNodeKeys.Sort();

                // Pass Two - add up to the node capacity amount with the largest available flower count
                if (AllowDebug)
                    Debug.Log("AutoFill: Phase Two - Fill nodes as much as possible, largest remaining capacity to smallest");
                // Snapshot used to detect whether phase two placed anything.
                int lastAddCount = updatedSpace;
                sortedNodeIndexes.Clear();
                switch (fillOrder)
                {
                    case NodeFillOrder.LargestToSmallest:
                        for (int i = sortedNodeKeys.Count - 1; i >= 0; i--)
                        {
                            var nodeCapacity = sortedNodeKeys[i];
                            for (int j = 0; j < nodeCapacities[nodeCapacity].Count; j++)
                            {
                                sortedNodeIndexes.Add(nodeCapacities[nodeCapacity][j]);
                            }
                        }
                        break;

                    default:
                        sortedNodeIndexes.AddRange(nodeQuantityLookup.Keys);
                        break;
                }

                for (int i = 0; i < sortedNodeIndexes.Count; i++)
                {
                    int nodeIdx = sortedNodeIndexes[i];
                    int nodeCapacity = nodeQuantityLookup[nodeIdx];
                    availableInventoryEntries.Clear();
                    // Only entries in the largest count bucket are candidates, with ties broken at
                    // random.
                    if (inventoryQuantities.Count > 0)
                    {
                        int inventoryQuantity = inventoryQuantities[inventoryQuantities.Count - 1];
                        for (int j = 0; j < inventoryEntries[inventoryQuantity].Count; j++)
                        {
                            var inventoryEntry = inventoryEntries[inventoryQuantity][j];
                            availableInventoryEntries.Add(inventoryEntry);
                        }
                    }

                    if (availableInventoryEntries.Count > 0)
                    {
                        int entryIdx = UnityEngine.Random.Range(0, availableInventoryEntries.Count);
                        var inventoryEntry = availableInventoryEntries[entryIdx];
                        // Writes the entry's whole count into the node. It fits because phase one
                        // left this node unfilled only when every count was below its remaining
                        // capacity, and counts only shrink afterwards; e.g. 5 slots left and a
                        // largest stock of 3 fill 3 slots and leave 2 for the next round.
                        for (int j = 0; j < inventoryEntry.Count; j++)
                        {
                            int flowerIdListIdx = nodeFlowerIdListIndex[nodeIdx] + nodeFlowerCount[nodeIdx] + j;
                            if (nodeFlowerIdList[flowerIdListIdx] != null && AllowDebug)
                                Debug.LogWarning(string.Format("AutoFill: Flower already exists at index {0} (nodeFlowerIdListIndex[{4}]={1} + nodeFlowerCount[{4}]={2} + {3})", flowerIdListIdx, nodeFlowerIdListIndex[nodeIdx], nodeFlowerCount[nodeIdx], j, nodeIdx));
                            nodeFlowerIdList[flowerIdListIdx] = inventoryEntry.ID;
                        }
                        nodeFlowerCount[nodeIdx] += inventoryEntry.Count;

                        if (!finalFlowerIdQuantities.Contains(inventoryEntry.ID))
                            finalFlowerIdQuantities.Add(inventoryEntry.ID);

                        updatedSpace += inventoryEntry.Count;

                        inventoryEntries[inventoryEntry.Count].Remove(inventoryEntry);
                        if (inventoryEntries[inventoryEntry.Count].Count == 0)
                        {
                            inventoryEntries.Remove(inventoryEntry.Count);
                            inventoryQuantities.Remove(inventoryEntry.Count);
                        }
                        // The entry is used up and parked in bucket 0, which is not in
                        // inventoryQuantities.
                        inventoryEntry.Count = 0;
                        if (!inventoryEntries.ContainsKey(inventoryEntry.Count))
                            inventoryEntries.Add(inventoryEntry.Count, new List<Alvotia.Inventory.InventoryEntry<GreenhouseItemData>>());
                        inventoryEntries[inventoryEntry.Count].Add(inventoryEntry);
                    }
                }

                // Check to see if any flowers were added -- if not we are done
                if (updatedSpace == lastAddCount)
                {
                    // If phase two placed nothing, no later round can place anything either, so
                    // the fill ends with some slots still empty.
                    complete = true;
                    if (AllowDebug)
                        Debug.Log("AutoFill: Inventory exhausted, failed to add flowers during Phase Two");
                }

                if (complete || (updatedSpace == totalFillSpace))
                {
                    if (AllowDebug && !complete)
                        Debug.Log("AutoFill: Flower count has reached capacity.");
                    break;
                }

                // Rebuilds the remaining capacities for the next round's phase one.
                sortedNodeKeys.Clear();
                nodeCapacities.Clear();
                nodeQuantityLookup.Clear();
                for (int i = 0; i < nodeQuantities.Count; i++)
                {
                    int nodeIdx = i;
                    int nodeCapacity = nodeQuantities[i] - nodeFlowerCount[nodeIdx];
                    if (nodeCapacity > 0)
                    {
                        if (!nodeCapacities.ContainsKey(nodeCapacity))
                        {
                            nodeCapacities.Add(nodeCapacity, new List<int>());
                            sortedNodeKeys.Add(nodeCapacity);
                        }
                        nodeCapacities[nodeCapacity].Add(nodeIdx);
                        nodeQuantityLookup.Add(nodeIdx, nodeCapacity);
                    }
                }
                sortedNodeKeys.Sort();
            }

            // Check if any flowers were added
            if (updatedSpace == 0)
            {
                if (AllowDebug)
                {
                    Debug.Log("AutoFill failed to add flowers to the arrangement.");
                    Debug.Log("====== AutoFill Complete =======");
                }
                return false;
            }
            // Moves ids from the end into empty slots nearer the front so the first updatedSpace
            // slots are all filled; e.g. [A, A, null, B, null] becomes [A, A, B, null, null].
            if (updatedSpace < totalFillSpace)
            {
                int i = 0;
                int lastIdx = nodeFlowerIdList.Length - 1;
                for (; i < nodeFlowerIdList.Length; i++) {
                    if (string.IsNullOrEmpty(nodeFlowerIdList[i])) {
                        for (; ((lastIdx > i) && string.IsNullOrEmpty(nodeFlowerIdList[lastIdx])); lastIdx--) {}
                        if (lastIdx > i) {
                            nodeFlowerIdList[i] = nodeFlowerIdList [lastIdx];
                            nodeFlowerIdList[lastIdx] = null;
                            lastIdx--;
                        }
                    }
                }
            }

            // Build the flat list of node transforms ordered by node index
            Transform[] nodeTransforms = new Transform[nodeFlowerIdList.Length];
            // Lines up layout transforms in node order, walking each node's full Values list and
            // stopping after updatedSpace transforms, so index i of both arrays forms one flower
            // placement.
            for (int i = 0, idx = 0; i < nodeQuantities.Count && idx < updatedSpace; i++)
            {
                int nodeIdx = i;
                for (int j = nodeIdx, k = 0; k < arrangementCtrl.arrangementView.RecommendedLayout[nodeIdx].Values.Count && idx < updatedSpace; idx++, k++)
                {
                    nodeTransforms[idx] = arrangementCtrl.arrangementView.RecommendedLayout[nodeIdx].Values[k]; 
                }
            }

            // Sort the nodeFlowerIdList and the nodeTransforms together by the nodeTransform sibling index
            string nodeFlowerId = null;
            Transform nodeTransform = null;
            // Insertion sort over the first updatedSpace placements by sibling index, moving each
            // id together with its transform so pairs stay intact; flowers are then added in
            // sibling order.
            for (int i = 1; i < updatedSpace; i++)
            {
                nodeFlowerId = nodeFlowerIdList[i];
                nodeTransform = nodeTransforms[i];
                int j = i - 1;
                while (j >= 0 && (nodeTransforms[j].GetSiblingIndex() > nodeTransform.GetSiblingIndex()))
                {
                    nodeTransforms[j + 1] = nodeTransforms[j];
                    nodeFlowerIdList[j + 1] = nodeFlowerIdList[j];
                    j--;
                }
                nodeFlowerIdList[j + 1] = nodeFlowerId;
                nodeTransforms[j + 1] = nodeTransform;
            }

            // Spreads the configured time over the placed flowers; e.g. 2 seconds and 8 flowers
            // give 0.25 seconds between adds.
            StartCoroutine(Fill(arrangementCtrl, nodeFlowerIdList, nodeTransforms, m_fillAnimationTime / updatedSpace));

            if (AllowDebug)
                Debug.Log("====== AutoFill Complete =======");

            return true;
        }

        /// <summary>
        /// Clears the arrangement and adds flowers one at a time, waiting between adds; the input
        /// blocker is active for the whole run.
        /// </summary>
        IEnumerator Fill(ArrangementCtrl arrangementCtrl, string[] flowerIds, Transform[] layoutTransforms, float timeBetweenAdds)
        {
            if (m_inputBlocker != null)
                m_inputBlocker.SetActive(true);

            // State is recorded before every existing flower is removed, so the filled flowers
            // replace the arrangement's contents instead of adding to them.
            arrangementCtrl.RecordState();
            arrangementCtrl.RemoveAllFlowers(true, false);
            var beginEventInvoked = false;

            for (int flowerIdIndex = 0; flowerIdIndex < flowerIds.Length && flowerIdIndex < layoutTransforms.Length; flowerIdIndex++)
            {
                if (!string.IsNullOrEmpty(flowerIds[flowerIdIndex]) && layoutTransforms[flowerIdIndex] != null)
                {
                    // The begin event fires just before the first flower, so a run that adds
                    // nothing fires neither event.
                    if (!beginEventInvoked)
                    {
                        m_beginEvent.Invoke();
                        beginEventInvoked = true;
                    }
                    var layoutTransform = layoutTransforms[flowerIdIndex];
                    var flowerTypeId = flowerIds[flowerIdIndex];
                    // Each slot is treated as a RectTransform, and its screen point is where the
                    // flower is added.
                    Vector2 screenPoint = (layoutTransform as RectTransform).GetScreenPoint();
                    string flowerInstanceId;
                    if (arrangementCtrl.AddFlower(flowerTypeId, screenPoint, out flowerInstanceId, false))
                    {
                        // Rotation and scale are copied from the slot only when AddFlower
                        // succeeds; the wait below happens either way.
                        arrangementCtrl.SetFlowerRotation(flowerInstanceId, layoutTransform.localEulerAngles.z, false);
                        arrangementCtrl.SetFlowerScale(flowerInstanceId, layoutTransform.localScale, false);
                    }
                    yield return new WaitForSeconds(timeBetweenAdds);
                }
            }

            // Paired with the begin event: complete fires only when begin fired.
            if (beginEventInvoked)
                m_completeEvent.Invoke();

            if (m_inputBlocker != null)
                m_inputBlocker.SetActive(false);
        }
    }
}
