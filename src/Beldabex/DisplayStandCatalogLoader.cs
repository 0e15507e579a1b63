/*
 * Builds DisplayStandEntry objects from a JSON array of catalog records and adds each one to a
 * loadable collection. Load returns false before adding anything if the text does not parse to a
 * valid node or that node is not a valid array. Otherwise CreateEntry turns each element into an
 * entry, which is added in array order.
 */
using SimpleJSON;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Beldabex
{
    public class DisplayStandCatalogLoader
    {
        private const string ID = "ID";
        private const string Name = "Name";
        private const string Description = "Description";
        private const string Tag = "Tag";
        private const string CostScore = "CostScore";
        private const string CostType = "CostType";

        public DisplayStandCatalogLoader() { }

        public bool Load (WELRIVEX.ILoadable<DisplayStandEntry> loadable, string json)
        {
            JSONNode node = JSON.Parse(json);
            // Each validity check also receives the caller's source position, read from the
            // current stack frame.
            if (!Alvotia.Parsing.JsonUtil.IsNodeValid(node, new StackTrace(true).GetFrame(0).GetFileLineNumber())) { return false; }

            JSONArray anArray = node.AsArray;
            if (!Alvotia.Parsing.JsonUtil.IsNodeValid(anArray, new StackTrace(true).GetFrame(0).GetFileLineNumber())) { return false; }

            foreach (JSONNode n in anArray) { loadable.Add(CreateEntry(n)); }

            return true;
        }

        protected virtual DisplayStandEntry CreateEntry(JSONNode node)
        {
            // Missing or invalid text fields become empty strings; the ID goes through the
            // GetNewEntry factory so a subclass can return its own entry type.
            DisplayStandEntry entry =  GetNewEntry(Alvotia.Parsing.JsonUtil.ValidateString(node[ID], string.Empty));
            entry.Name = Alvotia.Parsing.JsonUtil.ValidateString(node[Name], string.Empty);
            entry.Description = Alvotia.Parsing.JsonUtil.ValidateString(node[Description], string.Empty);
            entry.Tag = (int)BeldabexResources.StringToTag(Alvotia.Parsing.JsonUtil.ValidateString(node[Tag], string.Empty));
            
            List<string> keys = new List<string>(node.Keys);
            // Cost defaults apply only when the key is absent: a missing CostScore gives 0 and a
            // missing CostType gives "coins", but a CostType that is present and invalid gives an
            // empty string.
            entry.CostScore = keys.Contains(CostScore) ? node[CostScore].AsInt : 0;
            entry.CostType = keys.Contains(CostType) ? Alvotia.Parsing.JsonUtil.ValidateString(node[CostType], string.Empty) : "coins";
            return entry;
        }

        protected virtual DisplayStandEntry GetNewEntry(string id) { return new DisplayStandEntry(id); }
    }
}
