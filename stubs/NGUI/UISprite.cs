// Stand-in for NGUI's UISprite: a widget showing one named sprite of an atlas.
using UnityEngine;

public class UISprite : UIWidget
{
    [SerializeField] UIAtlas mAtlas;
    [SerializeField] string mSpriteName = "";

    /// <summary>
    /// Setting an atlas while no sprite name is set picks the atlas's first sprite, as NGUI does.
    /// </summary>
    public UIAtlas atlas
    {
        get { return mAtlas; }
        set
        {
            if (mAtlas == value) return;
            mAtlas = value;
            if (string.IsNullOrEmpty(mSpriteName) && mAtlas != null && mAtlas.spriteList != null &&
                mAtlas.spriteList.Count > 0 && mAtlas.spriteList[0] != null)
            {
                mSpriteName = mAtlas.spriteList[0].name;
            }
        }
    }

    public string spriteName
    {
        get { return mSpriteName; }
        set
        {
            if (value == null) value = "";
            mSpriteName = value;
        }
    }

    /// <summary>
    /// The atlas entry named spriteName, or null when the atlas has none by that name.
    /// </summary>
    UIAtlas.Sprite sprite
    {
        get { return (mAtlas != null) ? mAtlas.GetSprite(mSpriteName) : null; }
    }

    /// <summary>
    /// Outer rectangle of the sprite in pixels.
    /// </summary>
    protected bool GetPixelRect(out Rect outer)
    {
        UIAtlas.Sprite sp = sprite;
        outer = new Rect(0f, 0f, 0f, 0f);
        if (sp == null) return false;

        outer = sp.outer;
        return true;
    }

    /// <summary>
    /// Scales the widget to the sprite's size in pixels, then snaps it to whole pixels.
    /// </summary>
    public override void MakePixelPerfect()
    {
        Rect outer;
        if (GetPixelRect(out outer))
        {
            Vector3 scale = cachedTransform.localScale;
            scale.x = Mathf.RoundToInt(outer.width);
            scale.y = Mathf.RoundToInt(outer.height);
            scale.z = 1f;
            cachedTransform.localScale = scale;
        }
        base.MakePixelPerfect();
    }
}
