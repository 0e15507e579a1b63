// Stand-in for Unity's UnityEngine.UI.Text with the text layout types it uses (Font,
// TextGenerator, TextGenerationSettings, UILineInfo, HorizontalWrapMode), written for this
// project's build. Nothing is drawn; lines are broken with a plain metric: every character is
// half the font size wide, and a line is fontSize * lineSpacing * (font.lineHeight / font.fontSize)
// high. Rich-text tags take no width when rich text is on.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Font : Object
    {
        [SerializeField] private int m_FontSize = 16;
        [SerializeField] private float m_LineHeight = 19.0f;

        internal static readonly Font Default = new Font { name = "Arial" };

        /// <summary>The size the font's metrics are given for.</summary>
        public int fontSize
        {
            get { return m_FontSize; }
        }

        /// <summary>The height of a line at fontSize.</summary>
        public float lineHeight
        {
            get { return m_LineHeight; }
        }
    }

    public enum HorizontalWrapMode
    {
        Wrap = 0,
        Overflow = 1
    }

    public struct TextGenerationSettings
    {
        public Font font;
        public int fontSize;
        public float lineSpacing;
        public bool richText;
        public HorizontalWrapMode horizontalOverflow;
        public Vector2 generationExtents;
    }

    public struct UILineInfo
    {
        public int startCharIdx;
        public int height;
    }

    public sealed class TextGenerator
    {
        private readonly List<UILineInfo> m_Lines = new List<UILineInfo>();

        public IList<UILineInfo> lines
        {
            get { return m_Lines; }
        }

        public int lineCount
        {
            get { return m_Lines.Count; }
        }

        /// <summary>Breaks str into lines for the settings; a line starts after '\n' or where it would overflow the width.</summary>
        public bool Populate(string str, TextGenerationSettings settings)
        {
            m_Lines.Clear();
            str = str ?? string.Empty;
            Font font = settings.font != null ? settings.font : Font.Default;
            // The line height comes from this stub's own font metric fields, not from the font's
            // glyph data as in Unity, so the result is a fixed ratio of fontSize and lineSpacing.
            int lineHeight = Mathf.RoundToInt(settings.fontSize * settings.lineSpacing * font.lineHeight / font.fontSize);
            float charWidth = settings.fontSize * 0.5f;
            bool wrap = settings.horizontalOverflow == HorizontalWrapMode.Wrap;
            int start = 0;
            int lastSpace = -1;
            float width = 0.0f;
            m_Lines.Add(new UILineInfo { startCharIdx = 0, height = lineHeight });
            for (int i = 0; i < str.Length; ++i)
            {
                char c = str[i];
                if (c == '\n')
                {
                    start = i + 1;
                    lastSpace = -1;
                    width = 0.0f;
                    m_Lines.Add(new UILineInfo { startCharIdx = start, height = lineHeight });
                    continue;
                }
                if (settings.richText && c == '<')
                {
                    int close = str.IndexOf('>', i);
                    if (close > i)
                    {
                        i = close;
                        continue;
                    }
                }
                if (c == ' ')
                {
                    lastSpace = i;
                }
                width += charWidth;
                if (wrap && width > settings.generationExtents.x && i > start && c != ' ')
                {
                    start = lastSpace >= start ? lastSpace + 1 : i;
                    lastSpace = -1;
                    width = (i - start + 1) * charWidth;
                    m_Lines.Add(new UILineInfo { startCharIdx = start, height = lineHeight });
                }
            }
            // This stub always reports success, while Unity's Populate can return false when
            // generation fails.
            return true;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        [SerializeField] private Font m_Font = Font.Default;
        [SerializeField] private int m_FontSize = 14;
        [SerializeField] private float m_LineSpacing = 1.0f;
        [SerializeField] private bool m_RichText = true;
        [SerializeField] private HorizontalWrapMode m_HorizontalOverflow = HorizontalWrapMode.Wrap;
        [SerializeField] private string m_Text = string.Empty;
        private TextGenerator m_LayoutGenerator;

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? string.Empty; }
        }

        public Font font
        {
            get { return m_Font; }
            set { m_Font = value; }
        }

        public int fontSize
        {
            get { return m_FontSize; }
            set { m_FontSize = value; }
        }

        public float lineSpacing
        {
            get { return m_LineSpacing; }
            set { m_LineSpacing = value; }
        }

        public bool supportRichText
        {
            get { return m_RichText; }
            set { m_RichText = value; }
        }

        public HorizontalWrapMode horizontalOverflow
        {
            get { return m_HorizontalOverflow; }
            set { m_HorizontalOverflow = value; }
        }

        public TextGenerationSettings GetGenerationSettings(Vector2 extents)
        {
            // Only these fields are filled here, while Unity's version also sets colour,
            // alignment, pivot, scale factor and other settings.
            return new TextGenerationSettings
            {
                font = m_Font,
                fontSize = m_FontSize,
                lineSpacing = m_LineSpacing,
                richText = m_RichText,
                horizontalOverflow = m_HorizontalOverflow,
                generationExtents = extents
            };
        }

        /// <summary>The current text laid out in the width of the rectangle.</summary>
        public TextGenerator cachedTextGeneratorForLayout
        {
            get
            {
                if (m_LayoutGenerator == null)
                {
                    m_LayoutGenerator = new TextGenerator();
                }
                // Unity's getter only returns the cached generator for the caller to populate.
                // This stub instead repopulates it with the current text at the rectangle's width
                // on every read.
                m_LayoutGenerator.Populate(m_Text, GetGenerationSettings(new Vector2(rectTransform.rect.width, 0.0f)));
                return m_LayoutGenerator;
            }
        }

        /// <summary>The height the text needs at the rectangle's width (what a layout asks for).</summary>
        internal float PreferredHeight
        {
            get
            {
                float h = 0.0f;
                foreach (UILineInfo line in cachedTextGeneratorForLayout.lines)
                {
                    h += line.height;
                }
                return h;
            }
        }
    }
}
