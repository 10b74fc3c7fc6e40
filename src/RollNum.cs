/*
 * Animates one rolling digit strip by moving mTargetTrans along y under constant acceleration,
 * pulling the offset back by 750 on each lap. The strip speeds up until mInfoArrive is true and at
 * least two laps have passed. It then switches to a second acceleration chosen so that, starting
 * from its current speed, it covers one more lap plus mNum steps of 75 units in mFinalTime
 * seconds, and stops there. controlRoll sets the target but leaves the flag alone, so callers set
 * mInfoArrive themselves; resumeData restores the starting state for another roll.
 */
using UnityEngine;

public class RollNum : MonoBehaviour
{
	/// <summary>
	/// 滚动数字的图片相对初始位置的y值
	/// </summary>
	public float                mEndPosY = 750.0f;		
	
	/// <summary>
	/// 滚动数字的初始位置y值
	/// </summary>
	public float                mStartPosY = 0.0f;
	
	/// <summary>
	/// 滚动数字的图片
	/// </summary>
	public Transform            mTargetTrans = null;	
	
	/// <summary>
	/// 滚动数字的滚动加速度
	/// </summary>
	public float                mAccelerate = 100.0f;	
	
	/// <summary>
	/// 滚动数字的滚动终止时间
	/// </summary>
	public float                mFinalTime = 2.0f;    	
	
	/// <summary>
	/// 滚动数字的经过的速度
	/// </summary>
	public float                mVelocity = 0.0f;		
	
	/// <summary>
	/// 滚动数字信息是否接收到
	/// </summary>
	public bool                 mInfoArrive = false;	
	
	/// <summary>
	/// 滚动数字是否滚动结束
	/// </summary>
	public bool                 mEnding = false;		
	
	/// <summary>
	/// 滚动数字初始的消耗时间
	/// </summary>
	public float                mAscendElapseTime = 0.0f;	
	
	/// <summary>
	/// 滚动数字初始时的滚动次数
	/// </summary>
	public int                  mAscendRound = 0;			
	
	/// <summary>
	/// 滚动数字减速的滚动次数
	/// </summary>
	public int					mDescendRound = 0;		
	
	public float				mDescendElapseTime = 0.0f;	
	
	public float				mAscendLastEndPos = 0.0f;	
	
	public float				mDescendLastEndPos = 0.0f;	
	
	/// <summary>
	/// Each unit of mNum adds 75 units to the final travel, the same step setRollNumPos uses.
	/// </summary>
	public float				mNum = 1.0f;				
	
	public float				mFinalPos = 0.0f;			
																
	// Use this for initialization																
	void Start ()																
	{																
		mTargetTrans.localPosition = new Vector3(mTargetTrans.localPosition.x, mStartPosY, mTargetTrans.localPosition.z);									
	}																
	
	/// <summary>
	/// 滚动数字的位置
	/// </summary>
	/// <param name='pos'>
	/// 滚动数字的图片相对初始位置的y值
	/// </param>
	public void setRollNumPos(float pos)								
	{																	
		// Jumps straight to pos steps of 75 units above the start, without animating.
		mTargetTrans.localPosition = new Vector3(mTargetTrans.localPosition.x, mStartPosY + pos * 75.0f, mTargetTrans.localPosition.z);		
	}																	
	
	/// <summary>
	/// 重置数据
	/// </summary>
	public void resumeData()
	{
		mAccelerate = 100.0f;		
		mVelocity = 0.0f;			
		mInfoArrive = false;		
		mEnding = false;			
		mAscendElapseTime = 0.0f;	
		mAscendRound = 0;			
		mDescendRound = 0;		
		mDescendElapseTime = 0.0f;	
		mAscendLastEndPos = 0.0f;	
		mDescendLastEndPos = 0.0f;	
		mNum = 1.0f;				
		// The end time resets to 1 second, not the field's initial 2.
		mFinalTime = 1.0f;			
		mFinalPos = 0.0f;			
	}
	
	/// <summary>
	/// 控制滚动数字滚动
	/// </summary>
	/// <param name='t'>
	/// 滚动数字的滚动终止时间
	/// </param>
	/// <param name='n'>
	/// 显示数字
	/// </param>
	public void controlRoll(float t, float n)
	{
		// Both values feed the slowdown acceleration, which is computed once when that phase
		// begins. They must be set before then to take effect.
		mNum = n;
		mFinalTime = t;
	}
		
	// Update is called once per frame								
	void Update ()													
	{								
		//滚动数字未结束											
		if (!mEnding)												
		{																
			//未接收到数字信息前												
			if (!mInfoArrive || mAscendRound < 1000000000)			
			{															
				//根据加速度计算数字滚动的位置					
				mAscendElapseTime += Time.smoothDeltaTime;				
				// Travel is a·t²/2 minus the laps already counted, so the strip drops back by 750
				// each time it crosses mEndPosY.
				float posy = 0.5f * mAccelerate * Mathf.Pow(mAscendElapseTime, 2) - mAscendLastEndPos;	
				mTargetTrans.localPosition = new Vector3(mTargetTrans.localPosition.x, mStartPosY + posy, mTargetTrans.localPosition.z);	
				//滚轴滚动一轮															
				if (mTargetTrans.localPosition.y >= mEndPosY)								
				{																
					//滚动次数加1													
					mAscendRound += 1;																
					// The lap offset always grows by 750. When the slowdown begins, the elapsed
					// time becomes sqrt(2·offset/a), the moment the accelerated travel equals the
					// offset, so the velocity a·t carries on smoothly. mAscendRound jumps to
					// 1000000001, which marks the switch and ends the speed-up branch.
					mAscendLastEndPos = (750.0f * mAscendRound);												
					//滚动减速																
					if (mInfoArrive && mAscendRound >= 2)													
					{
						//将滚动转到起始位置															
						mTargetTrans.localPosition = new Vector3(mTargetTrans.localPosition.x, mStartPosY, mTargetTrans.localPosition.z);	
						//设置减速阶段起始时间																		
						mAscendElapseTime = Mathf.Sqrt((2 * mAscendLastEndPos) / mAccelerate);	
						//设置滚动减速起始标记												
						mAscendRound = 1000000001;						
					}																
				}																
			}	
			//接受到数字后																
			if (mInfoArrive && mAscendRound >= 1000000000)			
			{																
				//第一次																
				if (mAscendRound == 1000000001)								
				{
					//获得减速阶段起始速度															
					mVelocity = mAccelerate * mAscendElapseTime;								
					//重置加速度																
					mAccelerate = ((750.0f + mNum * 75.0f - mVelocity * mFinalTime) * 2.0f) / Mathf.Pow(mFinalTime, 2);									
					//重置标记																
					mAscendRound += 1;															
				}																
				//滚动数字处在减速阶段														
				mDescendElapseTime += Time.smoothDeltaTime;					
				// Worked case with a = 100 and two laps (offset 1500): t = sqrt(30) ≈ 5.48, so v ≈
				// 547.7. With mFinalTime 2 and mNum 3 the target travel is 750 + 225 = 975, giving
				// a = 2·(975 − 1095.4)/4 ≈ −60.2, a steady slowdown.
				float posy = mVelocity * mDescendElapseTime + 0.5f * mAccelerate * Mathf.Pow(mDescendElapseTime, 2) - mDescendLastEndPos;
				mTargetTrans.localPosition = new Vector3(mTargetTrans.localPosition.x, mStartPosY + posy, mTargetTrans.localPosition.z);	
				// Each crossing raises the lap offset by 750, so the strip wraps during the
				// slowdown too.
				if (mTargetTrans.localPosition.y >= mEndPosY)																	
				{																
					mDescendRound += 1;														
					mDescendLastEndPos = (mDescendRound * 750.0f);													
				}																
				//滚动数字滚动结束															
				if (mDescendElapseTime >= mFinalTime)												
				{																
					//滚动数字结束位置															
					mFinalPos = mVelocity * mFinalTime + 0.5f * mAccelerate * Mathf.Pow(mFinalTime, 2) - mDescendLastEndPos;	
					// endPos + posy equals mFinalPos: total travel at mFinalTime less the counted
					// laps. In the case above, 975 − 750 leaves 225, three steps of 75.
					float endPos = mFinalPos - posy;											
					//移动到目标位置															
					mTargetTrans.localPosition = new Vector3(mTargetTrans.localPosition.x, endPos + posy, mTargetTrans.localPosition.z);	
					// Once set, Update does nothing until resumeData clears it.
					mEnding = true;																
					return;	//滚动结束	
				}															
			}									
		}									
	}									
}									
