/*
 * JsonUtility target holding a success flag, user token, user id and timestamp.
 */
using System;
namespace Alvotia.RestfulService
{
	[Serializable]
	public class IdentifyResult
	{
		public bool success = false;
		public string user_token;
		public string user_id;
		public string timestamp;
	}
}
