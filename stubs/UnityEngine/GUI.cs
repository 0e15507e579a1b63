// Stand-in for Unity's immediate-mode GUI bits (GUI, GUIStyle, GUIUtility, TextEditor, Gizmos) and
// text layout (TextGenerator, TextGenerationSettings, UILineInfo, HorizontalWrapMode,
// VerticalWrapMode), written for this project's build. Nothing is drawn here, so GUI and Gizmos
// calls draw nothing; the clipboard is a string in the process; the text generator breaks text
// into lines as a fixed-advance font would (each character half the font size wide).
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUIStyle
    {
    }

    public static class GUI
    {
        public static void Label(Rect position, string text, GUIStyle style)
        {
        }
    }

    public static class GUIUtility
    {
        public static string systemCopyBuffer { get; set; } = "";
    }

    public class TextEditor
    {
        private int m_selectStart;
        private int m_selectEnd;

        public string text { get; set; } = "";

        public void SelectAll()
        {
            m_selectStart = 0;
            m_selectEnd = text.Length;
        }

        public void Copy()
        {
            int start = Mathf.Clamp(Mathf.Min(m_selectStart, m_selectEnd), 0, text.Length);
            int end = Mathf.Clamp(Mathf.Max(m_selectStart, m_selectEnd), 0, text.Length);
            if (end > start)
            {
                GUIUtility.systemCopyBuffer = text.Substring(start, end - start);
            }
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }
    }

    public enum HorizontalWrapMode
    {
        Wrap = 0,
        Overflow = 1
    }

    public enum VerticalWrapMode
    {
        Truncate = 0,
        Overflow = 1
    }

    public struct TextGenerationSettings
    {
        public int fontSize;
        public float scaleFactor;
        public Vector2 generationExtents;
        public HorizontalWrapMode horizontalOverflow;
        public VerticalWrapMode verticalOverflow;
    }

    public struct UILineInfo
    {
        public int startCharIdx;
    }

    public sealed class TextGenerator
    {
        private readonly List<UILineInfo> m_lines = new List<UILineInfo>();

        public IList<UILineInfo> lines
        {
            get { return m_lines; }
        }

        public int lineCount
        {
            get { return m_lines.Count; }
        }

        /// <summary>Breaks the text into lines: at each newline and, when wrapping, at the last
        /// space that keeps a line within the width (a word wider than the line is cut).</summary>
        public bool Populate(string str, TextGenerationSettings settings)
        {
            m_lines.Clear();
            str = str ?? "";
            int fontSize = settings.fontSize > 0 ? settings.fontSize : 14;
            float advance = fontSize * 0.5f * (settings.scaleFactor > 0.0f ? settings.scaleFactor : 1.0f);
            int perLine = settings.horizontalOverflow == HorizontalWrapMode.Wrap && settings.generationExtents.x > 0.0f
                ? Mathf.Max(1, Mathf.FloorToInt(settings.generationExtents.x / advance))
                : int.MaxValue;
            int start = 0;
            while (true)
            {
                AddLine(start);
                int newline = str.IndexOf('\n', start);
                int end = newline < 0 ? str.Length : newline;
                if (end - start > perLine)
                {
                    int space = str.LastIndexOf(' ', start + perLine, perLine);
                    start = space > start ? space + 1 : start + perLine;
                    continue;
                }
                if (newline < 0)
                {
                    return true;
                }
                start = newline + 1;
            }
        }

        private void AddLine(int start)
        {
            UILineInfo line;
            line.startCharIdx = start;
            m_lines.Add(line);
        }
    }
}
