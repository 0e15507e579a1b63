/*
 * Gives a contestant's prestige league rank as that contestant's Level, unchanged.
 */
using UnityEngine;

namespace Beldabex
{
    public class PrestigeLeagueRankCalculator
    {
        public static int GetRankForPlayer(PrestigeLeagueConfigs config, ILeagueContestant player)
        {
            return player.Level;
        }
    }
}
