// Replacement for the SimpleJSON library's static JSON class (old "JSONClass" API): the parse
// entry point. A stand-in written for this project's build from what the game's code calls.
namespace SimpleJSON
{
    public static class JSON
    {
        /// <summary>Parses JSON text. Returns null for empty or malformed text.</summary>
        public static JSONNode Parse(string json)
        {
            return JSONNode.Parse(json);
        }
    }
}
