/*
 * Outcome of a Lexicon search: the query, whether the query itself was among the hits, and every
 * word returned.
 */
namespace WELRIVEX.WordUtilities
{
    public class LexicalSearchResult
    {
        #region Public Props

        public string   Query { get; set; }
        public bool     ExactMatch { get; set; }
        public string[] SuffixInWords { get; set; }

        #endregion
    }
}
