/*
 * Holds the endpoint and credentials given at construction, and keeps the install id in
 * PlayerPrefs so it survives restarts.
 */
using UnityEngine;

namespace Alvotia.RestfulService
{
	public class ServiceData
	{
        const string KEY_INSTALL_ID = "v5_install_id";

        public readonly string BaseURL;
        public readonly string Key;
        public readonly string Secret;
        public readonly string BuildID;

        public ServiceData(string base_url, string key, string secret, string build_id)
        {
            BaseURL = base_url;
            Key = key;
            Secret = secret;
            BuildID = build_id;
        }
        

        /// <summary>
        /// Each read and write goes straight to PlayerPrefs; an unset value reads as empty and a
        /// null write is stored as empty.
        /// </summary>
        public string InstallID 
        {
            get { 
                return PlayerPrefs.GetString(KEY_INSTALL_ID, string.Empty); 
            }
            set { 
                PlayerPrefs.SetString(KEY_INSTALL_ID, value == null ? string.Empty : value); 
            }
        }
	}
}
