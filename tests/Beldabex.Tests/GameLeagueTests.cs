/*
 * Builds PrestigeLeagueConfigs from league_configs JSON with PrestigeLeagueConfigLoader and checks
 * how a player's rank maps to a league tag, a leaderboard position to a bracket, and a league and
 * bracket to rewards. The first test takes the rank from a player rig whose experience component
 * was given a provider and a saved level, as the game would.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace Beldabex.Tests
{
    public class GameLeagueTests : EngineTest
    {
        // league_configs as the manifest carries them: leagues by required rank, bracket
        // thresholds by leaderboard position.
        private const string Configs =
            "{\"leagues\":[" +
            "{\"id\":\"sprout\",\"name\":\"Sprout\",\"rank\":0,\"available\":true,\"league_rewards\":[{\"bracket\":\"gold\",\"bracket_rewards\":[{\"id\":\"gems\",\"count\":5}]}]}," +
            "{\"id\":\"bloom\",\"name\":\"Bloom\",\"rank\":10,\"available\":true,\"league_rewards\":[{\"bracket\":\"silver\",\"bracket_rewards\":[{\"id\":\"coins\",\"count\":300}]}]}," +
            "{\"id\":\"orchid\",\"name\":\"Orchid\",\"rank\":12,\"available\":false,\"league_rewards\":[]}," +
            "{\"id\":\"rose\",\"name\":\"Rose\",\"rank\":25,\"available\":true,\"league_rewards\":[]}]," +
            "\"thresholds\":{\"gold\":3,\"silver\":10,\"bronze\":50},\"default_league\":\"sprout\",\"default_end_time\":0}";

        [Fact]
        public void PlayerRanksIntoTheAvailableLeagueOfTheHighestRankReached()
        {
            PlayerRig rig = new PlayerRig("p7");
            // The experience provider the component builds from the manifest's player_experience,
            // and the saved experience the profile load hands it.
            ExperienceComponent xp = rig.Player.GetComponent<ExperienceComponent>();
            // The provider field is private, so reflection sets the one the component would
            // otherwise build from the manifest.
            Serialized.Set(xp, "m_xpDataProvider", new FactoredXpDataProvider("{\"base_xp\":10,\"level_factors\":[{\"xp_factor\":2}]}"));
            xp.LoadFromJsonNode(SimpleJSON.JSON.Parse("{\"xp\":\"4\",\"data\":{\"lvl\":\"12\",\"trgt\":\"100\"},\"next_data\":{\"lvl\":\"13\",\"trgt\":\"200\"}}"));
            PrestigeLeagueConfigs configs = new PrestigeLeagueConfigLoader().CreateConfigFromJson(Configs);

            int rank = PrestigeLeagueRankCalculator.GetRankForPlayer(configs, new BeldabexLeagueContestant(rig.Player));
            // The saved level 12 becomes the rank; it matches orchid exactly, but orchid is
            // unavailable, so the tag falls back to bloom, the highest available league at or
            // below it.
            string league = configs.GetTournamentTagForRank(rank);

            Assert.Equal(12, rank);
            Assert.Equal("bloom", league);
            // Position 7 is past gold's 3 and within silver's 10.
            LeagueData.LeagueBracket bracket = configs.GetBracketForPosition(7);
            Assert.Equal(LeagueData.LeagueBracket.Silver, bracket);
            Assert.Equal(new[] { new KeyValuePair<string, int>("coins", 300) }, configs.GetLeagueRewardsForBracket(league, bracket));
        }

        [Fact]
        public void RankAndPositionThresholdsIncludeTheirEdges()
        {
            PrestigeLeagueConfigs configs = new PrestigeLeagueConfigLoader().CreateConfigFromJson(Configs);

            // A league's required rank counts as reached, so 9 stays in sprout while 10 and 25
            // reach bloom and rose.
            Assert.Equal("sprout", configs.GetTournamentTagForRank(9));
            Assert.Equal("bloom", configs.GetTournamentTagForRank(10));
            Assert.Equal("rose", configs.GetTournamentTagForRank(25));
            Assert.Equal(LeagueData.LeagueBracket.Gold, configs.GetBracketForPosition(3));
            Assert.Equal(LeagueData.LeagueBracket.Silver, configs.GetBracketForPosition(4));
            Assert.Equal(LeagueData.LeagueBracket.Bronze, configs.GetBracketForPosition(50));
            // Position thresholds are inclusive upper bounds; 51, past bronze's 50, falls in no
            // bracket.
            Assert.Equal(LeagueData.LeagueBracket.Undefined, configs.GetBracketForPosition(51));
        }

        [Fact]
        public void TheLoaderLeavesOutLeaguesWithoutRewardsAndRefusesBadConfigs()
        {
            PrestigeLeagueConfigs configs = new PrestigeLeagueConfigLoader().CreateConfigFromJson(
                "{\"leagues\":[{\"id\":\"bloom\",\"rank\":5,\"available\":true,\"league_rewards\":[]},{\"id\":\"bare\",\"rank\":1,\"available\":true}]}");

            // A league with no league_rewards array is left out, so rank 4 reaches none.
            Assert.Equal(string.Empty, configs.GetTournamentTagForRank(4));
            // Bloom's empty reward list gives null, not an empty collection.
            Assert.Null(configs.GetLeagueRewardsForBracket("bloom", LeagueData.LeagueBracket.Gold));
            // A missing end time for the local default league falls back to a minute.
            Assert.Equal(60, configs.m_defaultLeagueEndTime);
            // Text that fails to parse yields null instead of throwing.
            Assert.Null(new PrestigeLeagueConfigLoader().CreateConfigFromJson("not json"));
            // An unknown bracket name such as platinum is rejected with an exception rather than
            // skipped.
            Assert.Throws<ArgumentException>(() => new PrestigeLeagueConfigLoader().CreateConfigFromJson(
                "{\"leagues\":[{\"id\":\"bloom\",\"rank\":5,\"league_rewards\":[{\"bracket\":\"platinum\",\"bracket_rewards\":[]}]}]}"));
        }
    }
}
