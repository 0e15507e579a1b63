using System.Collections.Generic;
using UnityEngine;

namespace MAR.Logging
{
    /// <summary>
    /// Interface for MAR Logging when playing in Editor. Interface for MAR Logging will be via delegate directly from MAR Catlogs 
    /// package.
    /// </summary>
    public interface ILogListener
    {
        void LogError(string error);
        void LogWarning(string warning);
        void Log(string note);
    }

    /// <summary>
    /// Used to log information coming from MARHub.
    /// </summary>
    public class MARLogger
    {
        /// <summary>
        /// Static list shared across the app. AddListener does not check duplicates, so a listener
        /// added twice receives every message twice.
        /// </summary>
        private static List<ILogListener> m_Loggers = new List<ILogListener>();

        /// <summary>
        /// Add a listener to report MARHub messages.
        /// </summary>
        public static void AddListener(ILogListener listener)
        {
            m_Loggers.Add(listener);
        }

        /// <summary>
        /// Remove a listener to stop reciving MARHub messages.
        /// </summary>
        public static void RemoveListener(ILogListener listener)
        {
            // The Contains check makes removing an absent or null listener a no-op.
            if (m_Loggers.Contains(listener))
            {
                m_Loggers.Remove(listener);
            }
        }


        //************ Log Proxy to Unity ************

        /// <summary>
        /// Use this instead of Debug.LogError to report an error as part of the MARHub Prefix.
        /// </summary>
        public static void LogError(string context, string error, bool logToConsole = false)
        {

            // Inform other listeners even if the console is turned off second.
            for (int i = 0; i < m_Loggers.Count; i++)
            {
                m_Loggers[i].LogError("MAR | " + context + " Error: " + error);
            }

            // Listeners always receive the message. The console gets it only when asked, or in
            // edit mode.
            if (logToConsole == true || Application.isPlaying == false)
            {
                Debug.LogError("<color=red><b>MAR</b> | " + context + " Error: " + error + "</color>");
            }

        }

        /// <summary>
        /// Use this instead of Debug.LogWarning to report an warning as part of the MARHub Prefix.
        /// </summary>
        public static void LogWarning(string context, string warning, bool logToConsole = false)
        {
            // Inform other listeners even if the console is turned off first.
            for (int i = 0; i < m_Loggers.Count; i++)
            {
                m_Loggers[i].LogWarning("MAR | " + context + " Warning: " + warning);
            }

            if (logToConsole == true || Application.isPlaying == false)
            {
                Debug.LogWarning("<color=yellow><b>MAR</b> | " + context + " Warning: " + warning + "</color>");
            }
        }

        /// <summary>
        /// Use this instead of Debug.LogError to report a message as part of the MARHub Prefix.
        /// </summary>
        public static void Log(string context, string log, bool logToConsole = false)
        {

            // Inform other listeners even if the console is turned off second.
            for (int i = 0; i < m_Loggers.Count; i++)
            {
                m_Loggers[i].Log("MAR | " + context + ": " + log);
            }

            if (logToConsole == true || Application.isPlaying == false)
            {
                Debug.Log("<color=grey><b>MAR</b> | " + context + ": " + log + "</color>");
            }
        }
    }
}
