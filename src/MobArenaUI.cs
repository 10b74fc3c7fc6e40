/*
 * Drives the arena window: it lays out up to six ranked opponents on boards, shows the player's
 * rank, points, daily reward and up to five recent fight records, and routes button clicks to
 * server requests or other windows. OpenWindow resets selection state, hides the record slots and
 * requests arena data, and CheckUpdate then redraws every section from UIArenaManager's arena
 * info. mChallengeDict is filled while the ladder is drawn and is later used to highlight the
 * chosen opponent's challenge button. FixedUpdate counts down the reward and fight cooldowns in
 * UIArenaManager about once per second and refreshes the countdown labels from them.
 */
using System.Collections.Generic;
using UnityEngine;
using ObneTra;

public class MobArenaUI : UiBase
{
    #region ------ VAR

    public UILabel creditLabel;
    public UILabel arenaPointLabel;
    public UILabel rewardLabel;
    public UILabel nextRewardLabel;

    /// <summary>
    /// Ladder slots, filled in order from the arena player list; at most six get player data and
    /// any further entries are cleared.
    /// </summary>
    public GameObject[] boards;
    public GameObject uiObject;
    /// <summary>
    /// historyObjs and historyLabels are indexed 0 to mMaxHistoryInfo - 1, so each needs at least
    /// that many entries.
    /// </summary>
    public GameObject[] historyObjs;
    public UILabel[] historyLabels;
    public UIAtlas arenaAtlas;

    /// <summary>
    /// Maps a board index to the parent object of that board's "ChallengeBtn" sprite, rebuilt by
    /// DisplayLadderInfo and emptied on OpenWindow.
    /// </summary>
    private Dictionary<int, GameObject> mChallengeDict = new Dictionary<int, GameObject>();
    /// <summary>
    /// Accumulates frame time so FixedUpdate can act roughly once per second.
    /// </summary>
    private float deltatm = 0.0f;
    private string mTestUrl = string.Empty;
    private const int mMaxHistoryInfo = 5;

    /// <summary>
    /// -1 means no opponent has been chosen; the plain "ChallengeBtn" button only attacks once this
    /// is set.
    /// </summary>
    private int mTargetPlayerIndex;				// 被挑战的玩家索引
    /// <summary>
    /// The opponent's mRank, which is the value actually sent to attackArenaPlayer.
    /// </summary>
    private int mTargetPlayerRank;
    private UILabel mFightCDLabel;
    #endregion


    /// <summary>
    /// Applies the shared UI font to every child label at startup, then clears any opponent
    /// selection.
    /// </summary>
    private void Awake()
    {
        mFont = UIManager.Instance.MyFont;
        UILabel[] labelArray = base.gameObject.GetComponentsInChildren<UILabel>();
        foreach (UILabel label in labelArray)
        {
            label.font = this.mFont;
        }

        mTargetPlayerIndex = -1;
        mTargetPlayerRank = -1;
    }

    public UILabel mArenaLabel;
	/// <summary>
	/// Writes the next-challenge countdown from GameClient.ArenaTime, or empties the label once
	/// that time reaches zero, so it is safe to call every tick.
	/// </summary>
	void setCDTime()
	{
		if (GameClient.Instance.ArenaTime > 0)
		{
            mArenaLabel.text = "距离下次挑战还有" + UIManager.Instance.GetCountDownTime(GameClient.Instance.ArenaTime, true);
		}
		else
		{
			mArenaLabel.text = string.Empty;
		}
	}
	
    /// <summary>
    /// Full redraw of all arena sections from the current UIArenaManager data.
    /// </summary>
    public void CheckUpdate()
    {
        //1.具体排名数据信息刷新
        DisplayLadderInfo();

        //2.每日奖励内容，次数然后次数时间刷新
        DisplayAwardInfo();

        //3.用户最近战报刷新
        DisplayRecentInfo();

        DisplayOtherInfo();
    }

    public void DisplayOtherInfo()
    {
        Player localPlayer = GameClient.Instance.MyPlayer;
        if (localPlayer != null)
        {
            // mRank is zero-based; a negative rank falls back to the fixed value 2001, while mRank
            // 0 displays as 1.
            int rank = 2001;
            if (UIArenaManager.Instance.mArenaInfo.mRank >= 0)
            {
                rank = UIArenaManager.Instance.mArenaInfo.mRank + 1;
            }
            // The bracketed hex codes are NGUI colour tags, and each [-] ends the colour before
            // it.
            creditLabel.text = "[e5f3f2]排名：[-][ff7f32]" + rank.ToString() + "[-]\n[e5f3f2]声望：[-][ffd130]" + localPlayer.mCredit + "[-]";

            // 剩余次数
            arenaPointLabel.text = "[e5f3f2]剩余次数：[-][ffd130]" + UIArenaManager.Instance.mArenaInfo.mArenaPoint + "[-]";
        }
    }

    #region ------ AwardInfo

    /// <summary>
    /// Builds the reward line from the player's own reward entry, appending credit and gold only
    /// when nonzero, then the countdown to the next claim.
    /// </summary>
    public void DisplayAwardInfo()
    {
        ArenaRewardInfo rewardInfo = UIArenaManager.Instance.mArenaInfo.mSelfReward;

        int rank = 2001;
        if (UIArenaManager.Instance.mArenaInfo.mRank >= 0)
        {
            rank = UIArenaManager.Instance.mArenaInfo.mRank + 1;
        }

        rewardLabel.text = "奖励  ";
        if (rewardInfo.mRewardCredit != 0)
        {
            rewardLabel.text += "声望: [ffd130]" + rewardInfo.mRewardCredit.ToString() + "[-] ";
        }
        if (rewardInfo.mRewardMoney != 0)
        {
            rewardLabel.text += "金币: [ffd130]" + rewardInfo.mRewardMoney.ToString() + "[-]";
        }
        // mCDTime is decremented in FixedUpdate, which also calls this method, so the countdown
        // text refreshes while the window is visible.
        rewardLabel.text += "            下次领取 " + UIManager.Instance.GetCountDownTime(UIArenaManager.Instance.mCDTime, true);
        // Resizes the label to fit the text just appended.
        rewardLabel.MakePixelPerfect();
        ((Behaviour)nextRewardLabel).enabled = false;
    }

    /// <summary>
    /// Shows only the challenge button stored under the given board index and hides all others; -1
    /// matches no key, so every stored button is hidden.
    /// </summary>
    public void UpdateChallengeDict(int number)
    {
        foreach (int id in mChallengeDict.Keys)
        {
            if (id == number)
            {
                // The object is activated before the lookups because GetComponentInChildren skips
                // inactive children by default.
                mChallengeDict[id].SetActiveRecursively(true);
                ((Behaviour)mChallengeDict[id].GetComponentInChildren<UILabel>()).enabled = true;
                ((Behaviour)mChallengeDict[id].GetComponentInChildren<UISprite>()).enabled = true;
            }
            else
            {
                // Activated first so the label and sprite can be found and disabled, then the
                // whole object is deactivated.
                mChallengeDict[id].SetActiveRecursively(true);
                ((Behaviour)mChallengeDict[id].GetComponentInChildren<UILabel>()).enabled = false;
                ((Behaviour)mChallengeDict[id].GetComponentInChildren<UISprite>()).enabled = false;
                mChallengeDict[id].SetActiveRecursively(false);
            }
        }
    }

    /// <summary>
    /// Fills one board per arena player, stopping after six, then resets the remaining boards so no
    /// stale opponent data stays on screen.
    /// </summary>
    public void DisplayLadderInfo()
    {
        int boardIndex = 0;
        int myIndex = -1;
        Account localAccount = GameClient.Instance.MyAccount;
        if (localAccount != null)
        {
            // myIndex stays -1 without an account, so no entry is drawn in the own-entry colour.
            myIndex = localAccount.mPlayerIndex;
        }

        foreach (ArenaPlayerInfo pi in UIArenaManager.Instance.mArenaInfo.mArenaPlayer)
        {
            if (boardIndex >= 6)
            {
                break;
            }

            // Assumes boards holds at least as many entries as the players drawn, up to six.
            GameObject boardObj = boards[boardIndex];
            UISprite[] sprList = boardObj.GetComponentsInChildren<UISprite>();
            foreach (UISprite spr in sprList)
            {
                switch (((Object)spr).name)
                {
                    case "Icon":
                        spr.atlas = null;
                        DungeonIcon itemIcon2 = ((Component)spr).gameObject.GetComponent<DungeonIcon>();
                        if ((Object)itemIcon2 == (Object)null)
                        {
                            itemIcon2 = ((Component)spr).gameObject.AddComponent<DungeonIcon>();
                        }
                        itemIcon2.icon = spr;
                        // Icon key is the job number and gender joined by an underscore, e.g. job
                        // 3 gives a key beginning "3_".
                        itemIcon2.TableID = ((int)pi.mJob).ToString() + "_" + pi.mGender.ToString();
                        itemIcon2.mAdjustSize = false;
                        itemIcon2.TableType = DungeonIcon.enTableType.ett_normalnpc;
                        break;
                    case "IconFlash":
                        spr.atlas = arenaAtlas;
                        spr.spriteName = "ABoardFlash";
                        break;
                    case "Selected":
                        spr.atlas = null;
                        spr.spriteName = string.Empty;
                        break;
                    case "ChallengeBtn":
                        ((Component)((Component)spr).transform.parent).gameObject.SetActiveRecursively(true);
                        // Stored under the board index, not the player index, which is what
                        // UpdateChallengeDict later matches against.
                        mChallengeDict[boardIndex] = ((Component)((Component)spr).transform.parent).gameObject;
                        break;
                }

                // The number after the underscore is read as an index into the arena player list,
                // e.g. "ChallengeBtn_2" checks mArenaPlayer[2].
                if (((Object)spr).name.StartsWith("ChallengeBtn_"))
                {
                    // 目标是自己时隐藏挑战按钮
                    int targetRank = int.Parse(((Object)spr).name.Split(new char[] { '_' })[1]);
                    // Out-of-range numbers are skipped, so such a button keeps whatever state it
                    // had.
                    if (targetRank >= 0 && targetRank < UIArenaManager.Instance.mArenaInfo.mArenaPlayer.Count)
                    {
                        int targetIndex = UIArenaManager.Instance.mArenaInfo.mArenaPlayer[targetRank].mIndex;
                        if (localAccount.mPlayerIndex == targetIndex)
                        {
                            ((Component)((Component)spr).transform.parent).gameObject.SetActiveRecursively(false);
                        }
                    }
                }
            }

            // With -1, every challenge button registered so far is hidden until a target is
            // picked.
            UpdateChallengeDict(-1);

            UILabel[] labeArray = boardObj.GetComponentsInChildren<UILabel>();
            foreach (UILabel label in labeArray)
            {
                if (((Object)label).name == "Description")
                {
                    // The local player's own entry uses a different name colour; the rank is shown
                    // one-based, so mRank 4 reads as 5.
                    if (myIndex == pi.mIndex)
                    {
                        label.text = "[15f158]" + pi.mName + "[-]\r\n[ffd130]" + (pi.mRank + 1) + "名 Lv" + pi.mLevel;
                    }
                    else
                    {
                        label.text = "[e5f3f2]" + pi.mName + "[-]\r\n[ffd130]" + (pi.mRank + 1) + "名 Lv" + pi.mLevel;
                    }
                    ((Behaviour)label).enabled = true;
                }
            }

            boardIndex++;
        }

        // 处理添加其他不能添加玩家信息的boardObj
        for (; boardIndex < boards.Length; boardIndex++)
        {
            // Boards past the last player lose their icon component, sprites and challenge
            // buttons, and their first label is emptied.
            GameObject boardObj = boards[boardIndex];
            UISprite[] sprList = boardObj.GetComponentsInChildren<UISprite>();
            foreach (UISprite spr in sprList)
            {
                switch (((Object)spr).name)
                {
                    case "Icon":
                        DungeonIcon temp = ((Component)spr).gameObject.GetComponent<DungeonIcon>();
                        if ((Object)temp != (Object)null)
                        {
                            // Removing the DungeonIcon stops it from supplying an icon to a board
                            // with no player.
                            Destroy((Object)temp);
                        }
                        spr.atlas = null;
                        break;
                    case "IconFlash":
                    case "Selected":
                        spr.atlas = null;
                        spr.spriteName = string.Empty;
                        break;
                    case "ChallengeBtn":
                        ((Component)((Component)spr).transform.parent).gameObject.SetActiveRecursively(false);
                        break;
                }

                if (((Object)spr).name.StartsWith("ChallengeBtn_"))
                {
                    ((Component)((Component)spr).transform.parent).gameObject.SetActiveRecursively(false);
                }
            }

            UILabel localLabel = boardObj.GetComponentInChildren<UILabel>();
            if (localLabel != null)
            {
                localLabel.text = string.Empty;
            }
        }
    }

    /// <summary>
    /// Slots at or past mLastArenaFightRecordNum are left as they are here; OpenWindow hides all
    /// five beforehand.
    /// </summary>
    private void DisplayRecentInfo()
    {
        // The loop fills record slots 0 to 4, each only while index is below
        // mLastArenaFightRecordNum.
        for (int index = 0; index < mMaxHistoryInfo; index++)
        {
            if (index < UIArenaManager.Instance.mArenaInfo.mLastArenaFightRecordNum)
            {
                // Assumes mLastArenaFightRecord holds at least mLastArenaFightRecordNum entries.
                ArenaFightRecord record = UIArenaManager.Instance.mArenaInfo.mLastArenaFightRecord[index];

                historyObjs[index].SetActiveRecursively(true);

                string text = string.Empty;
                // Elapsed time picks its unit: under 3600 it is divided by 60 for minutes, under
                // 86400 by 3600 for hours, otherwise by 86400 for days, so 7200 shows as 2 hours.
                if (record.mTime < 3600)
                {
                    text += (record.mTime / 60).ToString() + "分钟前";
                }
                else if (record.mTime < 86400)
                {
                    text += (record.mTime / 3600).ToString() + "小时前";
                }
                else
                {
                    text += (record.mTime / 86400).ToString() + "天前";
                }

                // Attack records describe the player's own challenge; the other branch describes
                // being challenged.
                if (record.mIsAttack)
                {
                    if (record.mIsWin)
                    {
                        text += "[e5f3f2]你挑战[-][ffd130]" + record.mOtherName + "[-],[e5f3f2]成功！";
                        // mRank -1 marks an unchanged rank; any other value is shown one-based, so
                        // mRank 9 reads as rank 10.
                        if (record.mRank == -1)
                        {
                            text += "排名不变";
                        }
                        else
                        {

                            text += "排名升到第" + (record.mRank + 1) + "名";
                        }
                    }
                    else
                    {
                        text += "[e5f3f2]你挑战[-][ffd130]" + record.mOtherName + "[-],[e5f3f2]失败！排名不变";
                    }
                }
                else
                {
                    text += "[ffd130]" + record.mOtherName + "[-]";

                    // For defence records, mIsWin false gives the text saying the player won and
                    // kept their rank, while true gives the loss text with the new rank.
                    if (record.mIsWin == false)
                    {
                        text += "[e5f3f2]挑战了你，你获胜了！排名不变";
                    }
                    else
                    {
                        text += "[e5f3f2]挑战了你，你战败了！";
                        if (record.mRank == -1)
                        {
                            text += "排名不变";
                        }
                        else
                        {
                            text += "排名降到第" + (record.mRank + 1) + "名";
                        }
                    }
                }

                historyLabels[index].text = text;
            }
        }
    }

    #endregion

    // 设置自己的头像
    public UISprite headSpr;
    /// <summary>
    /// Attaches or reuses a DungeonIcon on headSpr and points it at the main-role head icon table
    /// with ID 1.
    /// </summary>
    public void setHead()
    {
        DungeonIcon pBaseIcon = ((Component)headSpr).gameObject.GetComponent<DungeonIcon>();
        if (pBaseIcon == null)
        {
            pBaseIcon = ((Component)headSpr).gameObject.AddComponent<DungeonIcon>();
        }
        pBaseIcon.icon = headSpr;
        pBaseIcon.DungeonID = 1;
        pBaseIcon.mAdjustSize = false;
        pBaseIcon.TableType = DungeonIcon.enTableType.ett_MainRoleHeadIcon;
    }

	#region    --------  ACTION

    /// <summary>
    /// Resets the window before new data arrives: old challenge buttons, the target selection and
    /// the record slots are cleared, then arena info is requested.
    /// </summary>
    public override void OpenWindow()
    {        
		base.OpenWindow();        

        // Cleared so buttons from the last session are not highlighted or hidden before
        // DisplayLadderInfo registers them again.
        this.mChallengeDict.Clear();

        mTargetPlayerIndex = -1;
        mTargetPlayerRank = -1;

        // Hidden here because DisplayRecentInfo only shows the slots that have records.
        for (int index = 0; index < mMaxHistoryInfo; index++)
        {
            historyObjs[index].SetActiveRecursively(false);
        }

        GameClient.Instance.getArenaInfo();

        setHead();
        setCDTime();
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
    }

    #endregion

    #region ------ Button
    /// <summary>
    /// Click dispatcher for child buttons; names starting with "ChallengeBtn_" are matched first,
    /// and all other names by exact match.
    /// </summary>
    public void OnGetChildrenMessage(GameObject childObj)
    {
        string btnName = ((Object)childObj).name;
        if (btnName.StartsWith("ChallengeBtn_"))
        {
            // Checks run in order: with no points left the buy-points flow starts; otherwise a
            // running fight cooldown asks to clear it; only after both pass is an attack sent.
            if (UIArenaManager.Instance.mArenaInfo.mArenaPoint <= 0)
            {
                GameClient.Instance.getUseGoldMoneyInfo(UseGoldMoneyTarget.UGMT_BuyArenaPoint, 0, 0);
            }
            else if (UIArenaManager.Instance.mFightCDTime > 0)
            {
                sMessageBoxInfo msgBoxInfo = new sMessageBoxInfo();
                msgBoxInfo.text = "您确定要花费10钻石清除挑战冷却时间？";
                msgBoxInfo.type = MessageBoxType.MB_BothWithoutSel;
                msgBoxInfo.callback = new ProcessBoxCallBack(ProcessClearColddownCallBack);
                MessageBoxManager.Instance.MessageBox(msgBoxInfo);
            }
            else
            {
                // The suffix is an index into mArenaPlayer, e.g. "ChallengeBtn_3" targets
                // mArenaPlayer[3].
                int targetRank = int.Parse(btnName.Split(new char[] { '_' })[1]);
                if (targetRank >= 0 && targetRank < UIArenaManager.Instance.mArenaInfo.mArenaPlayer.Count)
                {
                    int targetIndex = UIArenaManager.Instance.mArenaInfo.mArenaPlayer[targetRank].mIndex;
                    Account localAccount1 = GameClient.Instance.MyAccount;
                    // Clicking one's own entry does nothing, so no target is stored.
                    if (localAccount1.mPlayerIndex != targetIndex)
                    {
                        // Highlights the chosen button and hides the others before the attack
                        // request goes out.
                        UpdateChallengeDict(targetRank);
                        mTargetPlayerIndex = targetIndex;
                        mTargetPlayerRank = UIArenaManager.Instance.mArenaInfo.mArenaPlayer[targetRank].mRank;
                        if (mTargetPlayerIndex != -1)
                        {
                            GameClient.Instance.attackArenaPlayer(mTargetPlayerRank);
                        }
                    }
                }
            }
        }
        else
        {
            switch (((Object)childObj).name)
            {
                case "CloseBtn":
                    UIManager.Instance.CloseUi(((UnityEngine.Object)this).name);
                    UIManager.Instance.LastOpenFromArenaUI = string.Empty;
                    break;
                // Uses the opponent stored by the last numbered challenge click, with the same
                // point and cooldown checks.
                case "ChallengeBtn":
                    if (UIArenaManager.Instance.mArenaInfo.mArenaPoint <= 0)
                    {
                        GameClient.Instance.getUseGoldMoneyInfo(UseGoldMoneyTarget.UGMT_BuyArenaPoint, 0, 0);
                    }
                    else if (UIArenaManager.Instance.mFightCDTime > 0)
                    {
                        sMessageBoxInfo msgBoxInfo1 = new sMessageBoxInfo();
                        msgBoxInfo1.text = "您确定要花费10钻石清除挑战冷却时间？";
                        msgBoxInfo1.type = MessageBoxType.MB_BothWithoutSel;
                        msgBoxInfo1.callback = new ProcessBoxCallBack(ProcessClearColddownCallBack);
                        MessageBoxManager.Instance.MessageBox(msgBoxInfo1);
                    }
                    else
                    {
                        if (mTargetPlayerIndex != -1)
                        {
                            Account localAccount1 = GameClient.Instance.MyAccount;
                            if (localAccount1.mPlayerIndex != mTargetPlayerIndex)
                            {
                                GameClient.Instance.attackArenaPlayer(mTargetPlayerRank);
                            }
                        }
                    }
                    break;
                // Each navigation button closes this window, opens the target UI and records its
                // name in LastOpenFromArenaUI; CloseBtn empties that value instead.
                case "EquipBtn":
                    UIManager.Instance.CloseUi(((UnityEngine.Object)this).name);
                    UIManager.Instance.OpenUi("MobRoleUI", true);
                    UIManager.Instance.LastOpenFromArenaUI = "MobRoleUI";
                    break;
                case "StrengthenBtn":
                    UIManager.Instance.CloseUi(((UnityEngine.Object)this).name);
                    UIManager.Instance.OpenUi("MobStrengthUI", true);
                    UIManager.Instance.LastOpenFromArenaUI = "MobStrengthUI";
                    break;
                case "CTrainBtn":
                    UIManager.Instance.CloseUi(((UnityEngine.Object)this).name);
                    UIManager.Instance.OpenUi("MobPeiYangUI", true);
                    UIManager.Instance.LastOpenFromArenaUI = "MobPeiYangUI";
                    break;
                case "DestinyBtn":
                    UIManager.Instance.CloseUi(((UnityEngine.Object)this).name);
                    UIManager.Instance.OpenUi("MobDestinyBagUI", true);
                    UIManager.Instance.LastOpenFromArenaUI = "MobDestinyBagUI";
                    break;
                case "FormationBtn":
                    UIManager.Instance.CloseUi(((UnityEngine.Object)this).name);
                    UIManager.Instance.OpenUi("MobFormationUI", true);
                    UIManager.Instance.LastOpenFromArenaUI = "MobFormationUI";
                    break;
                case "AddTiliBtn":
                    GameClient.Instance.watchArenaHistroy(mTestUrl);
                    GameClient.Instance.getUseGoldMoneyInfo(UseGoldMoneyTarget.UGMT_BuyArenaPoint, 0, 0);
                    break;
                case "historybtn":
                    // The parent's name with "btn" removed is the record index, e.g. parent "btn2"
                    // plays the URL of record 2.
                    int historybtnIndex = int.Parse(((Object)childObj.transform.parent).name.Replace("btn", string.Empty));
                    string url = UIArenaManager.Instance.mArenaInfo.mLastArenaFightRecord[historybtnIndex].mUrl;
                    GameClient.Instance.watchArenaHistroy(url);
                    break;
            }
        }
    }
    #endregion

    #region ------ MsgBox

    /// <summary>
    /// Asks to confirm spending goldnum diamonds on one more challenge; confirming sends the
    /// buy-points request through ProcessBoxCallBack.
    /// </summary>
    public void ProcessOnBuyArenaTime(int goldnum)
    {
        sMessageBoxInfo msgBoxInfo = new sMessageBoxInfo();
        msgBoxInfo.text = "您确定要花费" + goldnum.ToString() + "钻石增加一次竞技场挑战次数？";
        msgBoxInfo.btnText = string.Empty;
        msgBoxInfo.anotherBtnText = "取消";
        msgBoxInfo.type = MessageBoxType.MB_BothWithoutSel;
        msgBoxInfo.callback = new ProcessBoxCallBack(ProcessBoxCallBack);
        MessageBoxManager.Instance.MessageBox(msgBoxInfo);
    }

    /// <summary>
    /// OK-only notice with no callback, so closing it triggers no request.
    /// </summary>
    public void WaringBuyArenaTimeOver()
    {
        sMessageBoxInfo msgBoxInfo = new sMessageBoxInfo();
        msgBoxInfo.text = "您今天的购买次数已用完，每天0、12、20点会增加5次挑战次数。";
        msgBoxInfo.btnText = string.Empty;
        msgBoxInfo.anotherBtnText = "取消";
        msgBoxInfo.type = MessageBoxType.MB_OkWithoutSel;
        msgBoxInfo.callback = null;
        MessageBoxManager.Instance.MessageBox(msgBoxInfo);
    }

    /// <summary>
    /// Spends diamonds to clear the fight cooldown only when OK is pressed; the selection flag is
    /// ignored.
    /// </summary>
    private void ProcessClearColddownCallBack(bool IsClickOk, bool isSelect)
    {
        if (IsClickOk)
        {
            GameClient.Instance.useGoldMoney(UseGoldMoneyTarget.UGMT_ClearArenaColddown, 0, 0);
        }
    }

    /// <summary>
    /// Confirms the arena point purchase only when OK is pressed.
    /// </summary>
    private void ProcessBoxCallBack(bool IsClickOk, bool isSelect)
    {
        if (IsClickOk)
        {
            GameClient.Instance.useGoldMoney(UseGoldMoneyTarget.UGMT_BuyArenaPoint, 0, 0);
        }
    }

    #endregion

	#region ------ Time
	////各类cd时间操作
	// 挑战CD按钮特殊处理
	private void UpdateFightCDLabel()
	{
		// Shows the fight cooldown countdown while it is positive; once it ends the label reverts
		// to the challenge caption.
		if (mFightCDLabel != null)
		{
			if (UIArenaManager.Instance.mFightCDTime > 0)
			{
				mFightCDLabel.text = UIManager.Instance.GetCountDownTime(UIArenaManager.Instance.mFightCDTime, true);
			}
			else
			{
				// Compared first so the caption is only reassigned when it has changed.
				if (mFightCDLabel.text != "挑 战")
				{
					mFightCDLabel.text = "挑 战";
				}
			}
		}
	}

    /// <summary>
    /// Ticks the arena countdowns on the physics step, using Time.deltaTime, which Unity reports as
    /// the fixed step inside FixedUpdate.
    /// </summary>
    private void FixedUpdate()
    {
        deltatm += Time.deltaTime;
        // Resetting to zero drops any time past one second, so each tick falls slightly later than
        // a full second.
        if (deltatm > 1.0f)		// 每秒执行一次
        {
            deltatm = 0.0f;
            setCDTime();
            // Both countdowns drop by one per tick; fight time is clamped at zero before its label
            // updates, and reward time after.
            UIArenaManager.Instance.mCDTime--;
            UIArenaManager.Instance.mFightCDTime--;
            if (UIArenaManager.Instance.mFightCDTime <= 0)
            {
                UIArenaManager.Instance.mFightCDTime = 0;
            }
            UpdateFightCDLabel();
            if (UIArenaManager.Instance.mCDTime < 0)
            {
                UIArenaManager.Instance.mCDTime = 0;
            }
            // The reward line is redrawn only while this window is visible, though the countdowns
            // keep ticking either way.
            if (UIManager.Instance.isVisible(this.gameObject.name) == true)		// 优化UI显示
            {
                DisplayAwardInfo();
            }
        }
    }
	#endregion
}
