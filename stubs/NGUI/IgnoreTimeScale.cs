// Stand-in for NGUI's IgnoreTimeScale: a behaviour that measures real time between its updates.
using UnityEngine;

public class IgnoreTimeScale : MonoBehaviour
{
    float mTimeStart = 0f;
    float mTimeDelta = 0f;
    float mActual = 0f;
    bool mTimeStarted = false;

    /// <summary>
    /// Real seconds between the last two UpdateRealTimeDelta calls (at most one second).
    /// </summary>
    public float realTimeDelta
    {
        get { return mTimeDelta; }
    }

    protected virtual void OnEnable()
    {
        mTimeStarted = true;
        mTimeDelta = 0f;
        mTimeStart = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// Measures the real time since the previous call, rounded to milliseconds; the rounding
    /// remainder carries over to the next call.
    /// </summary>
    protected float UpdateRealTimeDelta()
    {
        float now = Time.realtimeSinceStartup;

        if (mTimeStarted)
        {
            mActual += Mathf.Max(0f, now - mTimeStart);
            mTimeDelta = 0.001f * Mathf.Round(mActual * 1000f);
            mActual -= mTimeDelta;
            if (mTimeDelta > 1f) mTimeDelta = 1f;
        }
        else
        {
            mTimeStarted = true;
            mTimeDelta = 0f;
        }
        mTimeStart = now;
        return mTimeDelta;
    }
}
