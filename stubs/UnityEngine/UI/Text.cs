// Stand-in for Unity's UnityEngine.UI.Text: plain state, sizes measured by a simple glyph-width rule (headless engine for .NET; not Unity's code).
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace UnityEngine.UI
{
    public class Text : MaskableGraphic, ILayoutElement
    {
        private static readonly Regex s_RichTag = new Regex("</?(b|i|size|color|material|quad)(=[^>]*)?>", RegexOptions.Compiled);

        [SerializeField]
        protected string m_Text = string.Empty;
        [SerializeField]
        private Font m_Font;
        [SerializeField]
        private int m_FontSize = 14;

        public virtual string text
        {
            get { return m_Text; }
            set
            {
                string v = value ?? string.Empty;
                if (m_Text != v)
                {
                    m_Text = v;
                    SetLayoutDirty();
                }
            }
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

        public virtual float preferredWidth
        {
            get
            {
                float max = 0f;
                foreach (string line in VisibleText.Split('\n'))
                {
                    max = Mathf.Max(max, Measure(line));
                }
                return max;
            }
        }

        public virtual float preferredHeight
        {
            get
            {
                float width = rectTransform != null ? rectTransform.rect.width : 0f;
                bool wrap = width > 0f;
                int lines = 0;
                foreach (string line in VisibleText.Split('\n'))
                {
                    lines += wrap ? WrappedLineCount(line, width) : 1;
                }
                // Height here is the line count times fontSize, and it wraps whenever the rect has
                // width. Unity uses the font's line height and line spacing, and it wraps only
                // when horizontal overflow is Wrap.
                return lines * m_FontSize;
            }
        }

        private string VisibleText
        {
            get { return s_RichTag.Replace(m_Text, string.Empty); }
        }

        /// <summary>
        /// Widths here follow a fixed rule, not the font: a char below U+2E80 is half fontSize wide
        /// and any other is a full fontSize, so "ab" at size 14 measures 14. Unity measures with
        /// the font's own glyph metrics.
        /// </summary>
        private float GlyphWidth(char c)
        {
            return c >= 0x2E80 ? m_FontSize : m_FontSize * 0.5f;
        }

        private float Measure(string line)
        {
            float w = 0f;
            foreach (char c in line)
            {
                w += GlyphWidth(c);
            }
            return w;
        }

        private int WrappedLineCount(string line, float width)
        {
            int count = 1;
            float x = 0f;
            foreach (char c in line)
            {
                float g = GlyphWidth(c);
                if (x > 0f && x + g > width)
                {
                    count++;
                    x = 0f;
                }
                x += g;
            }
            return count;
        }
    }
}
