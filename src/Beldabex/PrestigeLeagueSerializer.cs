/*
 * Converts a league's active tournament to and from SimpleJSON text nested under a configurable
 * Root key. Serialize wraps SerializeToJsonNode, which writes the ID, end date and default flag as
 * strings. For non-default tournaments it also writes the leaderboard ID and per-player scores.
 * Deserialize checks the parsed root and its Root child. DeserializeFromJsonNode then rebuilds a
 * TournamentData with its leaderboard and wraps it in a PrestigeLeagueData bound to the contestant
 * given at construction.
 */
using System;
using System.Collections.Generic;
using SimpleJSON;
using Alvotia.Parsing;
using Alvotia.DataManagement;

namespace Beldabex
{
    public class PrestigeLeagueSerializer : IJsonSerializer<PrestigeLeagueData>
    {
        protected const string k_leagueID = "league_id";
        protected const string k_leaderboardID = "leader_id";
        protected const string k_leaderboardScores = "scores";
        protected const string k_isDefaultTournament = "is_default";
        protected const string k_endDate = "end_date";
        protected const string k_playerID = "id";
        protected const string k_playerScore = "score";

        /// <summary>
        /// Instantiates a Serializer given a root key and the league player
        /// </summary>
        /// <param name="root"></param>
        /// <param name="leaguePlayer"></param>
        public PrestigeLeagueSerializer(string root, ILeagueContestant leaguePlayer)
        {
            Root = root;
            LeaguePlayer = leaguePlayer;

            // Root and LeaguePlayer are assigned before the check. A null contestant throws
            // ArgumentException naming "playerID".
            if (LeaguePlayer == null)
            {
                throw new ArgumentException("player ID must be set before serialization can occur", "playerID");
            }
        }

        public string Root { get; set; }
        protected ILeagueContestant LeaguePlayer { get; set; }

        /// <summary>
        /// Serializes the league into string format
        /// </summary>
        /// <returns></returns>
        public virtual string Serialize(PrestigeLeagueData league)
        {
            JSONClass root = new JSONClass();

            root[Root] = SerializeToJsonNode(league);

            string output = root.ToString();

            return output;
        }

        /// <summary>
        /// Serializes the league into a JSONNode object
        /// </summary>
        /// <returns></returns>
        public virtual JSONNode SerializeToJsonNode(PrestigeLeagueData league)
        {
            // Stays null when there is no active tournament, so callers get null instead of an
            // empty object.
            JSONNode root = null;
            TournamentData tournament = league.ActiveTournament;

            // only create a node if the league has an active tournament
            if (tournament != null)
            {
                root = new JSONClass();
                root[k_leagueID] = tournament.ID;
                // EndDate.ToString() is culture-dependent and is read back with DateTime.Parse, so
                // saving and loading must use compatible culture settings.
                root[k_endDate] = tournament.EndDate.ToString();
                // bool.ToString() yields "True" or "False", which the read side takes back with
                // AsBool.
                root[k_isDefaultTournament] = tournament.IsDefaultTournament.ToString();

                if (!tournament.IsDefaultTournament && tournament.Leaderboard != null)
                {
                    root[k_leaderboardID] = tournament.Leaderboard.ID.ToString();

                    JSONArray scoresNode = new JSONArray();
                    foreach (KeyValuePair<string, int> score in tournament.Leaderboard.Scores)
                    {
                        JSONNode scoreNode = new JSONClass();
                        scoreNode[k_playerID] = score.Key;
                        // Scores are written as strings and read back through AsInt.
                        scoreNode[k_playerScore] = score.Value.ToString();
                        scoresNode.Add(scoreNode);
                    }

                    root[k_leaderboardScores] = scoresNode;
                }
            }

            return root;

        }

        /// <summary>
        /// Deserializes a string into the object instance
        /// </summary>
        /// <param name="json"></param>
        public virtual PrestigeLeagueData Deserialize(string json)
        {
            JSONNode root = JSON.Parse(json);

            // The second argument is this call's own source line number, taken at run time from a
            // stack trace.
            if (!JsonUtil.IsNodeValid(root, new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileLineNumber()))
            {
                return null;
            }

            if (!JsonUtil.IsNodeValid(root[Root], new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileLineNumber()))
            {
                return null;
            }

            return DeserializeFromJsonNode(root[Root]);
        }

        public virtual PrestigeLeagueData DeserializeFromJsonNode(JSONNode jsonNode)
        {
            PrestigeLeagueData league;

            if (jsonNode == null)
            {
                return null;
            }

            Dictionary<string, int> scores = new Dictionary<string, int>();
            JSONArray scoresArray = jsonNode[k_leaderboardScores].AsArray;
                
            // When AsArray gives null, the loop runs zero times and the leaderboard gets an empty
            // score dictionary.
            int scoreCount = scoresArray != null ? scoresArray.Count : 0;
            for (int i = 0; i < scoreCount; i++)
            {
                JSONNode scoreNode = scoresArray[i];

                string playerID = scoreNode[k_playerID];
                int score = scoreNode[k_playerScore].AsInt;
                // A repeated player ID overwrites the earlier score, so the last one in the array
                // wins.
                scores[playerID] = score;
            }

            int leaderID = jsonNode[k_leaderboardID].AsInt;

            // A leaderboard is built even for default tournaments, which were saved without
            // leader_id or scores.
            LeaderboardData leaderboard = new LeaderboardData(leaderID);
            leaderboard.Scores = scores;

            string leagueID = jsonNode[k_leagueID];
            // DateTime.Parse throws FormatException if the end date text can't be parsed, so one
            // bad entry aborts the whole load.
            DateTime endDate = DateTime.Parse(jsonNode[k_endDate]);

            TournamentData savedTournament = new TournamentData(leagueID);
            savedTournament.Leaderboard = leaderboard;
            savedTournament.EndDate = endDate;
            savedTournament.IsDefaultTournament = jsonNode[k_isDefaultTournament].AsBool;

            // The contestant comes from the constructor, not from the JSON.
            league = new PrestigeLeagueData(LeaguePlayer, savedTournament);

            return league;
        }

    }
}
