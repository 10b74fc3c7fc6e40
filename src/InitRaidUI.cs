/*
 * Runs a repeated-dungeon raid window: the player picks a count (or all remaining vitality divided
 * by five), and OnStart arms mRaidCount. The CalColddown coroutine started in Awake sends one raid
 * request per second while mRaidCount is positive. Each server reply arrives through
 * OnDisplaySingleResult, which writes a log of rounds into the shared RaidManager layout and adds
 * the rewards into running totals. Once the count is used up and a reply sets mSendFinish, the
 * next tick calls OnFinish to print the totals and reset. Button clicks reach OnGetChildrenMessage
 * by child name, and scroll input moves both the log and a slider knob.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ObneTra;

public class InitRaidUI : UiBase
{
	public UISprite mSliderBtn;
	public UIInput mInputNum;
	
	public UILabel mMonsterName;
	public UILabel mCostAllLabel;
	public UILabel mCostLabel;
	public UILabel mNeedActLabel;
	public UILabel mDescLabel;
	public UILabel mSellDropLabel;
	public UILabel mAutoIBLabel;
	
	public UISprite mCostAllSel;
	public UISprite mCostSel;
	public UISprite mSellDropSel;
	public UISprite mAutoIBSel;
	public UISprite mStartBtn;

	/// <summary>
	/// Dungeon to raid, copied from UIManager.mLastSelDungeonId on each OpenWindow.
	/// </summary>
	public int mRaidDungeonId = -1;
	/// <summary>
	/// Raid requests still to send; -1 means idle, and OnGetChildrenMessage treats any value &lt;=
	/// 0 as not running.
	/// </summary>
	private int mRaidCount = -1;

	private bool mIsSelAll;
	private Dictionary<int, TDungeon> mDungeons;

	/// <summary>
	/// Round number printed in the next result header; reset to 1 on start, cancel and finish.
	/// </summary>
	private int mRaidBegin;
	/// <summary>
	/// Set by the reply that arrives once mRaidCount is no longer positive; CalColddown then calls
	/// OnFinish on its next tick.
	/// </summary>
	private bool mSendFinish;
	private int mStatExp;
	private int mStatMoney;
	private int mStatSoph;
	private int mStatGoldMoney;
	/// <summary>
	/// Reward totals keyed by item name; they are recreated by InitStatistics, so they stay null
	/// until the first OnStart, OnCancel or OnFinish.
	/// </summary>
	private Dictionary<string, int> mStatMaterial;
	private Dictionary<string, int> mStatItem;
	/// <summary>
	/// Original knob position; only its x and z are reused, while y is driven between mSliderStart
	/// and mSliderEnd.
	/// </summary>
	private Vector3 mSliderPos;
	private int mSliderStart = -30;
	private int mSliderEnd = 30;
	
	void Awake ()
	{
		mFont = UIManager.Instance.MyFont;
		// Every child label gets the shared font and is blanked before the fixed captions below
		// are set.
		UILabel[] labels = this.gameObject.GetComponentsInChildren<UILabel> ();
		for (int i = 0; i < labels.Length; i++) {
			labels[i].font = mFont;
			labels[i].text = string.Empty;
		}

		mCostAllLabel.text = "[643b00]消耗完剩余体力[-]";
		mCostLabel.text = "[643b00]扫荡[-]";
		mSellDropLabel.text = "[747474]自动出售副本掉落物[-]";
		mAutoIBLabel.text = "[643b00]体力低于100点自动购物[-]";

		// Digits only and at most three of them, so a typed count stays below 1000.
		mInputNum.numberOnly = true;
		mInputNum.maxChars = 3;
		mInputNum.isRaidUi = true;
		mInputNum.effectLabel = mNeedActLabel;
		// Creates the shared log layout in RaidManager; DisplayLabel and OnCancel append rows to
		// it.
		RaidManager.Instance.InitRecentLayout (ui, new Rect (-113f, 60f, 235f, 90f));
		RaidManager.Instance.recentRaidLayout.SetDownToward ();
		RaidManager.Instance.recentRaidLayout.SetAutoScroll ();
		RaidManager.Instance.recentRaidLayout.DisabelMaxSize (true);

		mDungeons = DungeonTable.Instance.mDungeons;

		mSliderPos = mSliderBtn.transform.localPosition;
		// The only send loop for this window; it runs for the object's lifetime and does nothing
		// while idle.
		StartCoroutine (CalColddown ());
	}
	
	public override void OpenWindow()
	{
		base.OpenWindow();
		mRaidDungeonId = UIManager.Instance.mLastSelDungeonId;

		// Each opening resets the toggles to no auto-sell, no auto-buy and count mode.
		mSellDropSel.enabled = false;
		mAutoIBSel.enabled = false;
		mIsSelAll = false;
		mCostAllSel.enabled = false;
		mCostSel.enabled = true;
		DisplayInfo ();

		RaidManager.Instance.recentRaidLayout.ClearLayout ();

		// Knob back to mSliderStart (y -30), matching the freshly cleared log.
		SetSliderPos (0);
	}

	/// <summary>
	/// Suggests a raid count from vitality capped at 25, with count = vitality / 5 in integer
	/// division; vitality 17 gives 17 needed and a count of 3, while vitality 40 caps at 25 and
	/// gives 5. Skipped entirely unless mRaidDungeonId is positive.
	/// </summary>
	void DisplayInfo ()
	{
		if (mRaidDungeonId > 0) {
			if (mDungeons.ContainsKey (mRaidDungeonId)) {
				TDungeon dungeon = mDungeons [mRaidDungeonId];
				mMonsterName.text = ("[f2710b]" + dungeon.mName + "[-]");
			}
			
			int mActNum = 0;
			if (GameClient.Instance.MyAccount.mVitality >= 25) {
				mActNum = 25;
			} else {
				mActNum = GameClient.Instance.MyAccount.mVitality;
			}
			
			mInputNum.label.text = (mActNum / 5).ToString();
			mNeedActLabel.text = "[0e9800]需要体力" + mActNum + "点[-]";
		}
	}
	
	/// <summary>
	/// Arms a raid only when a dungeon id is set. In all-vitality mode the count is vitality / 5
	/// (23 gives 4); otherwise the typed text is parsed after stripping '|' characters, and an
	/// unparsable entry leaves everything unchanged. Totals are reset before mRaidCount is set, so
	/// the first reply of this raid adds into fresh totals.
	/// </summary>
	void OnStart ()
	{
		if (mRaidDungeonId >= 0) {
			short num;
			if (mIsSelAll) {
				num = (short)(GameClient.Instance.MyAccount.mVitality / 5);
			} else {
				if (!short.TryParse (mInputNum.label.text.Replace ("|", string.Empty), out num)) {
					return;
				}
			}
			InitStatistics ();
			mRaidBegin = 1;
			mRaidCount = num;
			mSendFinish = false;
			// From here a click on startBtn reaches OnCancel while mRaidCount stays positive.
			mStartBtn.spriteName = "cancelBtn";

			RaidManager.Instance.recentRaidLayout.ClearLayout ();
		}
	}
	
	/// <summary>
	/// Handles one server reply; failed results are dropped without advancing the round number.
	/// Each fight prints its rewards and loot, followed by the dungeon-clear rewards and any gold
	/// money, and every amount adds into the mStat totals. Items with table type below 6 go to
	/// mStatItem and others to mStatMaterial, and a repeated name adds to its existing count.
	/// </summary>
	public void OnDisplaySingleResult (RaidsResult result)
	{
		if (result.mResult != RaidsDungeonResult.RDR_Ok) {
			return;
		}
		
		string showtext = "第" + mRaidBegin.ToString() + "轮";
		mRaidBegin++;
		DisplayLabel (showtext, "[eb7705]");
		int battleNum = 1;
		foreach (RaidsFightResult fight in result.mRewardInfo) {
			DisplayLabel ("第" + battleNum.ToString() + "场战斗", "[ffffff]");
			showtext = "经验 +" 
				+ fight.mRewardExperience.ToString()
					+ "  功勋 +" + fight.mRewardSophisticate.ToString()
				+ "  金币 +" + fight.mRewardMoney.ToString();
			DisplayLabel (showtext, "[01ffff]");
			mStatExp += fight.mRewardExperience;
			mStatSoph += fight.mRewardSophisticate;
			mStatMoney += fight.mRewardMoney;
			if (fight.mRewardItemNum > 0) {
				showtext = "战利品:";
				foreach (DungeonRewardItem item in fight.mItems) {
					TItem itemInfo = ItemTable.Instance.getItemInfo(item.mType, item.mID);
					// Entries with no table record are neither shown nor counted.
					if (itemInfo != null) {
						showtext += ("  " + itemInfo.mName) + " *" + item.mNum;
						if (itemInfo.mType < 6) {
							if (mStatItem.ContainsKey(itemInfo.mName)) {
								mStatItem[itemInfo.mName] += item.mNum;
							} else {
								mStatItem[itemInfo.mName] = item.mNum;
							}
						} else {
							if (mStatMaterial.ContainsKey(itemInfo.mName)) {
								mStatMaterial[itemInfo.mName] += item.mNum;
							} else {
								mStatMaterial[itemInfo.mName] = item.mNum;
							}
						}
					}
				}
				DisplayLabel (showtext, "[01ffff]");
			}
			battleNum++;
		}
		
		DisplayLabel ("副本通关", "[eb7705]");
		showtext = "经验 +" 
			+ result.mDungeonResult.mRewardExperience.ToString()
				+ "  功勋 +" + result.mDungeonResult.mRewardSophisticate.ToString()
			+ "  金币 +" + result.mDungeonResult.mRewardMoney.ToString();
		mStatExp += result.mDungeonResult.mRewardExperience;
		mStatSoph += result.mDungeonResult.mRewardSophisticate;
		mStatMoney += result.mDungeonResult.mRewardMoney;
		DisplayLabel (showtext, "[01ffff]");
		if (result.mDungeonResult.mRewardItemNum > 0) {
			showtext = "副本奖励 ：";
			foreach (DungeonRewardItem item in result.mDungeonResult.mItems) {
				TItem itemInfo = ItemTable.Instance.getItemInfo(item.mType, item.mID);
				if (itemInfo != null) {
					// This line lists names only, but the counts still go into the totals.
					showtext += (" " + itemInfo.mName);
					if (itemInfo.mType < 6) {
						if (mStatItem.ContainsKey(itemInfo.mName)) {
							mStatItem[itemInfo.mName] += item.mNum;
						} else {
							mStatItem[itemInfo.mName] = item.mNum;
						}
					} else {
						if (mStatMaterial.ContainsKey(itemInfo.mName)) {
							mStatMaterial[itemInfo.mName] += item.mNum;
						} else {
							mStatMaterial[itemInfo.mName] = item.mNum;
						}
					}
				}
			}
			DisplayLabel (showtext, "[fff001]");
		}
		
		if (result.mDungeonResult.mRewardGoldMoney > 0) {
			DisplayLabel ("钻石 +" + result.mDungeonResult.mRewardGoldMoney.ToString(), "[eb7705]");
			mStatGoldMoney += result.mDungeonResult.mRewardGoldMoney;
		}
		
		// mRaidCount is decremented when each request is sent, so after the last send it is 0 and
		// this reply marks the raid ready for OnFinish.
		if (mRaidCount <= 0) {
			mSendFinish = true;
		}
	}
	
	/// <summary>
	/// Appends one 16-unit row holding text with the given colour string.
	/// </summary>
	public void DisplayLabel (string text, string szcolor)
	{
		RaidManager.Instance.recentRaidLayout.BeginHorizontal (16f);
		RaidManager.Instance.recentRaidLayout.Label (text, szcolor, -3f);
		RaidManager.Instance.recentRaidLayout.EndHorizontal ();
	}

	/// <summary>
	/// Places the knob absolutely: percent is clamped to 0..1 and mapped linearly onto
	/// mSliderStart..mSliderEnd, so 0.25 gives -30 + 60 × 0.25 = -15.
	/// </summary>
	public void SetSliderPos(float percent)
	{
		if(percent >= 1f)
		{
			mSliderBtn.transform.localPosition = 
				new Vector3(mSliderPos.x, mSliderEnd, mSliderPos.z);
		}
		else if(percent <= 0f)
		{
			mSliderBtn.transform.localPosition = 
				new Vector3(mSliderPos.x, mSliderStart, mSliderPos.z);
		}
		else
		{
			float mPos = mSliderStart + (mSliderEnd-mSliderStart) * percent;
			if(mPos <= mSliderStart)
				mPos = mSliderStart;
			else if(mPos >= mSliderEnd)
				mPos = mSliderEnd;
			mSliderBtn.transform.localPosition = 
				new Vector3(mSliderPos.x,mPos,mSliderPos.z);
		}
	}

	/// <summary>
	/// Moves the knob relative to where it is by percent of the 60-unit range, clamped at both
	/// ends; from y 0, 0.1 gives 6, and -0.6 gives -36, clamped to -30.
	/// </summary>
	public void ChangeSliderPos (float percent)
	{
		float mY = mSliderBtn.transform.localPosition.y + (mSliderEnd-mSliderStart) * percent;
		if(mY <= mSliderStart)
			mY = mSliderStart;
		else if(mY >= mSliderEnd)
			mY = mSliderEnd;
		mSliderBtn.transform.localPosition = new Vector3(mSliderPos.x,mY,mSliderPos.z);
	}

	/// <summary>
	/// Scrolls the log by the negated value and mirrors the layout's answer on the knob: 0 and 1
	/// snap it to an end, and any other value is applied as a relative step through
	/// ChangeSliderPos.
	/// </summary>
	public void OnChangeSlider (float val)
	{
		float result = RaidManager.Instance.recentRaidLayout.OnLayoutScroll (-val);
		if (result == 0) {
			SetSliderPos (0);
		} else if (result == 1) {
			SetSliderPos (1);
		} else {
			ChangeSliderPos (result);
		}
	}

	/// <summary>
	/// Zeroes the totals and swaps in new dictionaries rather than clearing the old ones.
	/// </summary>
	void InitStatistics ()
	{
		mStatExp = 0;
		mStatMoney = 0;
		mStatSoph = 0;
		mStatGoldMoney = 0;
		mStatMaterial = new Dictionary<string, int> ();
		mStatItem = new Dictionary<string, int> ();
	}

	/// <summary>
	/// Stops sending by setting mRaidCount to -1, discards the totals and logs txt as its own row.
	/// </summary>
	public void OnCancel (string txt)
	{
		mRaidCount = -1;
		mRaidBegin = 1;
		InitStatistics ();
		mStartBtn.spriteName = "startBtn";
		RaidManager.Instance.recentRaidLayout.BeginHorizontal (16f);
		RaidManager.Instance.recentRaidLayout.Label (txt, "[00ff00]", -3f);
		RaidManager.Instance.recentRaidLayout.EndHorizontal ();
	}
	
	/// <summary>
	/// Prints the accumulated totals, with materials under one header and type-below-6 items under
	/// another, then returns every counter to idle; clearing mSendFinish keeps the coroutine from
	/// printing the summary again.
	/// </summary>
	void OnFinish ()
	{
		DisplayLabel ("扫荡结算", "[eb7705]");
		mStartBtn.spriteName = "startBtn";
		string showtext = "经验 +" 
			+ mStatExp.ToString()
				+ "  功勋 +" + mStatSoph.ToString()
			+ "  金币 +" + mStatMoney.ToString();
		DisplayLabel (showtext, "[01ffff]");
		
		if (mStatMaterial.Count > 0) {
			showtext = "战利品：";
			foreach (string key in mStatMaterial.Keys) {
				showtext += ("  " + key) + " *" + mStatMaterial[key];
			}
			DisplayLabel (showtext, "[01ffff]");
		}

		if (mStatItem.Count > 0) {
			showtext = "副本奖励：";
			foreach (string key in mStatItem.Keys) {
				showtext += ("  " + key) + " *" + mStatItem [key];
			}
			DisplayLabel (showtext, "[fff001]");
		}
		if (mStatGoldMoney > 0) {
			DisplayLabel ("钻石 +" + mStatGoldMoney.ToString(), "[eb7705]");
		}
		mSendFinish = false;
		mRaidCount = -1;
		mRaidBegin = 1;
		InitStatistics ();
	}
	
	void OnGetChildrenMessage (GameObject obj)
	{
		if (obj == null) {
			return;
		}
		
		// Dispatch is by the clicked child's GameObject name, so renaming a child in the scene
		// disconnects its case.
		switch (obj.name) {
		case "closeBtn":
			UIManager.Instance.CloseUi (this.name);
			break;
			
		case "startBtn":
			// startBtn acts as start when idle and as cancel while requests remain.
			if (mRaidCount <= 0) {
				OnStart ();
			} else {
				OnCancel ("取消扫荡！");
			}
			break;
			
		case "costallsel":
			mCostAllSel.enabled = true;
			mCostSel.enabled = false;
			mIsSelAll = true;
			break;
			
		case "costnumsel":
			mCostAllSel.enabled = false;
			mCostSel.enabled = true;
			mIsSelAll = false;
			break;
			
		case "autosellsel":
			// The selection sprite's enabled state is itself the flag; CalColddown reads
			// mSellDropSel.enabled for each request.
			mSellDropSel.enabled = !mSellDropSel.enabled;
			break;
			
		case "autobuysel":
			mAutoIBSel.enabled = !mAutoIBSel.enabled;
			break;
			
		case "upBtn":
			// Up passes 0.1, which OnChangeSlider negates before scrolling the layout.
			OnChangeSlider(0.1f);
			break;
			
		case "downBtn":
			OnChangeSlider(-0.1f);
			break;
		}
	}
	
	/// <summary>
	/// Ticks once a second, so raid requests are spaced at least one second apart, each for a
	/// single run of mRaidDungeonId; the summary waits for a tick with no request left and
	/// mSendFinish set.
	/// </summary>
	IEnumerator CalColddown ()
	{
		while (true) {
			yield return new WaitForSeconds (1f);
			if (mRaidCount > 0) {
				GameClient.Instance.raidsDungeon (mRaidDungeonId, 1, mSellDropSel.enabled);
				mRaidCount--;
			} else if (mSendFinish) {
				OnFinish ();
			}
		}
	}
}
