/*
 * Parses a JSON array of certificate definitions and adds one entry per element to a loadable
 * catalog. CreateEntry reads the ID and tag, CreateNewCertificate builds the object, and
 * LoadMapEntity fills in the name and target count. Subclasses can override each of these steps.
 */
namespace Beldabex
{
    using WELRIVEX;
    using Alvotia.Parsing;
    using SimpleJSON;
    using System.Diagnostics;

    public class CertificateCatalogLoader<EntryType> where EntryType : CertificateEntry
    {
        const string ID             = "ID";
        const string Name         = "Name";
        const string Description    = "Description";
        const string Tag            = "Tag";
        const string UnlockLevel    = "UnlockLevel";
        const string TargetCount    = "TargetCount";

        const int DefaultPackageAmount = 1;

        public bool Load(ILoadable<EntryType> loadable, string json)
        {
            JSONNode rootNode = JSON.Parse(json);

            // Each check passes the line number of the current stack frame, and a failed check
            // ends the load with false before any entry is added.
            if (!JsonUtil.IsNodeValid(rootNode, new StackTrace(true).GetFrame(0).GetFileLineNumber()))
            {
                return false;
            }
            JSONArray entries = rootNode.AsArray;

            if (!JsonUtil.IsNodeValid(entries, new StackTrace(true).GetFrame(0).GetFileLineNumber()))
            {
                return false;
            }

            foreach (JSONNode node in entries)
            {
                // Entries are added one at a time, and nothing in this loop checks for duplicate
                // IDs.
                loadable.Add(CreateEntry(node));
            }

            return true;
        }

        protected virtual EntryType CreateEntry(JSONNode node)
        {
            EntryType entry = null;
            string idStr            = JsonUtil.ValidateString(node[ID], string.Empty);
            string tagStr           = JsonUtil.ValidateString(node[Tag], string.Empty);

            // The tag string is converted to the resource tag enum, then stored on the entry as
            // its int value.
            BeldabexResources.BeldabexTag resourceTag = BeldabexResources.StringToTag(tagStr);

            entry = CreateNewCertificate(idStr);

            LoadMapEntity(entry, node);

            entry.Tag = (int)resourceTag;

            return entry;
        }

        protected virtual void LoadMapEntity(CertificateEntry entry, JSONNode node)
        {
            entry.Name              = JsonUtil.ValidateString(node[Name], string.Empty);

            int count = 0;
            // TryParse leaves 0 for a missing or non-numeric value, so "12" gives 12 and "abc"
            // gives 0.
            int.TryParse(node[TargetCount], out count);
            entry.TargetCount          = count;
        }

        protected virtual EntryType CreateNewCertificate(string id)
        {
            return new CertificateEntry(id) as EntryType;
        }
    }
}
