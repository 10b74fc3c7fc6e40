/*
 * Lays reward objects out evenly on a circle and spins mRotateTarget about Z with constant
 * deceleration until it stops on a chosen slot. PlaceGameObject arranges the objects.
 * StopToRewardIndex computes the spin's duration and deceleration. Update then advances the angle
 * each frame and sends RotateFinished to mNotifyTarget when time runs out.
 */
using UnityEngine;
using System.Collections.Generic;

public class RotateToAngle : MonoBehaviour {
	public GameObject mNotifyTarget;
	public float mSpeed = 320f;
	public float mRadious = 110f;
	public GameObject mTestIcon;
	public GameObject mRotateTarget;
	public int mStopRound = 1;

	private List<GameObject> mRewards = new List<GameObject>();	
	private float mqulicity;
	private float mfTime;
	private float mfCurTime;
	private float mfBeforeTime;
	private float mfCurBeforeTime;
	
	
	public bool mAutoAdjustDir;
	
	public int mTestNow;
	public int mTestCount;
	// Use this for initialization
	void Start () {
		mTestIcon.SetActiveRecursively(false);
	}
	void OnEnable()
	{
		mTestIcon.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// 立刻停止
	/// </summary>
	public void Stop()
	{
		// Making the elapsed time equal the total means the next Update returns at its first
		// check. It neither sets a final angle nor sends RotateFinished.
		mfCurTime = mfTime;
	}
	
	void Update(){
		if(mfCurTime >= mfTime)
		{			
			return;
		}
		
		if(mfCurBeforeTime < mfBeforeTime)
		{
			mfCurBeforeTime += Time.fixedDeltaTime;
		}
		
		mfCurTime += Time.fixedDeltaTime;
		// The angle follows v*t - a*t^2/2, with a = mSpeed/mfTime, so the speed reaches zero
		// exactly at mfTime. With mSpeed 320 and a needed angle of 1440, mfTime is 9 s and the
		// final angle is 320*9/2 = 1440.
		float z = mSpeed*mfCurTime - mqulicity/2.0f*mfCurTime*mfCurTime;

		mRotateTarget.transform.localRotation = Quaternion.AngleAxis(z, Vector3.forward);
		if(mAutoAdjustDir && mRotateTarget!=this.gameObject){
			//无条件进行归位
			foreach (GameObject go in mRewards)
			{
				// Rewards are snapped back to world-upright each frame, so they do not turn with
				// the spinning parent.
				go.transform.rotation = Quaternion.identity;
			}
		}
		
		if(mfCurTime >= mfTime)
		{
			// Zeroing the total keeps the "time reached" check true, so later frames stay idle
			// until a new StopToRewardIndex call.
			mfTime = 0.0f;
			if (mNotifyTarget != null)
			{
				mNotifyTarget.SendMessage("RotateFinished", this.gameObject, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	
	/// <summary>
	/// 摆放gameObject
	/// </summary>
	public void PlaceGameObject(List<GameObject> objs)
	{
		// The old rewards are destroyed unless the same list is passed in. The caller's list is
		// then kept as this component's own list.
		if (objs != mRewards)
		{
			foreach (GameObject go in mRewards)
			{
				DestroyImmediate(go);
			}
			mRewards.Clear();
		}
		
		mRewards = objs;
		int num = objs.Count;
		float ProportionalValue = 360f / num;
		for (int i = 0; i < num; i++)
		{
			float y = Mathf.Sin((i) * 2 * Mathf.PI / (num));
			float x = Mathf.Cos((i) * 2 * Mathf.PI / (num));
			Vector3 oldscale = mRewards[i].transform.localScale;
			float oldz = mRewards[i].transform.localPosition.z;
			//加进来定位它
			mRewards[i].transform.parent = this.gameObject.transform;
			// Slot i sits at angle i*360/num clockwise from +Y. With four items and radius 110,
			// slot 0 is at (0,110) and slot 1 is at (110,0).
			mRewards[i].transform.localPosition = new Vector3(y *mRadious, x * mRadious, oldz);
			//更新icon的位置顺序何角度，无需这底盘自动引起的角度变化使得图标显示混乱
			if(mAutoAdjustDir)
			{
				mRewards[i].transform.rotation = Quaternion.identity;
			}else{
				mRewards[i].transform.localRotation = Quaternion.AngleAxis(-i * 360f / (num), Vector3.forward);
			}
			mRewards[i].transform.localScale = oldscale;

		}
	}
	
	private void TestFunc_PlaceObj()
	{
		int num = mTestCount;
		foreach (GameObject go in mRewards)
		{
			DestroyImmediate(go);
		}
		mRewards.Clear();
		for (int i = 0; i < num; i++)
		{
			mRewards.Add( Instantiate(mTestIcon) as GameObject );
		}
		PlaceGameObject(mRewards);
	}

	public void StopToRewardIndex(int idx)
	{
		// An out-of-range index falls back to slot 0.
		if (idx > mRewards.Count - 1)
		{
			idx = 0;
		}
		// Two full turns are added to the slot's angle: slot 1 of 4 gives 90+720 = 810. With
		// mStopRound 1 and a zero current z term, the needed angle is 1170, so mfTime = 1170*2/320
		// ≈ 7.31 s.
		float figue = idx / (float)mRewards.Count * 360f + 720f;
		float curZ = gameObject.transform.localRotation.z;
		int ci = (int)(curZ/360);
		float tmp = (int)curZ/360;
		float needangle = figue + (ci + mStopRound) *360 - gameObject.transform.localRotation.z;
		mfTime = (needangle) *2/mSpeed;
		
		mfCurTime = 0;
		
		mqulicity = (mSpeed) / mfTime;
		
		if(mfTime <= 0){
			mfBeforeTime = 3f;
		}else{
			mfBeforeTime = mfTime*10;
		}
		
		mfCurBeforeTime = 0;
	}
	
}
