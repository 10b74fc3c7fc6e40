// Stand-in for NGUI's UIFont (project-modified for UIFontSet): measures, wraps and lays out text with a fixed glyph-width model.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Measuring model (there is no bitmap font): a character below U+0080 is size / 2 pixels wide,
/// any other character is size pixels wide, and horizontalSpacing is added after every glyph. A
/// line is size + verticalSpacing pixels high. Characters that no font of the set covers are
/// skipped, and with encoding on, [rrggbb] and [-] colour tags take no room.
/// </summary>
public class UIFont : MonoBehaviour
{
    public enum Alignment
    {
        Left,
        Center,
    }

    [SerializeField] int mSize = 16;
    [SerializeField] int mSpacingX = 0;
    [SerializeField] int mSpacingY = 0;
    [SerializeField] int mCharRangeMin = 0;
    [SerializeField] int mCharRangeMax = 0xFFFF;

    /// <summary>
    /// Line height of the font in pixels.
    /// </summary>
    public int size
    {
        get { return mSize; }
    }

    public int horizontalSpacing
    {
        get { return mSpacingX; }
        set { mSpacingX = value; }
    }

    public int verticalSpacing
    {
        get { return mSpacingY; }
        set { mSpacingY = value; }
    }

    /// <summary>
    /// Whether the character code lies in the range this font draws (inclusive).
    /// </summary>
    public bool InCharRange(int c)
    {
        return c >= mCharRangeMin && c <= mCharRangeMax;
    }

    int GlyphWidth(char c)
    {
        return (c < 0x80) ? Mathf.Max(1, mSize / 2) : mSize;
    }

    bool HasGlyph(char c, UIFontSet fontSet)
    {
        int index;
        return fontSet.getUIFontByChar(c, out index) != null;
    }

    /// <summary>
    /// Length of the colour tag starting at index ([-] is 3, [rrggbb] is 8), or 0 when there is
    /// none. With a colour stack given, [rrggbb] pushes the colour (keeping the current alpha) and
    /// [-] pops one.
    /// </summary>
    static int ParseSymbol(string text, int index, List<Color> colors)
    {
        int length = text.Length;
        if (text[index] != '[' || index + 2 >= length) return 0;

        if (text[index + 1] == '-')
        {
            if (text[index + 2] != ']') return 0;
            if (colors != null && colors.Count > 1) colors.RemoveAt(colors.Count - 1);
            return 3;
        }

        if (index + 7 < length && text[index + 7] == ']')
        {
            if (colors != null)
            {
                Color c = new Color(
                    HexByte(text, index + 1) / 255f,
                    HexByte(text, index + 3) / 255f,
                    HexByte(text, index + 5) / 255f,
                    colors[colors.Count - 1].a);
                colors.Add(c);
            }
            return 8;
        }
        return 0;
    }

    static int HexByte(string text, int index)
    {
        return (HexDigit(text[index]) << 4) | HexDigit(text[index + 1]);
    }

    static int HexDigit(char ch)
    {
        if (ch >= '0' && ch <= '9') return ch - '0';
        if (ch >= 'a' && ch <= 'f') return ch - 'a' + 10;
        if (ch >= 'A' && ch <= 'F') return ch - 'A' + 10;
        return 0;
    }

    /// <summary>
    /// Size of the printed text divided by the font size: x is the widest line, y the line count
    /// times (size + verticalSpacing) / size. Empty text gives zero.
    /// </summary>
    public Vector2 CalculatePrintedSize(string text, bool encoding, UIFontSet fontSet)
    {
        if (string.IsNullOrEmpty(text) || mSize <= 0) return Vector2.zero;

        int lineHeight = mSize + mSpacingY;
        int maxX = 0;
        int x = 0;
        int y = 0;

        for (int i = 0; i < text.Length; ++i)
        {
            char c = text[i];

            if (c == '\n')
            {
                if (x > maxX) maxX = x;
                x = 0;
                y += lineHeight;
                continue;
            }
            if (c < ' ') continue;

            if (encoding && c == '[')
            {
                int n = ParseSymbol(text, i, null);
                if (n > 0)
                {
                    i += n - 1;
                    continue;
                }
            }

            if (!HasGlyph(c, fontSet)) continue;
            x += GlyphWidth(c) + mSpacingX;
        }

        if (x > maxX) maxX = x;
        return new Vector2(maxX, y + lineHeight) / mSize;
    }

    /// <summary>
    /// Breaks text into lines of at most maxWidth * size pixels, at the last space of the line
    /// when there is one, else between characters. Without multiline the text is cut at the
    /// first line end instead.
    /// </summary>
    public string WrapText(string text, float maxWidth, bool multiline, bool encoding, UIFontSet fontSet)
    {
        int lineWidth = Mathf.RoundToInt(maxWidth * mSize);
        if (lineWidth < 1 || string.IsNullOrEmpty(text)) return text;

        StringBuilder sb = new StringBuilder();
        int lineStart = 0;
        int spacePos = -1;
        int widthAfterSpace = 0;
        int x = 0;

        for (int i = 0; i < text.Length; ++i)
        {
            char c = text[i];

            if (c == '\n')
            {
                if (!multiline) break;
                sb.Append(c);
                lineStart = sb.Length;
                spacePos = -1;
                x = 0;
                continue;
            }

            if (encoding && c == '[')
            {
                int n = ParseSymbol(text, i, null);
                if (n > 0)
                {
                    sb.Append(text, i, n);
                    i += n - 1;
                    continue;
                }
            }

            int w = (c >= ' ' && HasGlyph(c, fontSet)) ? GlyphWidth(c) + mSpacingX : 0;

            if (x + w > lineWidth && sb.Length > lineStart)
            {
                if (!multiline) break;

                if (c == ' ')
                {
                    // The space at the break becomes the line end.
                    sb.Append('\n');
                    lineStart = sb.Length;
                    spacePos = -1;
                    x = 0;
                    continue;
                }

                if (spacePos > lineStart)
                {
                    sb[spacePos] = '\n';
                    lineStart = spacePos + 1;
                    x = widthAfterSpace;
                }
                else
                {
                    sb.Append('\n');
                    lineStart = sb.Length;
                    x = 0;
                }
                spacePos = -1;
            }

            sb.Append(c);
            x += w;
            if (c == ' ')
            {
                spacePos = sb.Length - 1;
                widthAfterSpace = 0;
            }
            else
            {
                widthAfterSpace += w;
            }
        }
        return sb.ToString();
    }

    /// <summary>
    /// Adds one quad (4 vertices, uvs and colours) per character that this font draws within the
    /// set (the set's font at fontSetIndex); the other fonts' characters still take their room.
    /// Vertices are in units of size, y going down from 0; colour tags change the colour when
    /// encoding is on. With a lineWidth (pixels), Center centres each line.
    /// </summary>
    public void Print(string text, Color color, BetterList<Vector3> verts, BetterList<Vector2> uvs,
        BetterList<Color> cols, bool encoding, Alignment alignment, int lineWidth, UIFontSet fontSet, int fontSetIndex)
    {
        if (string.IsNullOrEmpty(text) || mSize <= 0) return;

        float scale = 1f / mSize;
        int lineHeight = mSize + mSpacingY;
        int x = 0;
        int y = 0;
        int lineStartVert = verts.size;
        List<Color> colors = new List<Color>();
        colors.Add(color);

        for (int i = 0; i < text.Length; ++i)
        {
            char c = text[i];

            if (c == '\n')
            {
                Align(verts, lineStartVert, x, alignment, lineWidth, scale);
                lineStartVert = verts.size;
                x = 0;
                y += lineHeight;
                continue;
            }
            if (c < ' ') continue;

            if (encoding && c == '[')
            {
                int n = ParseSymbol(text, i, colors);
                if (n > 0)
                {
                    i += n - 1;
                    continue;
                }
            }

            int index;
            if (fontSet.getUIFontByChar(c, out index) == null) continue;
            bool draw = (index == fontSetIndex);

            int w = GlyphWidth(c);
            if (draw)
            {
                float x0 = x * scale;
                float x1 = (x + w) * scale;
                float y0 = -y * scale;
                float y1 = -(y + mSize) * scale;

                verts.Add(new Vector3(x1, y0, 0f));
                verts.Add(new Vector3(x1, y1, 0f));
                verts.Add(new Vector3(x0, y1, 0f));
                verts.Add(new Vector3(x0, y0, 0f));

                uvs.Add(new Vector2(1f, 1f));
                uvs.Add(new Vector2(1f, 0f));
                uvs.Add(new Vector2(0f, 0f));
                uvs.Add(new Vector2(0f, 1f));

                Color col = colors[colors.Count - 1];
                for (int k = 0; k < 4; ++k) cols.Add(col);
            }
            x += w + mSpacingX;
        }

        Align(verts, lineStartVert, x, alignment, lineWidth, scale);
    }

    static void Align(BetterList<Vector3> verts, int start, int printedWidth, Alignment alignment, int lineWidth, float scale)
    {
        if (alignment == Alignment.Left || lineWidth <= 0) return;

        int padding = lineWidth - printedWidth;
        if (padding <= 0) return;
        if (alignment == Alignment.Center) padding /= 2;

        for (int i = start; i < verts.size; ++i)
        {
            verts.buffer[i].x += padding * scale;
        }
    }
}
