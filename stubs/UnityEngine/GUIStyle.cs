// Stands in for UnityEngine's GUIStyle, GUIStyleState, RectOffset and GUISkin; text sizes are estimated.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class RectOffset
    {
        public int left { get; set; }
        public int right { get; set; }
        public int top { get; set; }
        public int bottom { get; set; }
        public int horizontal => left + right;
        public int vertical => top + bottom;

        public RectOffset() { }
        public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
        internal RectOffset Copy() => new RectOffset(left, right, top, bottom);
    }

    public class GUIStyleState
    {
        public Texture2D background { get; set; }
        public Color textColor { get; set; } = Color.black;
        internal GUIStyleState Copy() => new GUIStyleState { background = background, textColor = textColor };
    }

    public class GUIStyle
    {
        private static readonly GUIStyle s_none = new GUIStyle { name = "none" };

        public string name { get; set; } = string.Empty;
        public GUIStyleState normal { get; set; } = new GUIStyleState();
        public GUIStyleState hover { get; set; } = new GUIStyleState();
        public GUIStyleState active { get; set; } = new GUIStyleState();
        /// <summary>0 means the default size (14).</summary>
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public TextAnchor alignment { get; set; }
        public bool wordWrap { get; set; }
        public bool richText { get; set; }
        public float fixedWidth { get; set; }
        public float fixedHeight { get; set; }
        public bool stretchWidth { get; set; } = true;
        public RectOffset margin { get; set; } = new RectOffset();
        public RectOffset padding { get; set; } = new RectOffset();
        public RectOffset border { get; set; } = new RectOffset();
        public RectOffset overflow { get; set; } = new RectOffset();

        public static GUIStyle none => s_none;

        public GUIStyle() { }

        public GUIStyle(GUIStyle other)
        {
            name = other.name; normal = other.normal.Copy(); hover = other.hover.Copy(); active = other.active.Copy();
            fontSize = other.fontSize; fontStyle = other.fontStyle; alignment = other.alignment;
            wordWrap = other.wordWrap; richText = other.richText; fixedWidth = other.fixedWidth; fixedHeight = other.fixedHeight;
            stretchWidth = other.stretchWidth; margin = other.margin.Copy(); padding = other.padding.Copy();
            border = other.border.Copy(); overflow = other.overflow.Copy();
        }

        /// <summary>A style name used in place of a style means that style of the current skin.</summary>
        public static implicit operator GUIStyle(string str) => GUI.skin.GetStyle(str);

        /// <summary>
        /// With fontSize 0 a character counts as 7.7 pixels and a line as 18.2, so a 10-character
        /// line measures 77 wide, whereas Unity measures the font's actual glyphs.
        /// </summary>
        private float CharWidth => 0.55f * (fontSize > 0 ? fontSize : 14);
        private float LineHeight => 1.3f * (fontSize > 0 ? fontSize : 14);
        private static string[] Lines(GUIContent content) => (content?.text ?? string.Empty).Split('\n');

        public Vector2 CalcSize(GUIContent content)
        {
            string[] lines = Lines(content);
            int longest = 0;
            foreach (string line in lines)
            {
                longest = Math.Max(longest, line.Length);
            }
            return new Vector2(fixedWidth > 0f ? fixedWidth : longest * CharWidth + padding.horizontal,
                fixedHeight > 0f ? fixedHeight : lines.Length * LineHeight + padding.vertical);
        }

        public float CalcHeight(GUIContent content, float width)
        {
            if (fixedHeight > 0f)
            {
                return fixedHeight;
            }
            // Wrapping splits by character count, not at words as Unity does: at width 100 with no
            // padding 12 characters fit, so a 30-character line takes 3 lines, 54.6 high.
            int perLine = Math.Max(1, (int)((width - padding.horizontal) / CharWidth));
            int count = 0;
            foreach (string line in Lines(content))
            {
                count += wordWrap ? Math.Max(1, (line.Length + perLine - 1) / perLine) : 1;
            }
            return count * LineHeight + padding.vertical;
        }

        public void CalcMinMaxWidth(GUIContent content, out float minWidth, out float maxWidth)
        {
            maxWidth = CalcSize(content).x;
            minWidth = maxWidth;
            if (wordWrap && fixedWidth <= 0f)
            {
                int longestWord = 0;
                foreach (string word in (content?.text ?? string.Empty).Split(' ', '\n'))
                {
                    longestWord = Math.Max(longestWord, word.Length);
                }
                minWidth = longestWord * CharWidth + padding.horizontal;
            }
        }

        public Vector2 CalcScreenSize(Vector2 contentSize) =>
            new Vector2(fixedWidth > 0f ? fixedWidth : Mathf.Ceil(contentSize.x + padding.horizontal),
                fixedHeight > 0f ? fixedHeight : Mathf.Ceil(contentSize.y + padding.vertical));
    }

    /// <summary>A skin answers every style name with a default style of that name (made once, then kept).</summary>
    public class GUISkin : ScriptableObject
    {
        private readonly Dictionary<string, GUIStyle> m_styles = new Dictionary<string, GUIStyle>(StringComparer.OrdinalIgnoreCase);

        public GUIStyle GetStyle(string styleName)
        {
            // Unity reports a missing style and returns GUIStyle.none, but here any unknown name
            // gets a new style, kept for later lookups.
            if (!m_styles.TryGetValue(styleName, out GUIStyle style))
            {
                style = new GUIStyle { name = styleName };
                string lower = styleName.ToLowerInvariant();
                if (lower.StartsWith("verticalscrollbar"))
                {
                    style.fixedWidth = 15f;
                }
                else if (lower.StartsWith("horizontalscrollbar"))
                {
                    style.fixedHeight = 15f;
                }
                m_styles[styleName] = style;
            }
            return style;
        }

        public GUIStyle box => GetStyle("box");
        public GUIStyle label => GetStyle("label");
        public GUIStyle textField => GetStyle("textfield");
        public GUIStyle toggle => GetStyle("toggle");
        public GUIStyle horizontalSlider => GetStyle("horizontalslider");
        public GUIStyle verticalScrollbar => GetStyle("verticalscrollbar");
        public GUIStyle verticalScrollbarThumb => GetStyle("verticalscrollbarthumb");
    }
}
