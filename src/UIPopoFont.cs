using UnityEngine;

/// <summary>
/// Makes a floating combat number pop upwards: once moving, it rises RiseHeight units from
/// where it was placed, quickly at first and slowing to a stop.
/// </summary>
public class UIPopoFont : MonoBehaviour
{
    const float RiseHeight = 60f;
    const float RiseTime = 0.6f;

    bool mMove;
    bool mStarted;
    float mStartTime;
    Vector3 mStartPos;

    /// <summary>
    /// Restarts the rise; the start position is taken on the next frame, after the caller has
    /// placed the object.
    /// </summary>
    public void Init()
    {
        mStarted = false;
    }

    public void Move()
    {
        mMove = true;
    }

    void Update()
    {
        if (!mMove)
        {
            return;
        }
        if (!mStarted)
        {
            mStarted = true;
            mStartTime = Time.time;
            mStartPos = transform.localPosition;
        }
        float t = Mathf.Clamp01((Time.time - mStartTime) / RiseTime);
        transform.localPosition = mStartPos + Vector3.up * RiseHeight * (1f - (1f - t) * (1f - t));
    }
}
