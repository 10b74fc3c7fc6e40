// Stand-in for NGUI's UISlider: a 0..1 value shown by stretching (or filling) a foreground and moving a thumb.
using UnityEngine;

public class UISlider : MonoBehaviour
{
    public enum Direction
    {
        Horizontal,
        Vertical,
    }

    public Transform foreground;
    public Transform thumb;
    public Direction direction = Direction.Horizontal;
    public GameObject eventReceiver;
    public string functionName = "OnSliderChange";

    /// <summary>
    /// Number of distinct values (more than 1 snaps sliderValue to steps); 0 means continuous.
    /// </summary>
    public int numberOfSteps = 0;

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
        get
        {
            float val = rawValue;
            if (numberOfSteps > 1) val = Mathf.Round(val * (numberOfSteps - 1)) / (numberOfSteps - 1);
            return val;
        }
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
    /// Clamps the value to 0..1 (below 0.001 counts as 0); when forced or when the stepped value
    /// changed, updates foreground and thumb and tells eventReceiver.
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
            if (direction == Direction.Horizontal) scale.x *= nextStep;
            else scale.y *= nextStep;

            if (mFGFilled != null) mFGFilled.fillAmount = nextStep;
            else if (foreground != null) foreground.localScale = scale;

            if (thumb != null && foreground != null)
            {
                Vector3 pos = thumb.localPosition;
                if (direction == Direction.Horizontal) pos.x = foreground.localPosition.x + mFullSize.x * nextStep;
                else pos.y = foreground.localPosition.y + mFullSize.y * nextStep;
                thumb.localPosition = pos;
            }

            if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
                eventReceiver.SendMessage(functionName, nextStep, SendMessageOptions.DontRequireReceiver);
        }
    }
}
