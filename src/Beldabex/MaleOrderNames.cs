/*
 * Supplies the same kind of static fragment table and rule strings as FemaleOrderNames, with male
 * prefixes, first names and possessive owner forms. GetSyllableSet looks up one fragment list by
 * key and GetRules returns the rule strings; both return the shared static objects, not copies.
 */
namespace Beldabex {
	using System.Collections.Generic;
	using System.Runtime.CompilerServices;
	using Lexic;

	public class MaleOrderNames : BaseNames {

		/// <summary>
		/// Uses the same five keys as FemaleOrderNames; the last and biz lists match that class,
		/// while prefix, first and owner hold male forms. The underscores sit at the joins between
		/// pieces.
		/// </summary>
		private static Dictionary<string, List<string>> syllableSets = new Dictionary<string, List<string>> {
		    { "prefix", new List<string> { "Dr._", "Mr._" } },
		    { "first", new List<string> { "Jim", "Kevin", "Sam", "Tyler", "Brent", "John", "Robert", "Michael", "William", "David", "Richard", "Joseph", "Thomas", "Charles", "Chris", "Dan", "Matthew", "Anthony", "Donald", "Mark", "Paul", "Steven", "Andrew", "Kenneth", "George", "Joshua", "Kevin", "Brian", "Edward", "Ronald", "Timothy", "Jason", "Jeffrey", "Ryan", "Gary", "Jacob", "Nicholas", "Eric", "Stephen", "Jonathan", "Larry", "Justin", "Scott", "Frank", "Brandon", "Raymond", "Jim", "Benjamin", "Sam", "Patrick", "Alexander", "Jack", "Dennis", "Quentin" } },
		    { "last", new List<string> { "_Barton", "_Pryde", "_Cameron", "_Smith", "_Menard", "_Flemming", "_O'Neil", "_Lim", "_Johnson", "_Williams", "_Brown", "_Jones", "_Miller", "_Davis", "_Rogers", "_Black", "_Wilson", "_Parker", "_Anderson", "_Taylor", "_Thomas", "_Collins", "_Moore", "_Martin", "_Jackson", "_Thompson", "_White", "_Edwards", "_Lee", "_Stewart", "_Harris", "_Clark", "_Lewis", "_Robinson", "_Walker", "_Morris", "_Hall", "_Young", "_Allen", "_Murphy", "_Wright", "_King", "_Scott", "_Green", "_Baker", "_Adams", "_Nelson", "_Hill", "_Cook", "_Campbell" } },
		    { "owner", new List<string> { "Jim's", "Kevin's", "Sam's", "Tyler's", "Brent's", "John's", "Robert's", "Michael's", "William's", "David's", "Richard's", "Joseph's", "Thomas's", "Charles's", "Chris's", "Dan's", "Matthew's", "Anthony's", "Donald's", "Mark's", "Paul's", "Steven's", "Andrew's", "Kenneth's", "George's", "Joshua's", "Kevin's", "Brian's", "Edward's", "Ronald's", "Timothy's", "Jason's", "Jeffrey's", "Ryan's", "Gary's", "Jacob's", "Nicholas's", "Eric's", "Stephen's", "Jonathan's", "Larry's", "Justin's", "Scott's", "Frank's", "Brandon's", "Raymond's", "Jim's", "Benjamin's", "Sam's", "Patrick's", "Alexander's", "Jack's", "Dennis's", "Quentin's" } },
		    { "biz", new List<string> { "_Place", "_Studio", "_Shop", "_Boutique" } }
		};

		/// <summary>
		/// These rule strings are identical to FemaleOrderNames, so both tables must keep the keys
		/// prefix, first, last, owner and biz for the rules to resolve.
		/// </summary>
		private static List<string> rules = new List<string> { "%20prefix%100first%100last", "%100owner%100biz" };

		/// <summary>
		/// The constructor does nothing: instances carry no state of their own, since all data
		/// lives in static fields.
		/// </summary>
		public MaleOrderNames()
		{
		}
		
		public static List<string> GetSyllableSet(string key)
		{
			// An unknown key makes the dictionary indexer throw KeyNotFoundException, and the
			// caller receives the stored list itself.
			return syllableSets[key];
		}

		public static List<string> GetRules()
		{
			// The returned list is the static one, so adding or removing a rule here changes it
			// for all later callers.
			return rules;
		}

	}

}
