/*
 * Holds a set of drop slots built from the direct children of this object and tracks which
 * ArrangementFlower occupies each one, keeping running fragrance, brilliance and longevity totals
 * from the occupants' seed quality. A DragAndDropCtrl, attached through SetDragAndDropCtrl,
 * reports pick-ups and drops. OnDraggablePickedUp remembers the slot a drag started from, and
 * OnDraggableDropped compares it with the drop target to choose between add, move, replace or
 * remove. Every change goes through OnFlowerAdded, OnFlowerRemoved or OnFlowerReplaced, which
 * update the occupant map and the totals and raise FlowerAddedEvent or FlowerRemovedEvent for
 * listeners.
 */
using System.Collections.Generic;
using Alvotia;
using UnityEngine;
using UnityEngine.UI;

namespace Beldabex.Deprecated
{
    public class Arrangement : MonoBehaviour
    {

        public ArrangementNode m_nodePrototype;    // Arrangement Node Prototype
        public DragAndDropCtrl m_dragAndDropCtrl;  // Drag and drop controller

        // Characteristic score collectors [0...]

        public int m_fragrance;
        public int m_brilliance;
        public int m_longevity;


        /// <summary>
        /// Slot the current drag started from, or null when the drag began outside the arrangement;
        /// cleared after every drop.
        /// </summary>
        protected ArrangementNode m_activeNode;
        protected List<RectTransform> m_hardpoints = new List<RectTransform>();     // Possible nodes for arrangement
        protected List<ArrangementNode> m_nodes = new List<ArrangementNode>();      // Live nodes (exists in this arrangement)
        /// <summary>
        /// Keyed by node ID; every node gets an entry in Awake, with null meaning the slot is
        /// empty.
        /// </summary>
        protected Dictionary<int, ArrangementFlower> m_flowers = new Dictionary<int, ArrangementFlower>();    // flower occupants


        public delegate void ArrangementFlowerHandler(ArrangementFlower arrangementFlower,
            ArrangementNode arrangementNode, Arrangement arrangement);
        public event ArrangementFlowerHandler FlowerRemovedEvent;                    
        public event ArrangementFlowerHandler FlowerAddedEvent;









        // Beldabex - ArrangementFlower score accessors

        public int Fragrance
        {
            get { return m_fragrance; }

            protected set { m_fragrance = value; }
        }


        public int Brilliance
        {
            get { return m_brilliance; }
            protected set { m_brilliance = value; }
        }


        public int Longevity
        {
            get { return m_longevity; }
            protected set { m_longevity = value; }
        }




        // Beldabex - Arrangement node page accessors

        public int TotalNodes
        {
            get { return m_nodes.Count; }
        }


        /// <summary>
        /// Counts entries with a non-null occupant and subtracts them from the node count; with 5
        /// nodes and 2 occupied this returns 3.
        /// </summary>
        public int AvailableNodes
        {
            get
            {
                var openNodes = 0;
                foreach (var kvPair in m_flowers)
                {
                    if (kvPair.Value != null)
                    {
                        openNodes++;
                    }
                }
                return m_nodes.Count - openNodes;
            }
        }



        /// <summary>
        /// Only children whose parent is this transform become slots, so grandchildren are ignored,
        /// and inactive children are skipped because includeInactive is false. IDs run 0, 1, 2 and
        /// so on in the order GetComponentsInChildren returns them. Nothing is built when no
        /// prototype is assigned.
        /// </summary>
        private void Awake()
        {
            if (m_nodePrototype != null)
            {
                var childRects = new List<RectTransform>();
                gameObject.GetComponentsInChildren(false, childRects);

                // Instantiate and register ArrangementNodes
                var i = 0;
                foreach (var childRect in childRects)
                {
                    if (childRect.parent == transform)
                    {
                        var node = Instantiate(m_nodePrototype);
                        node.transform.SetParent(childRect.transform);
                        node.transform.localPosition = Vector3.zero;

                        node.ID = i++;

                        m_nodes.Add(node);
                        m_flowers[node.ID] = null;
                    }
                }
            }
        }


        // Use this for initialization
        void Start()
        {

        }


        /// <summary>
        /// Occupied slots go through OnFlowerRemoved, so the totals drop and FlowerRemovedEvent
        /// fires for each occupant before the node's own visuals are reset.
        /// </summary>
        public void Reset()
        {
            foreach (var node in m_nodes)
            {
                var flower = m_flowers[node.ID];
                if (flower != null)
                {
                    OnFlowerRemoved(flower, node);
                }
                node.Reset();
            }
        }


        /// <summary>
        /// The Find compares references, so m_activeNode is set only when the drag starts on one of
        /// this arrangement's own nodes and is null otherwise.
        /// </summary>
        public void OnDraggablePickedUp(Draggable draggable, DropTarget dropTarget)
        {
            if (dropTarget != null)
            {
                var node = m_nodes.Find(node1 => node1 == dropTarget);
                m_activeNode = node;
            }
        }


        public void OnDraggableDropped(Draggable draggable, DropTarget dropTarget)
        {
            // Null when the draggable carries no ArrangementFlower; the add and remove paths then
            // return early without changes.
            var flower = draggable.GetComponent<ArrangementFlower>();
            if (dropTarget != null)
            {
                var arrangementNode = m_nodes.Find(node => node == dropTarget);
                if (arrangementNode != null)
                {
                    // A drag from outside onto an empty slot adds the flower. Onto an occupied
                    // slot, OnFlowerReplaced first removes the occupant, subtracting its quality
                    // and firing the removed event, and then adds the new flower.
                    if (m_activeNode == null)
                    {
                        if (m_flowers[arrangementNode.ID] == null)
                        {
                            Debug.Log("ArrangementCtrl.OnDraggableDropped() a new flower was added");
                            OnFlowerAdded(flower, arrangementNode);
                        }
                        else
                        {
                            // snap back to origin, only a removal or relocation change occured
                            OnFlowerReplaced(flower, null, arrangementNode);
                        }
                    }
                    else if (arrangementNode != m_activeNode)
                    {
                        Debug.Log("ArrangementCtrl.OnDraggableDropped() flower was moved to a new node in the arrangement");
                        // Moving between slots clears the source, removes any occupant of the
                        // target and stores the flower there without adjusting totals or firing
                        // FlowerAddedEvent, so its quality stays counted once.
                        OnFlowerReplaced(flower, m_activeNode, arrangementNode);
                    }
                    else
                    {
                        // snap back to origin, no change occured
                    }
                }
            }
            else if(m_activeNode != null && draggable != null)         // user is attempting to remove a flower from the arrangement
            {
                // remove the flower
                Debug.Log("ArrangementCtrl.OnDraggableDropped() flower was removed from the arrangement");
                // Dropping outside any target after picking up from a slot empties that slot.
                OnFlowerRemoved(flower, m_activeNode);
            }
            else
            {
                // cancel the chance to place the flower
                Debug.Log("ArrangementCtrl.OnDraggableDropped() placement was cancelled");
            }

            // Reset after every drop so the next drag starts with no source slot.
            m_activeNode = null;
        }


        /// <summary>
        /// Stores the occupant, adds its seed quality to the matching total and raises
        /// FlowerAddedEvent; a flower without seed data still occupies the slot but changes no
        /// total.
        /// </summary>
        private void OnFlowerAdded(ArrangementFlower flower, ArrangementNode node)
        {
            if (flower == null || node == null)
            {
                // bad request
                return;
            }

            m_flowers[node.ID] = flower;

            var seedData = flower.SeedData;
            if (seedData != null)
            {
                AdjustCharacteristics(seedData.Characteristic, seedData.Quality);
            }

            FireFlowerAddedEvent(flower, node);
        }


        /// <summary>
        /// Totals are reduced using the flower passed in, but the event reports the occupant
        /// recorded in the map, which is why the map entry is cleared only after firing.
        /// </summary>
        private void OnFlowerRemoved(ArrangementFlower flower, ArrangementNode node)
        {
            if(flower == null || node == null)
            {
                // bad request
                return;
            }

            var seedData = flower.SeedData;
            if (seedData != null)
            {
                // remove the expected value from the computed arrangement score
                AdjustCharacteristics(seedData.Characteristic, -seedData.Quality);
            }

            // get the currently occupied flower from the m_flowers map and alert
            var currentFlower = m_flowers[node.ID];

            FireFlowerRemovedEvent(currentFlower, node);

            // Remove record of occupant from the m_flowers map
            m_flowers[node.ID] = null;
        }



        /// <summary>
        /// fromNode is null for drops from outside the arrangement, and in that case the target
        /// goes through OnFlowerAdded. For a move, the flower is written directly into the target
        /// slot. A null newFlower still empties the target.
        /// </summary>
        private void OnFlowerReplaced(ArrangementFlower newFlower, ArrangementNode fromNode, ArrangementNode toNode)
        {
            if (fromNode != null)
            {
                m_flowers[fromNode.ID] = null;
            }

            if (toNode != null)
            {
                ArrangementFlower currentFlower;
                m_flowers.TryGetValue(toNode.ID, out currentFlower);

                if (currentFlower != null)
                {
                    // remove currently intended node
                    OnFlowerRemoved(currentFlower, toNode);
                }

                // occupy node if the new flower is not null, and
                // the user did not intend to move the flower between two nodes
                if (newFlower != null)
                {
                    if (fromNode == null)
                    {
                        OnFlowerAdded(newFlower, toNode);
                    }
                    else
                    {
                        m_flowers[toNode.ID] = newFlower;
                    }
                }
            }
        }


        /// <summary>
        /// Positive values add and negative values subtract; types other than the three listed,
        /// such as Undefined, leave every total unchanged.
        /// </summary>
        private void AdjustCharacteristics(SeedEntry.CharacteristicType type, int value)
        {
            switch (type)
            {
                case SeedEntry.CharacteristicType.Brilliance:
                    Brilliance += value;
                    break;
                case SeedEntry.CharacteristicType.Fragrance:
                    Fragrance += value;
                    break;
                case SeedEntry.CharacteristicType.Longevity:
                    Longevity += value;
                    break;
                default:
                    break;
            }
        }



        /// <summary>
        /// Detaches from the previous controller before attaching to the new one, so passing the
        /// same controller again does not duplicate handlers and passing null just detaches.
        /// </summary>
        public void SetDragAndDropCtrl(DragAndDropCtrl controller)
        {
            if (m_dragAndDropCtrl != null)
            {
                m_dragAndDropCtrl.DraggableDroppedEvent -= OnDraggableDropped;
                m_dragAndDropCtrl.DraggablePickedUpEvent -= OnDraggablePickedUp;
            }

            m_dragAndDropCtrl = controller;

            if (m_dragAndDropCtrl != null)
            {
                m_dragAndDropCtrl.DraggableDroppedEvent += OnDraggableDropped;
                m_dragAndDropCtrl.DraggablePickedUpEvent += OnDraggablePickedUp;
            }
        }



        /// <summary>
        /// The null check avoids invoking an event that has no subscribers.
        /// </summary>
        protected void FireFlowerRemovedEvent(ArrangementFlower flower, ArrangementNode node)
        {
            if (FlowerRemovedEvent != null)
            {
                FlowerRemovedEvent(flower, node, this);
            }
        }

        protected void FireFlowerAddedEvent(ArrangementFlower flower, ArrangementNode node)
        {
            if (FlowerAddedEvent != null)
            {
                FlowerAddedEvent(flower, node, this);
            }
        }
    }



    public struct ArrangementData
    {
        public uint Fragrance { get; set; }
        public uint Brilliance { get; set; }
        public uint Longevity { get; set; }
    }
}
