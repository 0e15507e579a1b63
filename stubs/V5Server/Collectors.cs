// Stand-in for the game's servers, written for this project: the two servers that only take data.
// The analytics collector takes a batch {"token","user":{mid,...},"events":[{"n":...},...]}, logs its
// event names and answers 200 with a JSON object; a batch holding a first-launch event ("n":"fl")
// gets "jalnodor_id" (the batch's mid, or a new id when it has none), which Magic's EventManager
// requires before it counts the batch as sent. Receipt validation always answers {"isValid":false}.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace V5Server
{
    public static class Collectors
    {
        public static Response Analytics(Request r, TextWriter log)
        {
            if (r.Method != "POST")
            {
                return Response.NotFound("the analytics collector answers POST only");
            }
            JsonObject batch;
            try
            {
                batch = JsonNode.Parse(r.BodyText) as JsonObject;
            }
            catch (JsonException)
            {
                batch = null;
            }
            if (batch == null)
            {
                return Response.Json(400, "{\"success\":false,\"error\":\"the batch is not a JSON object\"}");
            }

            List<string> names = new List<string>();
            bool firstLaunch = false;
            foreach (JsonNode e in batch["events"] as JsonArray ?? new JsonArray())
            {
                string name = Text(e?["n"]);
                names.Add(name ?? "?");
                firstLaunch |= name == "fl";
            }
            log.WriteLine("  analytics: " + names.Count + " event(s): " + string.Join(", ", names));

            JsonObject answer = new JsonObject { ["success"] = true };
            if (firstLaunch)
            {
                string mid = Text(batch["user"]?["mid"]);
                answer["jalnodor_id"] = string.IsNullOrEmpty(mid) ? State.NewId() : mid;
            }
            return Response.Json(200, answer.ToJsonString());
        }

        public static Response Receipt(Request r, TextWriter log)
        {
            log.WriteLine("  receipt refused: " + r.Body.Length + " byte(s)");
            return Response.Json(200, "{\"isValid\":false}");
        }

        private static string Text(JsonNode node)
        {
            JsonValue value = node as JsonValue;
            string s;
            return value != null && value.TryGetValue(out s) ? s : null;
        }
    }
}
