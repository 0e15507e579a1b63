using System;

namespace Alvotia.DataManagement
{
    public delegate void SaveResult(bool success, Exception error);
    public delegate void LoadResult<T>(bool success, Exception error, T data);

    /// <summary>
    /// Stores data under an id and key; the result comes back through the handler, possibly later.
    /// </summary>
    public interface IDataStorageHandler<T>
    {
        void Save(string storageID, string storageKey, T data, SaveResult handler);
        void Load(string storageID, string storageKey, T defaultData, LoadResult<T> handler);
    }
}
