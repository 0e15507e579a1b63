/*
 * Parses a JSON array of tool records and adds one entry per element to a loadable collection.
 * Load checks the parsed root and its array view and returns false on either failure without
 * adding anything. It then calls CreateEntry for each element. CreateEntry fills fields from named
 * keys, and GetNewEntry builds the instance, so subclasses can override both hooks.
 */
using System;
using System.Diagnostics;
using UnityEngine;
using Alvotia;
using Alvotia.Parsing;
using SimpleJSON;
using WELRIVEX;

namespace Beldabex
{
    public class ToolCatalogLoader<EntryType>
        where EntryType : ToolEntry
    {
        #region Constants.

        private const string    ID              = "ID";
        private const string    Name            = "Name";
        private const string    Description     = "Description";
        private const string    Tag             = "Tag";
        private const string    UnlockLevel     = "UnlockLevel";
        private const string    Uses            = "Uses";
        /// <summary>
        /// The Score constant maps to the JSON key Cost, so a record's Cost value ends up in
        /// entry.Score.
        /// </summary>
        private const string    Score           = "Cost";
        private const string    Type            = "Type";
        private const string    Weight          = "Weight";
        #endregion
        
        #region Methods.
        
		public ToolCatalogLoader()
		{
		}

        public bool Load(ILoadable<EntryType> loadable, string json)
        {
            var rootNode     =   JSON.Parse(json);
            
            if (!JsonUtil.IsNodeValid(rootNode, new StackTrace(true).GetFrame(0).GetFileLineNumber()))
            {
                return  false;
            }
            
            var itemsArray   =   rootNode.AsArray;
            
            if (!JsonUtil.IsNodeValid(itemsArray, new StackTrace(true).GetFrame(0).GetFileLineNumber()))
            {
                return  false;
            }
            
            // Entries are added in array order, and no duplicate-ID check happens here, so
            // repeated IDs reach the loadable as they come.
            foreach (JSONNode node in itemsArray)
            {
                loadable.Add(CreateEntry(node));
            }
            
            return  true;
        }
        #endregion
        
        #region Methods : Protected

        protected virtual EntryType CreateEntry(JSONNode node)
        {
            // Missing string keys default to empty, so a record without an ID still produces an
            // entry whose ID is empty.
            var entry           =   GetNewEntry(JsonUtil.ValidateString(node[ID], string.Empty));
            entry.Name =   JsonUtil.ValidateString(node[Name], string.Empty);
            entry.Description   =   JsonUtil.ValidateString(node[Description], string.Empty);
            entry.Tag           =   (int)BeldabexResources.StringToTag(JsonUtil.ValidateString(node[Tag], string.Empty));
            // SimpleJSON's AsInt yields 0 for a missing key, so an absent Uses, Cost or Weight
            // becomes 0.
            entry.Uses          =   node[Uses].AsInt;
            entry.Score         =   node[Score].AsInt;
            entry.Weight        =   node[Weight].AsInt;
            // Every parsed tool is bought one at a time; this value is never read from JSON.
            entry.AmtPerPurchase =  1;
            return  entry;
        }
        
        protected virtual EntryType GetNewEntry(string id)
        {
            // The as cast returns null when EntryType is a subclass of ToolEntry, so such a
            // subclass must override this method, or CreateEntry throws on its first field
            // assignment.
            return  new ToolEntry(id) as EntryType;
        }
        #endregion 
    }
}
