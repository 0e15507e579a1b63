/*
 * Turns a RequestData into a UniRx WWW observable against the configured base URL, attaching
 * signed headers built from shared ServiceSession state. Get requests sign only the timestamp,
 * while Post requests sign the timestamp, the current nonce and the body, so the nonce must be set
 * before a Post is sent.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UniRx;

namespace Alvotia.RestfulService
{
	using UnityEngine;

	public static class Request {

	    public static IObservable<WWW> Do(RequestData data)
		{
			string url = ServiceSession.ServiceConfigs.BaseURL + data.Endpoint;
			Dictionary<string, string> headers = GenerateHeaders(data);

			// Only Get uses GetWWW; any other RequestType is posted with the body as UTF-8 bytes.
			return (data.Type == RequestType.Get) 
				? ObservableWWW.GetWWW(url, headers) 
				: ObservableWWW.PostWWW(
					url, 
					System.Text.Encoding.UTF8.GetBytes(data.Body), headers);
	    }

	    private static Dictionary<string, string> GenerateHeaders(RequestData data)
	    {
	        string nonce = ServiceSession.Nonce;
	        
	        var configs = ServiceSession.ServiceConfigs;

			string timestamp;
			string signature;

			var epoch = new DateTime(1970, 1, 1);
			System.TimeSpan diff = ServiceSession.ServerNow - epoch;

			// Whole seconds since 1970-01-01 by the server clock; the ulong cast drops fractions,
			// so 90.7 seconds becomes "90".
			timestamp = ((ulong)diff.TotalSeconds).ToString();
			// The signed timestamp is the same string sent in mcs-timestamp, and for Post the
			// signed body is the same text that is encoded as the request bytes.
			signature = data.Type == RequestType.Post
				? Crypto.SHA256(timestamp + ServiceSession.Nonce + data.Body, configs.Secret)
	            : Crypto.SHA256(timestamp, configs.Secret);;
			
	        var headers = new Dictionary<string, string>();
	        headers.Add("Content-Type", "application/json");
	        headers.Add("User-Agent", GenerateUserAgent());
	        headers.Add("mcs-key", configs.Key);
	        headers.Add("mcs-build-id", configs.BuildID);
	        headers.Add("mcs-install-id", configs.InstallID);
	        headers.Add("mcs-signature", signature);
	        headers.Add("mcs-timestamp", timestamp);
	        
	        return headers;
	    }

		/// <summary>
		/// Generate a user agent string including the following with 
		/// each item value in sinle quotes and comma separated:
		///  
		/// <remarks>
		/// App name 
		/// Build version 
		/// QA mode (always 0) 
		/// Platform 
		/// Device Model 
		/// OS (name and version) 
		/// </remarks>
		/// ie: 
		///   'AppName','1.0','0','IPhonePlayer','iPhone10,1','iOS 11.2'
		/// </summary>
		/// <returns>The user agent.</returns>
		private static string GenerateUserAgent()
		{
			List<string> values = new List<string> 
				{
					UnityEngine.Application.productName,      
					UnityEngine.Application.version,            
					"0",                                     
					UnityEngine.Application.platform.ToString(),   
					UnityEngine.SystemInfo.deviceModel,            
					UnityEngine.SystemInfo.operatingSystem         
				};                                             

			return string.Join(",", values.Select(x => "'" + x + "'").ToArray());
		}	
	}
}
