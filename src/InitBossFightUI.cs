/*
 * Drives the boss-fight HUD: the boss HP bar and its text, a countdown, a finish timer, the damage
 * ranking and the buff panels. Awake binds labels and child objects by their GameObject names and
 * places some of them relative to Global screen size. OpenWindow registers this instance as
 * m_script on GameClient.Instance.m_curBossFight, and that object then pushes HP, ranking and time
 * updates into it. UpdateHpEx sets the HP at once and fixes the displayed baseline. UpdateHp only
 * sets a target, and Update then steps the displayed value down toward it frame by frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ObneTra;
 

 



public class InitBossFightUi : UiBase
{
	/// <summary>
	/// Ranking rows cloned by UpdateTopInfo; every call destroys them all and builds them again, so
	/// rows never pile up.
	/// </summary>
	List<GameObject> mLstObj = new List<GameObject>();
	
	UILabel mMyInfo;
	UILabel mTime;
	UILabel mProBar;
	
	GameObject mOneInfo;
	Transform mInfoFathrt;
	
	/// <summary>
	/// mbChange turns on the Update animation: UpdateHp sets it, and Update clears it once
	/// mCurBossHp (the HP shown) reaches mBossHp (the target); nChaValue is the amount taken off
	/// per frame.
	/// </summary>
	bool mbChange = false;
	int mBossHp;
	int mMaxBossHp;
	int mCurBossHp;
	int nChaValue;
	
	UIFilledSprite mBar;

	GameObject mColTime;
	GameObject mStateObj;
	UILabel mStateInfo;
	UILabel mStateVal;
	UILabel mFinishTime;
	UILabel mInfoFam;
	
	GameObject mObjBuf;
	GameObject mObjBufFam;
	GameObject mObjFinishTime;
	GameObject mObjDps; 
	void Awake()
	{
		mFont = UIManager.Instance.MyFont;
		UILabel[] l = gameObject.GetComponentsInChildren<UILabel>();
		foreach (var v in l)
		{
			v.font = mFont;
			switch (v.name)
			{
		    case "myInfo":
				mMyInfo = v ;
				break;
			case "lab_time":
				mTime = v;
                break;
            case "lab_val":
                mProBar = v;
                break;
			case "yuaninfo":
				mStateInfo = v;
                break;
			case "infoFam":
				mInfoFam = v;
                break;
			case "yuan":
				mStateVal = v;
                break;
			case "lab_ftime":
				mFinishTime = v;
				break;

			}
		}
		Transform[] childTr = gameObject.GetComponentsInChildren<Transform>();
		foreach (Transform childTransform in childTr)
		{
			if (childTransform.name == "oneInfo")
			{
				mOneInfo = childTransform.gameObject;
			}
			else if (childTransform.name == "topInfo")
			{
				mInfoFathrt = childTransform;
			}
			else if (childTransform.name == "Dps")
			{
				mObjDps = childTransform.gameObject;
				// Placed as an offset from the bottom-left corner: with screenWidth 960 and
				// screenHeight 640, x = -480 + 220 = -260 and y = -320 + 250 = -70.
				childTransform.localPosition = new Vector3(-Global.screenWidth / 2 + 220, -Global.screenHeight / 2 + 250, 0);
				
			}
			else if (childTransform.name == "Hp")
			{
				childTransform.localPosition = new Vector3(100, Global.screenHeight / 2 - 180, 0);
			}
			else if (childTransform.name == "Foreground")
			{
				mBar = childTransform.GetComponent<UIFilledSprite>();
			}
			else if (childTransform.name == "Buf")
			{
				mObjBuf = childTransform.gameObject;
				// Buf and BufFam share this position; OpenWindow hides one of them by fight type,
				// so only one is seen.
				childTransform.localPosition = new Vector3(-Global.screenWidth / 2 + 205, -Global.screenHeight / 2 + 450, 0);
	
			}
			else if (childTransform.name == "BufFam")
			{
				mObjBufFam = childTransform.gameObject;
				childTransform.localPosition = new Vector3(-Global.screenWidth / 2 + 205, -Global.screenHeight / 2 + 450, 0);

			}
			
			else if (childTransform.name == "finishTime")
			{
				mObjFinishTime = childTransform.gameObject;
 
			}
			else if (childTransform.name == "colTime")
			{
				mColTime = childTransform.gameObject ;
			}
			else if (childTransform.name == "bufobj")
			{
				mStateObj = childTransform.gameObject;
			}
			

		}
	}
	
	void Start()
	{
		if (mProBar != null)
		{
			mProBar.text = mBossHp.ToString() + "/" + mMaxBossHp.ToString();
		}
		if (mBar != null)
		{
			mBar.fillAmount = (float)mBossHp /  (float)mMaxBossHp;
		}
	}
	public override void  OpenWindow() //打开当前窗口函数
	{
		base.OpenWindow();
		
	    // mOneInfo is only the template for ranking rows; its clones are switched on in
	    // UpdateTopInfo.
	    mOneInfo.SetActiveRecursively(false);
		
		// From here on the current boss fight can call back into this HUD.
		GameClient.Instance.m_curBossFight.m_script = this;
		// Family fights hide the plain buff panel and the finish timer, and FixedUpdate skips the
		// timer for them too; other types hide the family buff panel.
		if (GameClient.Instance.m_curBossFight.m_curType == eBF_Type.bf_family)
		{
			mObjBuf.SetActiveRecursively(false);
			mObjFinishTime.SetActiveRecursively(false);
		}
		else
		{
			mObjBufFam.SetActiveRecursively(false);
		}
		mInfoFam.text = string.Empty;
	}
	
	/// <summary>
	/// Child buttons report clicks here and are told apart by object name; any other name is
	/// ignored.
	/// </summary>
	public  void OnGetChildrenMessage(GameObject childObj)
     {
        if (childObj.name == "btnClear")
        {
			  GameClient.Instance.m_curBossFight.ApplyClear();
		}
		else if (childObj.name == "btnBuf")
		{
			GameClient.Instance.m_curBossFight.GetState();
		}
	 
		
    }
	
	public void UpdateTopInfo(int mydmg,List<sTopInfo> lst)
	{
		foreach (var v in mLstObj)
		{
			UnityEngine.GameObject.Destroy(v);
		}
		mLstObj.Clear();
		
		// Above 100000 the damage is shown in units of 10000 with a "W" suffix; the division
		// truncates, so 123456 becomes "12W", while exactly 100000 is shown in full.
		if (mydmg > 100000)
		{
			mMyInfo.text = (mydmg / 10000).ToString() + "W";
		}
		else
		{
			mMyInfo.text = mydmg.ToString();
		}

		// With more than five entries no rows are built, and since the old rows are already
		// destroyed the ranking shows empty.
		if (lst.Count > 5)
		{
			return;
		}
		int index = 0;
		foreach (var v in lst)
		{ 
		   GameObject obj1 = UnityEngine.Object.Instantiate(mOneInfo) as GameObject;
		   if (obj1 != null )
		   {
			   obj1.SetActiveRecursively(true);
			   obj1.name = index.ToString() + "_top";
				obj1.transform.parent = mInfoFathrt;
				// Rows stack 28 units apart, so index 2 sits at y = -56; z = -1 keeps them in
				// front of the parent.
				obj1.transform.localPosition = new Vector3(0, -(index * 28), -1);
				obj1.transform.localScale = new Vector3(1,1,1);
				// index goes up before the labels are filled, so the names are numbered from 1.
				index++;
				UILabel[] lbalels = obj1.GetComponentsInChildren<UILabel>();
				foreach (var v2 in lbalels)
				{
					if (v2.name == "name")
					{
						v2.text = index.ToString() + ". " + v.name;
					}
					else
					{
						// Any label not called "name" gets the damage value.
						v2.text = v.dmg.ToString();
					}
				}	
				mLstObj.Add(obj1);
			}
		}

	}


	public void UpdateHp(int curHp,int  maxHp)
	{
		mMaxBossHp = maxHp;

		if (curHp < 0)
		{
			mBossHp = 0;
		}
		else
		{
			mBossHp = curHp;
		}
		// The step is a fifteenth of the gap, so the bar drains in about 15 frames: shown 3000 and
		// target 1500 give 100 per frame. A rise in HP gives a negative step and returns without
		// animating; a gap under 15 rounds to 0 and is raised to 1 so it still moves.
		nChaValue = (mCurBossHp - mBossHp)/15;
		if (nChaValue < 0)
		{
			return;
		}
		if (nChaValue == 0)
		{
			nChaValue = 1;
		}
		mbChange = true;
     

	}

	/// <summary>
	/// Sets the HP without animation and moves the displayed baseline, so the next UpdateHp
	/// measures its step from this value.
	/// </summary>
	public void UpdateHpEx(int curHp, int maxHp)
	{
		mBossHp = curHp;
		mMaxBossHp = maxHp;
		mCurBossHp = curHp;
		if (mProBar != null)
		{
			mProBar.text = curHp.ToString() + "/" + maxHp.ToString();
		}
		if (mBar != null)
		{
			mBar.fillAmount = (float)curHp / (float)maxHp;
		}
		mbChange = false;
	}
	
	/// <summary>
	/// Zeroes the current and displayed HP but keeps the maximum for the "0/max" text.
	/// </summary>
	public void Over()
	{
		mBossHp = 0;
		mCurBossHp = 0;
		if (mProBar != null)
		{
			mProBar.text = "0/" + mMaxBossHp.ToString();
		}
		if (mBar != null)
		{
			mBar.fillAmount = 0;
		}
	}
	
	public void SetTime(long nTime)
	{
		if (mTime != null)
		{
				// Pads 0–9 to two digits, e.g. 7 becomes "07".
				if (nTime < 10)
				{
					mTime.text =  "0"+nTime.ToString();
				}
				else
				{
					mTime.text = nTime.ToString();
				}
			
			// The active checks keep the countdown object from being toggled on every call; on
			// reaching zero it also raises UIManager's m_bSceneWhirl flag.
			if( nTime <= 0 &&   mColTime.active == true)
			{
				mColTime.SetActiveRecursively(false);
				
				if (UIManager.Instance.m_bSceneWhirl == false)
				{
					UIManager.Instance.m_bSceneWhirl = true;
				}
			}
			else if (nTime > 0 && mColTime.active == false)
			{
				mColTime.SetActiveRecursively(true);
			}
		}
	}
	
	void SetFinishTime()
	{
		BossFight bf = GameClient.Instance.m_curBossFight;

		if (bf != null)
		{
			
		    // The gap is treated as seconds: 3725 gives 1 hour, 2 minutes, 5 seconds, shown as
		    // "1:02:05" with the hours unpadded.
		    long nFinish  = bf.m_finishTime - bf.GetSysTicks();
		
			
			if( nFinish > 0)
			{
				long nHour   = nFinish / 3600;
				long nMin    = ((nFinish % 3600) /60);
				long nSecond = (nFinish % 3600) % 60;
				string strMin;
				if (nMin < 10)
				{
					strMin = "0" + nMin.ToString();
				}
				else
				{
					strMin = nMin.ToString();
				}
				string strSecond;
				
				
				if (nSecond < 10)
				{
					strSecond = "0" + nSecond.ToString();
				}
				else
				{
					strSecond = nSecond.ToString();
				}
				
				mFinishTime.text = nHour.ToString() + ":" + strMin  + ":" + strSecond;
			}		
			else
			{
				mFinishTime.text = "0:0:0";
			}
			
		
		}
		
	}

	public void UpdateStateInfoEx(int count)
	{

		// The count appears twice, and "0%" is appended to the first one, so a count of 3 reads as
		// +30%.
		mInfoFam.text = "伤害[00ff00]+" + count.ToString() + "0%\n\n[ffffff]当前参战：[00ff00]" + count.ToString() + "[ffffff]人";
	}

	public void UpdateStateInfo(int nGoldVal,string info)
	{
		if (mStateObj == null)
		{
			return ;
		}
		// -1 means no state: the state object is hidden, but the info label below is still
		// updated.
		if (nGoldVal == -1)
		{
			mStateObj.SetActiveRecursively(false);
		}
		else
		{
			if (mStateObj.active == false)
			{
				mStateObj.SetActiveRecursively(true);
			}
			mStateVal.text = nGoldVal.ToString() + "钻石";
		}
		if (mStateInfo != null)
		{
			mStateInfo.text = info;
		}
		
	
	}
	
	void Update()
	{
		if (mbChange)
		{
			// The flag is cleared before the last step, so this frame still applies the step and
			// the clamp below and refreshes the bar at the target.
			if (mCurBossHp <= 0 || mCurBossHp <= mBossHp)
			{
				mbChange = false;
			}
			
			mCurBossHp -= nChaValue;
			
			if ( mCurBossHp < mBossHp)
			{
				mCurBossHp = mBossHp;
			}
     		
			if (mProBar != null)
			{
				mProBar.text = mCurBossHp.ToString() + "/" + mMaxBossHp.ToString();
			}
			if (mBar != null)
			{
				mBar.fillAmount = (float)mCurBossHp / (float)mMaxBossHp;
			}
		}
		
	}
	
	void FixedUpdate()
	{
		if (GameClient.Instance.m_curBossFight.m_curType != eBF_Type.bf_family)
		{
			SetFinishTime();
		}
		
	}
	
}
