// Part of the replacement for the SimpleJSON library (old "JSONClass" API): the JSON text
// reader behind JSON.Parse and JSONNode.Parse. A stand-in written for this project's build;
// System.Text.Json reads the text and the result is built as SimpleJSON nodes.
using System.Text.Json;

namespace SimpleJSON
{
    /// <summary>
    /// Numbers and booleans become values holding their literal text; null becomes a null value.
    /// Empty or malformed text gives null.
    /// </summary>
    internal static class JSONParser
    {
        public static JSONNode Parse(string text)
        {
            text = text == null ? null : text.TrimStart('\uFEFF');
            if (string.IsNullOrWhiteSpace(text))
            {
                return null;
            }
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(text))
                {
                    return Build(doc.RootElement);
                }
            }
            catch (JsonException)
            {
                return null;
            }
        }

        static JSONNode Build(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    JSONClass obj = new JSONClass();
                    foreach (JsonProperty property in element.EnumerateObject())
                    {
                        obj[property.Name] = Build(property.Value);
                    }
                    return obj;
                case JsonValueKind.Array:
                    JSONArray array = new JSONArray();
                    foreach (JsonElement item in element.EnumerateArray())
                    {
                        array.Add(Build(item));
                    }
                    return array;
                case JsonValueKind.String:
                    return new JSONData(element.GetString());
                case JsonValueKind.Null:
                    return new JSONData(null);
                default:
                    return new JSONData(element.GetRawText());
            }
        }
    }
}
