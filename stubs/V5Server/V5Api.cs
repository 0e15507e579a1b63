// Stand-in for the game's servers, written for this project: the V5 REST API (users, server time,
// bank, XP, storage buckets, tournaments and their scores), answered as the client's
// Alvotia.RestfulService classes read it. Timestamps are Unix seconds, quoted where the client's
// result class declares a string. Every POST answer carries a fresh mcs-nonce header, which the
// client reads by indexer. Signatures, keys and tokens are not checked.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace V5Server
{
    public sealed class V5Api
    {
        private readonly State m_state;
        private readonly Config m_config;

        public V5Api(State state, Config config)
        {
            m_state = state;
            m_config = config;
        }

        /// <summary>Answers one call; <paramref name="endpoint"/> is the path after the base URL.</summary>
        public Response Handle(Request r, string endpoint)
        {
            Response answer;
            try
            {
                answer = Route(r, endpoint.TrimEnd('/'));
            }
            catch (BadRequest e)
            {
                answer = Error(400, e.Message);
            }
            if (r.Method == "POST")
            {
                answer.Headers["mcs-nonce"] = State.NewId();
            }
            return answer;
        }

        private Response Route(Request r, string e)
        {
            string[] p = e.Split('/');
            bool get = r.Method == "GET";
            bool post = r.Method == "POST";
            if (post && e == "users/identify") return Identify(r);
            if (get && e == "ts") return Ok(new JsonObject { ["success"] = true, ["timestamp"] = Now().ToString() });
            if (post && e == "users/login/facebook") return Error(403, "Facebook sign-in is not available here");
            if (post && e == "users/logout") return Logout(r);
            if (post && p.Length == 3 && p[0] == "users" && p[2] == "bank") return AddChanges(r, m_state.Bank, p[1]);
            if (post && p.Length == 3 && p[0] == "users" && p[2] == "XP") return AddChanges(r, m_state.XP, p[1]);
            if (p.Length == 4 && p[0] == "users" && p[2] == "storage")
            {
                if (get) return StorageGet(p[1], p[3]);
                if (post) return StorageSave(r, p[1], p[3]);
            }
            if (get && e == "leaders/tournaments") return AvailableTournaments();
            if (get && Matches(e, @"^leaders/tournaments/[^/]+/scores/[^/]+$")) return TournamentForUser(p[2], p[4]);
            if (post && Matches(e, @"^leaders/tournaments/[^/]+/register_user/[^/]+$")) return Register(p[2], p[4]);
            if (p.Length == 4 && p[0] == "leaders" && p[2] == "scores")
            {
                if (get) return GetScore(p[1], p[3]);
                if (post) return SetScore(r, p[1], p[3]);
            }
            return Error(404, "no V5 endpoint " + r.Method + " " + e);
        }

        // An empty or unknown install id makes a new user with a new install id.
        private Response Identify(Request r)
        {
            User user;
            if (!m_state.Users.TryGetValue(r.Header("mcs-install-id"), out user))
            {
                user = m_state.NewUser();
                m_state.Save();
            }
            Response answer = Ok(new JsonObject
            {
                ["success"] = true,
                ["user_token"] = user.Token,
                ["user_id"] = user.UserId,
                ["timestamp"] = Now().ToString()
            });
            answer.Headers["mcs-install-id"] = user.InstallId;
            return answer;
        }

        // The device leaves its user; the fresh install id it gets is bound to no user, so the
        // next identify makes a new one ("next login cycle should get a new install ID").
        private Response Logout(Request r)
        {
            JsonObject body = Body(r);
            Response answer = Ok(new JsonObject
            {
                ["success"] = true,
                ["user_id"] = Str(body, "user_id"),
                ["timestamp"] = Now().ToString()
            });
            answer.Headers["mcs-install-id"] = State.NewId();
            return answer;
        }

        // "changes" adds each number to the user's balance of that key.
        private Response AddChanges(Request r, Dictionary<string, Dictionary<string, long>> table, string userId)
        {
            JsonObject changes = Body(r)["changes"] as JsonObject;
            if (changes == null)
            {
                throw new BadRequest("the body has no \"changes\" object");
            }
            Dictionary<string, long> balances = State.Of(table, userId);
            foreach (KeyValuePair<string, JsonNode> change in changes)
            {
                JsonValue value = change.Value as JsonValue;
                long amount;
                if (value == null || !value.TryGetValue(out amount))
                {
                    throw new BadRequest("change \"" + change.Key + "\" is not a whole number");
                }
                long old;
                balances.TryGetValue(change.Key, out old);
                balances[change.Key] = old + amount;
            }
            m_state.Save();
            JsonObject all = new JsonObject();
            foreach (KeyValuePair<string, long> b in balances)
            {
                all[b.Key] = b.Value;
            }
            return Ok(new JsonObject { ["success"] = true, ["user_id"] = userId, ["balances"] = all, ["timestamp"] = Now().ToString() });
        }

        // A never-saved bucket answers 200 with an empty object.
        private Response StorageGet(string userId, string bucket)
        {
            JsonNode data;
            Dictionary<string, JsonNode> buckets;
            if (!m_state.Storage.TryGetValue(userId, out buckets) || !buckets.TryGetValue(bucket, out data))
            {
                data = new JsonObject();
            }
            return Ok(new JsonObject
            {
                ["success"] = true,
                ["user_id"] = userId,
                ["item_name"] = bucket,
                ["timestamp"] = Now(),
                ["storage_data"] = data == null ? null : data.DeepClone()
            });
        }

        // storage_data is kept as the JSON value posted.
        private Response StorageSave(Request r, string userId, string bucket)
        {
            JsonObject body = Body(r);
            if (!body.ContainsKey("storage_data"))
            {
                throw new BadRequest("the body has no \"storage_data\"");
            }
            JsonNode data = body["storage_data"];
            body.Remove("storage_data");
            State.Of(m_state.Storage, userId)[bucket] = data;
            m_state.Save();
            return Ok(new JsonObject { ["success"] = true, ["user_id"] = userId, ["item_name"] = bucket, ["timestamp"] = Now().ToString() });
        }

        // The running tournaments, one per available league of the manifest's league_configs.
        private Response AvailableTournaments()
        {
            long now = Now();
            if (m_state.EnsureRunning(m_config.LeagueTypes(), now))
            {
                m_state.Save();
            }
            JsonArray list = new JsonArray();
            foreach (Tournament t in m_state.Tournaments.Where(t => t.Start <= now && now < t.End))
            {
                list.Add(new JsonObject { ["tournament_id"] = t.Id, ["tournament_type"] = t.Type, ["start_time"] = t.Start, ["end_time"] = t.End });
            }
            return Ok(new JsonObject { ["success"] = true, ["tournaments"] = list });
        }

        // The tournament with its leaderboard of the registered users, best score first.
        private Response TournamentForUser(string tournamentId, string userId)
        {
            Tournament t = m_state.FindTournament(tournamentId);
            if (t == null)
            {
                return Error(404, "no tournament " + tournamentId);
            }
            JsonArray leaderboard = new JsonArray();
            foreach (string id in t.Registered.OrderByDescending(id => ScoreOf(t, id)).ThenBy(id => id, StringComparer.Ordinal))
            {
                leaderboard.Add(new JsonObject { [id] = ScoreOf(t, id) });
            }
            return Ok(new JsonObject
            {
                ["success"] = true,
                ["tournament_id"] = t.Id,
                ["tournament"] = new JsonObject
                {
                    ["tournament_type"] = t.Type,
                    ["start_time"] = t.Start,
                    ["end_time"] = t.End,
                    ["group_size"] = t.GroupSize,
                    ["interval"] = t.End - t.Start
                },
                ["leaderboard"] = leaderboard,
                ["active_leaderboard_instance_id"] = 1,
                ["active_leaderboard_tournament_start_timestamp"] = t.Start,
                ["active_leaderboard_tournament_end_timestamp"] = t.End
            });
        }

        private Response Register(string tournamentId, string userId)
        {
            Tournament t = m_state.FindTournament(tournamentId);
            if (t == null)
            {
                return Error(404, "no tournament " + tournamentId);
            }
            if (!t.Registered.Contains(userId))
            {
                t.Registered.Add(userId);
                m_state.Save();
            }
            return Ok(new JsonObject { ["success"] = true, ["tournament_id"] = t.Id });
        }

        // A user with no score has 0.
        private Response GetScore(string tournamentId, string userId)
        {
            Tournament t = m_state.FindTournament(tournamentId);
            if (t == null)
            {
                return Error(404, "no tournament " + tournamentId);
            }
            return Ok(new JsonObject { ["success"] = true, ["score"] = ScoreOf(t, userId), ["user_id"] = userId, ["timestamp"] = Now() });
        }

        // user_score (a string or a number) replaces the user's score; posting registers.
        private Response SetScore(Request r, string tournamentId, string userId)
        {
            Tournament t = m_state.FindTournament(tournamentId);
            if (t == null)
            {
                return Error(404, "no tournament " + tournamentId);
            }
            JsonValue value = Body(r)["user_score"] as JsonValue;
            string text;
            int score;
            if (value == null || !(value.TryGetValue(out score) || value.TryGetValue(out text) && int.TryParse(text, out score)))
            {
                throw new BadRequest("the body has no whole-number \"user_score\"");
            }
            t.Scores[userId] = score;
            if (!t.Registered.Contains(userId))
            {
                t.Registered.Add(userId);
            }
            m_state.Save();
            return Ok(new JsonObject
            {
                ["success"] = true,
                ["score"] = score,
                ["user_id"] = userId,
                ["subgame_id"] = "scores",
                ["leaderboard_id"] = 1,
                ["timestamp"] = Now()
            });
        }

        private static int ScoreOf(Tournament t, string userId)
        {
            int score;
            return t.Scores.TryGetValue(userId, out score) ? score : 0;
        }

        private static JsonObject Body(Request r)
        {
            try
            {
                JsonObject body = JsonNode.Parse(r.BodyText) as JsonObject;
                if (body != null)
                {
                    return body;
                }
            }
            catch (JsonException)
            {
            }
            throw new BadRequest("the body is not a JSON object");
        }

        private static string Str(JsonObject o, string key)
        {
            JsonValue value = o[key] as JsonValue;
            string s;
            return value != null && value.TryGetValue(out s) ? s : "";
        }

        private static bool Matches(string endpoint, string pattern)
        {
            return Regex.IsMatch(endpoint, pattern);
        }

        private static long Now()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        /// <summary>Answers keep the posted text: plus signs, angle brackets and accents are not escaped.</summary>
        private static readonly JsonSerializerOptions s_relaxed = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        private static Response Ok(JsonObject o)
        {
            return Response.Json(200, o.ToJsonString(s_relaxed));
        }

        private static Response Error(int status, string message)
        {
            return Response.Json(status, new JsonObject { ["success"] = false, ["status"] = status, ["error"] = message }.ToJsonString());
        }

        private sealed class BadRequest : Exception
        {
            public BadRequest(string message) : base(message)
            {
            }
        }
    }
}
