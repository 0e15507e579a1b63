/*
 * Copies player and tournament statistics to and from string values on a SimpleJSON node under
 * fixed keys. SavePlayerStats writes each value in its ToString form. LoadPlayerStats clears the
 * data object, then passes the parsed values back through its Add and Increment methods. Both
 * methods return false and change nothing when the stats object is null.
 */
using SimpleJSON;
using Alvotia;
using UnityEngine;
using Alvotia.RestfulService;

namespace Beldabex
{
    public class PlayerStatsSerializer
    {
        const string k_music = "music";
        const string k_sound = "sound";
        const string k_playerTokens = "player_tokens";
        const string k_totalTimePlayed = "total_time_played";
        const string k_timeSinceLastLevelUp = "time_since_last_leveUp";

        const string k_flowerOrdersCompleted = "flower_orders_delta";
        const string k_arrangementOrdersCompleted = "arrangement_orders_delta";
        const string k_personalArrangementsCompleted = "personal_arrangement_delta";

        const string k_arrangementOrderCount = "tournament_arrangement_orders";
        const string k_personalArrangementCount = "tournament_personal_arrangments";

        public PlayerStatsSerializer()
        {

        }

        /// <summary>
        /// root is passed by ref but is only indexed, never reassigned; existing values under these
        /// keys are overwritten.
        /// </summary>
        public virtual bool SavePlayerStats(ref JSONNode root, PlayerStatsData playerStatsData)
        {
            bool result = false;
            if(playerStatsData != null)
            {
                // Player stats
                root[k_timeSinceLastLevelUp] = playerStatsData.PlayerStats.TimeSinceLastLevelUp.ToString();
                root[k_totalTimePlayed] = playerStatsData.PlayerStats.TotalTimePlayed.ToString();
                root[k_playerTokens] = playerStatsData.PlayerStats.Tokens.ToString();
                root[k_flowerOrdersCompleted] = playerStatsData.PlayerStats.FlowerOrdersCompleted.ToString();
                root[k_arrangementOrdersCompleted] = playerStatsData.PlayerStats.ArrangementOrdersCompletedThisLevel.ToString();
                root[k_personalArrangementsCompleted] = playerStatsData.PlayerStats.PersonalArrangementsCompletedThisLevel.ToString();

                // Tournament stats
                root[k_arrangementOrderCount] = playerStatsData.TournamentStats.ArrangementOrderCount.ToString();
                root[k_personalArrangementCount] = playerStatsData.TournamentStats.PersonalOrderCount.ToString();

                result = true;
            }
            return result;
        }

        public virtual bool LoadPlayerStats(JSONNode root, ref PlayerStatsData playerStatsData)
        {
            bool result = false;
            if(playerStatsData != null)
            {
                // Clear runs first, and each loaded value is then passed to an Add or Increment
                // call rather than assigned.
                playerStatsData.Clear();

                // Player stats
                float floatVal = 0f;
                // A missing or unparsable key makes TryParse fail and set floatVal to 0; for
                // example, an absent total_time_played leads to AddTotalPlayTimePassed(0).
                float.TryParse(root[k_timeSinceLastLevelUp], out floatVal);
                playerStatsData.AddPlayTimePassed(floatVal);

                float.TryParse(root[k_totalTimePlayed], out floatVal);
                playerStatsData.AddTotalPlayTimePassed(floatVal);

                // intVal is reused for each int key; every TryParse overwrites it, with 0 on
                // failure, so no earlier value carries into a later stat.
                int intVal = 0;
                int.TryParse(root[k_flowerOrdersCompleted], out intVal);
                playerStatsData.AddFlowerOrderCompleted(intVal);
               
                int.TryParse(root[k_arrangementOrdersCompleted], out intVal);
                playerStatsData.AddArrangementOrdersCompleted(intVal);

                int.TryParse(root[k_personalArrangementsCompleted], out intVal);
                playerStatsData.AddPersonalArrangementsCompleted(intVal);

                // The session start time comes from the server clock at load time, not from the
                // saved data.
                playerStatsData.SetPlayerSessionStartTime(ServiceSession.ServerNow);

                // Tournament stats
                int.TryParse(root[k_arrangementOrderCount], out intVal);
                playerStatsData.TournamentStats.IncrementArrangementOrderCount(intVal);

                int.TryParse(root[k_personalArrangementCount], out intVal);
                playerStatsData.TournamentStats.IncrementPersonalOrderCount(intVal);

                result = true;
            }
            return result;
        }
    }
}
