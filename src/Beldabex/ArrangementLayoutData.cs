/*
 * Keeps saved arrangement layouts in a two-level map, first by arrangement type id and then by
 * slot index. The outer map is only created on the first SetLayout call, so before that the lookup
 * methods return null and GetLayouts returns an empty array. SetLayoutName and Save fetch the
 * stored layout or make a new one, change it, and then write it back through SetLayout. Load
 * copies a stored layout into a caller's arrangement.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Beldabex
{
    public class ArrangementLayoutData
    {
        /// <summary>
        /// Although this is a struct, every copy read from m_layouts shares the same inner
        /// dictionary reference, so adding through m_layouts[id].layouts changes the stored map
        /// without writing the struct back.
        /// </summary>
        private struct LayoutList
        {
            public Dictionary<int, ArrangementLayout> layouts;
        }

        private Dictionary<string, LayoutList> m_layouts;

        public ArrangementLayoutData()
        {
        }

        private LayoutList CreateLayoutList()
        {
            return new LayoutList
            {
                layouts = new Dictionary<int, ArrangementLayout>()
            };
        }

        public IEnumerable<string> GetArrangementIds()
        {
            if (m_layouts == null) { return null; }
            return m_layouts.Keys;
        }

        public IEnumerable<int> GetSlotIndexes(string arrangementTypeId)
        {
            if (m_layouts == null) { return null; }
            if (!m_layouts.ContainsKey(arrangementTypeId)) { return null; }
            return m_layouts[arrangementTypeId].layouts.Keys;
        }

        public ArrangementLayout GetLayout(string arrangementTypeId, int slotIndex)
        {
            if (m_layouts == null) { return null; }
            if (!m_layouts.ContainsKey(arrangementTypeId)) { return null; }
            if (!m_layouts[arrangementTypeId].layouts.ContainsKey(slotIndex)) { return null; }
            return m_layouts[arrangementTypeId].layouts[slotIndex];
        }

        public ArrangementLayout[] GetLayouts(string arrangementTypeId)
        {
            // The first pass sets count to one past the highest slot index that holds a non-null
            // layout, and negative indexes never raise it. Example: slots 0 and 3 filled and slot
            // 5 holding null give a count of 4.
            int count = 0;
            if (m_layouts != null)
            {
                if (m_layouts.ContainsKey(arrangementTypeId))
                {
                    foreach (int key in m_layouts[arrangementTypeId].layouts.Keys)
                    {
                        if (key + 1 > count)
                        {
                            if (m_layouts[arrangementTypeId].layouts[key] != null)
                            {
                                count = key + 1;
                            }
                        }
                    }
                }
            }

            var array = new ArrangementLayout[count];
            if (m_layouts != null)
            {
                if (m_layouts.ContainsKey(arrangementTypeId))
                {
                    // The second pass copies slots 0 to count-1, so in that example slots 1 and 2
                    // stay null and the null slot 5 is left out.
                    for (int i = 0; i < array.Length; i++)
                    {
                        if (m_layouts[arrangementTypeId].layouts.ContainsKey(i))
                        {
                            array[i] = m_layouts[arrangementTypeId].layouts[i];
                        }
                    }
                }
            }

            return array;
        }

        /// <summary>
        /// Creates the outer map and the slot list on demand, then adds or replaces the slot. A
        /// null layout is stored as given, and the serializer later skips it.
        /// </summary>
        public void SetLayout(string arrangementTypeId, int slotIndex, ArrangementLayout layout)
        {
            if (m_layouts == null) { m_layouts = new Dictionary<string, LayoutList>(); }
            if (!m_layouts.ContainsKey(arrangementTypeId)) { m_layouts.Add(arrangementTypeId, CreateLayoutList()); }
            if (!m_layouts[arrangementTypeId].layouts.ContainsKey(slotIndex)) { m_layouts[arrangementTypeId].layouts.Add(slotIndex, layout); }
            else { m_layouts[arrangementTypeId].layouts[slotIndex] = layout; }
        }

        public void SetLayoutName(string arrangementTypeId, int slotIndex, string name)
        {
            ArrangementLayout layout = GetLayout(arrangementTypeId, slotIndex);
            // A missing slot gets a new empty layout, so a name can be set before any arrangement
            // is saved there.
            if (layout == null) { layout = new ArrangementLayout(); }
            layout.Name = name;
            SetLayout(arrangementTypeId, slotIndex, layout);
        }

        public void Save(string arrangementTypeId, int slotIndex, ArrangementData arrangement)
        {
            // A null arrangement returns early, so no slot is created for it.
            if (arrangement == null) { return; }
            ArrangementLayout layout = GetLayout(arrangementTypeId, slotIndex);
            if (layout == null) { layout = new ArrangementLayout(); }
            layout.CopyFrom(arrangement);
            SetLayout(arrangementTypeId, slotIndex, layout);
        }

        public void Load(string arrangementTypeId, int slotIndex, ref ArrangementData arrangement)
        {
            // With no stored layout, the arrangement is left as it was and only a warning is
            // logged.
            if (arrangement == null) { return; }
            ArrangementLayout layout = GetLayout(arrangementTypeId, slotIndex);
            if (layout != null)
            {
                layout.CopyTo(ref arrangement);
            }
            else
            {
                Debug.LogWarning(string.Format(
                    "There is no saved layout for {0} at slot {1}.",
                    arrangementTypeId, slotIndex));
            }
        }

        /// <summary>
        /// The map is emptied but kept allocated, so afterwards GetArrangementIds returns an empty
        /// sequence rather than null.
        /// </summary>
        public void Clear()
        {
            if (m_layouts != null) { m_layouts.Clear(); }
        }
    }
}
