using SimpleJSON;
using UnityEngine;

namespace Alvotia.Parsing
{
    /// <summary>
    /// Checks on parsed JSON (and on the assets it comes from) shared by the loaders.
    /// </summary>
    public static class JsonUtil
    {
        /// <summary>
        /// False for null. JSON nodes are tested with their own ==, so the empty node a missing
        /// key returns counts as null; assets are tested with Unity's ==, so a destroyed one counts
        /// as null. caller is the source line of the check, logged when it fails.
        /// </summary>
        public static bool IsNodeValid(this object node, int caller = 0)
        {
            bool valid;
            if (node is JSONNode)
            {
                valid = (JSONNode)node != null;
            }
            else if (node is Object)
            {
                valid = (Object)node != null;
            }
            else
            {
                valid = node != null;
            }

            if (!valid)
            {
                Debug.LogWarning(string.Format("JsonUtil.IsNodeValid: invalid node (checked at line {0})", caller));
            }
            return valid;
        }

        /// <summary>
        /// The value, or fallback when it is null (as a missing key's string is).
        /// </summary>
        public static string ValidateString(this string value, string fallback = "")
        {
            return value ?? fallback;
        }
    }
}
