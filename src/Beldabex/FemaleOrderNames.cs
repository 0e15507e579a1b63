/*
 * Holds a fixed static table of name fragments grouped under string keys, plus rule strings that
 * name those keys. Callers fetch one fragment list by key through GetSyllableSet and the rule
 * strings through GetRules; both hand back the shared static lists, so every caller sees the same
 * data.
 */
namespace Beldabex {
	using System.Collections.Generic;
	using System.Runtime.CompilerServices;
	using Lexic;

	public class FemaleOrderNames : BaseNames {

		/// <summary>
		/// Fragments carry an underscore on the side that joins another piece: prefixes end with
		/// one, last names and business words start with one, and first names and owner forms have
		/// none.
		/// </summary>
		private static Dictionary<string, List<string>> syllableSets = new Dictionary<string, List<string>> {
		    { "prefix", new List<string> { "Dr._", "Mrs._", "Ms._" } },
		    { "first", new List<string> { "Jessica", "Katrina", "Samantha", "Molly", "Maggie", "Jillian", "Marilyn", "Patricia", "Jennifer", "Elizabeth", "Linda", "Kayla", "Susan", "Margaret", "Sarah", "Karen", "Nancy", "Betty", "Lisa", "Diane", "Sandra", "Ashley", "Kimberly", "Donna", "Carol", "Michelle", "Emily", "Amanda", "Helen", "Melissa", "Brianna", "Stephanie", "Laura", "Rebecca", "Sharon", "Cynthia", "Kathleen", "Amy", "Shirley", "Anna", "Eimi", "Kezia" } },
		    { "last", new List<string> { "_Barton", "_Pryde", "_Cameron", "_Smith", "_Menard", "_Flemming", "_O'Neil", "_Lim", "_Johnson", "_Williams", "_Brown", "_Jones", "_Miller", "_Davis", "_Rogers", "_Black", "_Wilson", "_Parker", "_Anderson", "_Taylor", "_Thomas", "_Collins", "_Moore", "_Martin", "_Jackson", "_Thompson", "_White", "_Edwards", "_Lee", "_Stewart", "_Harris", "_Clark", "_Lewis", "_Robinson", "_Walker", "_Morris", "_Hall", "_Young", "_Allen", "_Murphy", "_Wright", "_King", "_Scott", "_Green", "_Baker", "_Adams", "_Nelson", "_Hill", "_Cook", "_Campbell" } },
		    { "owner", new List<string> { "Diane's", "Brianna's", "Christy's", "Jessica's", "Katrina's", "Samantha's", "Molly's", "Maggie's", "Elizabeth's", "Linda's", "Kayla's", "Susan's", "Margaret's", "Sarah's", "Karen's", "Nancy's", "Betty's", "Lisa's", "Diane's", "Sandra's", "Ashley's", "Kimberly's", "Donna's", "Carol's", "Michelle's", "Emily's", "Amanda's", "Helen's", "Melissa's", "Brianna's", "Stephanie's", "Laura's", "Rebecca's", "Sharon's", "Cynthia's", "Kathleen's", "Amy's", "Shirley's", "Anna's", "Jillian's", "Marilyn's", "Patricia's", "Jennifer's", "Eimi's", "Kezia's" } },
		    { "biz", new List<string> { "_Place", "_Studio", "_Shop", "_Boutique" } }
		};

		/// <summary>
		/// Each rule chains keys of syllableSets, each preceded by a percent sign and a number;
		/// every key named here exists in the dictionary above.
		/// </summary>
		private static List<string> rules = new List<string> { "%20prefix%100first%100last", "%100owner%100biz" };

		public FemaleOrderNames()
		{
		}
		
		public static List<string> GetSyllableSet(string key)
		{
			// An unknown key makes the dictionary indexer throw KeyNotFoundException, and the list
			// returned is the stored one, so changing it alters every later lookup.
			return syllableSets[key];
		}

		public static List<string> GetRules()
		{
			return rules;
		}

	}

}
