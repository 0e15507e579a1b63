/*
 * Builds a prestige league configuration entirely from hard-coded values rather than by parsing
 * the given text. Three tiers are created in turn, each from a bracket-to-reward map, and
 * collected into a dictionary keyed by league ID. That dictionary goes to the
 * PrestigeLeagueConfigs constructor together with a per-bracket count map and fixed settings.
 */
namespace Beldabex
{
    public class PrestigeLeagueDummyConfigLoader : PrestigeLeagueConfigLoader
    {
        public const string k_RewardRatio = "reward_ratio";
        public const string k_GemsPerMinute = "gems_per_minute";
        public const string k_AdTimeInterval = "ad_time_interval";
        public const string k_StockedAds = "stocked_ads";
        public const string k_AdTimeValue = "ad_time_value";
        public const string k_DisableAdSwitch = "disable_ad_switch";

        public override PrestigeLeagueConfigs CreateConfigFromJson(string json)
        {
            LeagueData leagueData = null;
            System.Collections.Generic.Dictionary<LeagueData.LeagueBracket, System.Collections.Generic.KeyValuePair<string, int>[]> payoffs = new System.Collections.Generic.Dictionary<LeagueData.LeagueBracket, System.Collections.Generic.KeyValuePair<string, int>[]>();
            System.Collections.Generic.Dictionary<string, LeagueData> leagueDatas = new System.Collections.Generic.Dictionary<string, LeagueData>();

            // define a league list with mock data
            payoffs.Clear();
            // Undefined gets an empty reward array rather than no entry, so a lookup for that
            // bracket finds a key with nothing to pay out.
            payoffs[LeagueData.LeagueBracket.Undefined] = new System.Collections.Generic.KeyValuePair<string, int>[0];
            // Within a tier each bracket pays five times the one below it: Bronze 1, Silver 5 and
            // Gold 25 gems here.
            payoffs[LeagueData.LeagueBracket.Bronze] = new System.Collections.Generic.KeyValuePair<string, int>[] { new System.Collections.Generic.KeyValuePair<string, int>("gems", 1) };
            payoffs[LeagueData.LeagueBracket.Silver] = new System.Collections.Generic.KeyValuePair<string, int>[] { new System.Collections.Generic.KeyValuePair<string, int>("gems", 5) };
            payoffs[LeagueData.LeagueBracket.Gold] = new System.Collections.Generic.KeyValuePair<string, int>[] { new System.Collections.Generic.KeyValuePair<string, int>("gems", 25) };
            leagueData = new LeagueData("tier_1", "Tier 1", 0, true, payoffs);
            // Storing by ID through the indexer means a second league with the same ID would
            // replace the first instead of throwing.
            leagueDatas[leagueData.ID] = leagueData;

            // Emptying payoffs first means each tier starts from only the four brackets it sets
            // below.
            payoffs.Clear();
            payoffs[LeagueData.LeagueBracket.Undefined] = new System.Collections.Generic.KeyValuePair<string, int>[0];
            // Tier 2 scales every Tier 1 reward by five (5, 25, 125), and Tier 3 scales by five
            // again (25, 125, 625).
            payoffs[LeagueData.LeagueBracket.Bronze] = new System.Collections.Generic.KeyValuePair<string, int>[] { new System.Collections.Generic.KeyValuePair<string, int>("gems", 5) };
            payoffs[LeagueData.LeagueBracket.Silver] = new System.Collections.Generic.KeyValuePair<string, int>[] { new System.Collections.Generic.KeyValuePair<string, int>("gems", 25) };
            payoffs[LeagueData.LeagueBracket.Gold] = new System.Collections.Generic.KeyValuePair<string, int>[] { new System.Collections.Generic.KeyValuePair<string, int>("gems", 125) };
            leagueData = new LeagueData("tier_2", "Tier 2", 0, true, payoffs);
            leagueDatas[leagueData.ID] = leagueData;

            payoffs.Clear();
            payoffs[LeagueData.LeagueBracket.Undefined] = new System.Collections.Generic.KeyValuePair<string, int>[0];
            payoffs[LeagueData.LeagueBracket.Bronze] = new System.Collections.Generic.KeyValuePair<string, int>[] { new System.Collections.Generic.KeyValuePair<string, int>("gems", 25) };
            payoffs[LeagueData.LeagueBracket.Silver] = new System.Collections.Generic.KeyValuePair<string, int>[] { new System.Collections.Generic.KeyValuePair<string, int>("gems", 125) };
            payoffs[LeagueData.LeagueBracket.Gold] = new System.Collections.Generic.KeyValuePair<string, int>[] { new System.Collections.Generic.KeyValuePair<string, int>("gems", 625) };
            leagueData = new LeagueData("tier_3", "Tier 3", 0, true, payoffs);
            leagueDatas[leagueData.ID] = leagueData;

            // define a distribution of payoffs
            System.Collections.Generic.Dictionary<LeagueData.LeagueBracket, int> dist = new System.Collections.Generic.Dictionary<LeagueData.LeagueBracket, int>();
            // Bronze is given int.MaxValue while Silver and Gold get 6 and 3. Undefined has no
            // entry here, unlike in payoffs.
            dist[LeagueData.LeagueBracket.Bronze] = int.MaxValue;
            dist[LeagueData.LeagueBracket.Silver] = 6;
            dist[LeagueData.LeagueBracket.Gold] = 3;

            // The six leading arguments are fixed values passed straight through, and the two
            // dictionaries built above come last.
            PrestigeLeagueConfigs config = new PrestigeLeagueConfigs(
                1f, 
                1f,
                1f, 
                5.0f,
                "league-2",
                60,
                leagueDatas,
                dist
            );

            return config;
        }
    }
}
