using UnityEngine;

namespace Alvotia.DataManagement
{
    /// <summary>
    /// In as much as possible, json files are the goto standard for storage. 
    /// In order to avoid unnecessary de/re-serialization, this storage handler
    /// assumes the json string stream will be passed between the inital data 
    /// retreival and the actual storage
    /// </summary>
    public abstract class JsonStorageHandler : IDataStorageHandler<string>
    {
        /// <summary>
        /// Results come back through the handlers rather than return values, so implementations may
        /// finish later. The data stays a JSON string throughout.
        /// </summary>
        public abstract void Save(string storageID, string storageKey, string data, SaveResult handler);
        public abstract void Load(string storageID, string storageKey, string defaultData, LoadResult<string> handler);
    }
}
