using Alvotia.RestfulService;
using Alvotia.DataManagement;

namespace SolbeNex {
    /// <summary>
    /// Request handler that works with the V5 storage service.
    /// </summary>
    public class V5StorageHandler : JsonStorageHandler {

        /// <summary>
        /// Saves data for a <see cref="StorageHandler"/> with the given
        /// storage ID and storage key.
        /// </summary>
        /// <param name="storageID">Storage ID to save against</param>
        /// <param name="storageKey">Storage key to save against</param>
        /// <param name="data">Data to save</param>
        /// <param name="handler"><see cref="SaveResult"/> method to call when the save request completes or fails</param>
        public override void Save(string storageID, string storageKey, string data, SaveResult handler) {
            // Callbacks are built before queueing; the success result content is discarded and
            // only the flag reaches the handler.
            var onSaveSuccess = new System.Action<StorageSaveResult>(
                successResult => {
                    if (ServiceSession.AllowDebug) {
                        UnityEngine.Debug.Log("V5StorageHandler.Save: success");
                    }
                    if (handler != null) {
                        handler(true, null);
                    }
                }
            );
            var onSaveError = new System.Action<System.Exception>(
                error => {
                    // Logging depends on ServiceSession.AllowDebug; the handler is called either
                    // way, and a null handler is allowed.
                    if (ServiceSession.AllowDebug) {
                        UnityEngine.Debug.LogFormat(
                            "V5StorageHandler.Save: error={0}, value={1}",
                            error.Message,
                            error.ToString()
                        );
                    }
                    if (handler != null) {
                        handler(false, error);
                    }
                }
            );
            // Saves go through V5RequestQueue while loads go through ServiceSession.AddRequest, so
            // the two paths may order and retry differently.
            V5RequestQueue.AddRequest(new V5RequestStorageSave(
                storageID,
                storageKey,
                data,
                onSaveSuccess,
                onSaveError
            ));
        }

        /// <summary>
        /// Loads data from a <see cref="StorageHandler"/> with the given
        /// storage ID and storage key.
        /// </summary>
        /// <param name="storageID">Storage ID to load from</param>
        /// <param name="storageKey">Storage key to load data from</param>
        /// <param name="defaultData">Not used</param>
        /// <param name="handler"><see cref="LoadResult"/> method to call when Load() completes or fails</param>
        public override void Load(string storageID, string storageKey, string defaultData, LoadResult<string> handler) {
            var onLoadSuccess = new System.Action<StorageGetResult>(
                result => {
                    if (handler != null) {
                        handler(true, null, result.storage_data);
                    }
                }
            );
            var onLoadError = new System.Action<System.Exception>(
                error => {
                    if (handler != null) {
                        // On failure the handler gets an empty string, not defaultData, which this
                        // method never uses.
                        handler(false, error, string.Empty);
                    }
                }
            );
            ServiceSession.AddRequest(StorageGet.Do(
                storageID,
                storageKey
            ), onLoadSuccess, onLoadError);
        }
    }
}
