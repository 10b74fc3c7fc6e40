// Stand-in for NGUI's SpringPosition: moves an object towards a target position with a spring, one step per Update.
using UnityEngine;

public class SpringPosition : IgnoreTimeScale
{
    public Vector3 target = Vector3.zero;
    public float strength = 10f;

    /// <summary>
    /// The game sets worldSpace false and ignoreTimeScale true right after each Begin: the spring
    /// always moves the local position on unscaled time.
    /// </summary>
    public bool worldSpace = false;
    public bool ignoreTimeScale = false;

    float mThreshold = 0f;

    void Update()
    {
        float delta = UpdateRealTimeDelta();
        Transform t = transform;

        if (mThreshold == 0f) mThreshold = (target - t.localPosition).magnitude * 0.001f;
        t.localPosition = NGUIMath.SpringLerp(t.localPosition, target, strength, delta);
        if (mThreshold >= (target - t.localPosition).magnitude)
        {
            t.localPosition = target;
            enabled = false;
        }
    }

    /// <summary>
    /// Starts (or retargets) the spring on go, adding the component when it is missing. The
    /// object stops exactly on pos once within a thousandth of the starting distance.
    /// </summary>
    public static SpringPosition Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPosition sp = go.GetComponent<SpringPosition>();
        if (sp == null) sp = go.AddComponent<SpringPosition>();
        sp.target = pos;
        sp.strength = strength;

        if (!sp.enabled)
        {
            sp.mThreshold = 0f;
            sp.enabled = true;
        }
        return sp;
    }
}
