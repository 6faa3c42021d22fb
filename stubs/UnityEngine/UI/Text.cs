// Stand-in for UnityEngine.UI's Text and UnityEngine's TextGenerator, TextGenerationSettings, UILineInfo, TextAnchor and wrap modes (the Unity engine is not available here): state only; line breaks are a plain estimate (a character is half the font size wide).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum HorizontalWrapMode { Wrap, Overflow }
    public enum VerticalWrapMode { Truncate, Overflow }

    public struct UILineInfo
    {
        public int startCharIdx;
        public int height;
        public float topY;
        public float leading;
    }

    public struct TextGenerationSettings
    {
        public Font font;
        public Color color;
        public int fontSize;
        public float lineSpacing;
        public bool richText;
        public float scaleFactor;
        public FontStyle fontStyle;
        public TextAnchor textAnchor;
        public bool resizeTextForBestFit;
        public int resizeTextMinSize;
        public int resizeTextMaxSize;
        public bool updateBounds;
        public VerticalWrapMode verticalOverflow;
        public HorizontalWrapMode horizontalOverflow;
        public Vector2 generationExtents;
        public Vector2 pivot;
        public bool generateOutOfBounds;
    }

    public sealed class TextGenerator
    {
        readonly List<UILineInfo> lineList = new List<UILineInfo>();
        public IList<UILineInfo> lines { get { return lineList; } }
        public int lineCount { get { return lineList.Count; } }

        // Greedy word wrap at the extents' width, breaking also at each '\n' (which stays on its line).
        public bool Populate(string str, TextGenerationSettings settings)
        {
            // Unity measures each glyph from the font and gives rich-text tags no width. This stub
            // ignores font, fontStyle, richText and scaleFactor, so tag characters count toward a
            // line's length.
            lineList.Clear();
            str = str ?? "";
            int size = Math.Max(1, settings.fontSize);
            float charWidth = size * 0.5f;
            int maxChars = settings.horizontalOverflow == HorizontalWrapMode.Wrap && settings.generationExtents.x > 0f
                ? Math.Max(1, (int)(settings.generationExtents.x / charWidth)) : int.MaxValue;
            float lineHeight = size * (settings.lineSpacing == 0f ? 1f : settings.lineSpacing);
            int start = 0;
            while (true)
            {
                int end = str.IndexOf('\n', start);
                int paraEnd = end < 0 ? str.Length : end;
                int lineStart = start;
                while (paraEnd - lineStart > maxChars)
                {
                    int space = str.LastIndexOf(' ', lineStart + maxChars, maxChars);
                    int next = space > lineStart ? space + 1 : lineStart + maxChars;
                    AddLine(lineStart, size, lineHeight);
                    lineStart = next;
                }
                AddLine(lineStart, size, lineHeight);
                if (end < 0) break;
                start = end + 1;
            }
            return true;
        }

        // Unwrapped: the widest line; as many lines as the text has, at the line spacing.
        public float GetPreferredWidth(string str, TextGenerationSettings settings)
        {
            // Unity lays the text out through the font, with style and rich text applied. Here
            // only the longest run between '\n' characters counts, so a 10-character line at size
            // 14 gives 70.
            int longest = 0;
            foreach (string line in (str ?? "").Split('\n')) longest = Math.Max(longest, line.Length);
            return longest * Math.Max(1, settings.fontSize) * 0.5f;
        }

        void AddLine(int start, int size, float lineHeight)
        {
            lineList.Add(new UILineInfo { startCharIdx = start, height = size, topY = -lineList.Count * lineHeight, leading = lineHeight - size });
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        [SerializeField] protected string m_Text = "";
        TextGenerator generator;
        int generatorOwner;

        /// <summary>
        /// Unity's setter also marks the text for redraw and layout rebuild; this one only stores
        /// the value.
        /// </summary>
        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
        public Font font { get; set; }
        public int fontSize { get; set; } = 14;
        public FontStyle fontStyle { get; set; }
        public TextAnchor alignment { get; set; }
        public float lineSpacing { get; set; } = 1f;
        public bool supportRichText { get; set; } = true;
        public bool resizeTextForBestFit { get; set; }
        public int resizeTextMinSize { get; set; } = 10;
        public int resizeTextMaxSize { get; set; } = 40;
        public HorizontalWrapMode horizontalOverflow { get; set; }
        public VerticalWrapMode verticalOverflow { get; set; }

        // One generator per Text (a copy made by Instantiate gets its own).
        public TextGenerator cachedTextGenerator
        {
            get { if (generator == null || generatorOwner != GetInstanceID()) { generator = new TextGenerator(); generatorOwner = GetInstanceID(); } return generator; }
        }

        public TextGenerationSettings GetGenerationSettings(Vector2 extents)
        {
            return new TextGenerationSettings
            {
                font = font, color = color, fontSize = fontSize, lineSpacing = lineSpacing, richText = supportRichText, scaleFactor = 1f,
                fontStyle = fontStyle, textAnchor = alignment, resizeTextForBestFit = resizeTextForBestFit, resizeTextMinSize = resizeTextMinSize,
                resizeTextMaxSize = resizeTextMaxSize, updateBounds = false, verticalOverflow = verticalOverflow, horizontalOverflow = horizontalOverflow,
                generationExtents = extents, pivot = rectTransform != null ? rectTransform.pivot : new Vector2(0.5f, 0.5f), generateOutOfBounds = false
            };
        }
    }
}
