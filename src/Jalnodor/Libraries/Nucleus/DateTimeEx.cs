using System;
using System.Collections.Generic;

using TinyJSON;

namespace Jalnodor.Libraries.Nucleus {
	/// <summary>
	/// Unix timestamps (whole seconds since 1970-01-01 UTC) to and from DateTime, and a walk down
	/// a TinyJSON object by a key path.
	/// </summary>
	public static class DateTimeEx {
		private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		public static DateTime FromUTCUnixTimestamp(this long timestamp) {
			return UnixEpoch.AddSeconds(timestamp);
		}

		public static long ToUTCUnixTimestamp(DateTime dateTime) {
			return (long)(dateTime.ToUniversalTime() - UnixEpoch).TotalSeconds;
		}

		/// <summary>
		/// Follows the keys in turn, e.g. {"a":{"b":1}} with ["a","b"] gives 1. A missing key, or a
		/// step that is not an object, throws KeyNotFoundException.
		/// </summary>
		public static Variant GetValueForKeys(this ProxyObject root, string[] keys) {
			Variant current = root;
			foreach(string key in keys) {
				ProxyObject node = current as ProxyObject;
				if(node == null || !node.ContainsKey(key)) {
					throw new KeyNotFoundException("No value at key path \"" + string.Join("/", keys) + "\"");
				}
				current = node[key];
			}
			return current;
		}
	}
}
