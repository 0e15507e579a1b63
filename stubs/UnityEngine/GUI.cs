// Stand-in for Unity's immediate-mode GUI bits (GUI, GUIStyle, GUIUtility, TextEditor, Gizmos),
// written for this project's build. Nothing is drawn here: a label drawn in OnGUI is kept as its
// text for the frame (for the host's view of the screen), Gizmos draw nothing, and the clipboard
// is a string in the process. Text layout is in UI/Text.cs.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUIStyle
    {
    }

    public static class GUI
    {
        /// <summary>The labels drawn by the last frame's OnGUI calls.</summary>
        public static readonly List<string> Labels = new List<string>();

        public static void Label(Rect position, string text, GUIStyle style)
        {
            Labels.Add(text);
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
}
