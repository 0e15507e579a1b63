/*
 * Loads catalog entries from a JSON array stored as a TextAsset under Resources. Load checks the
 * asset, the parsed root and the array in turn, and returns false at the first invalid one before
 * adding anything. Otherwise every array element is turned into an entry by CreateEntry and added
 * to the loadable in file order. Subclasses can override CreateEntry to read extra fields.
 */
using System;
using System.Diagnostics;
using UnityEngine;

using SimpleJSON;

using Alvotia.Parsing;

namespace Alvotia.Cataloging
{
    public class SimpleLoader<EntryType> : WELRIVEX.Loader<EntryType> 
        where EntryType : WELRIVEX.ICatalogEntry, new()
    {
        public string m_filePath = string.Empty;

        public override bool Load(WELRIVEX.ILoadable<EntryType> loadable)
        {
            TextAsset json = Resources.Load<TextAsset>(m_filePath);
            // Each check passes the current source line number from a debug stack trace, so a
            // failed step can be told apart from the others.
            if(!JsonUtil.IsNodeValid(json, new StackTrace(true).GetFrame(0).GetFileLineNumber()))
            {
                return false;
            }

            JSONNode root = JSON.Parse(json.text);
            if(!JsonUtil.IsNodeValid(root, new StackTrace(true).GetFrame(0).GetFileLineNumber()))
            {
                return false;
            }

            JSONArray array = root.AsArray;
            if(!JsonUtil.IsNodeValid(array, new StackTrace(true).GetFrame(0).GetFileLineNumber()))
            {
                return false;
            }

            foreach(JSONNode node in array)
            {
                loadable.Add(CreateEntry(node));
            }

            return true;
        }

        protected virtual EntryType CreateEntry(JSONNode node)
        {
            // The ID goes to the constructor through Activator, so EntryType needs a public
            // constructor taking one string; the new() constraint alone does not guarantee that.
            EntryType entry = (EntryType)Activator.CreateInstance(typeof(EntryType), JsonUtil.ValidateString(node["ID"], string.Empty));
            entry.Name = JsonUtil.ValidateString(node["Name"], string.Empty);
            entry.Description = JsonUtil.ValidateString(node["Description"], string.Empty);
            // Tag is read as an integer, while the text fields fall back to empty strings via
            // ValidateString.
            entry.Tag = node["Tag"].AsInt;

            return entry;
        }
    }
}
