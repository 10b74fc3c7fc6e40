// Stand-in for NGUI's UISpriteAnimation: flips a UISprite through the atlas sprites whose names start with a prefix.
using System.Collections.Generic;
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour
{
    [SerializeField] int mFPS = 30;
    [SerializeField] string mPrefix = "";

    protected UISprite mSprite;
    float mDelta = 0f;
    int mIndex = 0;
    List<string> mSpriteNames = new List<string>();

    /// <summary>
    /// Prefix of the frame names; changing it rebuilds the frame list.
    /// </summary>
    public string namePrefix
    {
        set
        {
            if (mPrefix != value)
            {
                mPrefix = value;
                RebuildSpriteList();
            }
        }
    }

    void Start()
    {
        RebuildSpriteList();
    }

    void Update()
    {
        if (mSpriteNames.Count < 2 || mFPS <= 0 || mSprite == null) return;

        mDelta += Time.deltaTime;
        float rate = 1f / mFPS;
        if (rate < mDelta)
        {
            mDelta = (rate > 0f) ? mDelta - rate : 0f;
            if (++mIndex >= mSpriteNames.Count) mIndex = 0;
            mSprite.spriteName = mSpriteNames[mIndex];
            mSprite.MakePixelPerfect();
        }
    }

    /// <summary>
    /// Collects, in name order, the atlas sprites starting with namePrefix (all of them when the
    /// prefix is empty) and restarts from the first frame.
    /// </summary>
    public void RebuildSpriteList()
    {
        if (mSprite == null) mSprite = GetComponent<UISprite>();
        mSpriteNames.Clear();
        mIndex = 0;

        if (mSprite != null && mSprite.atlas != null && mSprite.atlas.spriteList != null)
        {
            foreach (UIAtlas.Sprite sp in mSprite.atlas.spriteList)
            {
                if (sp == null) continue;
                if (string.IsNullOrEmpty(mPrefix) || sp.name.StartsWith(mPrefix)) mSpriteNames.Add(sp.name);
            }
            mSpriteNames.Sort();
        }
    }
}
