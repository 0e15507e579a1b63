/*
 * Turns a JSON array of decor records into DecorEntry objects and adds each to the given
 * ILoadable. Load returns false when the parsed root or its array fails JsonUtil's check.
 * Otherwise it hands every element to CreateEntry, which reads a fixed set of field names.
 * GetNewEntry is the hook through which a subclass can supply a derived entry type.
 */
using WELRIVEX;
using UnityEngine;
using SimpleJSON;
using Alvotia.Parsing;

namespace Beldabex
{
    public class DecorCatalogLoader
    {
        const string ID = "ID";
        const string Name = "Name";
        const string Description = "Description";
        const string Tag = "Tag";
        const string ShippingTime = "ShippingTime";
        const string CostScore = "CostScore";
        const string CostType = "CostType";
        const string RewardType = "RewardType";

        public bool Load(ILoadable<DecorEntry> loadable, string json)
        {
            JSONNode node = JSON.Parse(json);
            if (!JsonUtil.IsNodeValid(node, new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileLineNumber()))
                return false;

            JSONArray array = node.AsArray;
            if (!JsonUtil.IsNodeValid(array, new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileLineNumber()))
                return false;

            foreach (JSONNode entryNode in array)
                loadable.Add(CreateEntry(entryNode));

            return true;
        }

        protected virtual DecorEntry CreateEntry(JSONNode node)
        {
            // The ID is read first because the entry is constructed with it; missing text fields
            // fall back to an empty string.
            DecorEntry entry = GetNewEntry(JsonUtil.ValidateString(node[ID], string.Empty));
            entry.Name = JsonUtil.ValidateString(node[Name], string.Empty);
            entry.Description = JsonUtil.ValidateString(node[Description], string.Empty);

            string tagString = JsonUtil.ValidateString(node[Tag], string.Empty);
            // The tag text is converted by BeldabexResources.StringToTag and stored as its integer
            // value.
            entry.Tag = (int)BeldabexResources.StringToTag(tagString);

            // Numeric fields are read with SimpleJSON's AsInt.
            entry.ShippingTime = node[ShippingTime].AsInt;
            entry.CostScore = node[CostScore].AsInt;
            entry.CostType = JsonUtil.ValidateString(node[CostType], string.Empty);
            entry.RewardType = JsonUtil.ValidateString(node[RewardType], string.Empty);

            return entry;
        }

        protected virtual DecorEntry GetNewEntry(string id)
        {
            return new DecorEntry(id);
        }
    }
}
