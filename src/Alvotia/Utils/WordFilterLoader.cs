using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using SimpleJSON;

using Alvotia.Utils;
using Alvotia.Parsing;

namespace Alvotia.Utils
{
	/// <summary>
	/// Word filter loader.
	/// 
	/// Downloads the blacklist and whitelist and hands them to a serializer.
	/// </summary>
	public class WordFilterLoader : MonoBehaviour
	{
		// ------------------------------------------------------------
		// VARIABLES
		// ------------------------------------------------------------

		private WWW www;
		private Coroutine coroutine;

		// ------------------------------------------------------------
		// PUBLIC METHODS
		// ------------------------------------------------------------

		/// <summary>
		/// Creates a loader on its own persistent game object.
		/// </summary>
		/// <returns>The loader.</returns>
		public static WordFilterLoader Create()
		{
			WordFilterLoader loader = new GameObject("WordFilterLoader").AddComponent<WordFilterLoader>();
			DontDestroyOnLoad(loader.gameObject);
			return loader;
		}

		/// <summary>
		/// Loads the word lists, stopping any load already running.
		/// </summary>
		/// <param name="wordFilter">Word filter.</param>
		/// <param name="serializer">Serializer.</param>
		/// <param name="blacklistURL">Blacklist URL.</param>
		/// <param name="whitelistURL">Whitelist URL.</param>
		public void Load(ref WordFilter wordFilter, WordFilterSerializer serializer, string blacklistURL, string whitelistURL)
		{
			if(coroutine != null)
			{
				// A new load replaces any running one, and its pending request is disposed.
				StopCoroutine(coroutine);
				coroutine = null;
			}

			if(www != null)
			{
				www.Dispose();
				www = null;
			}

			// The filter is passed by value into the coroutine, so a ref parameter does not let a
			// later reassignment reach the caller.
			coroutine = StartCoroutine(Load_cr(wordFilter, serializer, blacklistURL, whitelistURL));
		}

		// ------------------------------------------------------------
		// PRIVATE METHODS
		// ------------------------------------------------------------

		private IEnumerator Load_cr(WordFilter wordFilter, WordFilterSerializer serializer, string blacklistURL, string whitelistURL)
		{
			string whitelist = null;
			string blacklist = null;

			// load the blacklist first
			using(www = new WWW(blacklistURL))
			{
				// The two lists are fetched one after the other, never in parallel.
				yield return www;

				if(string.IsNullOrEmpty(www.error))
				{
					blacklist = www.text;
				}
				else
				{
					Debug.LogError(www.error + " " + www.url);
				}
			}
			// Cleared so that Load does not dispose a request already disposed by the using block.
			www = null;

			// load the whitelist
			using(www = new WWW(whitelistURL))
			{
				yield return www;

				if(string.IsNullOrEmpty(www.error))
				{
					whitelist = www.text;
				}
				else
				{
					Debug.LogError(www.error + " " + www.url);
				}
			}
			www = null;

			// The filter is updated only if both downloads succeed, so one list is never replaced
			// alone.
			if(blacklist != null && whitelist != null)
			{
				serializer.Deserialize(ref wordFilter, blacklist, whitelist);
			}

			// The loader destroys itself after one load whatever the outcome; Create must be
			// called again for another load.
			Destroy(gameObject, 0.1f);
		}
	}

	/// <summary>
	/// Word filter deserializer.
	/// </summary>
	public class WordFilterSerializer
	{
		// ------------------------------------------------------------
		// VARIABLES
		// ------------------------------------------------------------
		
		public static readonly string k_words   = "words";
		
		// ------------------------------------------------------------
		// PUBLIC METHODS
		// ------------------------------------------------------------
		
		/// <summary>
		/// Parses the passed filters.
		/// </summary>
		/// <returns><c>true</c>, if filter was parsed, <c>false</c> otherwise.</returns>
		/// <param name="wordfilter">Wordfilter.</param>
		/// <param name="blacklist">Blacklists.</param>
		/// <param name="whitelist">Whitelists.</param>
		public virtual bool Deserialize(ref WordFilter wordfilter, string blacklist, string whitelist)
		{
			// Always false; callers cannot use the return value to detect a parse failure.
			bool parseResults = false;
			
			// load the filter first
			JSONNode rootBlackNode = JSONNode.Parse(blacklist);
			// A list that fails to parse leaves the filter's previous list in place.
			if( rootBlackNode != null )
			{
				wordfilter.setBlacklist(CreateList(rootBlackNode));
			}

			// load the whitelist
			JSONNode rootWhiteNode = JSONNode.Parse(whitelist);
			if (rootWhiteNode != null)
			{
				wordfilter.setWhitelist(CreateList(rootWhiteNode));
			}

			return parseResults;
		}
		
		// ------------------------------------------------------------
		// PROTECTED METHODS
		// ------------------------------------------------------------
		
		/// <summary>
		/// Creates the list.
		/// </summary>
		/// <returns>The list.</returns>
		/// <param name="node">Node.</param>
		protected virtual List<string> CreateList(JSONNode node)
		{
			List<string> tempList = new List<string>();

			// Expects an object with a "words" array of strings; missing or non-string entries
			// become empty strings.
			JSONArray jarray = node[k_words].AsArray;

			int len = jarray.Count;
			for(int i = 0; i < len; ++i)
			{
				tempList.Add(((string)jarray[i]).ValidateString(string.Empty));
			}

			return tempList;
		}
	}
}
