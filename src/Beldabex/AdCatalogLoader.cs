/*
 * Builds threshold-based catalog entries from a JSON array and hands each one to an ILoadable.
 * Load parses and checks the text, then calls CreateEntry for each element. CreateEntry reads the
 * ID and Tag strings, gets an entry from CreateNewAdEntry, fills its thresholds through
 * LoadAdEntry and stores the tag as an int. The three creation steps are protected virtual, so a
 * derived loader can replace any of them.
 */
using Alvotia.Parsing;
using SimpleJSON;
using WELRIVEX;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Beldabex
{
    /// <summary>
    /// Default catalog loader for Ads that use Thresholds
    /// </summary>
    public class AdCatalogLoader<EntryType> where EntryType : AdCatalogEntry
    {
        public AdCatalogLoader() { }

        #region Tags
        private const string ID = "ID";
        private const string Name = "Name";
        private const string Description = "Description";
        private const string Tag = "Tag";
        private const string k_thresholds = "thresholds";
        private const string k_target = "target";
        private const string k_data = "data";
        #endregion

        #region LoadFunction
        public bool Load(ILoadable<EntryType> loadable, string json)
        {
            JSONNode rootNode = JSON.Parse(json);
            // The current source line number is passed along with the node; StackTrace needs true
            // to capture file information, otherwise GetFileLineNumber returns 0.
            if (!JsonUtil.IsNodeValid(rootNode, new StackTrace(true).GetFrame(0).GetFileLineNumber()))
            {
                return false;
            }

            JSONArray entries = rootNode.AsArray;
            if (!JsonUtil.IsNodeValid(entries, new StackTrace(true).GetFrame(0).GetFileLineNumber()))
            {
                return false;
            }

            // Every element becomes an entry, and Load returns true once the root and array checks
            // have passed.
            foreach (JSONNode node in entries)
            {
                EntryType entry = CreateEntry(node);
                loadable.Add(entry);
            }
            return true;
        }

        protected virtual EntryType CreateEntry(JSONNode node)
        {
            EntryType theEntry = null;

            string id = JsonUtil.ValidateString(node[ID], string.Empty);
            string tag = JsonUtil.ValidateString(node[Tag], string.Empty);
            BeldabexResources.BeldabexTag resouceTag = BeldabexResources.StringToTag(tag);

            theEntry = CreateNewAdEntry(id);
            LoadAdEntry(theEntry, node);
            theEntry.Tag = (int)resouceTag;
            return theEntry;
        }

        protected virtual void LoadAdEntry(AdCatalogEntry entry, JSONNode node)
        {
            // The cast gives null when the thresholds field is not an array, and the entry then
            // keeps no thresholds.
            JSONArray nodeThresholds = node[k_thresholds] as JSONArray;
            if (nodeThresholds != null)
            {
                foreach (JSONNode thresholdNode in nodeThresholds)
                {
                    List<string> keys = new List<string>(thresholdNode[k_data].Keys);
                    if (keys == null || keys.Count <= 0)
                    {
                        return;
                    }

                    // Each target must be unique within one entry, because AddThreshold uses
                    // Dictionary.Add.
                    int target = thresholdNode[k_target].AsInt;
                    var dictionary = new Dictionary<string, float>();

                    foreach (string key in keys)
                    {
                        float value = thresholdNode[k_data][key].AsFloat;
                        dictionary.Add(key, value);
                    }

                    entry.AddThreshold(target, dictionary);
                }
            }
        }

        protected virtual EntryType CreateNewAdEntry(string id)
        {
            // The as-cast yields an instance only when EntryType is AdCatalogEntry itself; for a
            // derived EntryType it gives null.
            return new AdCatalogEntry(id) as EntryType;
        }
        #endregion
    }
}
