// Stand-in for NGUI's IgnoreTimeScale: a behaviour that measures unscaled time between its updates.
using UnityEngine;

/// <summary>
/// Time is read from the engine's frame clock (Time.unscaledDeltaTime) rather than the wall
/// clock, so a stand-in engine stepping frames at a fixed rate gets the same results every run.
/// </summary>
public class IgnoreTimeScale : MonoBehaviour
{
    float mTimeDelta = 0f;
    int mLastFrame = -1;

    /// <summary>
    /// Unscaled seconds measured by the last UpdateRealTimeDelta call (at most one second).
    /// </summary>
    public float realTimeDelta
    {
        get { return mTimeDelta; }
    }

    protected virtual void OnEnable()
    {
        mTimeDelta = 0f;
        mLastFrame = Time.frameCount;
    }

    /// <summary>
    /// Unscaled length of the current frame; 0 on the frame the behaviour was enabled and for a
    /// second call within one frame.
    /// </summary>
    protected float UpdateRealTimeDelta()
    {
        int frame = Time.frameCount;
        mTimeDelta = (frame != mLastFrame) ? Mathf.Min(Time.unscaledDeltaTime, 1f) : 0f;
        mLastFrame = frame;
        return mTimeDelta;
    }
}
