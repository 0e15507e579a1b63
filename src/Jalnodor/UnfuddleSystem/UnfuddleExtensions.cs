/*
 * Extension methods that let any object log through Unfuddle with itself as the source, so each
 * entry carries the object's type identity. Every call is removed at compile time unless
 * EnableDebugLog is defined where it is called.
 */
using UnityEngine;
using Jalnodor.UnfuddleSystem.Helpers;
using Jalnodor.UnfuddleSystem.Commands;
using Jalnodor.UnfuddleSystem.SearchFilter;
using System.Diagnostics;

namespace Jalnodor.UnfuddleSystem
{
    /// <summary>
    /// Provides expected logging behavior in context of a particular system
    /// </summary>
    public static class UnfuddleExtensions
    {
        /// <summary>
        /// The system argument becomes the entry's system name, for example a subsystem tag such as
        /// "Sys1Sub1", which selects its colour and is checked by system filters.
        /// </summary>
        [Conditional("EnableDebugLog")]
        public static void LogNote(this object obj, string message, string system = "")    { Unfuddle.LogNote(obj, message, system); }
        [Conditional("EnableDebugLog")]
        public static void LogError(this object obj, string message, string system = "")   { Unfuddle.LogError(obj, message, system); }
        [Conditional("EnableDebugLog")]
        public static void LogWarning(this object obj, string message, string system = "") { Unfuddle.LogWarning(obj, message, system); }
        [Conditional("EnableDebugLog")]
        public static void LogSuccess(this object obj, string message, string system = "") { Unfuddle.LogSuccess(obj, message, system); }
    }
}
