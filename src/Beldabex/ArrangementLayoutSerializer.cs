/*
 * Converts ArrangementLayoutData to and from a SimpleJSON tree. The root object holds one object
 * per arrangement type id, and each of those has a "layouts" array of slots. Each slot holds its
 * index, its name and a "flowers" array, where each flower gives its type id, position, rotation
 * and scale. Numbers are written as strings with ToString and read back with AsInt and AsFloat.
 * Loading clears the target data first, so the JSON replaces rather than merges.
 */
using Alvotia.Parsing;
using SimpleJSON;
using System.Collections.Generic;
using UnityEngine;

namespace Beldabex
{
    public class ArrangementLayoutSerializer
    {
        public const string k_DefaultSlot = "default_slot";
        public const string k_Layouts = "layouts";
        public const string k_ID = "id";
        public const string k_Index = "index";
        public const string k_Name = "name";
        public const string k_Flowers = "flowers";
        public const string k_FlowerTypeID = "flower_id";
        public const string k_PositionX = "pos_x";
        public const string k_PositionY = "pos_y";
        public const string k_Rotation = "rot";
        public const string k_ScaleX = "scale_x";
        public const string k_ScaleY = "scale_y";

        public ArrangementLayoutSerializer()
        {
        }

        /// <summary>
        /// Returns false only when the data is null. Each arrangement id overwrites the root key of
        /// the same name, and root keys for other ids are kept. Data that was never filled writes
        /// nothing and still returns true.
        /// </summary>
        public virtual bool SaveArrangementLayouts(ref JSONNode root, ArrangementLayoutData arrangementLayoutData)
        {
            bool success = false;
            if (arrangementLayoutData != null)
            {
                if (arrangementLayoutData.GetArrangementIds() != null)
                {
                    foreach (string id in arrangementLayoutData.GetArrangementIds())
                    {
                        JSONNode idNode = new JSONClass();
                        JSONArray layoutArray = new JSONArray();

                        if (arrangementLayoutData.GetSlotIndexes(id) != null)
                        {
                            foreach (int index in arrangementLayoutData.GetSlotIndexes(id))
                            {
                                ArrangementLayout layout = arrangementLayoutData.GetLayout(id, index);
                                {
                                    // Null layouts are skipped, so their slot is absent from the
                                    // output and is not recreated on load.
                                    if (layout != null)
                                    {
                                        JSONNode layoutNode = new JSONClass();
                                        // The slot index comes from the dictionary key, not from a
                                        // position in the array, so gaps between slots survive a
                                        // save and load.
                                        layoutNode[k_Index] = index.ToString();
                                        // A null name is written as an empty string.
                                        layoutNode[k_Name] = (layout.Name != null) ? layout.Name : string.Empty;

                                        JSONArray flowerArray = new JSONArray();
                                        for (int i = 0; i < layout.FlowerData.Count; i++)
                                        {
                                            ArrangementData.FlowerData flowerData = layout.FlowerData[i];
                                            JSONNode flowerNode = new JSONClass();
                                            // Each flower becomes one object whose vectors are
                                            // split into separate x and y keys.
                                            flowerNode[k_FlowerTypeID] = flowerData.flowerTypeId;
                                            {
                                                Vector2 v = flowerData.position;
                                                flowerNode[k_PositionX] = v.x.ToString();
                                                flowerNode[k_PositionY] = v.y.ToString();
                                            }
                                            {
                                                float r = flowerData.rotation;
                                                flowerNode[k_Rotation] = r.ToString();
                                            }
                                            {
                                                Vector2 v = flowerData.scale;
                                                flowerNode[k_ScaleX] = v.x.ToString();
                                                flowerNode[k_ScaleY] = v.y.ToString();
                                            }

                                            flowerArray.Add(flowerNode);
                                        }
                                        layoutNode[k_Flowers] = flowerArray;

                                        layoutArray.Add(layoutNode);
                                    }
                                }
                            }
                        }

                        // The layouts array is written even when it is empty, so the id still
                        // appears in the JSON.
                        idNode[k_Layouts] = layoutArray;
                        root[id] = idNode;
                    }
                }
                success = true;
            }
            return success;
        }

        /// <summary>
        /// The target data must be non-null because Clear is called on it directly. It is emptied
        /// before reading, so an empty root leaves it empty. The method has a single return, which
        /// is true.
        /// </summary>
        public virtual bool LoadArrangementLayouts(JSONNode root, ref ArrangementLayoutData arrangementLayoutData)
        {
            arrangementLayoutData.Clear();
            foreach (string id in root.Keys)
            {
                JSONNode idNode = root[id];
                // The keys are copied to a list to test whether "layouts" is present; an id
                // without it adds nothing.
                List<string> idList = new List<string>(idNode.Keys);
                {
                    if (idList.Contains(k_Layouts))
                    {
                        JSONArray layoutArray = idNode[k_Layouts].AsArray;
                        for (int layoutIndex = 0; layoutIndex < layoutArray.Count; layoutIndex++)
                        {
                            JSONNode layoutNode = layoutArray[layoutIndex];

                            // If two entries share an index under the same id, the later SetLayout
                            // replaces the earlier one.
                            int index = layoutNode[k_Index].AsInt;
                            string name = JsonUtil.ValidateString((string)layoutNode[k_Name], string.Empty);

                            JSONArray flowerArray = layoutNode[k_Flowers].AsArray;
                            ArrangementData.FlowerData[] flowerData = new ArrangementData.FlowerData[flowerArray.Count];
                            for (int flowerIndex = 0; flowerIndex < flowerArray.Count; flowerIndex++)
                            {
                                JSONNode flowerNode = flowerArray[flowerIndex];
                                flowerData[flowerIndex] = new ArrangementData.FlowerData();
                                flowerData[flowerIndex].flowerTypeId = JsonUtil.ValidateString((string)flowerNode[k_FlowerTypeID], string.Empty);
                                // Position and scale are rebuilt from their separate x and y keys,
                                // mirroring how they are written on save.
                                flowerData[flowerIndex].position = new Vector2(flowerNode[k_PositionX].AsFloat, flowerNode[k_PositionY].AsFloat);
                                flowerData[flowerIndex].rotation = flowerNode[k_Rotation].AsFloat;
                                flowerData[flowerIndex].scale = new Vector2(flowerNode[k_ScaleX].AsFloat, flowerNode[k_ScaleY].AsFloat);
                            }

                            // Each slot gets a fresh ArrangementLayout built from its name and
                            // flower array, and it is stored under the index read from JSON.
                            arrangementLayoutData.SetLayout(id, index, new ArrangementLayout(name, flowerData));
                        }
                    }
                }
            }

            return true;
        }
    }
}
