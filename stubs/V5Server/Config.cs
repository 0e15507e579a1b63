// Stand-in for the game's servers, written for this project: the config folder it serves from.
// manifest.json is the whole manifest object; services/ holds the static content at the relative
// paths the manifest's "services" and "tutorial_config" name. The manifest is read when the server
// starts, and it names the hosts the requests are routed by.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text.Json.Nodes;

namespace V5Server
{
    public sealed class Config
    {
        /// <summary>The manifest URL constants of the client (003 Manifest.cs); only their hosts count.</summary>
        public static readonly string[] ManifestHosts = { "v5-api-staging.example", "v5-api.gameserver.example" };
        /// <summary>The client's fallbacks when the manifest names no URL (V5Configs.BaseUrl, EventManager).</summary>
        private const string DefaultV5Url = "https://api-staging.example/";
        private const string DefaultAnalyticsUrl = "http://events-collector.example/v2/collect.php";

        private JsonObject m_manifest;

        public Config(string folder)
        {
            Folder = Path.GetFullPath(folder);
            Read();
        }

        public string Folder { get; private set; }

        public string ManifestPath
        {
            get { return Path.Combine(Folder, "manifest.json"); }
        }

        /// <summary>The manifest file's text, or null when it is missing or not a JSON object.</summary>
        public string ManifestText { get; private set; }

        /// <summary>Lower-case hex SHA-256 of the manifest file's bytes.</summary>
        public string ManifestHash { get; private set; }

        /// <summary>Why there is no manifest, when there is none.</summary>
        public string ManifestError { get; private set; }

        public List<Uri> V5Roots { get; private set; }
        public List<Uri> ServiceRoots { get; private set; }
        public List<Uri> AnalyticsUrls { get; private set; }

        private void Read()
        {
            if (!File.Exists(ManifestPath))
            {
                ManifestError = "no manifest at " + ManifestPath;
            }
            else
            {
                try
                {
                    byte[] bytes = File.ReadAllBytes(ManifestPath);
                    string text = File.ReadAllText(ManifestPath).Trim();
                    m_manifest = JsonNode.Parse(text) as JsonObject;
                    if (m_manifest == null)
                    {
                        ManifestError = ManifestPath + " is not a JSON object";
                    }
                    else
                    {
                        ManifestText = text;
                        ManifestHash = Convert.ToHexString(SHA256.HashData(bytes)).ToLowerInvariant();
                    }
                }
                catch (Exception e)
                {
                    ManifestError = ManifestPath + ": " + e.Message;
                }
            }

            V5Roots = Urls(DefaultV5Url, Get("V5", "staging_url"), Get("V5", "production_url"));
            ServiceRoots = Urls(null, Get("services", "stagging_root"), Get("services", "production_root"));
            AnalyticsUrls = Urls(DefaultAnalyticsUrl, Get("analytics", "analyticsurl"));
        }

        /// <summary>The string at a path of manifest keys, or null.</summary>
        public string Get(params string[] keys)
        {
            JsonNode node = m_manifest;
            foreach (string key in keys)
            {
                JsonObject o = node as JsonObject;
                node = o == null ? null : o[key];
            }
            JsonValue value = node as JsonValue;
            string s;
            return value != null && value.TryGetValue(out s) ? s : null;
        }

        /// <summary>The ids of the available leagues in the manifest's league_configs.</summary>
        public List<string> LeagueTypes()
        {
            List<string> types = new List<string>();
            JsonArray leagues = (m_manifest?["league_configs"] as JsonObject)?["leagues"] as JsonArray;
            if (leagues == null)
            {
                return types;
            }
            foreach (JsonNode league in leagues)
            {
                JsonObject o = league as JsonObject;
                JsonValue id = o?["id"] as JsonValue;
                JsonValue available = o?["available"] as JsonValue;
                string s;
                bool on;
                if (id != null && id.TryGetValue(out s) && s.Length > 0
                    && available != null && available.TryGetValue(out on) && on && !types.Contains(s))
                {
                    types.Add(s);
                }
            }
            return types;
        }

        /// <summary>The full path of a file under services/, or null when it is not there.</summary>
        public string ServicesFile(string relative)
        {
            string services = Path.Combine(Folder, "services");
            string path = Path.GetFullPath(Path.Combine(services, relative.TrimStart('/')));
            bool inside = path.StartsWith(services + Path.DirectorySeparatorChar, StringComparison.Ordinal);
            return inside && File.Exists(path) ? path : null;
        }

        private static List<Uri> Urls(string fallback, params string[] urls)
        {
            List<Uri> list = new List<Uri>();
            foreach (string url in urls)
            {
                Uri uri;
                if (url != null && Uri.TryCreate(url, UriKind.Absolute, out uri))
                {
                    list.Add(uri);
                }
            }
            Uri defaultUri;
            if (fallback != null && Uri.TryCreate(fallback, UriKind.Absolute, out defaultUri))
            {
                list.Add(defaultUri);
            }
            return list;
        }
    }
}
