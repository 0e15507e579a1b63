// Stand-in for the game's servers, written for this project: the manifest server
// (GET <manifestURL><gameToken>/<gameVersion>?sdkvers[]=...[&saved_hash=...]), answered as
// Jalnodor.Libraries.Magic.Manifest.HandleResponse reads it: "timestamp" (Unix seconds) and
// "new_manifest" always; "manifest" (the config folder's manifest.json, verbatim) and
// "manifest_hash" unless the query's saved_hash is the current hash.
using System;

namespace V5Server
{
    public static class ManifestServer
    {
        public static Response Handle(Request r, Config config)
        {
            if (r.Method != "GET" || !r.Path.StartsWith("/manifest/", StringComparison.Ordinal))
            {
                return Response.NotFound("the manifest server answers GET /manifest/<token>/<version>");
            }
            if (config.ManifestText == null)
            {
                return Response.Json(503, "{\"error\":" + System.Text.Json.JsonSerializer.Serialize(config.ManifestError) + "}");
            }
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            if (r.QueryValue("saved_hash") == config.ManifestHash)
            {
                return Response.Json(200, "{\"timestamp\":" + now + ",\"new_manifest\":false}");
            }
            return Response.Json(200, "{\"timestamp\":" + now + ",\"new_manifest\":true,\"manifest\":" + config.ManifestText
                + ",\"manifest_hash\":\"" + config.ManifestHash + "\"}");
        }
    }
}
