// Stand-in for NGUI's UIFilledSprite: a sprite drawn only up to a fill fraction.
using UnityEngine;

public class UIFilledSprite : UISprite
{
    [SerializeField] float mFillAmount = 1f;

    /// <summary>
    /// Shown fraction, kept within 0..1.
    /// </summary>
    public float fillAmount
    {
        get { return mFillAmount; }
        set
        {
            float val = Mathf.Clamp01(value);
            if (mFillAmount != val) mFillAmount = val;
        }
    }
}
