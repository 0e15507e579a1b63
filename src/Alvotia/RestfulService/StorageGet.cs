/*
 * Reads one storage bucket with a single GET to users/{user}/storage/{bucket} (user "u1" and
 * bucket "save" give users/u1/storage/save). It maps the SimpleJSON-parsed reply into
 * StorageGetResult without touching ServiceSession.
 */
using System;
using SimpleJSON;
using UnityEngine;
using UniRx;

namespace Alvotia.RestfulService
{
	[Serializable]
	public class StorageGetResult{
        public bool success;
        public string user_id;
        public string item_name;
        public int timestamp;

        public string storage_data; //raw / generic data, to be used/parsed by user
    }

    public class StorageGet{
        static string GenerateEndpoint(string user, string bucket)
        {
            string endpoint = "users/" + user + "/storage/" + bucket;

            return endpoint;
        }

		public static IObservable<StorageGetResult> Do(string user, string bucket)
		{
			var requestData = new RequestData(string.Empty, GenerateEndpoint(user, bucket), RequestType.Get);
			return Request.Do(requestData).Select(r => onResponse(r));
		}

        static StorageGetResult onResponse(WWW response)
		{
            JSONNode result = JSON.Parse(response.text);
            // ToString re-serializes the storage_data node as JSON text, so nested objects stay
            // intact for the caller to parse; the string fields use SimpleJSON's implicit
            // conversion.
            StorageGetResult get_result = new StorageGetResult(){
                success = result["success"].AsBool,
                storage_data = result["storage_data"].ToString(),
                item_name = result["item_name"],
                user_id = result["user_id"],
                timestamp = result["timestamp"].AsInt,
                                
            };  

            return get_result;
		}
	}

}
