/*
 * Parses a JSON array of boundary records into catalog entries, each holding a 2D min/max
 * rectangle, and passes them to an ILoadable. Load checks the root and the array, then calls
 * CreateEntry for each element. CreateEntry gets its object from GetNewEntry, and a subclass can
 * override either hook to read more fields or build another entry type.
 */
using WELRIVEX;
using SimpleJSON;
using Alvotia;
using Alvotia.Parsing;
using System.Diagnostics;
using UnityEngine;

namespace Beldabex
{
    public class BoundariesCatalogLoader<EntryType> where EntryType : BoundaryEntry
    {
        const string ID = "ID";
        const string Name = "Name";
        const string Description = "Description";
        const string Tag = "Tag";
        const string MinX = "minX";
        const string MinY = "minY";
        const string MaxX = "maxX";
        const string MaxY = "maxY";

        public BoundariesCatalogLoader()
        {
        }

        /// <summary>
        /// Returns false only when the root or array check fails, which happens before anything is
        /// added; otherwise every element is added and true is returned, even for an empty array.
        /// </summary>
        public bool Load(ILoadable<EntryType> loadable, string json)
        {
            JSONNode root = JSON.Parse(json);
            // The line number comes from a stack trace built with file info, and it is 0 when no
            // debug symbols are available.
            if (!JsonUtil.IsNodeValid(root, new StackTrace(true).GetFrame(0).GetFileLineNumber()))
            {
                return false;
            }
            JSONArray array = root.AsArray;
            if (!JsonUtil.IsNodeValid(array, new StackTrace(true).GetFrame(0).GetFileLineNumber()))
            {
                return false;
            }
            foreach (JSONNode item in array)
            {
                loadable.Add(CreateEntry(item));
            }
            return true;
        }

        protected virtual EntryType CreateEntry(JSONNode node)
        {
            EntryType entry = GetNewEntry(JsonUtil.ValidateString((string)node[ID]));
            // These four values overwrite the -1..1 defaults that ResetVals sets in the
            // BoundaryEntry constructor.
            entry.m_boundaries.minBounds.x = node[MinX].AsFloat;
            entry.m_boundaries.minBounds.y = node[MinY].AsFloat;
            entry.m_boundaries.maxBounds.x = node[MaxX].AsFloat;
            entry.m_boundaries.maxBounds.y = node[MaxY].AsFloat;
            return entry;
        }

        protected virtual EntryType GetNewEntry(string id)
        {
            // The as cast returns the new instance only when EntryType is BoundaryEntry itself;
            // for a derived type it returns null.
            return new BoundaryEntry(id) as EntryType;
        }
    }

    public class BoundaryEntry : CatalogEntry
    {
        public BoundaryEntry() : this(string.Empty) { }

        public BoundsLimit m_boundaries = new BoundsLimit();

        public BoundaryEntry(string id) : base(id)
        {
            m_boundaries.ResetVals();
        }
    }

    public struct BoundsLimit
    {
        public Vector2 minBounds;
        public Vector2 maxBounds;

        public void ResetVals()
        {
            minBounds = -Vector2.one;
            maxBounds = Vector2.one;
        }
    }
}
