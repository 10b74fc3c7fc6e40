/*
 * Runs the trade/escort screen: the attempts left for the day, the cooldowns, a moving icon for
 * each active trader and a sub-panel of players that can be intercepted. OpenWindow asks
 * GameClient for the sutra info, and DisplayInfo renders mInfo and builds the icons. Clicking an
 * icon asks for that player's rob list, which OpenChildUI lays out in mGrid from mRobList. Once
 * per second FixedUpdate counts the cooldowns down locally and moves the icons. Robbing, clearing
 * the cooldown and opening the trade window go through GameClient or UIManager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ObneTra;
 

public class MobBuddhistUI : UiBase
{
    public   UILabel          mQujingLabel;
	public   UILabel          mLanjieLabel;
	public   UILabel          mHusongLabel;
    public   UILabel          mQujingCDLabel;
	public   UILabel          mLanjieCDLabel;
	public   UILabel          mQujingGoldLabel;
	public   UILabel          mLanjieGoldLabel;
	
	public   GameObject       mElement;
	public   UIGrid           mGrid;
	
	public   MobUITauch       mTauch;
	
	public   GameObject       mQuqingBtn;
	public   GameObject       mClearBtn;
	public   GameObject       mSpeedUpBtn;
	 
	
    public   GameObject       mInfosPanel;
	
	public   GameObject       mChildUI;

	public   GameObject       mPicElement;

	public   BuddhistSutraInfo   mInfo;
	
	public   RobPlayerList     mRobList;
	
	/// <summary>
	/// Adds up frame time so the once-per-second work in FixedUpdate keeps the fraction left over.
	/// </summary>
	float    deltatm;
	
	/// <summary>
	/// Icons built by AddBuddhistPlayerObj; FixedUpdate moves them and removes them.
	/// </summary>
	List<GameObject>          mHusongObjList = new List<GameObject>();
	
	/// <summary>
	/// Scratch list reused by FixedUpdate, because icons can't be removed from mHusongObjList while
	/// a foreach runs over it.
	/// </summary>
	List<GameObject>          mTempObjList = new List<GameObject>();
	
	void Awake()
	{
		mFont = UIManager.Instance.MyFont;
		UILabel[] l = gameObject.GetComponentsInChildren<UILabel>();
		foreach (var v in l)
		{
			v.font = mFont;
		}

	}
	
	public override void  OpenWindow() //打开当前窗口函数
    {
		base.OpenWindow();

		// The window opens with the child panel, the icon template and the speed-up button hidden;
		// the data is drawn when DisplayInfo is called.
		GameClient.Instance.getBuddhistSutraInfo();
		mChildUI.SetActiveRecursively(false);
		mPicElement.active = false;
		
		mQujingGoldLabel.text = string.Empty;
		mSpeedUpBtn.SetActiveRecursively(false);
	}
	
	void ClearHusongObj()
	{
		foreach (var v in mHusongObjList)
		{
			GameObject.Destroy(v);
		}
		mHusongObjList.Clear();
	}
	
	
	public  override void CloseWindow()
	{
		base.CloseWindow();
	}
	
	public void OpenChildUI()
	{
		mChildUI.SetActiveRecursively(true);
		// mElement is only the row template; AddChildFromTemplate names each clone by its index,
		// and the robBtn handler reads that name back.
		mElement.SetActiveRecursively(false);
		
		mGrid.ClearActivedChild();
		for (int i = 0; i < mRobList.mNumber ; i++)
		{
			RobPlayerInfo info = mRobList.mList[i];
			
			GameObject obj = mGrid.AddChildFromTemplate(mElement, i.ToString(), true);
			
			UILabel[] labels = obj.GetComponentsInChildren<UILabel>();
			foreach (UILabel label in labels)
			{
				if (label.name == "nameLabel")
				{
					label.text = "玩家:" + "[ffd130]" + info.mName; 
				}
				else if (label.name == "lvLabel")
				{
					label.text = "等级:" + "[ffd130]" +  info.mLv.ToString();
				}
				else if (label.name == "escortorLabel")
				{
					if (info.mEscortor == string.Empty)
					{
						label.text = "护送好友:无";
					}
					else
					{
						label.text = "护送好友:" + "[ffd130]" +  info.mEscortor;
					}
				}
				else if (label.name == "buddhistLabel")
				{
					// The quality picks both the colour tag (shifted up by one in mColorDict) and
					// the envoy name.
					label.text =  "护送使者:" + UIManager.Instance.mColorDict[info.mQuality + 1] +  EnvoyInfo.g_envoyname[info.mQuality];
				}
				else if (label.name == "robLabel")
				{
					label.text = "可截次数:"  + "[ffd130]" + info.mRobed.ToString() + "/2";
				}
				else if (label.name == "cdLabel")
				{
					label.text = "剩余时间:" + UIManager.Instance.GetCountDownTime(info.mTime);
				}
				else if (label.name == "rewardLabel")
				{
					// The reward line is shown only after the player has already been intercepted
					// at least once.
					if (info.mRobed > 0)
					{						
						label.text = "拦截奖励:" + "金币 [ffd130]" + info.mMoney.ToString() + "  [-]" + "声望 "  + "[ffd130]" + info.mCredit.ToString();
					}
					else
					{
						label.text = string.Empty;
					}
				}
			}
		}
		
		mGrid.Reposition();
		
		// Three rows per page: 7 players give (6 / 3) + 1 = 3 pages; 0 players give -1 / 3 = 0 (C#
		// truncates toward zero), plus 1 = 1 page.
		mTauch.PageCount = (mRobList.mNumber - 1)/ 3 + 1; 
		
	}
	

 
	void DisplayBuddhistColddown()
	{
		if (mInfo.mBuddhistColdDown > 0)
		{
			mQujingCDLabel.text = "贸易剩余时间：" + UIManager.Instance.GetCountDownTime(mInfo.mBuddhistColdDown);
			mQuqingBtn.SetActiveRecursively(false);
		}
		else
		{
			mQujingCDLabel.text = string.Empty;
			mQuqingBtn.SetActiveRecursively(true);
		}
		
		// The clear-cooldown button and its price show only while a cooldown runs and interception
		// attempts are left.
		if(mInfo.mRobColdDown > 0 && mInfo.mRobTime > 0)
		{
			mLanjieCDLabel.text = "拦截冷却时间：" + UIManager.Instance.GetCountDownTime(mInfo.mRobColdDown);
			mLanjieGoldLabel.text = "[ff7200]" + mInfo.mClearColdDownGoldMoney.ToString() + "钻石";
			mClearBtn.SetActiveRecursively(true);
		}
		else
		{
			mLanjieCDLabel.text = string.Empty;
			mLanjieGoldLabel.text = string.Empty;
			mClearBtn.SetActiveRecursively(false);
		}
		
	}

	public void DisplayInfo()
	{
		mQujingLabel.text = "今天还可以贸易" + "[ffd130]" + mInfo.mBuddhistTime.ToString() + "[-]" +"次";
		DisplayBuddhistColddown();
		
		// This runs after DisplayBuddhistColddown, which may have shown the button, so having no
		// attempts left still hides it.
		if (mInfo.mBuddhistTime <= 0)
		{
			mQuqingBtn.SetActiveRecursively(false);
		}
		
		mLanjieLabel.text = "今天还可以拦截" + "[ffd130]" + mInfo.mRobTime.ToString() + "[-]" + "次";
		if (mInfo.mEscortorTime > 0 )
		{
			mHusongLabel.text = "今天还可护送" + "[ffd130]" + mInfo.mEscortorTime.ToString() + "[-]" + "次";
		}
		else
		{
			mHusongLabel.text = "今天的护送次数已用尽";
		}
		// Old icons are destroyed first so that redrawing doesn't duplicate them.
		ClearHusongObj();
		for (int i = 0; i < mInfo.mBuddhistNum; i++)
		{

			AddBuddhistPlayerObj(mInfo.mBuddhistPlayers[i].mTime,mInfo.mBuddhistPlayers[i].mQuality,i);
		}
	}
	
	public void AddBuddhistPlayerObj(int remainTime,int  nQuatily,int nIndex)
	{
 	
		// Cloned at the template's local position, then moved under the same parent, so the
		// coordinates set below are in that parent's space.
		GameObject obj = UnityEngine.Object.Instantiate(mPicElement, mPicElement.transform.localPosition, Quaternion.identity) as GameObject;
		Transform tr = obj.transform;
		tr.parent = mPicElement.transform.parent;
		
		// X position falls by 0.75 per second of remaining time from 450. FixedUpdate moves each
		// icon 0.75 per second and destroys it past 450, so icons travel the same scale. Y is a
		// random lane.
		float x =  (450 - (remainTime) * 0.75f);
		int y = UnityEngine.Random.Range(-130, 130);
		// remainTime 200 gives x = 300; z = -3 is the same depth FixedUpdate keeps while moving
		// the icon.
		tr.localPosition= new Vector3(x, y, -3);
 
		obj.layer =8 ;
		// The name carries the index into mBuddhistPlayers; the click handler parses it back.
		obj.name = "picElement_" + nIndex.ToString();
		UISprite spr = obj.GetComponent<UISprite>();
		spr.spriteName = "Mob_Husong" + nQuatily.ToString();
		spr.MakePixelPerfect();
			
		obj.active  = true;
		mHusongObjList.Add(obj);

	}
 		
	public  void OnGetChildrenMessage(GameObject obj)
     {
        string childname = obj.name;
		if (childname == "closeBtn")
		{

  		    // name is this window's GameObject name, so the UI closes itself.
  		    UIManager.Instance.CloseUi(name);
  			
			 
		}
		else if (childname == "childCloseBtn")
		{
			mChildUI.SetActiveRecursively(false);
		}
		
		else if (childname == "qujingBtn")
		{
			 // Cooldown is checked before attempts; only when both pass does the trade window open
			 // and this one close.
			 if (mInfo.mBuddhistColdDown > 0)
			 {
				 MessageBoxManager.Instance.MessageLabel("贸易中......");
			 }
			 else if (mInfo.mBuddhistTime <= 0)
			 {
				 MessageBoxManager.Instance.MessageLabel("今日贸易次数已用尽了，无法继续贸易");
			 }
			 else
			 {
			    UIManager.Instance.OpenUi("MobGoToWestUI",true);
			 	UIManager.Instance.CloseUi(name);
			 }
		}
		else if (childname.Contains("picElement_"))
		{
			// Strips the prefix to recover the index into mBuddhistPlayers; "picElement_3" gives
			// 3.
			int index = int.Parse(childname.Replace("picElement_",string.Empty));
			
			GameClient.Instance.getRobPlayerList(mInfo.mBuddhistPlayers[index].mName);
			 
		}
		else if (childname == "robBtn")
		{
			if (mInfo.mRobTime <= 0)
			{
				 MessageBoxManager.Instance.MessageLabel("今日的拦截次数已用尽");
			}
			else if (mInfo.mRobColdDown > 0)
			{
				 MessageBoxManager.Instance.MessageLabel("拦截冷却中");
			}
			else
			{
				// The button sits two levels under the grid row, whose name is the index set in
				// OpenChildUI.
				int index = int.Parse(obj.transform.parent.transform.parent.name);
				
				RobPlayerInfo info = mRobList.mList[index];
				GameClient.Instance.robBuddhistSutra(info.mName);
			}
			 
			
		}
		else if (childname == "lanjieClearBtn")
		{
			 
			 
			 sMessageBoxInfo msgInfo = new sMessageBoxInfo();
             msgInfo.text = "您确定要花费" + "[ff7200]" + mInfo.mClearColdDownGoldMoney.ToString() + "钻石[-]"+ "清除拦截冷却时间？";
             msgInfo.type = MessageBoxType.MB_BothWithoutSel;
             // The clear request goes out only if the confirm box calls back with OK.
             msgInfo.callback = this.ProcessClearColddownCallBack;
             MessageBoxManager.Instance.MessageBox(msgInfo);
		}
    }
	
	private void ProcessClearColddownCallBack( bool IsClickOk , bool isSelect )
	    {
	        if (IsClickOk)
	        {
	            GameClient.Instance.clearRobColdDown();
	        }
	    }
	
	void FixedUpdate()
	{
		deltatm += Time.deltaTime;
		if (deltatm > 1)
		{
			// Subtracting 1 keeps the remainder: 1.02 leaves 0.02 toward the next second.
			deltatm -=1;
		    // Cooldowns count down locally between server updates and stop at 0.
		    mInfo.mBuddhistColdDown--;
		    mInfo.mRobColdDown--;
		    if (mInfo.mBuddhistColdDown < 0)
		    {
		    	mInfo.mBuddhistColdDown = 0;
		    }
		    if(mInfo.mRobColdDown < 0)
		    {
		    	mInfo.mRobColdDown = 0;
		    }
			
		    DisplayBuddhistColddown();
			
			mTempObjList.Clear();
			
			foreach(GameObject husongObj in mHusongObjList)
			{
		        husongObj.transform.localPosition = new Vector3(husongObj.transform.localPosition.x + 0.75f, husongObj.transform.localPosition.y, -3);
				// An icon past x = 450 has used up its remaining time and is gathered for removal
				// after the loop.
				if (husongObj.transform.localPosition.x > 450)
				{
					mTempObjList.Add(husongObj);
				}
			}
			if (mTempObjList.Count > 0)
			{
				foreach(GameObject obj in mTempObjList)
				{
				    mHusongObjList.Remove(obj);
					GameObject.Destroy(obj);
				}
 
			}
		}
	}
}
