/*
 * Renders captured log entries into one UI Text as a window of maxLines lines, one line per entry,
 * with a scrollbar that moves the window. Log and warning entries can be hidden, and messages can
 * be matched against a case-insensitive substring. While any of these filters is active, a
 * separate filteredLogs list is kept and DisplayedLogs switches to it. Each setter rebuilds that
 * list, refreshes the scrollbar and resets the position, while OnLogAdded appends new entries one
 * at a time. The displayed entries can also be emailed or copied along with their stack traces.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;


namespace Alvotia.Debugging
{
	public class LogTextUI : LogText
	{
		[SerializeField]
		private Text uiText;

		[SerializeField]
		private Scrollbar uiScrollbar;

		[SerializeField]
		private int maxLines;

		/// <summary>
		/// Index into DisplayedLogs of the top visible entry. UpdateText shows entries firstLine
		/// through firstLine + maxLines - 1.
		/// </summary>
		private int firstLine;

		/// <summary>
		/// UpdateText indexes this table directly by entry type, and it covers all five LogType
		/// values.
		/// </summary>
		private static readonly Dictionary<LogType, Color> logTypeColors = new Dictionary<LogType, Color> {
			{ LogType.Assert, Color.white },
			{ LogType.Error, Color.red },
			{ LogType.Exception, Color.red },
			{ LogType.Log, Color.white },
			{ LogType.Warning, Color.yellow }
		};


		// Filtered logs
		protected List<LogText.Log> filteredLogs = new List<LogText.Log>();

		private System.Text.StringBuilder sb = new System.Text.StringBuilder();

		// Switches
		protected bool m_showLogs = true;
		protected bool m_showWarnings = true;

		protected string m_filter = string.Empty;


		#region Filtered Logs
		private void CreateFilteredLogsList()
		{
			filteredLogs.Clear ();

			// With no filter active the list stays empty, because DisplayedLogs then reads logs
			// directly.
			if(IsFiltered) {
				for (int i = 0; i < logs.Count; ++i)
				{
					if (logs[i].type == LogType.Log && !m_showLogs)
						continue;

					if (logs[i].type == LogType.Warning && !m_showWarnings)
						continue;

					if(!string.IsNullOrEmpty(m_filter)) {
						// Both sides are lowercased so case is ignored, e.g. filter "Net" matches
						// "network timeout".
						if(!logs[i].message.ToLower().Contains(m_filter.ToLower()))
							continue;
					}
					
					filteredLogs.Add (logs[i]);
				}
			}
		}

		private bool IsFiltered
		{
			get 
			{
				// True if either type is hidden or filter text is set. This decides which list
				// DisplayedLogs returns.
				return !m_showLogs || !m_showWarnings || !string.IsNullOrEmpty(m_filter);
			}
		}

		private IList<LogText.Log> DisplayedLogs
		{
			get 
			{
				return IsFiltered ? filteredLogs.AsReadOnly() : logs.AsReadOnly();
			}
		}
		#endregion Filtered Logs


		#region Unity Methods
		protected override void Awake()
		{
			base.Awake();

			if (uiText == null)
			{
				uiText = GetComponentInChildren<Text>();
			}

			if (uiScrollbar == null)
			{
				uiScrollbar = GetComponentInChildren<Scrollbar>();
			}

			// Overflow stops long entries from wrapping into extra lines, so each entry takes one
			// line.
			uiText.horizontalOverflow = HorizontalWrapMode.Overflow;

			// When maxLines is unset it is estimated from the rect height. E.g. fontSize 20 on a
			// font of size 40 gives a ratio of 0.5; with lineSpacing 1 and a font lineHeight of
			// 50, each line is 25 units, so a 200-unit rect fits 8 lines.
			if (maxLines <= 0)
			{
				float gratio = (float)uiText.fontSize / (float)uiText.font.fontSize;
				float lineHeight = gratio * uiText.lineSpacing * uiText.font.lineHeight;
				
				maxLines = Mathf.FloorToInt(uiText.rectTransform.rect.height / lineHeight);
			}

			// Starts as a full-size, disabled scrollbar until there are more entries than lines.
			uiScrollbar.size = 1.0f;
			uiScrollbar.value = 1.0f;
			uiScrollbar.enabled = false;
		}

		private void OnEnable()
		{
			// The listener is attached only while the component is enabled, so the scrollbar
			// drives handleScroll only then.
			uiScrollbar.onValueChanged.AddListener(handleScroll);
		}

		private void OnDisable()
		{
			uiScrollbar.onValueChanged.RemoveListener(handleScroll);
		}
		#endregion Unity Methods

		// Updates output text when scrollbar is scrolled.
		private void handleScroll(float amount)
		{
			if (DisplayedLogs.Count > maxLines)
			{
				// Maps the scrollbar value onto the first visible entry. E.g. 30 entries, 10 lines
				// and a value of 0.4 give round(0.4 * 21) = 8.
				firstLine = Mathf.RoundToInt(uiScrollbar.value * (DisplayedLogs.Count - maxLines + 1));
			}
			else
			{
				firstLine = 0;
			}

			UpdateText();
		}

		private void ResetScrollPosition()
		{
			if (DisplayedLogs.Count > maxLines)
			{
				// Jumps to the end when the entries overflow the window, else to the top.
				// handleScroll then recomputes firstLine and redraws.
				uiScrollbar.value = 1.0f;
			}
			else
			{
				uiScrollbar.value = 0.0f;
			}

			handleScroll(uiScrollbar.value);
		}

		// Is called when a new log is generated.
		protected override void OnLogAdded(string message, string stackTrace, LogType type)
		{
			// While filtering, the newest entry (already last in logs) joins filteredLogs only if
			// it passes the same checks as CreateFilteredLogsList. A rejected entry returns before
			// any redraw.
			if (IsFiltered) 
			{
				if (type == LogType.Log && !m_showLogs)
					return;

				if (type == LogType.Warning && !m_showWarnings)
					return;

				if(!string.IsNullOrEmpty(m_filter)) {
					if(!message.ToLower().Contains(m_filter.ToLower()))
						return;
				}
				
				filteredLogs.Add (logs[logs.Count - 1]);
			}

			UpdateScrollBar();

			// Once the window is full, moving firstLine down by one keeps the newest entry in
			// view.
			if (DisplayedLogs.Count > maxLines)
			{
				++firstLine;
			}

			UpdateText();
		}

		private void UpdateScrollBar()
		{
			if (DisplayedLogs.Count > maxLines)
			{
				// The handle size is the visible fraction, e.g. 10 lines of 40 entries gives 0.25.
				uiScrollbar.size = (float)maxLines / (float)DisplayedLogs.Count;
				uiScrollbar.numberOfSteps = maxLines - DisplayedLogs.Count + 1;
				uiScrollbar.enabled = true;
			}
			else
			{
				uiScrollbar.size = 1.0f;
				uiScrollbar.value = 1.0f;
				uiScrollbar.enabled = false;
			}
		}

		// Is called after logs are cleared.
		protected override void OnLogCleared()
		{
			// Resets the scroll state before UpdateScrollBar recomputes it from the now-empty
			// list.
			firstLine = 0;
			uiScrollbar.size = 1.0f;
			uiScrollbar.value = 1.0f;
			uiScrollbar.enabled = false;

			UpdateScrollBar();
			UpdateText();
		}

		// Updates output text.
		private void UpdateText()
		{
			// Empties the shared builder instead of allocating a new one on each redraw.
			sb.Remove(0, sb.Length);

			for (int i = firstLine; i < DisplayedLogs.Count && i < firstLine + maxLines; ++i)
			{
				if (uiText.supportRichText)
				{
					// With rich text on, each entry is wrapped in a colour tag chosen by its type.
					// Only the first line of the message is shown in either branch.
					sb.AppendLine(string.Format("<color=#{0}>{1}: {2}</color>", ColorUtility.ToHtmlStringRGBA(logTypeColors[DisplayedLogs [i].type]), DisplayedLogs[i].type, GetFirstLine(DisplayedLogs[i].message)));
				}
				else
				{
					sb.AppendLine(string.Format("{0}: {1}", DisplayedLogs [i].type, GetFirstLine(DisplayedLogs[i].message)));
				}
			}

			uiText.text = sb.ToString();
		}

		// Returns only the first line of multiline strings.
		private string GetFirstLine(string line)
		{
			// E.g. "Error\nat Foo()" becomes "Error".
			int newline = line.IndexOf('\n');

			if (newline < 0)
				return line;

			return line.Substring(0, newline);
		}

		// Sets the filter to given string and rebuild the log.
		public void SetFilter(string filter) 
		{
			// Order matters: the filtered list is rebuilt first, then the scrollbar is sized, then
			// the position is reset, which redraws through handleScroll.
			m_filter = filter;

			CreateFilteredLogsList ();
			UpdateScrollBar ();
			ResetScrollPosition ();
		}

		public void SetLogVisibility(bool visible) 
		{
			m_showLogs = visible;

			CreateFilteredLogsList ();
			UpdateScrollBar ();
			ResetScrollPosition ();
		}

		public void SetWarningVisibility(bool visible) 
		{
			m_showWarnings = visible;

			CreateFilteredLogsList ();
			UpdateScrollBar ();
			ResetScrollPosition ();
		}

		public override void Email()
		{
			// Runs only in debug builds, unless m_allowInRelease is set.
			if (m_allowInRelease || Debug.isDebugBuild)
			{
				sb = new System.Text.StringBuilder();

				for (int i = 0; i < DisplayedLogs.Count; ++i) {
					// Exports every displayed entry with its full message and stack trace, unlike
					// the on-screen view, which shows first lines only.
					sb.AppendLine(string.Format("[{0}] {1}", DisplayedLogs[i].type, DisplayedLogs[i].message));
					sb.AppendLine(DisplayedLogs[i].stackTrace);
				}

				// The subject combines product name, platform, version and local time. Subject and
				// body are both escaped with LogText.GetEscapeURL before the mailto link is built.
				string subject = string.Format("{0} ({1} {2}) [{3}]", Application.productName, Application.platform, Application.version, string.Format(System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));

				// Send log via email.
				string email = "mailto:" + m_defaultEmail + "?subject=" + LogText.GetEscapeURL(subject)+ "&body=" + LogText.GetEscapeURL(sb.ToString());

				Application.OpenURL(email);

				Debug.LogFormat("--- LOG SENT TO {0} ---", m_defaultEmail);
			}
		}

		public override void CopyToClipboard()
		{
			if (m_allowInRelease || Debug.isDebugBuild)
			{
				sb = new System.Text.StringBuilder();

				for (int i = 0; i < DisplayedLogs.Count; ++i) {
					sb.AppendLine(string.Format("[{0}] {1}", DisplayedLogs[i].type, DisplayedLogs[i].message));
					sb.AppendLine(DisplayedLogs[i].stackTrace);
				}

				// A TextEditor is used only for its Copy of the selected text to the system
				// clipboard.
				TextEditor te = new TextEditor();
				te.text = sb.ToString();
				te.SelectAll();
				te.Copy();
			}
		}
	}	
}
