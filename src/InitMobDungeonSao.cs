/*
 * Runs a dungeon raid window. Awake finds labels and buttons by their names split at '_'.
 * OpenWindow fills in the dungeon, enemy, experience and vitality details, and button clicks reach
 * OnGetChildrenMessage, which starts, cancels or pays for raids. A batch runs as a small state
 * machine in FixedUpdate: in the next step it sends one single-run raid request and waits, then
 * OnDisplaySingleResult turns the reply into text lines, adds to the totals and switches to show.
 * The show step passes one line per tick to MobChatManager.onRaid and then goes back to next. Once
 * OnCancel has cleared mbIsStart, the last reply adds a batch summary and the show pass calls
 * OnFinish, which restores captions, button states and dragging.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ObneTra;

public class InitMobDungeonSao : UiBase
{
    /// <summary>
    /// The per-tick step of FixedUpdate. next sends a request and moves to wait,
    /// OnDisplaySingleResult moves wait to show, and show returns to next once every line is
    /// printed.
    /// </summary>
    enum eInfoStep
    {
        wait,	///等待设置
        show,	///展示当前内容
        next,	///继续提取战斗内容
    }
    /// <summary>
    /// NGUI inline color tags, put in front of text segments in the reward lines.
    /// </summary>
    const string color1 = "[f9ce3d]";
    const string color2 = "[57DD86]";
    const string color3 = "[19e2e7]";
    const string color4 = "[ec5608]";
    /// <summary>
    /// All three raid buttons. Their captions always switch together between the idle "扫荡" and the
    /// running "取消", and that caption decides whether a click starts a batch or cancels it.
    /// </summary>
    private List<UISprite> mLstSao = new List<UISprite>();
    public GameObject mShowTexts;

    private UILabel mLabTili;
    private UILabel mLabCun;
    private UILabel mLabDungeonName;
    private UILabel mLabTips;
    private UILabel mLabEnemys;
    private UILabel mLabNeedTili3;
    private UILabel mLabNeedTili5;
    private UILabel mLabNeedTili10;

    private bool mbIsStart = false;
    /// <summary>
    /// Raid requests still to send in the current batch. FixedUpdate lowers it by one per request.
    /// </summary>
    private int mRaidCount = 0;
    /// <summary>
    /// Round number printed in the next reply's header. OnStart resets it to 1.
    /// </summary>
    private int mRaidBegin = 0;
    public int mRaidDungeonId = -1;
    /// <summary>
    /// Running totals for the whole batch, zeroed in OnStart and printed in the summary of the last
    /// reply.
    /// </summary>
    private int mStatExp = 0;
    private int mStatMoney = 0;
    private int mStatSoph = 0;
    private UISprite mSao3;
    private UISprite mSao5;
    private UISprite mSao10;
    private BoxCollider mTouchBox;
    /// <summary>
    /// Batch loot totals keyed by item name. Items whose type is below 6 go here, all others go to
    /// mStatMaterial, so two items with the same name merge into one entry.
    /// </summary>
    private Dictionary<string, int> mStatItem = new Dictionary<string, int>();
    private Dictionary<string, int> mStatMaterial = new Dictionary<string, int>();
    /// <summary>
    /// Each diamond reward from a dungeon clear in this batch. They are summed only when the
    /// summary is printed.
    /// </summary>
    private List<int> mGoldMoneyLst = new List<int>();
    /// <summary>
    /// Indexed by the higher of the temporary and the normal VIP level, so that level must be 0 to
    /// 12 to fit these 13 entries.
    /// </summary>
    private int[] VipCount = { 9, 9, 12, 12, 17, 17, 22, 22, 32, 32, 42, 42, 60 };

    /// <summary>
    /// Lines of the reply currently being printed, plus the index of the next line to print.
    /// </summary>
    private string[] mCurInfos;
    private int mnInfoIdx;

    private eInfoStep mcurInfoStep = eInfoStep.wait;

    private UIFilledSprite mExpSlider;
    private UILabel mExpLabel;
	private UILabel mBuyTiliTime;
	public UILabel mDungeonCDLabel;
    public UILabel mNeedLabel;
    void Awake()
    {
        // Every child label gets the shared font. Labels not matched by a special name are parsed
        // as "lab_<kind>[_<n>]".
        mFont = UIManager.Instance.MyFont;
        UILabel[] data = gameObject.GetComponentsInChildren<UILabel>();
        foreach (UILabel tempLabel in data)
        {
            tempLabel.font = mFont;
            if (tempLabel.name == "expname")
            {
                mExpLabel = tempLabel;
                mExpLabel.effectStyle = UILabel.Effect.Outline;
                mExpLabel.effectColor = new Color32(109, 52, 18, 255);
            }
            else if (tempLabel.name == "buytilitime")
            {
                mBuyTiliTime = tempLabel;
            }
            else
            {
                // A name with "lab" as its first part but no second part would index past the
                // array here.
                string[] strChk = tempLabel.name.Split(new char[] { '_' });
                if (strChk[0] == "lab")
                {
                    switch (strChk[1])
                    {
                        case "cun":
                            mLabCun = tempLabel;
                            break;
                        case "role":
                            mLabDungeonName = tempLabel;
                            break;
                        case "tili":
                            mLabTili = tempLabel;
                            break;
                        case "tips":
                            mLabTips = tempLabel;
                            break;
                        case "enemys":
                            mLabEnemys = tempLabel;
                            break;
                        case "need":
                            // For lab_need, any third part other than "3" or "5" is taken as the
                            // 10-run label.
                            if (strChk[2] == "3")
                            {
                                mLabNeedTili3 = tempLabel;
                            }
                            else if (strChk[2] == "5")
                            {
                                mLabNeedTili5 = tempLabel;
                            }
                            else
                            {
                                mLabNeedTili10 = tempLabel;
                            }
                            break;
                    }
                }
            }
            // Lowers each label's local z by one before pixel-snapping it.
            tempLabel.transform.localPosition -= Vector3.forward;
            tempLabel.MakePixelPerfect();
        }
        UIFilledSprite[] bardata = gameObject.GetComponentsInChildren<UIFilledSprite>();
        foreach (UIFilledSprite tempSprite in bardata)
        {
            if (tempSprite.name == "expslider")
            {
                mExpSlider = tempSprite;
            }
        }
        UISprite[] data1 = gameObject.GetComponentsInChildren<UISprite>();
        foreach (UISprite tempSp in data1)
        {
            // Raid buttons are named "btn_sao_<n>". As with the labels, any third part other than
            // "3" or "5" is treated as the 10-run button.
            string[] strChk = tempSp.name.Split(new char[] { '_' });
            if (strChk[0] == "btn")
            {
                if (strChk[1] == "sao")
                {
                    if (strChk[2] == "3")
                    {
                        mSao3 = tempSp;
                    }
                    else if (strChk[2] == "5")
                    {
                        mSao5 = tempSp;
                    }
                    else
                    {
                        mSao10 = tempSp;
                    }
                    tempSp.transform.localPosition = new Vector3(tempSp.transform.localPosition.x, tempSp.transform.localPosition.y, -1.0f);
                    mLstSao.Add(tempSp);
                }
                else if (strChk[1] == "cancel")
                {
                    // Separate cancel buttons are removed, because a running batch is cancelled by
                    // clicking a raid button while it shows "取消".
                    GameObject.Destroy(tempSp.gameObject);
                }
            }
        }
        MobUITauch temp = gameObject.GetComponentInChildren<MobUITauch>();
        if (temp != null)
        {
            // The touch area only drags, and its collider stays off until OnFinish turns it on
            // after a batch.
            temp.OnlyDrag = true;
        }
        mTouchBox = temp.GetComponent<BoxCollider>();
        if (mTouchBox != null)
        {
            mTouchBox.enabled = false;
        }
        // The raid text layout is stored on MobChatManager. This window clears it in OpenWindow
        // and OnStart.
        MobChatManager.Instance.mDungeonRaidLayout = new NGUILayout(mShowTexts, new Rect(0, 0, 500, 270));
        MobChatManager.Instance.mDungeonRaidLayout.SetDownToward();
        MobChatManager.Instance.mDungeonRaidLayout.SetAutoScroll();
        MobChatManager.Instance.mDungeonRaidLayout.SetMaxSize(20);
    }
    public void ChangeLabelName(UISprite sprite, string txt)
    {
        // The caption is the first label under the button's parent, so the button and its caption
        // must share that parent.
        UILabel lab = sprite.transform.parent.GetComponentInChildren<UILabel>();
        if (lab != null)
        {
            lab.text = txt;
        }
    }
    void setCDTime()
    {
        // A positive DungeonTime is shown as a countdown, and anything else blanks the label.
        // FixedUpdate calls this about once a second.
        if (GameClient.Instance.DungeonTime > 0)
        {
            mDungeonCDLabel.text = UIManager.Instance.GetCountDownTime(GameClient.Instance.DungeonTime, true);
        }
        else
        {
            mDungeonCDLabel.text = string.Empty;
        }
    }
    public void setDungeonCount()
    {
        // Example: VIP 2 gives the entry 12. With DungeonCount 3 the bar fills to (12 - 3) / 12 =
        // 0.75.
        int count = GameClient.Instance.MyAccount.mTempVipLevel > GameClient.Instance.MyAccount.mVipLevel ? GameClient.Instance.MyAccount.mTempVipLevel : GameClient.Instance.MyAccount.mVipLevel;
        float Amount = (float)(VipCount[count] - GameClient.Instance.DungeonCount) / (float)VipCount[count];
        fillspr.fillAmount = Amount;
    }
    public void UpdateExp()
    {
        // Example: 450 of 1000 experience gives f = 0.45, shown as "45.00%".
        float f = (float)GameClient.Instance.MyMainRole.mCurExperience / (float)GameClient.Instance.MyMainRole.mMaxExperience;
        mExpLabel.text = string.Format("[ffd130]{0:F2}%", f * 100);
        mExpSlider.fillAmount = f;
    }
    public string GetLabelName(UISprite sprite)
    {
        UILabel lab = sprite.transform.parent.GetComponentInChildren<UILabel>();
        if (lab != null)
        {
            return lab.text;
        }
        return string.Empty;
    }
    public override void OpenWindow()
    {
        base.OpenWindow();
        foreach (UISprite tempSp in mLstSao)
        {
            ChangeLabelName(tempSp, "扫荡");
        }
        MobChatManager.Instance.mDungeonRaidLayout.ClearLayout();
        mLabTips.text = string.Empty;
        mCurInfos = null;

        // The dungeon id comes from the last dungeon selected in UIManager, and it indexes the
        // dungeon table directly.
        mRaidDungeonId = UIManager.Instance.mLastSelDungeonId;
        DisplayEnemysName();
        mLabDungeonName.text = DungeonTable.Instance.mDungeons[mRaidDungeonId].mName;
        mLabCun.text = MapTable.Instance.mMaps[GameClient.Instance.MyAccount.mMapID].mName;
        UpdateTili();
        // Asks for the diamond cost of buying vitality. UpdateIBTili is presumably fed from this
        // reply.
        GameClient.Instance.getUseGoldMoneyInfo(UseGoldMoneyTarget.UGMT_BuyVitality, 0, 0);
        // Re-arms the vitality buy click guard that the "add" branch clears.
        UIManager.Instance.mCanBuyVitality = true;
        UpdateExp();
        setCDTime();
        GameClient.Instance.getDundeonSaoColddown();
        // The guide object is shown only when that task is current and the selected dungeon
        // matches the given id. Starting a raid hides it again.
        if (TasktraceMsg.Instance.mCurTaskDict.ContainsKey(1011030212))
        {
            if (mRaidDungeonId == 10110302)
            {
                guidObj.SetActive(true);
            }
            else
            {
                guidObj.SetActive(false);
            }
        }
        else
        {
            guidObj.SetActive(false);
        }
    }

    void DisplayEnemysName()
    {
        Dictionary<string, int> mdata = GameClient.Instance.getEnemyNameInDungeon(mRaidDungeonId);
        // Builds a header line followed by one "<name>x<count>" line per enemy. Example: {"A":3}
        // gives "怪物：\nAx3\n".
        string str = "怪物：\n";
        foreach (string sub in mdata.Keys)
        {
            str += sub+"x"+mdata[sub]+"\n";
        }
        mLabEnemys.text = str;
    }

    public void UpdateIBTili(int nTime, int nMoney)
    {
        // Zero or negative remaining purchases show only the remaining count. Otherwise the
        // diamond cost and the remaining count are shown.
        if (nTime <= 0)
        {
            string  mac = "[e5f3f2]剩余购买次数 0次";
            mBuyTiliTime.text = mac;
        }
        else
        {
            string next = "[e5f3f2]消耗[-][ff7f32]" + nMoney.ToString() + "钻石[-][e5f3f2]购买40点体力\n剩余购买次数 [-][ffd130]" + nTime.ToString() + "次";
            mBuyTiliTime.text = next;
        }
        // buyCount decides in UpdateTili whether a button without enough vitality stays clickable,
        // so the buttons are refreshed right away.
        buyCount = nTime;
        UpdateTili();
    }
    public void UpdateTili()
    {
        // The 3-run and 5-run buttons need 15 and 25 vitality. Short of that, the button stays
        // enabled while purchases remain, so a click can lead to buying. With no purchases left it
        // is grayed out.
        int num = GameClient.Instance.MyAccount.mVitality;
        if (15 > num && buyCount > 0)
        {
            mLabNeedTili3.text = "[ec5608]需要15点体力";
            // The idle-caption check keeps a button that currently shows "取消" clickable during a
            // batch.
            if (mSao3.transform.parent.GetComponentInChildren<UILabel>().text == "扫荡")
            {
                mSao3.GetComponent<BoxCollider>().enabled = true;
                mSao3.color = Color.white;
            }
        }
        else if (15 > num && buyCount <= 0)
        {
            mLabNeedTili3.text = "[ec5608]需要15点体力";
            if (mSao3.transform.parent.GetComponentInChildren<UILabel>().text == "扫荡")
            {
                mSao3.GetComponent<BoxCollider>().enabled = false;
                mSao3.color = new Color(0.3f, 0.3f, 0.3f, 1.0f);
            }
        }
        else
        {
            mLabNeedTili3.text = "[57DD86]需要15点体力";
            mSao3.GetComponent<BoxCollider>().enabled = true;
            mSao3.color = Color.white;
        }
        if (25 > num && buyCount > 0)
        {
            mLabNeedTili5.text = "[ec5608]需要25点体力";
            if (mSao5.transform.parent.GetComponentInChildren<UILabel>().text == "扫荡")
            {
                mSao5.GetComponent<BoxCollider>().enabled = true;
                mSao5.color = Color.white;
            }
        }
        else if (25 > num && buyCount <= 0)
        {
            mLabNeedTili5.text = "[ec5608]需要25点体力";
            if (mSao5.transform.parent.GetComponentInChildren<UILabel>().text == "扫荡")
            {
                mSao5.GetComponent<BoxCollider>().enabled = false;
                mSao5.color = new Color(0.3f, 0.3f, 0.3f, 1.0f);
            }
        }
        else
        {
            mLabNeedTili5.text = "[57DD86]需要25点体力";
            mSao5.GetComponent<BoxCollider>().enabled = true;
            mSao5.color = Color.white;
        }
        // The 10-run button shows five vitality per remaining dungeon count. Example: DungeonCount
        // 4 gives 20, and with 12 vitality the label shows 12 instead.
        int costTili = GameClient.Instance.DungeonCount * 5;
        if (costTili > num && num > 0)    //扫荡次数大于剩余次数，最小扫荡次数
        {
            costTili = num;
            mLabNeedTili10.text = "[57DD86]需要" + costTili + "点体力";
            mSao10.GetComponent<BoxCollider>().enabled = true;
            mSao10.color = Color.white;
        }
        else if(num==0&&buyCount>0)
        {
            mLabNeedTili10.text = "[ec5608]需要" + costTili + "点体力";
            if (mSao10.transform.parent.GetComponentInChildren<UILabel>().text == "扫荡")
            {
                mSao10.GetComponent<BoxCollider>().enabled = true;
                mSao10.color = Color.white;
            }
        }
        else if(buyCount<=0&&num==0)
        {
            mLabNeedTili10.text = "[ec5608]需要" + costTili + "点体力";
            if (mSao10.transform.parent.GetComponentInChildren<UILabel>().text == "扫荡")
            {
                mSao10.GetComponent<BoxCollider>().enabled = false;
                mSao10.color = new Color(0.3f, 0.3f, 0.3f, 1.0f);
            }
        }
        else
        {
            mLabNeedTili10.text = "[57DD86]需要" + costTili + "点体力";
            mSao10.GetComponent<BoxCollider>().enabled = true;
            mSao10.color = Color.white;
        }
    }
    void ProcessClearColddownCallBack(bool IsClickOk, bool isSelect)
    {
        // Only a confirmed dialog spends diamonds to clear the raid cooldown. isSelect is ignored.
        if (IsClickOk)
        {
            GameClient.Instance.useGoldMoney(UseGoldMoneyTarget.UGMT_ClearDungeonColddown, 0, 0);
        }
    }
    void OnGetChildrenMessage(GameObject obj)
    {
        if (obj == null)
        {
            return;
        }
        // Child objects are named "btn_<action>[_<n>]". The action part decides the branch.
        string[] strChk = obj.name.Split(new char[] { '_' });
        if (strChk[1] == "exit")
        {
            ObneTra.UIManager.Instance.CloseUi(name);
        }
        else if (strChk[1] == "sao")
        {
            // With no dungeon count left, a click only offers to pay the cooldown-clearing cost
            // from getClearTimeMoney and returns.
            if (GameClient.Instance.DungeonCount <= 0)
            {
                int active = GameClient.Instance.getClearTimeMoney(GameClient.Instance.DungeonTime);
                sMessageBoxInfo msgBoxInfo = new sMessageBoxInfo();
                msgBoxInfo.text = "您确定要花费[ff7200]" + active + "钻石[-]清除扫荡冷却时间？";
                msgBoxInfo.type = MessageBoxType.MB_BothWithoutSel;
                msgBoxInfo.callback = ProcessClearColddownCallBack;
                MessageBoxManager.Instance.MessageBox(msgBoxInfo);
                return;
            }
            // With no vitality, this posts a buy-vitality event, or a no-purchases-left event. It
            // does not return, so the caption check below still runs.
            if (GameClient.Instance.MyAccount.mVitality <= 0)
            {
                if (GameClient.Instance.MyAccount.mBuyVitalityNum > 0)
                {
                    ObneTra.GameClientAssist.Instance().PostEvent(ObneTra.GameClientAssist.BtnFlag.enu_vitality, GameClient.Instance.mGoldMoneyUsed);
                }
                else
                {
                    ObneTra.GameClientAssist.Instance().PostEvent(ObneTra.GameClientAssist.BtnFlag.enu_vitality_num, 0);
                }
            }
            UISprite tempSp = obj.GetComponent<UISprite>();
            string str = GetLabelName(tempSp);
            if (str == "扫荡")
            {
                if (!mbIsStart)
                {
                    // The 3 and 5 buttons request exactly that many runs. The 10 button runs as
                    // many as dungeon count and vitality allow.
                    int hitCount = int.Parse(strChk[2]);
                    if (hitCount == 10)
                    {
                        // Example: DungeonCount 4 and vitality 30 gives 20 < 30, so 4 runs. With
                        // vitality 12, 20 ≥ 12 gives 12 / 5 = 2 runs.
                        if (GameClient.Instance.DungeonCount * 5 < GameClient.Instance.MyAccount.mVitality)
                        {
                            hitCount = GameClient.Instance.DungeonCount;
                        }
                        else
                        {
                            hitCount = GameClient.Instance.MyAccount.mVitality / 5;
                        }
                    }
                    if (mRaidDungeonId >= 0 && hitCount > 0)
                    {
                        OnStart(hitCount);
						guidObj.SetActive(false);
                    }
                }
            }
            else
            {
                // Any caption other than "扫荡" means a batch is running, so the click cancels it.
                OnCancel(string.Empty);
            }
        }
        else if (strChk[1] == "add")
        {
            // The flag is cleared before AddVitality so repeated clicks send one request. It is
            // restored only on failure, and on success it stays false until OpenWindow sets it
            // again.
            if (UIManager.Instance.mCanBuyVitality == true)
            {
                UIManager.Instance.mCanBuyVitality = false;
                if (GameClient.Instance.AddVitality())
                {
                    UpdateTili();
                }
                else
                {
                    UIManager.Instance.mCanBuyVitality = true;
                }
            }
        }
    }
    public void OnDisplaySingleResult(RaidsResult result)
    {
        // A reply that is not RDR_Ok prints nothing and leaves the step as it is.
        if (result.mResult != RaidsDungeonResult.RDR_Ok)
        {
            return;
        }
        string text = string.Empty;
        text += "[57DD86]\n第" + mRaidBegin.ToString() + "轮";
        ++mRaidBegin;
        int j = 1;
        TItem tempItem;
        foreach (RaidsFightResult tempResult in result.mRewardInfo)
        {
            text += "\n第" + j.ToString() + "场战斗";

            {
                // Per-fight money is added to the totals but not shown in the per-fight line.
                text += color1 + "\n经验" + color2 + "+" + tempResult.mRewardExperience.ToString() + color1 + " 功勋" + color2 + "+" + tempResult.mRewardSophisticate.ToString();
                mStatExp += tempResult.mRewardExperience;
                mStatSoph += tempResult.mRewardSophisticate;
                mStatMoney += tempResult.mRewardMoney;
            }
            if (tempResult.mRewardItemNum > 0)
            {
                text += color2 + "\n战利品:" + color3;
                foreach (DungeonRewardItem data in tempResult.mItems)
                {
                    tempItem = ItemTable.Instance.getItemInfo(data.mType, data.mID);
                    if (tempItem != null)
                    {
                        text += " " + tempItem.mName + "*" + data.mNum.ToString();
                        // Loot is split by item type: below 6 into mStatItem, otherwise into
                        // mStatMaterial.
                        if (tempItem.mType < 6)
                        {
                            if (mStatItem.ContainsKey(tempItem.mName))
                            {
                                mStatItem[tempItem.mName] += data.mNum;
                            }
                            else
                            {
                                mStatItem[tempItem.mName] = data.mNum;
                            }
                        }
                        else
                        {
                            if (mStatMaterial.ContainsKey(tempItem.mName))
                            {
                                mStatMaterial[tempItem.mName] += data.mNum;
                            }
                            else
                            {
                                mStatMaterial[tempItem.mName] = data.mNum;
                            }
                        }
                    }
                }
                text += "\n";
            }
            ++j;
        }
        text += "\n\n[fbfa00]副本通关:";
        {
            // Dungeon-clear merit is added to the totals, but this line shows only experience and
            // coins.
            text += color1 + "\n经验" + color2 + "+" + result.mDungeonResult.mRewardExperience.ToString() + color1 + " 金币" + color2 + "+" + result.mDungeonResult.mRewardMoney.ToString();
            mStatExp += result.mDungeonResult.mRewardExperience;
            mStatSoph += result.mDungeonResult.mRewardSophisticate;
            mStatMoney += result.mDungeonResult.mRewardMoney;
        }
        if (result.mDungeonResult.mRewardItemNum > 0 || result.mDungeonResult.mRewardGoldMoney > 0)
        {
            text += color1 + "\n副本奖励:" + color3;
        }
        if (result.mDungeonResult.mRewardItemNum > 0)
        {
            foreach (DungeonRewardItem data in result.mDungeonResult.mItems)
            {
                tempItem = ItemTable.Instance.getItemInfo(data.mType, data.mID);
                if (tempItem != null)
                {
                    // Dungeon-clear items are listed by name only, while their counts still go
                    // into the totals.
                    text += " " + tempItem.mName;
                    if (tempItem.mType < 6)
                    {
                        if (mStatItem.ContainsKey(tempItem.mName))
                        {
                            mStatItem[tempItem.mName] += data.mNum;
                        }
                        else
                        {
                            mStatItem[tempItem.mName] = data.mNum;
                        }
                    }
                    else
                    {
                        if (mStatMaterial.ContainsKey(tempItem.mName))
                        {
                            mStatMaterial[tempItem.mName] += data.mNum;
                        }
                        else
                        {
                            mStatMaterial[tempItem.mName] = data.mNum;
                        }
                    }
                }
            }
        }
        if (result.mDungeonResult.mRewardGoldMoney > 0)
        {
            text += "钻石" + " +" + result.mDungeonResult.mRewardGoldMoney.ToString();
            mGoldMoneyLst.Add(result.mDungeonResult.mRewardGoldMoney);
        }
        // mbIsStart is already false when this is the last reply of the batch, or when the batch
        // was cancelled while this reply was pending, so the summary goes onto that reply.
        if (!mbIsStart)
        {
            text += color2 + "\n\n扫荡结算";
            text += color1 + "\n经验" + color2 + "+" + mStatExp + color1 + " 功勋" + color2 + "+" + mStatSoph + color1 + " 金币" + color2 + "+" + mStatMoney + "[-]";
            if (mStatItem.Count > 0 || mStatMaterial.Count > 0 || mGoldMoneyLst.Count > 0)
            {
                text += "\n战利品：";
                // Materials print as name*count, while items repeat their name once per unit.
                // Example: an item with a total of 2 prints " X X".
                foreach (KeyValuePair<string, int> data in mStatMaterial)
                {
                    text += " " + data.Key + "*" + data.Value;
                }
                foreach (KeyValuePair<string, int> data in mStatItem)
                {
                    for (int i = 0; i < data.Value; ++i)
                    {
                        text += " " + data.Key;
                    }
                }
                int moneyCount = 0;
                foreach(int gm in mGoldMoneyLst)
                {
                    moneyCount += gm;
                }
                if (moneyCount > 0)
                {
                    text += " 钻石" + "+" + moneyCount;
                }
            }
            // The loot totals are cleared here, but the numeric totals stay until the next
            // OnStart.
            mStatItem.Clear();
            mStatMaterial.Clear();
            mGoldMoneyLst.Clear();
        }
        // The text is split on newlines, so each line becomes one onRaid call in the show step.
        mCurInfos = text.Split(new char[] { '\n' });
        mcurInfoStep = eInfoStep.show;
    }
    void OnStart(int nCount)
    {
        MobChatManager.Instance.mDungeonRaidLayout.ClearLayout();
        mLabEnemys.text = string.Empty;
        mRaidCount = nCount;
        mbIsStart = true;
        mRaidBegin = 1;
        mStatExp = 0;
        mStatMoney = 0;
        mStatSoph = 0;
        mStatItem.Clear();
        mStatMaterial.Clear();
        mGoldMoneyLst.Clear();
        foreach (UISprite tempSp in mLstSao)
        {
            ChangeLabelName(tempSp, "取消");
        }
        // The next step makes the next FixedUpdate send the first request.
        mcurInfoStep = eInfoStep.next;
        if (mTouchBox != null)
        {
            // Dragging stays disabled while the batch runs, and OnFinish turns it back on.
            mTouchBox.enabled = false;
        }
        mLabTips.transform.localPosition = Vector3.zero;
        mLabTips.text = "        ";
    }
    public void OnCancel(string txt)
    {
        // Stops new requests; a reply already on its way is still printed, and its show pass calls
        // OnFinish. A failed reply's text ends the batch at once.
        mbIsStart = false;
        mRaidCount = 0;
        // An empty txt is a normal stop. A non-empty one is added as a tip line.
        if (txt != string.Empty)
        {
            mLabTips.text += "\n" + color1 + txt;
            OnFinish();
        }
        // A show pass already under way keeps running, so the lines of the current reply still
        // print.
        if (mcurInfoStep != eInfoStep.show)
        {
            mcurInfoStep = eInfoStep.wait;
        }
        // Restoring "扫荡" makes the next click start a new batch instead of cancelling.
        foreach (UISprite tempSp in mLstSao)
        {
            ChangeLabelName(tempSp, "扫荡");
        }
    }
    public void OnFinish()
    {
        foreach (UISprite tempSp in mLstSao)
        {
            ChangeLabelName(tempSp, "扫荡");
        }
        // Vitality may have changed during the batch, so the button states are recalculated.
        UpdateTili();
        if (mTouchBox != null)
        {
            mTouchBox.enabled = true;
        }
        mcurInfoStep = eInfoStep.wait;
    }
    public override void CloseWindow()
    {
        // Closing stops any batch and clears the tips. A reply still pending may still set the
        // show step.
        OnCancel(string.Empty);
        mLabTips.text = string.Empty;
        base.CloseWindow();
    }
    float checkTime = 0f;
    void FixedUpdate()
    {
        // In FixedUpdate, Time.deltaTime returns the fixed step, so this adds up to about one
        // second between countdown refreshes.
        checkTime+=Time.deltaTime;
        if (checkTime > 1.0f)
        {
            checkTime = 0;
            setCDTime();
        }
        if (mcurInfoStep == eInfoStep.next)
        { 
            if (mRaidCount > 0)
            {
                // When dungeon count runs out mid-batch, the batch stops without printing a
                // summary.
                if (GameClient.Instance.DungeonCount <= 0)
                {
                    mRaidCount = 0;
                    OnCancel(string.Empty);
                    mcurInfoStep = eInfoStep.wait;
                    mnInfoIdx = 0;
                    OnFinish();
                    return;
                }
                // Exactly one run is requested, then the step waits until OnDisplaySingleResult
                // switches it to show.
                GameClient.Instance.raidsDungeon(mRaidDungeonId, 1, false);
                mcurInfoStep = eInfoStep.wait;
                mnInfoIdx = 0;
                mRaidCount--;
                // After the last request is sent, OnCancel clears mbIsStart so the reply still
                // pending prints the summary. Example: nCount 3 sends requests at counts 3, 2 and
                // 1, and the third reply carries the summary.
                if (mRaidCount == 0)
                {
                    OnCancel(string.Empty);
                }
            }
        }
        else if (mcurInfoStep == eInfoStep.show)
        {
            // Without lines to print, the machine goes back to waiting.
            if (mCurInfos == null)
            {
                mcurInfoStep = eInfoStep.wait;
                return;
            }
            if (mCurInfos.Length <= mnInfoIdx)
            {
                mCurInfos = null;
                mcurInfoStep = eInfoStep.next;
                // When the batch has ended, the finished show pass restores the idle UI. Otherwise
                // the next step sends the following request.
                if (!mbIsStart)
                {
                    OnFinish();
                }
            }
            else
            {
                // One line is printed per fixed update, so the raid text appears gradually.
                MobChatManager.Instance.onRaid(mCurInfos[mnInfoIdx]);
                ++mnInfoIdx;
            }
        }
    }

    /// <summary>
    /// Bar filled by setDungeonCount.
    /// </summary>
    public UIFilledSprite fillspr;
    /// <summary>
    /// Remaining vitality purchases as last reported to UpdateIBTili. It is 0 until that report
    /// arrives.
    /// </summary>
    private int buyCount;
    /// <summary>
    /// Guide object that OpenWindow shows for one task and dungeon pair, and that starting a raid
    /// hides.
    /// </summary>
    public GameObject guidObj;
}
