/*
 * Static string helpers used by command dispatch and search filtering: splitting command text at
 * its first dot, splitting arguments on a separator, and substring tests that ignore case.
 */
using System;

namespace Jalnodor.UnfuddleSystem.Helpers
{
    class UnfuddleHelpers
    {
        public UnfuddleHelpers()
        {
        }

        /// <summary>
        /// Examples: "Obj.Canvas all" gives ["Obj", "Canvas all"]; "Echo." gives ["Echo"] because
        /// nothing follows the dot; "Help" gives ["Help"]. Later dots stay in the second part.
        /// </summary>
        public static string[] SplitOnFirstDot(string str)
        {
            int firstDotIdx = str.IndexOf(".");
            if (firstDotIdx == -1)
            {
                return new string[] { str };
            }

            string cmdStr = str.Substring(0, firstDotIdx);
            if (firstDotIdx + 1 >= str.Length)
            {
                return new string[] { cmdStr };
            }

            string argsStr = str.Substring(firstDotIdx + 1);
            return new string[] { cmdStr, argsStr };
        }

        public static string[] ParseArgs(string args, char c = ' ')
        {
            return args.Split(new char[] { c }, StringSplitOptions.RemoveEmptyEntries);
        }

        public static bool Contains(string str, string keyword)
        {
            // Uses an ordinal comparison that ignores case, so "fail" is found in "Failed".
            return !(str.IndexOf(keyword, StringComparison.OrdinalIgnoreCase) == -1);
        }

        /// <summary>
        /// Every keyword must appear somewhere in the text, in any order; an empty keyword array
        /// returns true.
        /// </summary>
        public static bool ContainsAll(string str, string[] keywords)
        {
            for (int i = 0; i < keywords.Length; ++i)
            {
                if (!Contains(str, keywords[i]))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
