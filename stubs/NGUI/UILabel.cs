// Stand-in for NGUI's UILabel (project-modified: the font is a UIFontSet, static FontZoom): a text widget.
using UnityEngine;

public class UILabel : UIWidget
{
    public enum Effect
    {
        None,
        Shadow,
        Outline,
    }

    static float mFontZoom = 1f;

    [SerializeField] UIFontSet mFont;
    [SerializeField] string mText = "";
    [SerializeField] int mMaxLineWidth = 0;
    [SerializeField] bool mEncoding = true;
    [SerializeField] bool mMultiline = true;

    /// <summary>
    /// Display zoom of all label text (Global.ZoomVal): pixel-perfect labels are scaled to
    /// font size * FontZoom.
    /// </summary>
    public static float FontZoom
    {
        get { return mFontZoom; }
        set { mFontZoom = value; }
    }

    public UIFontSet font
    {
        get { return mFont; }
        set { if (mFont != value) mFont = value; }
    }

    /// <summary>
    /// The label's text; null is stored as an empty string.
    /// </summary>
    public string text
    {
        get { return mText; }
        set
        {
            if (value == null) value = "";
            mText = value;
        }
    }

    /// <summary>
    /// Wrapping width in pixels on screen; 0 means no wrapping.
    /// </summary>
    public int lineWidth
    {
        get { return mMaxLineWidth; }
        set { mMaxLineWidth = value; }
    }

    public bool multiLine
    {
        set { mMultiline = value; }
    }

    /// <summary>
    /// Whether [rrggbb] and [-] colour tags are interpreted (and take no room).
    /// </summary>
    public bool supportEncoding
    {
        set { mEncoding = value; }
    }

    /// <summary>
    /// Nothing draws text effects here, so the style and colour are not kept.
    /// </summary>
    public Effect effectStyle
    {
        set { }
    }

    public Color effectColor
    {
        set { }
    }

    /// <summary>
    /// The text as it would be drawn: wrapped to lineWidth (measured against the label's scale),
    /// or cut to its first line when multiLine is off.
    /// </summary>
    string processedText
    {
        get
        {
            if (mFont == null) return mText;
            float scale = cachedTransform.localScale.x;
            if (mMaxLineWidth > 0 && scale > 0f)
                return mFont.WrapText(mText, mMaxLineWidth / scale, mMultiline, mEncoding);
            if (!mMultiline)
            {
                int end = mText.IndexOf('\n');
                if (end >= 0) return mText.Substring(0, end);
            }
            return mText;
        }
    }

    /// <summary>
    /// Printed size of the processed text in units of the font size (see UIFont for the measuring
    /// model); one by one for an empty label or one without font.
    /// </summary>
    public override Vector2 relativeSize
    {
        get
        {
            if (mFont == null || mFont.FontCount == 0 || string.IsNullOrEmpty(mText)) return Vector2.one;
            return mFont.CalculatePrintedSize(processedText, mEncoding);
        }
    }

    /// <summary>
    /// Scales the label to font size * FontZoom and snaps its position to whole pixels.
    /// </summary>
    public override void MakePixelPerfect()
    {
        if (mFont == null || mFont.FontCount == 0)
        {
            base.MakePixelPerfect();
            return;
        }

        float zoom = (mFontZoom > 0f) ? mFontZoom : 1f;
        Vector3 scale = cachedTransform.localScale;
        scale.x = mFont.size * zoom;
        scale.y = scale.x;
        scale.z = 1f;

        Vector3 pos = cachedTransform.localPosition;
        pos.x = Mathf.RoundToInt(pos.x);
        pos.y = Mathf.RoundToInt(pos.y);
        pos.z = Mathf.RoundToInt(pos.z);

        cachedTransform.localPosition = pos;
        cachedTransform.localScale = scale;
    }
}
