using UnityEngine;

/// <summary>
/// A label for objects in the scene (actor names, enemy speech lines). Unlike UILabel it keeps a
/// scale of one and prints at the font's own pixel size, left-aligned from its position, so its
/// width in world units is relativeSize.x times font.size.
/// </summary>
public class UIDynLabel : UIWidget
{
    public enum Effect
    {
        None,
        Shadow,
        Outline,
    }

    UIFontSet mFont;
    string mText = "";
    Effect mEffectStyle = Effect.None;

    void Awake()
    {
        mPivot = Pivot.Left;
    }

    public UIFontSet font
    {
        get
        {
            return mFont;
        }
        set
        {
            if (mFont != value)
            {
                mFont = value;
                MarkAsChanged();
            }
        }
    }

    /// <summary>
    /// The label's text; null is stored as an empty string.
    /// </summary>
    public string text
    {
        get
        {
            return mText;
        }
        set
        {
            if (value == null)
            {
                value = "";
            }
            if (mText != value)
            {
                mText = value;
                MarkAsChanged();
            }
        }
    }

    public Effect effectStyle
    {
        get
        {
            return mEffectStyle;
        }
        set
        {
            if (mEffectStyle != value)
            {
                mEffectStyle = value;
                MarkAsChanged();
            }
        }
    }

    /// <summary>
    /// Printed size of the text in units of the font size; one by one without text or font.
    /// </summary>
    public override Vector2 relativeSize
    {
        get
        {
            if (mFont == null || mFont.FontCount == 0 || string.IsNullOrEmpty(mText))
            {
                return Vector2.one;
            }
            return mFont.CalculatePrintedSize(mText, true);
        }
    }
}
