using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The banner shown before a fight (the MobChangeBan2 prefab). Init hides the banners under its
/// panel; RandomBan shows one at random and plays its animation. Once that has played (at least
/// MinShowTime, at most MaxShowTime), the banner is hidden and mReadyEvent starts the fight.
/// </summary>
public class InitMobChangeBan2 : MonoBehaviour
{
    public delegate void ReadyEvent();
    public event ReadyEvent mReadyEvent;

    const float MinShowTime = 1f;
    const float MaxShowTime = 3f;

    List<GameObject> mBans = new List<GameObject>();
    GameObject mCurBan;
    Animation mCurAnim;
    float mStartTime;

    public void Init()
    {
        UIPanel panel = GetComponentInChildren<UIPanel>();
        Transform root = panel != null ? panel.transform : transform;
        mBans.Clear();
        foreach (Transform child in root)
        {
            mBans.Add(child.gameObject);
            child.gameObject.SetActiveRecursively(false);
        }
    }

    public void RandomBan()
    {
        if (mBans.Count == 0)
        {
            if (mReadyEvent != null)
            {
                mReadyEvent();
            }
            return;
        }
        mCurBan = mBans[Random.Range(0, mBans.Count)];
        mCurBan.SetActiveRecursively(true);
        mCurAnim = mCurBan.GetComponentInChildren<Animation>();
        if (mCurAnim != null)
        {
            mCurAnim.Play();
        }
        mStartTime = Time.time;
    }

    void Update()
    {
        if (mCurBan == null)
        {
            return;
        }
        float shown = Time.time - mStartTime;
        if (shown < MinShowTime || (mCurAnim != null && mCurAnim.isPlaying && shown < MaxShowTime))
        {
            return;
        }
        mCurBan.SetActiveRecursively(false);
        mCurBan = null;
        mCurAnim = null;
        if (mReadyEvent != null)
        {
            mReadyEvent();
        }
    }
}
