/*
 * Holds score providers keyed by string ID. The loader builds the dictionary and passes it in
 * through the public constructor.
 */
using System.Collections.Generic;
using Alvotia.Utils;

namespace Beldabex
{
	public class ScoreProviderCatalogue
	{
		#region Private Variables

		private Dictionary<string, IScoreProvider> m_scoreProvider = new Dictionary<string, IScoreProvider>();

		#endregion

		#region Private Constructors

		private ScoreProviderCatalogue() { }

		#endregion

		#region Public Constructors

		public ScoreProviderCatalogue(Dictionary<string, IScoreProvider> scoreProvider)
		{
			// Keeps the caller's dictionary by reference, so later changes to it show up in
			// lookups.
			m_scoreProvider = scoreProvider;
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Returns null for an unknown ID instead of throwing.
		/// </summary>
		public IScoreProvider GetScoreProviderForID(string id)
		{
			if(m_scoreProvider.ContainsKey(id))
				return m_scoreProvider[id];

			return null;
		}
		#endregion
	}
}
