using UnityEngine;

/// <summary>
/// The object a guide step points at. A locked element keeps the player from clicking into the
/// scene while it is shown; an unlocked one is given up when its window closes.
/// </summary>
public class GuidElement
{
    public GameObject mTarget;
    public bool mLockTarget;
    /// <summary>
    /// Index of the guide step that showed this element.
    /// </summary>
    public int mStep;

    public GuidElement(GameObject target, bool lockTarget, int step)
    {
        mTarget = target;
        mLockTarget = lockTarget;
        mStep = step;
    }

    /// <summary>
    /// The target went away before the guided action: its step waits for its event again.
    /// </summary>
    public void Recover()
    {
        GuidProcesser.instance.Recover(this);
    }
}
