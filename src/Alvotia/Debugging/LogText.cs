/*
 * Records every Unity log message, with its stack trace and type, into an in-memory list.
 * Recording happens in debug builds, or in release builds when m_allowInRelease is set. The list
 * can be sent out as a mailto link or copied to the system clipboard. Subclasses hook OnLogAdded
 * and OnLogCleared to display the logs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Text;

namespace Alvotia.Debugging
{
    public class LogText : MonoBehaviour
    {
        protected struct Log
        {
            public string message;
            public string stackTrace;
            public LogType type;
        }

        [SerializeField]
        protected bool m_allowInRelease = false;

        private StringBuilder sb;
        /// <summary>
        /// Grows with every log message until Clear is called.
        /// </summary>
        protected List<Log> logs = new List<Log>();

        [SerializeField]
        protected string m_defaultEmail = "logs@devteam.example";

        protected virtual void Awake()
        {
            // The same condition guards subscription and unsubscription, so the handler is removed
            // only where it was added.
            if (m_allowInRelease || Debug.isDebugBuild)
            {
                Application.logMessageReceived += HandleLog;
            }
        }

        protected virtual void OnDestroy()
        {
            if (m_allowInRelease || Debug.isDebugBuild)
            {
                Application.logMessageReceived -= HandleLog;
            }
        }

        void HandleLog(string message, string stackTrace, LogType type)
        {
            logs.Add(new Log { message = message, stackTrace = stackTrace, type = type });

            OnLogAdded(message, stackTrace, type);
        }

        /// <summary>
        /// Called after the entry is stored, so overrides already see it in logs.
        /// </summary>
        protected virtual void OnLogAdded(string message, string stackTrace, LogType type)
        {

        }

        protected virtual void OnLogCleared()
        {

        }

        public void Clear()
        {
            logs.Clear();
            OnLogCleared();
        }

        public virtual void Email()
        {
            if (m_allowInRelease || Debug.isDebugBuild)
            {
                sb = new StringBuilder();
                // Each entry becomes two lines, "[type] message" and then its stack trace.
                for (int i = 0; i < logs.Count; ++i)
                {
                    sb.AppendLine(string.Format("[{0}] {1}", logs[i].type, logs[i].message));
                    sb.AppendLine(logs[i].stackTrace);
                }

                // The subject combines product name, platform, version and a local timestamp, e.g.
                // "Game (Android 1.2) [...]".
                string subject = string.Format("{0} ({1} {2}) [{3}]", Application.productName, Application.platform, Application.version, string.Format(System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
                string uri = "mailto:" + m_defaultEmail + "?subject=" + GetEscapeURL(subject) + "&body=" + GetEscapeURL(sb.ToString());

                // Hands the composed mailto link to the platform; the mail client decides what is
                // sent.
                Application.OpenURL(uri);

                Debug.LogFormat("--- LOG SENT TO {0} ---", m_defaultEmail);
            }
        }

        public static string GetEscapeURL(string url)
        {
            // EscapeURL encodes spaces as "+", which mail clients show literally in mailto fields,
            // so they become %20; e.g. "Log Report" becomes "Log%20Report".
            return WWW.EscapeURL(url).Replace("+", "%20");
        }

        public virtual void CopyToClipboard()
        {
            if (m_allowInRelease || Debug.isDebugBuild)
            {
                sb = new StringBuilder();
                for (int i = 0; i < logs.Count; ++i)
                {
                    sb.AppendLine(string.Format("[{0}] {1}", logs[i].type, logs[i].message));
                    sb.AppendLine(logs[i].stackTrace);
                }

                // TextEditor is used only as a route to the system clipboard: select all, then
                // Copy.
                TextEditor editor = new TextEditor();
                editor.text = sb.ToString();
                editor.SelectAll();
                editor.Copy();
            }
        }
    }
}
