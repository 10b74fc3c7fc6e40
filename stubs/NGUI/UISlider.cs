// Stand-in for NGUI's UISlider: a 0..1 value shown by stretching (or filling) a horizontal foreground.
using UnityEngine;

public class UISlider : MonoBehaviour
{
    public Transform foreground;

    /// <summary>
    /// Stored value; a direct write is shown on the next Update.
    /// </summary>
    public float rawValue = 1f;

    float mShown = -1f;
    bool mInitDone = false;
    Vector3 mFullSize = Vector3.one;
    UIFilledSprite mFGFilled;

    public float sliderValue
    {
        get { return rawValue; }
        set { Set(value, false); }
    }

    void Init()
    {
        mInitDone = true;
        if (foreground != null)
        {
            mFGFilled = foreground.GetComponent<UIFilledSprite>();
            mFullSize = foreground.localScale;
        }
    }

    void Start()
    {
        if (!mInitDone) Init();
        Set(rawValue, true);
    }

    void Update()
    {
        if (rawValue != mShown) Set(rawValue, true);
    }

    /// <summary>
    /// Clamps the value to 0..1 (below 0.001 counts as 0); when forced or when the value changed,
    /// updates the foreground.
    /// </summary>
    void Set(float input, bool force)
    {
        if (!mInitDone) Init();

        float val = Mathf.Clamp01(input);
        if (val < 0.001f) val = 0f;

        float prevStep = sliderValue;
        rawValue = val;
        float nextStep = sliderValue;
        if (force || prevStep != nextStep)
        {
            mShown = rawValue;
            Vector3 scale = mFullSize;
            scale.x *= nextStep;

            if (mFGFilled != null) mFGFilled.fillAmount = nextStep;
            else if (foreground != null) foreground.localScale = scale;
        }
    }
}
