/*
 * Plain data holder for one leaderboard row: score, keys, gems, coins, bracket, identity, rank and
 * level. The defaults describe a player entry with rank -1, level 1 and an Undefined bracket.
 */
using UnityEngine;

namespace Beldabex
{
    public class LeaderboardEntry
    {
        public int score = 0;
        public int keys = 0;
        public int gems = 0;
        public int coins = 0;
        public LeagueData.LeagueBracket bracket = LeagueData.LeagueBracket.Undefined;
        public bool isPlayer = true;
        public string id = string.Empty;
        public string name = string.Empty;
        public int rank = -1;
        public int level = 1;
        public string tournamentName = string.Empty;
    }
}
