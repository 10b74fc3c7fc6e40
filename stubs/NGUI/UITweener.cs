// Stand-in for NGUI's UITweener (project-modified: hasPlayed): drives a 0..1 factor over time while enabled.
using UnityEngine;

/// <summary>
/// Plays once, linearly, on unscaled time: nothing sets another method, style, delay, time scale
/// or finish callback.
/// </summary>
public abstract class UITweener : IgnoreTimeScale
{
    public float duration = 1f;

    bool mPlayed = false;
    float mDuration = 0f;
    float mAmountPerDelta = 1f;
    float mFactor = 0f;

    /// <summary>
    /// True after Play(true), false after Play(false): whether the tween was last played forward.
    /// </summary>
    public bool hasPlayed
    {
        get { return mPlayed; }
    }

    float amountPerDelta
    {
        get
        {
            if (mDuration != duration)
            {
                mDuration = duration;
                float sign = (mAmountPerDelta < 0f) ? -1f : 1f;
                mAmountPerDelta = sign * Mathf.Abs((duration > 0f) ? 1f / duration : 1000f);
            }
            return mAmountPerDelta;
        }
    }

    void Start()
    {
        Update();
    }

    void Update()
    {
        float delta = UpdateRealTimeDelta();

        mFactor += amountPerDelta * delta;

        if (mFactor > 1f || mFactor < 0f)
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            enabled = false;
        }
        else
        {
            Sample(mFactor, false);
        }
    }

    /// <summary>
    /// Applies the value for factor to the tweened property.
    /// </summary>
    void Sample(float factor, bool isFinished)
    {
        float val = Mathf.Clamp01(factor);
        OnUpdate(val, isFinished);
    }

    /// <summary>
    /// Plays towards the end (forward) or back towards the start, from where the tween is now.
    /// </summary>
    public void Play(bool forward)
    {
        mAmountPerDelta = Mathf.Abs(amountPerDelta);
        if (!forward) mAmountPerDelta = -mAmountPerDelta;
        mPlayed = forward;
        enabled = true;
    }

    /// <summary>
    /// Rewinds to the start of the current direction (0 forward, 1 backward) and applies that
    /// value.
    /// </summary>
    public void Reset()
    {
        mFactor = (mAmountPerDelta < 0f) ? 1f : 0f;
        Sample(mFactor, false);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);
}
