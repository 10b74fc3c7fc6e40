/*
 * Binds one fight unit to the tips window: Init stores its data, hp and mp changes are written
 * into it and forwarded, and a mouse release shows its panel.
 */
using ObneTra;
using UnityEngine;
public class MobActorTipsShow : TouchHandler
{
	Vector3 mColliderSize;
	sTipInfo mCurInfo;
	private int mLayer;
	private InitMobFightTips mTips;
	private bool mIsLeft;
	private int mIndex;

	public void Init(sTipInfo info, InitMobFightTips tips, bool bLeft, int index)
	{
		mCurInfo = info;
		mTips = tips;
		mIsLeft = bLeft;
		mIndex = index;
		// Index 0-2 gives 3, 3-5 gives 2, 6-8 gives 1; right-side units get ten times that, so
		// index 4 is 2 on the left and 20 on the right.
		mLayer = (3-index/3) * (bLeft ? 1 : 10);
	}

	public void UpdateHp(int nHp)
	{
		mCurInfo.mHp = nHp;
		if(mTips != null)
		{
			mTips.UpdateHp(mIndex, mIsLeft, mCurInfo);
		}
	}

	public void UpdateMp(int nMp)
	{
		mCurInfo.mMp = nMp;
		if(mTips != null)
		{
			mTips.UpdateMp(mIndex, mIsLeft, mCurInfo);
		}
	}

	void OnMouseUp()
	{
		Global.DebugLogWarning("OnMouseUp" + gameObject.name);
		if(mTips != null)
		{
			mTips.Show(mCurInfo, mLayer, mIsLeft, mIndex);
		}
	}
}
