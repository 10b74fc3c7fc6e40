/*
 * Drives the arena screen. Awake gathers the ladder rows, top-three slots and rank digit sprites
 * into lists and starts a one-second countdown; OpenWindow asks GameClient for arena data;
 * CheckUpdate redraws every panel from UIArenaManager.Instance.mArenaInfo. Rank numbers are drawn
 * as digit sprites, filled ones digit first. UIArenaManager is a lazily created singleton that
 * holds the arena data, the shared cooldown mCDTime and the map to return to. StartArena begins
 * fight playback, and ProcessJJCMsg hides the UI during the fight and reloads the saved map
 * afterwards.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using ObneTra;

public class InitArenaUi : UiBase
{	
	public GameObject mUIObject;
	public GameObject mTop1;
	public GameObject mTop2;
	public GameObject mTop3;
	public UISprite mOwnerNum0;
	public UISprite mOwnerNum1;
	public UISprite mOwnerNum2;
	public UISprite mOwnerNum3;
	public GameObject mLadder1;
	public GameObject mLadder2;
	public GameObject mLadder3;
	public GameObject mLadder4;
	public GameObject mLadder5;
	public GameObject mLadder6;
	public GameObject mLadder7;
	public GameObject mLadder8;
	public GameObject mLadder9;
	public GameObject mLadder10;
	public UILabel mRankNum;
	public UILabel mRankTime;
	public UILabel mRankDesc;
	public UILabel mPersonInfo;
	public UILabel mCenterDesc;
	public UILabel mChallengeTime;
	public UILabel mCenterName;
	/// <summary>
	/// Filled in reverse in Awake, so index 0 is mOwnerNum3, the ones digit.
	/// </summary>
	List<UISprite> mOwnerNums = new List<UISprite>();
	List<GameObject> mLadders = new List<GameObject>();
	List<GameObject> mTops = new List<GameObject>();
	/// <summary>
	/// DisPlayTop walks this many entries of mTops, so mTops must hold at least three objects.
	/// </summary>
	int mMaxTopPlayerNum = 3;
	/// <summary>
	/// X positions for ladder rank digits; DisPlayLadderInfo picks among them by digit count so
	/// that numbers of different lengths sit centred on the row.
	/// </summary>
	float mPos0 = -203;
	float mPos1 = -184;
	float mPos2 = -165;
	float mPos3 = -146;
	float mPosCenter = -175;
	float mPosLeft = -156;
	float mPosRight = -196;
	
	void Awake() 
	{		
		mFont = UIManager.Instance.MyFont;
		
		UILabel[] labels = this.gameObject.GetComponentsInChildren<UILabel>();
		foreach (UILabel label in labels)
		{
			label.font = mFont;
			// Every child label gets the shared font and a 14 by 14 scale before MakePixelPerfect
			// resizes it.
			label.transform.localScale = new Vector3(14, 14, 1);
			label.MakePixelPerfect();
		}
		
		// The recent-fight layout is placed differently in 3D and 2D mode, and it must exist
		// before DisPlayRecentInfo clears and fills it.
		if(GameClient.Instance.isGame3D)
		{
			UIArenaManager.Instance.InitRecentLayout(mUIObject, new Rect(315, 220, 800, 200));
		}
		else
		{
			UIArenaManager.Instance.InitRecentLayout(mUIObject, new Rect(270, 160, 800, 200));
		}
		
		mRankDesc.text = string.Empty;
		mRankDesc.enabled = true;
		
		mCenterDesc.text = "[8B4513]每天9点、12点、18点，都会获得5次挑战次数[-]";
		mCenterDesc.enabled = true;
		mCenterDesc.MakePixelPerfect();
		
		//添加梯子label
		mLadders.Add(mLadder1);
		mLadders.Add(mLadder2);
		mLadders.Add(mLadder3);
		mLadders.Add(mLadder4);
		mLadders.Add(mLadder5);
		mLadders.Add(mLadder6);
		mLadders.Add(mLadder7);
		mLadders.Add(mLadder8);
		mLadders.Add(mLadder9);
		mLadders.Add(mLadder10);
		
		mTops.Add(mTop1);
		mTops.Add(mTop2);
		mTops.Add(mTop3);
		
		mOwnerNums.Add(mOwnerNum3);
		mOwnerNums.Add(mOwnerNum2);
		mOwnerNums.Add(mOwnerNum1);
		mOwnerNums.Add(mOwnerNum0);
		// The countdown runs from Awake onward, not only while the window is open.
		StartCoroutine(CalColddown());
	}
	
	public override void OpenWindow()
	{
		base.OpenWindow();
		
		// The reply is not handled here; the panels show data only once CheckUpdate runs.
		GameClient.Instance.getArenaInfo();
	}
	
	void DisPlayPersonInfo()
	{
		mPersonInfo.text = "[8B4513]金币：" + GameClient.Instance.MyAccount.mMoney.ToString() + "\n";
		mPersonInfo.text += "钻石：" + GameClient.Instance.MyAccount.mGoldMoney.ToString() + "\n";
		mPersonInfo.text += "声望：" + GameClient.Instance.MyPlayer.mCredit.ToString() + "\n";
		mPersonInfo.text += "功勋：" + GameClient.Instance.MyAccount.mSophisticate.ToString() + "\n";
		mPersonInfo.text += "战斗力：" + GameClient.Instance.MyAccount.mBattlePoint.ToString() + "\n";
		// Ranks are stored from zero, so one is added for display and a stored 0 shows as first
		// place.
		mPersonInfo.text += "历史最高排名：" + (UIArenaManager.Instance.mArenaInfo.mMaxRank + 1).ToString() + "\n";
		mPersonInfo.text += "当前连胜：" + UIArenaManager.Instance.mArenaInfo.mArenaWinNum + "[-]";
		mPersonInfo.enabled = true;
		mPersonInfo.MakePixelPerfect();
	}
	
	void DisPlayTop()
	{
		for (int i = 0; i < mMaxTopPlayerNum; ++i)
		{
			UISprite[] sprites = mTops[i].GetComponentsInChildren<UISprite>();
			UILabel[] labels = mTops[i].GetComponentsInChildren<UILabel>();
			
			// Slots beyond the number of top players received are hidden; with two players the
			// third slot is left blank.
			if(i >= UIArenaManager.Instance.mArenaInfo.mTopArenaPlayer.Count)
			{
				foreach (UISprite sprite in sprites)
				{
					sprite.enabled = false;
				}
				foreach (UILabel label in labels)
				{
					label.enabled = false;
				}
				continue;
			}
			foreach (UISprite sprite in sprites)
			{
				if(sprite.name == "headImg")
				{
					sprite.atlas = LoadData.Instance.GetAtlasByName("heroatlas");
					sprite.spriteName = "npc1002";
				}
				sprite.enabled = true;
			}
			foreach (UILabel label in labels)
			{
				if(label.name == "rank")
				{
					label.text = "[8B4513]排名" + (i + 1).ToString() + "位[-]";
				}
				else if (label.name == "name")
				{
					// The player index stored on the name label identifies which player that label
					// belongs to.
					UIClickPlayerName obj = label.gameObject.GetComponent<UIClickPlayerName>();
					if(obj != null)
					{
						obj.mPlayerIndex = UIArenaManager.Instance.mArenaInfo.mTopArenaPlayer[i].mIndex;
						label.text = "[8B4513]" + UIArenaManager.Instance.mArenaInfo.mTopArenaPlayer[i].mName + "[-]";
					}
				}
				label.enabled = true;
				label.MakePixelPerfect();
			}
		}
	}
	
	void DisPlayLadderInfo()
	{
		int j = 0;
		// At most ten players are shown, in list order.
		foreach (ArenaPlayerInfo arenaPlayer in UIArenaManager.Instance.mArenaInfo.mArenaPlayer)
		{
			if(j >= 10)
			{
				break;
			}
			
			LadderLabelUi component = mLadders[j].GetComponent<LadderLabelUi>();
			
			component.mLadderNum = arenaPlayer.mRank;
			// This number is what the attackBtn case sends to attackArenaPlayer, so each row's
			// button targets that row's rank.
			mLadders[j].GetComponentInChildren<UIClickButton>().mNumber = arenaPlayer.mRank;
			
			// The player's own row is found by name match and given a green background; other rows
			// get a red one.
			if(GameClient.Instance.MyPlayer.mName.Equals(arenaPlayer.mName))
			{
				component.mBackGround.spriteName = "greenBG";
			}
			else
			{
				component.mBackGround.spriteName = "redBG";
			}
			List<UISprite> tempSprite = new List<UISprite>();
			tempSprite.Add(component.mNum3);
			tempSprite.Add(component.mNum2);
			tempSprite.Add(component.mNum1);
			tempSprite.Add(component.mNum0);
			if (component != null)
			{
				component.mName.gameObject.active = true;
				component.mName.text = arenaPlayer.mName;
				component.mName.enabled = true;
				component.mName.MakePixelPerfect();
				
				component.mLv.text = arenaPlayer.mLevel.ToString();
				component.mLv.enabled = true;
				component.mLv.MakePixelPerfect();
				
				UISprite[] rowSprites = mLadders[j].GetComponentsInChildren<UISprite>();
				foreach (UISprite rowSprite in rowSprites)
				{
					rowSprite.enabled = true;
				}
				// Digits are written least significant first. Rank 41 gives 42, which puts 2 in
				// mNum3 and 4 in mNum2 and leaves i at 2; mNum3 then moves to x -165 and mNum2 to
				// -184. With four sprites, the value must stay below 10000.
				int ladderPos = arenaPlayer.mRank + 1;
				int i = 0;
				while(ladderPos != 0)
				{
					int yushu = ladderPos % 10;
					tempSprite[i].spriteName = yushu.ToString();
					tempSprite[i].enabled = true;
					
					ladderPos = ladderPos / 10;
					++i;
				}
				// With one digit the ones sprite is centred at -175; with three, the ones, tens
				// and hundreds sprites go to -156, -175 and -196.
				if(i < tempSprite.Count)
				{
					if(i == 1)
					{
						tempSprite[0].transform.localPosition = new Vector3(mPosCenter, tempSprite[0].transform.localPosition.y);
					}
					else if (i == 2)
					{
						tempSprite[0].transform.localPosition = new Vector3(mPos2, tempSprite[0].transform.localPosition.y);
						tempSprite[1].transform.localPosition = new Vector3(mPos1, tempSprite[1].transform.localPosition.y);
					}
					else if (i == 3)
					{
						tempSprite[0].transform.localPosition = new Vector3(mPosLeft, tempSprite[0].transform.localPosition.y);
						tempSprite[1].transform.localPosition = new Vector3(mPosCenter, tempSprite[1].transform.localPosition.y);
						tempSprite[2].transform.localPosition = new Vector3(mPosRight, tempSprite[2].transform.localPosition.y);
					}
					else if (i == 4)
					{
						tempSprite[0].transform.localPosition = new Vector3(mPos3, tempSprite[0].transform.localPosition.y);
						tempSprite[1].transform.localPosition = new Vector3(mPos2, tempSprite[1].transform.localPosition.y);
						tempSprite[2].transform.localPosition = new Vector3(mPos1, tempSprite[2].transform.localPosition.y);
						tempSprite[3].transform.localPosition = new Vector3(mPos0, tempSprite[3].transform.localPosition.y);
					}
				}
				
				// Unused digit sprites are hidden so a shorter rank keeps no digits from an
				// earlier draw.
				for(;i < tempSprite.Count; ++i)
				{
					tempSprite[i].enabled = false;
				}
			}
			++j;
		}
		
		// Rows past the last player are blanked and their name objects deactivated, so a shrinking
		// list leaves no stale rows.
		for (;j < mLadders.Count; ++j)
		{
			LadderLabelUi component = mLadders[j].GetComponent<LadderLabelUi>();
			component.mLv.enabled = false;
			
			component.mName.gameObject.active = false;
			
			UISprite[] sprites = mLadders[j].GetComponentsInChildren<UISprite>();
			foreach (UISprite sprite in sprites)
			{
				sprite.enabled = false;
			}
		}
		
	}
	
	void DisPlayRecentInfo()
	{		
		// Cleared first so repeated updates do not pile up duplicate lines.
		UIArenaManager.Instance.recentFightLayout.ClearLayout();
		
		foreach (ArenaFightRecord arenaFightRecord in UIArenaManager.Instance.mArenaInfo.mLastArenaFightRecord)
		{
			string recentStr = "[8B4513]";
			// Times are in seconds and use integer division: 5400 shows 1 hour and 59 shows 0
			// minutes.
			if(arenaFightRecord.mTime < 3600)//小于1个小时
			{
				recentStr += (arenaFightRecord.mTime/60).ToString() + "分钟前";
			}
			else if (arenaFightRecord.mTime < 86400)//大于1个小时,小于1天
			{
				recentStr += (arenaFightRecord.mTime/3600).ToString() + "小时前";
			}
			else
			{
				recentStr += (arenaFightRecord.mTime/86400).ToString() + "天前";
			}
			if(arenaFightRecord.mIsAttack)//主动挑战
			{
				if (arenaFightRecord.mIsWin == true)
				{
					recentStr += ("[32CD32]你挑战了[-][1E90FF]" + arenaFightRecord.mOtherName + "[-] [32CD32]你获胜了！");
				}
				else
				{
					recentStr += ("[FF0000]你挑战了[-][1E90FF]" + arenaFightRecord.mOtherName + "[-] [FF0000]你战败了！");
				}
			}
			else
			{
				recentStr += "[1E90FF]" + arenaFightRecord.mOtherName + "[-]";
				// When the player was the one challenged, mIsWin false selects the win text and
				// true selects the loss text, the reverse of the attack branch.
				if (arenaFightRecord.mIsWin == false)
				{
					recentStr += "[32CD32]挑战了你，你获胜了！";
				}
				else
				{
					recentStr += "[FF0000]挑战了你，你战败了！";
				}
			}
			UIArenaManager.Instance.recentFightLayout.BeginHorizontal(25);
			UIArenaManager.Instance.recentFightLayout.Label(recentStr, string.Empty, 0.0f);
            UIArenaManager.Instance.recentFightLayout.EndHorizontal();
		}
	}
	
	void DisPlayAwardInfo()
	{
		mRankNum.text = "[8B4513]当前排名：" + (UIArenaManager.Instance.mArenaInfo.mRank + 1).ToString() + "\n";
		mRankNum.text += "领奖时间：[-]";
		mRankNum.enabled = true;
		mRankNum.MakePixelPerfect();
		
		ArenaRewardInfo otherReward = UIArenaManager.Instance.mArenaInfo.mOtherReward;
		ArenaRewardInfo selfReward = UIArenaManager.Instance.mArenaInfo.mSelfReward;
		mRankDesc.text = "[1E90FF]" + (otherReward.mRank + 1).ToString() + "名[-]\n";
		mRankDesc.text += "[8B4513]进阶排名奖励：";
		// Reward parts with an amount of 0 are left out, so a reward with only money lists just
		// the money.
		if(otherReward.mRewardCredit != 0)
		{
			mRankDesc.text += otherReward.mRewardCredit.ToString() + "声望  ";
		}
		if(otherReward.mRewardMoney != 0)
		{
			mRankDesc.text += otherReward.mRewardMoney.ToString() + "金币";
		}
        mRankDesc.text += "[-]\n\n";
        
        mRankDesc.text += "[1E90FF]" + (selfReward.mRank + 1).ToString() + "名[-]\n";
		mRankDesc.text += "[8B4513]进阶排名奖励：";
		if(selfReward.mRewardCredit != 0)
		{
			mRankDesc.text += selfReward.mRewardCredit.ToString() + "声望  ";
		}
		if(selfReward.mRewardMoney != 0)
		{
			mRankDesc.text += selfReward.mRewardMoney.ToString() + "金币";
		}
		mRankDesc.text += "[-]";
		mRankDesc.enabled = true;
		mRankDesc.MakePixelPerfect();
	}
	
	void DisPlayCenterInfo()
	{
		mCenterName.text = "[8B4513]" + GameClient.Instance.MyPlayer.mName;
		mCenterName.enabled = true;
		mCenterName.MakePixelPerfect();
		
		// Uses the same digit method as the ladder, without repositioning. Rank 6 gives 7, shown
		// on mOwnerNum3 with the other three hidden; a stored rank of -1 gives 0, skips the loop
		// and hides every digit.
		int rank =  UIArenaManager.Instance.mArenaInfo.mRank + 1;
		int i = 0;
		while(rank != 0)
		{
			int yushu = rank % 10;
			mOwnerNums[i].spriteName = yushu.ToString();
			mOwnerNums[i].enabled = true;
			
			rank = rank / 10;
			++i;
		}
		for(; i < mOwnerNums.Count; ++i)
		{
			mOwnerNums[i].enabled = false;
		}
		
		// The maximum of 15 is fixed in the text.
		mChallengeTime.text = "[8B4513]挑战次数：" + UIArenaManager.Instance.mArenaInfo.mArenaPoint + "/" + 15 + "[-]";
		mChallengeTime.enabled = true;
		mChallengeTime.MakePixelPerfect();
	}
	
	
	void OnGetChildrenMessage(GameObject childObj)
	{
		if(childObj == null)
		{
			return;
		}
		switch(childObj.name)
		{
		case "RoleBtn":
			UIManager.Instance.OpenUi("RoleUI", true);
			break;
		case "BagBtn":
			UIManager.Instance.OpenUi("BagUI", true);
			break;
		case "FormationBtn":
			UIManager.Instance.OpenUi("FormationUI", true);
			break;
		case "StrengthBtn":
			UIManager.Instance.OpenUi("StrengthUI", true);
			break;
		case "closeBtn":
		// Both buttons close this window and bring back the windows hidden beneath it.
		case "ReturnBtn":
			UIManager.Instance.CloseUi(base.name);
			UIManager.Instance.UnHideAllOpenUi();
			break;
		case "attackBtn":
			UIClickButton btn = childObj.GetComponent<UIClickButton>();
			// A number of -1 means no ladder rank was assigned to the button, so no attack is
			// sent.
			if(btn != null && btn.mNumber != -1)
			{
				ObneTra.GameClient.Instance.attackArenaPlayer(btn.mNumber);
			}
			break;
		}
	}
	
	/// <summary>
	/// Every DisPlay method dereferences UIArenaManager.Instance.mArenaInfo, so call this only
	/// after it is set.
	/// </summary>
	public void CheckUpdate()
	{	
		DisPlayTop();
		
		DisPlayLadderInfo();
		
		DisPlayPersonInfo();
		
		DisPlayCenterInfo();
		
		DisPlayAwardInfo();
		
		DisPlayRecentInfo();
	}
	
	/// <summary>
	/// Ticks the shared cooldown once a second, clamped at zero, even while the window is hidden.
	/// The label is refreshed only while the window is visible, so it is correct when the window
	/// shows again.
	/// </summary>
	IEnumerator CalColddown() 
	{    
		while(true)
		{
			yield return new WaitForSeconds(1.0f);
			--UIArenaManager.Instance.mCDTime;
			if(UIArenaManager.Instance.mCDTime <= 0)
			{
				UIArenaManager.Instance.mCDTime = 0;
			}
			
			if(UIManager.Instance.isVisible(gameObject.name))
			{
				if(UIArenaManager.Instance.mCDTime > 0)
				{
					mRankTime.text = "[8B4513]" + UIManager.Instance.GetCountDownTime(UIArenaManager.Instance.mCDTime) + "[-]";
					mRankTime.enabled = true;
					mRankTime.MakePixelPerfect();
				}
				else
				{
					mRankTime.enabled = false;
				}
			}
		}
    }
}

/// <summary>
/// References to one ladder row's widgets; mNum3 to mNum0 are its digit sprites, filled ones digit
/// first.
/// </summary>
public class LadderLabelUi : MonoBehaviour
{
	public UISprite mBackGround;
	public UISprite mNum0;
	public UISprite mNum1;
	public UISprite mNum2;
	public UISprite mNum3;
	
	public UISprite mCamp;
	public UILabel mLv;
	public UILabel mName;
	
	public int mLadderNum = -1;
	
	void Update()
	{
	}
}

namespace ObneTra
{
    public class UIArenaManager
    {
        static private UIArenaManager m_self = null;
        /// <summary>
        /// Created on first access; UDispose clears m_self so the next access builds a fresh
        /// instance.
        /// </summary>
        static public UIArenaManager Instance
        {
            get
            {
                if (m_self == null)
                {
                    m_self = new UIArenaManager();
                }
                return m_self;
            }
        }
        
        public ArenaInfo mArenaInfo = null;
		public NGUILayout recentFightLayout = null;
		/// <summary>
		/// Saved by StartArena and reloaded when the fight ends.
		/// </summary>
		public int m_nFromMapID = 0;
		public bool mStartCountDown = false;
		public int mCDTime = 0;
        public int mFightCDTime = 0;
        
        public bool mbFightingInJJC = false;
        
        public void InitRecentLayout(GameObject panel, Rect winRect)
        {
			recentFightLayout = new NGUILayout(panel, winRect);
		}
		
		/// <summary>
		/// Resets arena state and drops the singleton; anyone still holding the old reference keeps
		/// a detached object.
		/// </summary>
		public void UDispose() 
		{
			mArenaInfo = null;
			recentFightLayout = null;
			m_nFromMapID = 0;
			mStartCountDown = false;
			mCDTime = 0;
            mbFightingInJJC = false;
			m_self = null;
        }
        
        //战斗回调函数
        public void ProcessJJCMsg(string msg, bool bIsFight)
        {
            // Messages other than "Fight" are ignored.
            if (msg == "Fight")
            {
                mbFightingInJJC = bIsFight;

                // True marks the start of playback: open UIs are hidden and only the arena fight
                // flag is left set.
                if (bIsFight == true)
                {
                    MessageBoxManager.Instance.mIsArenaFightState = true;
                    MessageBoxManager.Instance.mIsSkyTempleFightState = false;
                    UIManager.Instance.HideAllOpenedUi();
                }
                else
                {
                    // When the fight ends, reconnecting is turned off, the saved map reloads as a
                    // city, the hidden UIs return and the arena window opens again.
                    MessageBoxManager.Instance.mIsArenaFightState = false;
                    SceneManager.Instance.mCanReConnecting = false;
                    SceneManager.Instance.StartLoadMap(m_nFromMapID, eInitMapType.City, null);
                    UIManager.Instance.UnHideAllOpenUi();
                    UIManager.Instance.OpenUi("MobArenaUI", true);
                }

                if (GameClient.Instance.PlayerObject != null)
                {
                    // The player object is active only while no fight is playing.
                    GameClient.Instance.PlayerObject.SetActiveRecursively(!bIsFight);
                }
                Global.DebugLog("ProcessJJCMsg ...........OK!");
            }
        }

        //开始竞技场
        public void StartArena(FightResult result)
        {
            // A null result starts nothing and leaves mbFightingInJJC unchanged.
            if (result != null)
            {
                mbFightingInJJC = true;
                // The current map is saved before playback so ProcessJJCMsg can return to it.
                m_nFromMapID = SceneManager.Instance.CurMapID;
                UIManager.Instance.CloseUi("MobArenaUI");
                GameClient.Instance.MyDungeon.m_FightRender.StartPlay(result, new ProcessFightCallBack(this.ProcessJJCMsg), 100001, eFightType.T_JJC);
            }
        }
    }
}
