using UnityEngine;

using System.Collections.Generic;

using Alvotia.Utils;

namespace Alvotia.Utils
{
	/// <summary>
	/// Finds banned words in player text, returning the first banned word found, or an empty string
	/// when the text passes.
	/// </summary>
	public class WordFilter
	{
		// ------------------------------------------------------------
		// VARIABLES
		// ------------------------------------------------------------

		/// <summary>
		/// The good word list.
		/// </summary>
		protected List<string> m_whitelist;
		/// <summary>
		/// The bad word list.
		/// </summary>
		protected List<string> m_blacklist;
		/// <summary>
		/// The serializer.
		/// </summary>
		protected WordFilterSerializer m_serializer;

		// ------------------------------------------------------------
		// PUBLIC METHODS
		// ------------------------------------------------------------

		/// <summary>
		/// Initializes a new instance of the <see cref="WordFilter"/> class.
		/// </summary>
		public WordFilter ()
		{
		}

		/// <summary>
		/// Sets the white list.
		/// </summary>
		/// <param name="newWhitelist">New whitelist.</param>
		public void setWhitelist(List<string> newWhitelist)
		{
			m_whitelist = newWhitelist;
		}

		/// <summary>
		/// Sets the black list.
		/// </summary>
		/// <param name="newBlacklist">New blacklist.</param>
		public void setBlacklist(List<string> newBlacklist)
		{
			m_blacklist = newBlacklist;
		}

		/// <summary>
		/// Gets the whitelist.
		/// </summary>
		/// <param name="out_whitelist">Out whitelist.</param>
		public void getWhitelist(ref List<string> out_whitelist)
		{
			// Clears the caller's list and then points the reference at the internal list, so the
			// caller's list is left empty and the returned list is the filter's own.
			out_whitelist.Clear ();
			out_whitelist = m_whitelist;
		}

		/// <summary>
		/// Gets the blacklist.
		/// </summary>
		/// <param name="out_blacklist">Out blacklist.</param>
		public void getBlacklist(ref List<string> out_blacklist)
		{
			out_blacklist.Clear ();
			out_blacklist = m_blacklist;
		}

		/// <summary>
		/// Verifies the string passed.
		/// </summary>
		/// <returns>The string.</returns>
		/// <param name="verifiableString">Verifiable string.</param>
		/// <param name="forceLower">If set to <c>true</c> force lower.</param>
		public virtual string verifyString (string verifiableString, bool forceLower = true)
		{
			// Check for no string first!
			if (verifiableString == string.Empty) 
			{
				// Null is not caught here and fails at ToLower or Split further down.
				return string.Empty;
			}

			if (m_blacklist == null || m_blacklist.Count <= 0) 
			{
				// If there is no block list, than the word cannot be filter!
				return string.Empty;
			}

			// Only the input is lowercased; list entries must already be lower case to match.
			if( forceLower == true )
			{
				// force check upper and lower chars.
				verifiableString = verifiableString.ToLower();
			}

			// fragment the string to check all the substrings in it.
			string[] fragmentedString = verifiableString.Split(' ');

			// Whitelisted words match only as whole space-separated fragments, while banned words
			// match as substrings, e.g. "class" is caught by "ass" unless "class" is whitelisted.
			string badWord = string.Empty;

			// go through each fragment and compare against the invalid words list
			foreach( string fragment in fragmentedString )
			{
				foreach( string illegalWord in m_blacklist )
				{
					// illegal words with spaces cannot match a single fragment.
					if( illegalWord.Contains(" "))
					{
						// do a check against the whole string in that case and dont do the whitelist check
						if( verifiableString.Contains(illegalWord) )
						{
							badWord = illegalWord;
							break;
						}
						continue;
					}

					// check if this fragment contains an illegal word.
					if( fragment.Contains(illegalWord))
					{
						badWord = illegalWord;

						// found a match from the ILLEGAL word list
						// check to see if we have a whitelist to check against.
						if( m_whitelist != null && m_whitelist.Count > 0)
						{

							// if the whitelist isnt null or empty, check against every item to see if it matches.
							foreach(string goodWord in m_whitelist)
							{
								if( fragment == goodWord)
								{
									// if it matches, clear the bad word so we ignore the fragment.
									badWord = string.Empty;
									break;
								}
							}
						}

						// if the badword tag has been cleared, that means the word should be allowed through.
						if( badWord != string.Empty )
						{
							break;
						}
					}
				}

				// if the badword isnt a blank string, it means that we have found a word that we dont want so return.
				if( badWord != string.Empty )
				{
					break;
				}
			}

			return badWord;
		}

		/// <summary>
		/// Clear this instance.
		/// </summary>
		public virtual void Clear()
		{
			// Throws if either list was never set.
			m_whitelist.Clear ();
			m_blacklist.Clear ();
		}
	}
}
