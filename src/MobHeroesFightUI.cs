/*
 * Drives the heroes fight panel: a countdown, rankings, the next opponent, the player's record and
 * a row of fight soul slots. OpenWindow asks GameClient for fight info and a description, and
 * DisplayUI renders whatever HeroesFightInfo sits in mInfo. Each slot is either empty, offering a
 * hunt confirmed through a message box, or holds a soul that can be injected through
 * setupFightSoul. GetNewFightSoul and UpdataSetupState keep mInfo.mSouls and the slot widgets in
 * step. FixedUpdate counts mCDTime down once per second.
 */
using UnityEngine;
using ObneTra;

/// <summary>
/// Widget references for one soul slot; UpdateState indexes the mSouls array by slot position, so
/// it needs an entry for every index in mInfo.mSouls.
/// </summary>
public class MobHeroesFightSoul : MonoBehaviour
{
    public UILabel      mBtnName;
    public UILabel      mDesc;
    public UILabel      mCostGoldMoneyLabel;
    public UILabel      mSoulDescLabel;
    public UISprite     mIconSpr;
    public UISprite     mBoard;
    public GameObject   mSoulBtn;
}

public class MobHeroesFightUI : UiBase {
    public UILabel          mCDLabel;
    public UILabel          mGoldMoneyLabel;
    public UILabel          mGodLikeLabel;          // 风云榜
    public UILabel          mPhoenixLabel;
    public UILabel          mNextRoundFighterLabel;
    public UILabel          mPersonalFightDescLabel;
    public UILabel          mFightRecordLabel;
    public UILabel          mCurSoulLabel;
    public MobHeroesFightSoul[]  mSouls;

    /// <summary>
    /// Description offsets: mDescPos0 is used for an empty slot and mDescPos1 for a filled one,
    /// where the text moves right beside the icon.
    /// </summary>
    private Vector3         mDescPos0 = new Vector3(0,31,-5);
    private Vector3         mDescPos1 = new Vector3(55,31,-5);

    public HeroesFightInfo  mInfo;
    /// <summary>
    /// Seeded from mInfo.mColddown in DisplayUI, then lowered by one for each elapsed second in
    /// FixedUpdate and never below zero.
    /// </summary>
    private int             mCDTime = 0;

    /// <summary>
    /// Accumulates frame time until a whole second has passed.
    /// </summary>
    private float           deltatm = 0;

    /// <summary>
    /// Holds the slot chosen for a hunt between the confirmation box and its callback.
    /// </summary>
    private int             mSelPos = 0;

    void Awake()
    {
        mFont = UIManager.Instance.MyFont;
        
        UILabel[] labels = gameObject.GetComponentsInChildren<UILabel>();
        foreach (UILabel label in labels)
        {
            label.font = mFont;
        }
    }

    public override void OpenWindow()
    {
        base.OpenWindow();
        GameClient.Instance.getHeroesFightInfo();
        GameClient.Instance.getHeroesFightDesc();
    }
    
    public override void CloseWindow()
    {
        base.CloseWindow();
    }

    /// <summary>
    /// Maps a state table attribute key to its display word; unknown keys give an empty string, so
    /// the label simply omits the attribute.
    /// </summary>
    public string getAttributeName(string txt)
    {
        switch(txt)
        {
            case "MA_AddAttackPsyPer":      return "普攻";
            case "MA_AddAttackSkiPer":      return "绝攻";
            case "MA_AddAttackMagPer":      return "法攻";
            case "MA_AddDefensePsyPer":     return "普防";
            case "MA_AddDefenseMagPer":     return "法防";
            case "MA_AddDefenseSkiPer":     return "绝防";
            case "MA_AddDodge":             return "闪避";
            case "MA_AddParry":             return "格挡";
            case "MA_AddHitRate":           return "命中";
            case "MA_AddAntiDefenseRate":   return "破击";
            case "MA_AddLifePer":           return "生命值";
            default:                        return string.Empty;
        }
    }

    public void DisplayDesc(string txt)
    {
        mPersonalFightDescLabel.text = txt;
    }

    /// <summary>
    /// Appends to the description, whereas DisplayDesc replaces it.
    /// </summary>
    public void UpdataDesc(string txt)
    {
        mPersonalFightDescLabel.text += txt;
    }

    /// <summary>
    /// Counts occupied places among the first nine formation slots, where -1 marks an empty one.
    /// </summary>
    private int getOnFormationNumber(FormationInfo info)
    {
        int number = 0;
        for(int i=0;i<9;i++)
        {
            if(info.mRoles[i] != -1)
                number++;
        }
        return number;
    }
    public void DisplayUI()
    {
        UpdateGoldMoneyLabel();
        mCDLabel.text = "结束时间 " + UIManager.Instance.GetCountDownTime(mInfo.mColddown);
        // Seeds the local countdown so FixedUpdate can keep the label ticking without new server
        // data.
        mCDTime = mInfo.mColddown;

        string godlikelabel = "[e5f3f2]连胜榜 ";
        for(int i=0;i<mInfo.mKillsRank.Count;i++)
        {
            // Entries with rank 0 or less are skipped, but numbering still uses the list index.
            // Ranks 5, 0, 3 therefore show as "1." and "3.".
            if(mInfo.mKillsRank[i].mRank > 0)
                godlikelabel += (i+1).ToString() + "." + mInfo.mKillsRank[i].mName + " [ffd130]" + mInfo.mKillsRank[i].mRank.ToString() + "[-]连胜 ";
        }
        mGodLikeLabel.text = godlikelabel;

        string nextfightlabel = "[e5f3f2]下一轮对手：";
        // An empty opponent name means this round is a bye.
        if(mInfo.mNextFighter == string.Empty)
        {
            nextfightlabel += "轮空";
        }
        else
        {
            nextfightlabel += "[ffd130]" + mInfo.mNextFighter + "  [-]血量：";
            // Life is coloured by thresholds: 80 is green, 60 yellow, 30 orange and 10 red.
            if(mInfo.mNextFighterLife >= 75)
            {
                nextfightlabel += "[15f158]";
            }
            else if(mInfo.mNextFighterLife >= 50)
            {
                nextfightlabel += "[ffd130]";
            }
            else if(mInfo.mNextFighterLife >= 25)
            {
                nextfightlabel += "[ff7200]";
            }
            else
            {
                nextfightlabel += "[FF0000]";
            }
            nextfightlabel += mInfo.mNextFighterLife.ToString() + "%";
        }
        mNextRoundFighterLabel.text = nextfightlabel;

        string phoenixlabel = "[e5f3f2]当前    [ffd130]" + mInfo.mStreakLoseNum.ToString() + "[-]";
        // A single loss and a losing streak use different wording.
        if(mInfo.mStreakLoseNum > 1)
        {
            phoenixlabel += "连败\n";
        }
        else
        {
            phoenixlabel += "败\n";
        }
        phoenixlabel += "涅槃    [ffd130]" + mInfo.mBuffNum.ToString() + "[-]层\n属性    [ffd130]+" + (mInfo.mStrengthNum/100).ToString() + "%";
        mPhoenixLabel.text = phoenixlabel;

        string recordlabel = "[e5f3f2]胜 [ffd130]" + mInfo.mTotalWin.ToString() + "  [-]败 [ffd130]" + mInfo.mTotalLose.ToString() + "[-]\n最高    [ffd130]" + mInfo.mStreakWinMost.ToString() + "[-]连胜\n当前    [ffd130]" + mInfo.mStreakWinNow.ToString() + "[-]连胜\n声望    [ffd130]" + mInfo.mCridit.ToString() + "[-]\n金币    [ffd130]" + mInfo.mMoney.ToString();
        mFightRecordLabel.text = recordlabel;

        string soullabel = "[e5f3f2]当前战魂  ";
        // -1 means no soul is currently active.
        if(mInfo.mCurSoul == -1)
        {
            soullabel += "无";
        }
        else
        {
            THeroesFightState hinfo = HeroesFightStateTable.Instance.mHeroesFightStateDict[mInfo.mCurSoul];
            soullabel += UIManager.Instance.mColorDict[hinfo.mQuality] + hinfo.mName + "[-]  " + getAttributeName(hinfo.mAttribute) + "[ffd130]+" + hinfo.mEffect.ToString() + "%[-]剩余 [ffd130]" + mInfo.mCurSoulNumber.ToString() + "回合[-]";
        }
        // When the server gave no team size, it is counted from the current formation. If no
        // formation matches mCurFormationID, mRoleNum stays as it was.
        if(mInfo.mRoleNum < 1)
        {
            foreach(FormationInfo formation in GameClient.Instance.MyPlayer.CurFormation.mFormations)
            {
                if(formation.mFormationID == GameClient.Instance.MyPlayer.CurFormation.mCurFormationID)
                {
                    mInfo.mRoleNum = getOnFormationNumber(formation);
                }
            }
        }
        // With no survivor count given, the whole team is assumed alive.
        if(mInfo.mSurvival < 1)
        {
            mInfo.mSurvival = mInfo.mRoleNum;
        }
        soullabel += "  队伍人数:[ffd130]" + mInfo.mSurvival.ToString() + "/" + mInfo.mRoleNum.ToString();
        mCurSoulLabel.text = soullabel;  

        for(int i=0;i<mInfo.mSouls.Count;i++)
        {
            UpdateState(i,mInfo.mSouls[i]);
        }

    }

    public void GetNewFightSoul(int newStateID,int pos)
    {
        // The model is updated before the slot is redrawn; pos must be a valid index into both
        // soul arrays.
        mInfo.mSouls[pos] = newStateID;
        UpdateState(pos,newStateID);
    }

    public void UpdataSetupState(int newStateID)
    {
        string soullabel = "[e5f3f2]当前战魂  ";
        if(newStateID == -1)
        {
            soullabel += "无";
        }
        else
        {
            THeroesFightState hinfo = HeroesFightStateTable.Instance.mHeroesFightStateDict[newStateID];
            // Injecting a soul resets the remaining rounds to that soul's full duration.
            mInfo.mCurSoulNumber = hinfo.mEffectLast;
            soullabel += UIManager.Instance.mColorDict[hinfo.mQuality] + hinfo.mName + "[-]  " + getAttributeName(hinfo.mAttribute) + "[ffd130]+" + hinfo.mEffect.ToString() + "%[-]剩余 [ffd130]" + mInfo.mCurSoulNumber.ToString() + "回合[-]";
        }
        soullabel += "  队伍人数:[ffd130]" + mInfo.mSurvival.ToString() + "/" + mInfo.mRoleNum.ToString();
        mCurSoulLabel.text = soullabel;
        // Every slot holding the injected state id is emptied, so two slots with the same id are
        // both cleared. With -1, already empty slots are simply redrawn as empty.
        for(int i=0;i<mInfo.mSouls.Count;i++)
        {
            if(mInfo.mSouls[i] == newStateID)
            {
                mInfo.mSouls[i] = -1;
                UpdateState(i,-1);
            }
        }
    }

    public void UpdateState(int pos,int stateid)
    {
        if(stateid == -1)
        {
            // Empty slot: board and icon are hidden, the hunt text and its cost are shown, and the
            // extra soul button is hidden.
            mSouls[pos].mBoard.enabled = false;
            mSouls[pos].mIconSpr.enabled = false;
            mSouls[pos].mDesc.text = "花[ff7f32]10钻石[-],随机获得一种战魂提升自身实力";
            mSouls[pos].mDesc.transform.localPosition = mDescPos0;
            mSouls[pos].mDesc.enabled = true;
            mSouls[pos].mBtnName.text = "猎 魂";
            mSouls[pos].mCostGoldMoneyLabel.text = "[ff7f32]10钻石";
            mSouls[pos].mCostGoldMoneyLabel.enabled = true;
            mSouls[pos].mSoulBtn.SetActiveRecursively(false);
        }
        else
        {
            THeroesFightState hinfo = HeroesFightStateTable.Instance.mHeroesFightStateDict[stateid];
            mSouls[pos].mBoard.enabled = true;
            mSouls[pos].mIconSpr.enabled = true;
            // The icon is chosen through DungeonIcon from the state's mType, looked up in the tec
            // table.
            DungeonIcon icon = mSouls[pos].mIconSpr.GetComponent<DungeonIcon>();
            icon.DungeonID = hinfo.mType;
            icon.TableType = DungeonIcon.enTableType.ett_tec;
            mSouls[pos].mDesc.text = UIManager.Instance.mColorDict[hinfo.mQuality] + hinfo.mName + "[-]\n" + getAttributeName(hinfo.mAttribute) + "[ffd130]+" + hinfo.mEffect.ToString() + "%[-]\n持续[ffd130]" + hinfo.mEffectLast.ToString() + "[-]回合";
            mSouls[pos].mDesc.transform.localPosition = mDescPos1;
            mSouls[pos].mDesc.enabled = true;
            mSouls[pos].mCostGoldMoneyLabel.enabled = false;
            mSouls[pos].mBtnName.text = "注 入";
            mSouls[pos].mSoulBtn.SetActiveRecursively(true);
        }
    }

    public void UpdateGoldMoneyLabel()
    {
        mGoldMoneyLabel.text = "[ff7f32]钻石 " + GameClient.Instance.MyAccount.mGoldMoney.ToString();
    }

    public void UpdateCDTime()
    {
        mCDLabel.text = "结束时间 " + UIManager.Instance.GetCountDownTime(mCDTime,false);
    }

    void OnGetChildrenMessage(GameObject obj)
    {
        // This local name hides the component's own name, which is why the window is closed with
        // base.name.
        string name = obj.name;
        if(name == "closeBtn")
        {
            UIManager.Instance.CloseUi(base.name);
        }
        else if(name.Contains("getSoulBtn"))
        {
            // The slot index is the name's suffix, for example "getSoulBtn2" gives 2.
            int pos = int.Parse(name.Replace("getSoulBtn",string.Empty));
            UILabel label = obj.transform.parent.gameObject.GetComponentInChildren<UILabel>();
            int soulid = mInfo.mSouls[pos];
            // The action follows the button caption that UpdateState wrote: the hunt caption asks
            // for confirmation and the inject caption sends the stored soul id. The caption is the
            // first UILabel under the button's parent.
            if(label.text == "猎 魂")
            {
                onStartGetNewFightSoul(pos);
            }
            else if(label.text == "注 入")
            {
                GameClient.Instance.setupFightSoul(soulid);
            }
        }
        else if(obj.transform.parent.name == "SoulBtn")
        {
            int pos = int.Parse(name.Replace("SoulBtn", string.Empty));
            onStartGetNewFightSoul(pos);
        }
    }

    private void onStartGetNewFightSoul(int pos)
    {
        mSelPos = pos;
        sMessageBoxInfo mbi = new sMessageBoxInfo();
        mbi.btnText = string.Empty;
        mbi.anotherBtnText = "取消";
        mbi.text = "您是否确定花费[ff7f32]10钻石[-]进行猎魂？";
        mbi.type = MessageBoxType.MB_BothWithoutSel;
        // Confirmation runs through ProcessGetSoulCallBack, which reads mSelPos set just above.
        mbi.callback = ProcessGetSoulCallBack;
        MessageBoxManager.Instance.MessageBox(mbi);   
    }
    private void ProcessGetSoulCallBack(bool IsClickOk,bool isSelect)
    {
        // Only confirmation sends the request; cancelling does nothing.
        if(IsClickOk)
        {
            GameClient.Instance.getNewFightSoul(mSelPos);
        }
    }

    void FixedUpdate()
    {
        // Subtracting one instead of zeroing keeps the leftover fraction, so an accumulated 1.02
        // becomes 0.02 and the second-by-second pace does not drift.
        deltatm += Time.deltaTime;
        if(deltatm > 1.0f)
        {
            deltatm --;
            mCDTime--;
            if(mCDTime < 0)
                mCDTime = 0;
            //update cd label
            if(UIManager.Instance.isVisible(gameObject.name))
            {
                UpdateCDTime();                
            }
        }
    }
}
