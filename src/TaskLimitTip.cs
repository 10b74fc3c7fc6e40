/*
 * Lazily created singleton holding one shared mIsLimit flag.
 */
using UnityEngine;

public class TaskLimitTip
{
    public bool mIsLimit;
    public static TaskLimitTip mSelf = null;
    public static TaskLimitTip Instance
    {
        get
        {
            if (mSelf == null)
                mSelf = new TaskLimitTip();
            return mSelf;
        }
    }
}
