// Stand-in for the game's servers, written for this project: what it keeps (users by install id,
// storage buckets, banks, XP, tournaments with their registrations and scores), in one JSON file
// under the data folder, read at start and written after each change.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;

namespace V5Server
{
    public sealed class User
    {
        public string UserId { get; set; }
        public string InstallId { get; set; }
        public string Token { get; set; }
    }

    public sealed class Tournament
    {
        public string Id { get; set; }
        /// <summary>A league id of the manifest's league_configs (the client's tournament tag).</summary>
        public string Type { get; set; }
        public long Start { get; set; }
        public long End { get; set; }
        public int GroupSize { get; set; }
        public List<string> Registered { get; set; } = new List<string>();
        public Dictionary<string, int> Scores { get; set; } = new Dictionary<string, int>();
    }

    public sealed class State
    {
        /// <summary>Length of a tournament, from the start of the UTC day it is created in.</summary>
        public const long TournamentSeconds = 7 * 24 * 3600;
        public const int GroupSize = 50;

        private static readonly JsonSerializerOptions s_options = new JsonSerializerOptions { WriteIndented = true };
        private string m_file;

        public int NextUserId { get; set; } = 1001;
        public int NextTournamentId { get; set; } = 1;
        /// <summary>By install id.</summary>
        public Dictionary<string, User> Users { get; set; } = new Dictionary<string, User>();
        /// <summary>By user id, then bucket: the storage_data value last posted.</summary>
        public Dictionary<string, Dictionary<string, JsonNode>> Storage { get; set; } = new Dictionary<string, Dictionary<string, JsonNode>>();
        /// <summary>By user id, then currency or XP key: the sum of the changes posted.</summary>
        public Dictionary<string, Dictionary<string, long>> Bank { get; set; } = new Dictionary<string, Dictionary<string, long>>();
        public Dictionary<string, Dictionary<string, long>> XP { get; set; } = new Dictionary<string, Dictionary<string, long>>();
        public List<Tournament> Tournaments { get; set; } = new List<Tournament>();

        [JsonIgnore]
        public string FilePath
        {
            get { return m_file; }
        }

        public static State Load(string dataFolder)
        {
            Directory.CreateDirectory(dataFolder);
            string file = Path.Combine(Path.GetFullPath(dataFolder), "state.json");
            State state = File.Exists(file)
                ? JsonSerializer.Deserialize<State>(File.ReadAllText(file), s_options)
                : new State();
            state.m_file = file;
            return state;
        }

        public void Save()
        {
            string temp = m_file + ".tmp";
            File.WriteAllText(temp, JsonSerializer.Serialize(this, s_options));
            File.Move(temp, m_file, true);
        }

        public User NewUser()
        {
            User user = new User { UserId = (NextUserId++).ToString(), InstallId = NewId(), Token = NewId() };
            Users[user.InstallId] = user;
            return user;
        }

        public Tournament FindTournament(string id)
        {
            return Tournaments.Find(t => t.Id == id);
        }

        /// <summary>
        /// Makes sure each league type has a tournament running at <paramref name="now"/>: a missing
        /// or ended one is followed by a new one from the start of the current UTC day. Returns
        /// whether one was created.
        /// </summary>
        public bool EnsureRunning(IEnumerable<string> types, long now)
        {
            bool created = false;
            foreach (string type in types)
            {
                if (Tournaments.Exists(t => t.Type == type && t.Start <= now && now < t.End))
                {
                    continue;
                }
                long start = now - now % (24 * 3600);
                Tournaments.Add(new Tournament
                {
                    Id = (NextTournamentId++).ToString(),
                    Type = type,
                    Start = start,
                    End = start + TournamentSeconds,
                    GroupSize = GroupSize
                });
                created = true;
            }
            return created;
        }

        public static Dictionary<string, TValue> Of<TValue>(Dictionary<string, Dictionary<string, TValue>> table, string userId)
        {
            Dictionary<string, TValue> row;
            if (!table.TryGetValue(userId, out row))
            {
                row = new Dictionary<string, TValue>();
                table[userId] = row;
            }
            return row;
        }

        public static string NewId()
        {
            return Guid.NewGuid().ToString("N");
        }
    }
}
