/*
 * Stores JSON strings in PlayerPrefs under the key storageID + "_" + storageKey, e.g.
 * "profile_settings". Both operations finish synchronously and then report success with a null
 * second argument to the optional handler.
 */
using UnityEngine;

namespace Alvotia.DataManagement
{
    public class LocalJsonStorageHandler : JsonStorageHandler
    {
        public override void Save(string storageID, string storageKey, string data, SaveResult handler)
        {
            PlayerPrefs.SetString(storageID + "_" + storageKey, data);
            if (handler != null)
            {
                handler(true, null);
            }
        }

        public override void Load(string storageID, string storageKey, string defaultData, LoadResult<string> handler)
        {
            // PlayerPrefs returns defaultData when the key was never saved, and the handler still
            // reports success.
            string loadedString = PlayerPrefs.GetString(storageID + "_" + storageKey, defaultData);
            if(handler != null)
            {
                handler(true, null, loadedString);
            }
        }
    }
}
