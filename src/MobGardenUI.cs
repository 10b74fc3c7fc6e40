/*
 * Runs the manor screen. It shows either the player's own manor or a friend's, each with three
 * resource buildings, plus a detail view for each building, a friend list and a trade list, and it
 * turns button clicks into GameClient requests. OpenWindow asks for manor data, and the Display
 * methods and EnterBuildInfo fill the labels from the ManorSystemInfo objects in mSelfGardenInfo,
 * mOtherGardenInfo and mCurGardenInfo. FixedUpdate runs the local countdowns about once per
 * second, and each tick method only touches labels while mUIType matches its view. Every confirmed
 * action goes through a message box, and the box's callback reads state stored before the box
 * opened: mCurSelType, mCurSelID, mUpQualityType or mSpeedUpType.
 */
using System;
using UnityEngine;
using ObneTra;

public  class MobGardenUI: UiBase 
{
    /// <summary>
    /// Says which view is showing. The production countdowns draw only in UCT_MainSelf and
    /// UCT_MainOther, and the upgrade and trade countdowns draw only in UCT_ChildSelf.
    /// DisplaySelfGarden sets UCT_MainSelf, DisplayOtherGarden sets UCT_MainOther, and
    /// EnterBuildInfo and the enter buttons set UCT_ChildSelf.
    /// </summary>
    public enum UiChildType
    {
        UCT_Unknow=-1,
        UCT_MainSelf=0,
        UCT_MainOther,
        UCT_ChildSelf,
        UCT_ChildOther,
    }
    
    public UILabel mGardenTitleLabel;
    public UILabel mIronNumLabel;
    public UILabel mIronDesc;
    public UILabel mFeatherNumLabel;
    public UILabel mFeatherDesc;
    public UILabel mCrystalNumLabel;
    public UILabel mCrystalDesc;
    public UILabel mIronCDLabel;
    public UILabel mFeatherCDLabel;
    public UILabel mCrystalCDLabel;
    public UILabel mFriendInfoLabel;
    public GameObject mChildTitle;
    public GameObject mIronGetBtn;
    public GameObject mFeatherGetBtn;
    public GameObject mCrystalGetBtn;
    public GameObject mReturnBtn;
    public GameObject mIronEnterBtn;
    public GameObject mFeatherEnterBtn;
    public GameObject mCrystalEnterBtn;


    public GameObject mUpgradeBtn;
    public GameObject mTradeBtn;
    public UILabel mUpgradeGoldDesc;
    public UILabel mTradeGoldDesc;

    public UILabel mBuildLabel;
    public UILabel mMoneyLabel;
    public UILabel mGoldLabel;
    public UILabel mBuildTitleLabel;
    public UILabel mBuildDesc;
    public UILabel mCurLevelLabel;
    public UILabel mNextLevelLabel;
    public UILabel mStoreInfoLabel;
    public UILabel mGoldCostLabel;
    public UILabel mUpgradeCDLabel;
    public UILabel mTradeCDLabel;
    public UILabel mTradeTargetLabel;
    public UISprite  mBuildImg;
    
    /// <summary>
    /// Hidden template row. AddChildFromTemplate clones it once for each friend, and it is
    /// deactivated before each rebuild so the template itself never appears in the list.
    /// </summary>
    public GameObject mFriendElement;
    public MobUITauch mFriendTauch;
    public UIGrid mFriendGrid;
    
    /// <summary>
    /// Hidden template row for the trade list, cloned once per trade target in DisplayTradeUI.
    /// </summary>
    public GameObject mTradeElement;
    public MobUITauch mTradeTauch;
    public UIGrid mTradeGrid;
    
    
    public GameObject mMainUI;
    public GameObject mFriendUI;
    public GameObject mDetailedInfoUI;
    public GameObject mTradeUI;
    public UILabel mUpgradeTimeLabel;

    public GameObject mSelfUpgradeGroup;

    public UILabel mIronUpgradeInfo;
    public UILabel mFeatherUpgradeInfo;
    public UILabel mCrystalUpgradeInfo;
    
    public GameObject mIronUpgrageBtn;
    public UILabel mIronUpgradeDesc;
    public GameObject mFeatherUpgradeBtn;
    public UILabel mFeatherUpgradeDesc;
    public GameObject mCrystalUpgradeBtn;
    public UILabel mCrystalUpgradeDesc;
    
    public GameObject mIronSpeedUpBtn;
    public GameObject mFeatherSpeedUpBtn;
    public GameObject mCrystalSpeedUpBtn;

    public UILabel mStealTime;
    
    /// <summary>
    /// mCurGardenInfo is what the building labels and the countdown-to-harvest text read.
    /// DisplaySelfGarden points it at mSelfGardenInfo and DisplayOtherGarden points it at
    /// mOtherGardenInfo. The friend list, the trade list, trade prices and the upgrade prompts read
    /// mSelfGardenInfo directly.
    /// </summary>
    public ManorSystemInfo mSelfGardenInfo; 
    public ManorSystemInfo mOtherGardenInfo;
    public ManorSystemInfo mCurGardenInfo;
    
    /// <summary>
    /// Seconds collected since the last countdown tick. FixedUpdate keeps the fraction left over
    /// after each tick.
    /// </summary>
    private float deltatm=0;
    /// <summary>
    /// Production countdowns in seconds. They are copied from ManorInfo.mTimeLeft when a garden is
    /// displayed and lose one on every tick. A negative value means the countdown is idle, and the
    /// tick methods return early on it.
    /// </summary>
    private int mIronCDTime=-1;
    private int mFeatherCDTime=-1;
    private int mCrystalCDTime=-1;
    
    private string mIronBuildName="矮人矿脉" ;
    private string mFeatherBuildName="末日火山";
    private string mCryStalBuildName="迷雾森林";
    
    private string mIronBuildDesc="天匠鬼神淬炼万金，神兵出世之地";
    private string mFeatherBuildDesc="下通焰海上接天火，万炎归宗之地";
    private string mCrystalBuildDesc="万年寒玉建造而成，三界极寒之地";
    public UiChildType mUIType=UiChildType.UCT_MainSelf;
    
    public ManorType mCurSelType=ManorType.MT_Iron;
    
    /// <summary>
    /// Upgrade cooldowns, one per building. EnterBuildInfo loads the value only for the building it
    /// opens, but SetUpgradeCD lowers all three on every tick.
    /// </summary>
    private int mIronUpgradeCDTime=-1;
    private int mFeatherUpgradeCDTime=-1;
    private int mCrystalUpgradeCDTime=-1;
    
    /// <summary>
    /// Trade cooldown in seconds. All three buildings share it, because it comes from
    /// mCurGardenInfo.mManorTrading rather than from a single ManorInfo.
    /// </summary>
    private int mTradeCDTime=-1;
    /// <summary>
    /// Chosen trade target. A value of 0 or more is an index into mSelfGardenInfo.mFriends, -1 is
    /// the black-market merchant and -2 is the VIP merchant. The "bg" case sets it, and
    /// ProcessBoxCallBack and ProcessBoxCallBackByHot read it.
    /// </summary>
    private int mCurSelID=-1;
    /// <summary>
    /// True only when the trade list was opened through the diamond-trade confirmation. It is
    /// passed to manorTrade with the chosen trade.
    /// </summary>
    private bool mUseGold=false;
    
    /// <summary>
    /// Parallel arrays indexed by (int)ManorInfo.mQuality: a colour tag and a caption for each
    /// quality level. Quality must therefore be between 0 and 4.
    /// </summary>
    private string[] mColorStrs=new string[]{"[FFFFFF]","[15f158]","[16d8e1]","[9d51e5]","[FF7200]"};
    private string[] mColorDescs=new string[]{"良工入驻","巧匠入驻","大师入驻","宗师入驻","匠神入驻"};
    
    /// <summary>
    /// Set when the quality-upgrade box opens and read by ProcessLevelUpCallBack after the player
    /// answers.
    /// </summary>
    private ManorType mUpQualityType;
    
    /// <summary>
    /// Set by a speed-up button and read later by ProcessSpeedUpCallBack, so it must still hold the
    /// same building when the box is answered.
    /// </summary>
    private ManorType mSpeedUpType;
    /// <summary>
    /// Set true only when a speed-up button starts the cost request, and set false by
    /// DisplaySelfGarden's passive request. It marks which kind of request is pending.
    /// </summary>
    public bool mIsRealBuy=false;

    /// <summary>
    /// Applies UIManager's font to every UILabel under this object. GetComponentsInChildren with no
    /// arguments skips inactive objects, so labels that are inactive at Awake keep the font they
    /// already had.
    /// </summary>
    private void Awake()
    {   
        mFont= UIManager.Instance.MyFont;
        UILabel[] ll = gameObject.GetComponentsInChildren<UILabel>();
        foreach (var item in ll)
        {
            item.font = mFont;
        }
    }
    /// <summary>
    /// Players below level 30 get a message and the window closes at once. Otherwise all four
    /// panels are hidden and manor info is requested for the player. A second request is made for
    /// UIManager.mEnterGardenPlayerIndex when that index belongs to someone else. The panels stay
    /// hidden until one of the Display methods turns them back on.
    /// </summary>
    public  override void OpenWindow ()
    {
        base.OpenWindow ();
        if(GameClient.Instance.MyAccount.mLevel<30)
        {
            MessageBoxManager.Instance.MessageLabel("农庄尚未开放");
            UIManager.Instance.CloseUi(name);
            return;
        }
        mDetailedInfoUI.SetActiveRecursively(false);
        mTradeUI.SetActiveRecursively(false);
        mFriendUI.SetActiveRecursively(false);
        mMainUI.SetActiveRecursively(false);
        
        GameClient.Instance.getManorInfo(GameClient.Instance.MyAccount.mPlayerIndex);
        if(UIManager.Instance.mEnterGardenPlayerIndex!=GameClient.Instance.MyAccount.mPlayerIndex)
        {
            GameClient.Instance.getManorInfo(UIManager.Instance.mEnterGardenPlayerIndex);
        }
    }
    public override void CloseWindow ()
    {
        base.CloseWindow ();   
    }
    
    /// <summary>
    /// Shows how many speed-ups are left today. The useGoldMoney argument is not shown.
    /// </summary>
    public void UpdateSpeedUpTime(int useGoldMoney, int nTimes)
    {
        mUpgradeTimeLabel.gameObject.active =true;
        mUpgradeTimeLabel.enabled = true;
        mUpgradeTimeLabel.text = "今天剩余加速生产次数：[ffd130]"+ nTimes.ToString();
    }
    
    /// <summary>
    /// Returns an empty string for zero or negative seconds. The tick methods test for that empty
    /// label to tell whether a countdown was on screen.
    /// </summary>
    private string GetBuildCDTimeString(int num)
    {
        if(num<=0)
        {
            return string.Empty ;
        }
        return "[ffd130]"+UIManager.Instance.GetCountDownTime(num) + "[-][e5f3f2]后完成";
    }
    
    /// <summary>
    /// Rebuilds the main view for the player's own manor. It requests speed-up info with mIsRealBuy
    /// cleared, shows the enter buttons and the self-upgrade group, hides the return button and the
    /// assist count, then fills each building in mSelfGardenInfo.mManors. A building whose
    /// mTimeLeft is zero or less shows its harvest amount and harvest button and hides its speed-up
    /// button. Any other building shows its progress and the speed-up button.
    /// </summary>
    public void DisplaySelfGarden()
    {
        mIsRealBuy = false;
        GameClient.Instance.getUseGoldMoneyInfo(UseGoldMoneyTarget.UGMT_ManorSpeedUp, 0, 0);
        mUIType=UiChildType.UCT_MainSelf;
        mStealTime.enabled=false;
        mDetailedInfoUI.SetActiveRecursively(false);
        mTradeUI.SetActiveRecursively(false);
        mMainUI.SetActiveRecursively(true);
        mChildTitle.SetActiveRecursively(true);
        mCurGardenInfo=mSelfGardenInfo;
        mReturnBtn.SetActiveRecursively(false);
        mIronEnterBtn.SetActiveRecursively(true);
        mFeatherEnterBtn.SetActiveRecursively(true);
        mCrystalEnterBtn.SetActiveRecursively(true);
        
        mSelfUpgradeGroup.SetActiveRecursively(true);
        
        mGardenTitleLabel.text="[ffd130]我的庄园[-]";
        
        foreach (var item in mSelfGardenInfo.mManors.Keys)
        {    
            ManorInfo mi=mSelfGardenInfo.mManors[item];
            if(item==ManorType.MT_Iron)
            {
                if(mi.mTimeLeft<=0)
                {
                    mIronNumLabel.text="[e5f3f2]可收获[-][ffd130]"+mi.mProductivity.ToString()+"[-][e5f3f2]秘银"; 
                    mIronGetBtn.SetActiveRecursively(true);
                    mIronCDLabel.text=string.Empty;
                    mIronSpeedUpBtn.SetActiveRecursively(false);
                }
                else
                {
                    
                    mIronGetBtn.SetActiveRecursively(false);
                    // Percentage uses integer division, so it truncates: 45 made out of a 120
                    // limit gives 4500 / 120 = 37. mProductivityLimitation must not be zero here.
                    int p = mi.mProductivity*100/mi.mProductivityLimitation;
                    string strb="[e5f3f2]秘银制造中[-][ffd130]("+p.ToString()+"%)[-]\n";
                    strb+="[ffd130]"+mi.mProductivity.ToString()+"/"+mi.mProductivityLimitation.ToString()+"[-]\n";
                    
                    mIronNumLabel.text=strb;
                    
                    mIronCDLabel.text=GetBuildCDTimeString(mIronCDTime);
                    mIronSpeedUpBtn.SetActiveRecursively(true);
                    
                }
                // Reloading the countdown from the server value lets SetIronCD count down from it
                // on the next tick.
                mIronCDTime=mi.mTimeLeft;
                string str="[e5f3f2]"+mIronBuildName+"[-][ffd130]"+mi.mLevel.ToString()+"级[-]\n";
                str+="[e5f3f2]每分钟产量:[-][ffd130]"+mi.mCurProductivityPerTime.ToString()+"[-]\n";
                str+="[e5f3f2]库存:[-][ffd130]"+mi.mCapacity.ToString();
                
                mIronDesc.text=str;
            }   
            else if(item==ManorType.MT_Material)
            {
                
                if(mi.mTimeLeft<=0)
                {
                    mFeatherNumLabel.text="[e5f3f2]可收获[-][ffd130]"+mi.mProductivity.ToString()+"[-][e5f3f2]炎核";
                    mFeatherGetBtn.SetActiveRecursively(true);
                    mFeatherCDLabel.text=string.Empty;
                    mFeatherSpeedUpBtn.SetActiveRecursively(false);
                }
                else
                {
                    
                    mFeatherGetBtn.SetActiveRecursively(false);
                    int p = mi.mProductivity*100/mi.mProductivityLimitation;
                    string strb="[e5f3f2]炎核制造中[-][ffd130]("+p.ToString()+"%)[-]\n";
                    strb+="[ffd130]"+mi.mProductivity.ToString()+"/"+mi.mProductivityLimitation.ToString()+"[-]\n";
                    
                    mFeatherNumLabel.text=strb;
                    mFeatherCDLabel.text=GetBuildCDTimeString(mFeatherCDTime);
                    mFeatherSpeedUpBtn.SetActiveRecursively(true);
                }
                // Same reload as for the iron building: the next SetFeatherCD tick starts from
                // this value.
                mFeatherCDTime=mi.mTimeLeft;
                string str="[e5f3f2]"+mFeatherBuildName+"[-][ffd130]"+mi.mLevel.ToString()+"级[-]\n";
                str+="[e5f3f2]每分钟产量:[-][ffd130]"+mi.mCurProductivityPerTime.ToString()+"[-]\n";
                str+="[e5f3f2]库存:[-][ffd130]"+mi.mCapacity.ToString();
                mFeatherDesc.text=str;
            }   
            else if(item==ManorType.MT_Wood)
            {
                if(mi.mTimeLeft<=0)
                {
                    mCrystalNumLabel.text="[e5f3f2]可收获[-][ffd130]"+mi.mProductivity.ToString()+"[-][e5f3f2]霜露";
                    mCrystalGetBtn.SetActiveRecursively(true);
                    mCrystalCDLabel.text=string.Empty;
                    mCrystalSpeedUpBtn.SetActiveRecursively(false);
                }
                else
                {
                    
                    mCrystalGetBtn.SetActiveRecursively(false);
                    int p = mi.mProductivity*100/mi.mProductivityLimitation;
                    string strb="[e5f3f2]霜露制造中[-][ffd130]("+p.ToString()+"%)[-]\n";
                    strb+="[ffd130]"+mi.mProductivity.ToString()+"/"+mi.mProductivityLimitation.ToString()+"[-]\n";
                    
                    mCrystalNumLabel.text=strb;
                    mCrystalCDLabel.text=GetBuildCDTimeString(mCrystalCDTime);
                    mCrystalSpeedUpBtn.SetActiveRecursively(true);
                }
                // Same reload for the MT_Wood building, which SetCrystalCD then ticks.
                mCrystalCDTime=mi.mTimeLeft;
                string str="[e5f3f2]"+mCryStalBuildName+"[-][ffd130]"+mi.mLevel.ToString()+"级[-]\n";
                str+="[e5f3f2]每分钟产量:[-][ffd130]"+mi.mCurProductivityPerTime.ToString()+"[-]\n";
                str+="[e5f3f2]库存:[-][ffd130]"+mi.mCapacity.ToString();
                mCrystalDesc.text=str;
            }   
        }   
    }
    
    /// <summary>
    /// Builds the trade target list. Slot 0 is the VIP merchant and appears only at VIP level 6 or
    /// above. Slot 1 is the black-market merchant, and slots 2 onward are the friends at index i-2.
    /// Each row is named "t" followed by i-2, so the rows are t-2, t-1, t0, t1 and so on. The "bg"
    /// case turns that number back into mCurSelID.
    /// </summary>
    public void DisplayTradeUI()
    {
        mTradeUI.SetActiveRecursively(true);
        mTradeElement.SetActiveRecursively(false);
        
        // The old rows are cleared first because each call rebuilds the whole list.
        mTradeGrid.ClearActivedChild();
        for(int i=0; i<mSelfGardenInfo.mFriends.Count+2; i++)
        {
            // Below VIP level 6 the VIP slot is skipped entirely, so no "t-2" row exists and
            // mCurSelID can never become -2.
            if(GameClient.Instance.MyAccount.mVipLevel<6&&i==0)
            {
                continue;
            }
            
            GameObject go=mTradeGrid.AddChildFromTemplate(mTradeElement,
                    "t"+(i-2).ToString(),true);   

            UILabel[] lbls=go.GetComponentsInChildren<UILabel>();
            foreach (UILabel lb in lbls)
            {
                if(lb.name=="NameLabel")
                {
                    if(i==1)
                    {
                        lb.text="黑市商人";
                    }
                    else if(GameClient.Instance.MyAccount.mVipLevel >= 6 && i==0)
                    {
                        lb.text="VIP商人";
                    }
                    else
                    {
                        lb.text=mSelfGardenInfo.mFriends[i-2].mName ;    
                    }   
                }   
                else if(lb.name=="Joblabel")
                {
                    if(i==1)
                    {
                        lb.text="不折不扣的奸商";
                    }
                    else if(GameClient.Instance.MyAccount.mVipLevel >= 6 && i==0)
                    {
                        lb.text="商品必定热销";
                    }
                    else if(mSelfGardenInfo.mFriends[i-2].mIsOnline)
                    {   
                        lb.text="[e5f3f2]状态:[-][ffd130]在线";
                    }   
                    else
                    {
                        lb.text="[e5f3f2]状态:[-][ffd130]离线";
                    }       
                }   
            }   
            UISprite[] sps= go.GetComponentsInChildren<UISprite>();
            foreach (UISprite sp in sps)
            {
                if(sp.name=="statetag")
                {
                    sp.enabled=true;
                    if(i==1)
                    {
                        sp.spriteName="Mob_Garden_Wanna_Tag";
                    }
                    else if(GameClient.Instance.MyAccount.mVipLevel >= 6 && i==0)
                    {
                        sp.spriteName="Mob_Garden_Hot_Tag";
                    }
                    else
                    {
                        // A friend row gets the hot tag when the friend's hot type matches the
                        // building currently selected, and the trade tag otherwise. If mCurSelType
                        // is none of the three buildings, the tag is hidden.
                        if(mCurSelType==ManorType.MT_Iron)
                        {
                            if(mSelfGardenInfo.mFriends[i-2].mPlayerHotType==HotType.HT_Iron)
                            {
                                sp.spriteName="Mob_Garden_Hot_Tag";
                            }
                            else
                            {
                                sp.spriteName="Mob_Garden_Trade_Tag";
                            }
                        }
                        else if(mCurSelType==ManorType.MT_Material)
                        {
                            if(mSelfGardenInfo.mFriends[i-2].mPlayerHotType==HotType.HT_Material)
                            {
                                sp.spriteName="Mob_Garden_Hot_Tag";
                            }
                            else
                            {
                                sp.spriteName="Mob_Garden_Trade_Tag";
                            }
                        }
                        else if(mCurSelType==ManorType.MT_Wood)
                        {
                            if(mSelfGardenInfo.mFriends[i-2].mPlayerHotType==HotType.HT_Wood)
                            {
                                sp.spriteName="Mob_Garden_Hot_Tag";
                            }
                            else
                            {
                                sp.spriteName="Mob_Garden_Trade_Tag";
                            }
                        }
                        else
                        {
                            sp.enabled=false;
                        }
                    }
                    sp.MakePixelPerfect();
                }
            }
        }   
        mTradeGrid.Reposition();
        
        // Six rows per page, rounded up. Below VIP 6 there are friends + 1 rows, so 6 friends give
        // (6+1+5)/6 = 2 pages. At VIP 6 or above there are friends + 2 rows, so 4 friends give
        // (4+2+5)/6 = 1 page.
        if(GameClient.Instance.MyAccount.mVipLevel < 6)
        {
          mTradeTauch.mPageCount=(mSelfGardenInfo.mFriends.Count+1+5)/6;
        }
        else
        {
          mTradeTauch.mPageCount=(mSelfGardenInfo.mFriends.Count+2+5)/6;    
        }
        
        // Returns to the first page after the rebuild so the paging matches the new page count.
        mTradeTauch.CurPage=0;
        mTradeTauch.SwitchToNextPage(0,false);
    }
    
    /// <summary>
    /// Builds one row per friend, named "f" plus the friend's index; the "bg" case parses that
    /// index to open the friend's manor. The board highlight is cleared on every row and turned on
    /// only in UCT_MainOther, on the row of the manor being viewed. The status tag shows when the
    /// friend's mCanPickup is set.
    /// </summary>
    public void DisplayFriendList()
    {
        mFriendUI.SetActiveRecursively(true);
        mFriendElement.SetActiveRecursively(false);
        
        mFriendGrid.ClearActivedChild();
        
        mFriendInfoLabel.text="[e5f3f2]好友列表\n(上限:[-][ffd130]"
            +mSelfGardenInfo.mFriendNum.ToString()+"/"+mSelfGardenInfo.mFriendMaxNum.ToString()
                +"[-]  [e5f3f2]在线:[-][ffd130]"+mSelfGardenInfo.mOnlineFriendNum.ToString()+"[-][e5f3f2])";
        for(int i=0; i<mSelfGardenInfo.mFriends.Count; i++)
        {   
            ManorFriendInfo mfi=mSelfGardenInfo.mFriends[i];
            GameObject go=mFriendGrid.AddChildFromTemplate(mFriendElement,
                    "f"+i.ToString(),true);   
            
            UILabel[] lbls=go.GetComponentsInChildren<UILabel>();
            foreach (UILabel lb in lbls)
            {
                if(lb.name=="NameLabel")
                {
                    lb.text=mfi.mName;  
                }   
                else if(lb.name=="Joblabel")
                {
                    if(mfi.mIsOnline)
                    {   
                        lb.text="[e5f3f2]状态:[-][ffd130]在线";
                    }   
                    else
                    {
                        lb.text="[e5f3f2]状态:[-][ffd130]离线";
                    }       
                }   
            }   
            UISprite[] sps= go.GetComponentsInChildren<UISprite>();
            foreach (UISprite sp in sps)
            {
                if(sp.name=="board")
                {
                    sp.enabled=false;
                    if(mUIType==UiChildType.UCT_MainOther)
                    {
                        if(mfi.mPlayerIndex==mCurGardenInfo.mPlayerIndex)
                        {
                            sp.enabled=true;
                        }
                    }
                }
                else if(sp.name=="statetag")
                {
                    if(mfi.mCanPickup)
                    {   
                        sp.enabled=true;
                    }   
                    else
                    {
                        sp.enabled=false;
                    }       
                }   
            }
        }   
        mFriendGrid.Reposition();
        // Four rows per page. 9 friends give (9-1)/4+1 = 3 pages. With no friends, C# truncation
        // makes (0-1)/4 equal 0, so there is still 1 page.
        mFriendTauch.mPageCount =(mSelfGardenInfo.mFriends.Count-1)/4+1;
    }
    
    /// <summary>
    /// Shows the remaining assist count, or the used-up message when fewer than 1 are left.
    /// </summary>
    public void UpdateStealTime(int nNum)
    {
        if(nNum<1)
        {
            mStealTime.text="今天协助次数已耗尽";
        }
        else
        {
            mStealTime.text="剩余协助次数:"+nNum.ToString() ;
        }
    }
    
    /// <summary>
    /// Shows a friend's manor. It hides the enter buttons and the self-upgrade group, shows the
    /// return button and the assist count, and points mCurGardenInfo at mOtherGardenInfo. Unlike
    /// the own-manor view, no speed-up buttons are touched, and each building also shows its
    /// quality caption and quality ratio.
    /// </summary>
    public void DisplayOtherGarden()
    {
        mUIType=UiChildType.UCT_MainOther;  
        mStealTime.enabled=true;
        mDetailedInfoUI.SetActiveRecursively(false);
        mTradeUI.SetActiveRecursively(false);
        mMainUI.SetActiveRecursively(true);
        mChildTitle.SetActiveRecursively(false);
        mCurGardenInfo=mOtherGardenInfo;
        mReturnBtn.SetActiveRecursively(true);
        mIronEnterBtn.SetActiveRecursively(false);
        mFeatherEnterBtn.SetActiveRecursively(false);
        mCrystalEnterBtn.SetActiveRecursively(false);
        
        mSelfUpgradeGroup.SetActiveRecursively(false);
        
        ManorFriendInfo mfi=null;
        // Finds the owner among the player's friends by player index. The loop does not break, so
        // if an index appears twice the last match wins.
        foreach (ManorFriendInfo item in mSelfGardenInfo.mFriends)
        {
            if(item.mPlayerIndex==mOtherGardenInfo.mPlayerIndex)
            {
                mfi=item;   
            }   
        }   
        // When the manor's owner is not in the friend list, the method returns after the panels
        // have switched but before the title, assist count and buildings are filled. Those labels
        // keep whatever they showed before.
        if(mfi==null)
        {
            return;
        }       
        mGardenTitleLabel.text="[ffd130]"+mfi.mName+"的庄园[-]";
        
        UpdateStealTime(mOtherGardenInfo.mHelpNum);
        
        foreach (ManorType item in mOtherGardenInfo.mManors.Keys)
        {    
            ManorInfo mi=mOtherGardenInfo.mManors[item];
            if(item==ManorType.MT_Iron)
            {
                if(mi.mTimeLeft<=0)
                {
                    mIronNumLabel.text="[e5f3f2]可收获[-][ffd130]"+mi.mProductivity.ToString()+"[-][e5f3f2]秘银"; 
                    mIronGetBtn.SetActiveRecursively(true);
                    mIronCDLabel.text=string.Empty;
                }
                else
                {   
                    mIronGetBtn.SetActiveRecursively(false);
                    int p = mi.mProductivity*100/mi.mProductivityLimitation;
                    string strb="[e5f3f2]秘银制造中[-][ffd130]("+p.ToString()+"%)[-]\n";
                    strb+="[ffd130]"+mi.mProductivity.ToString()+"/"+mi.mProductivityLimitation.ToString()+"[-]\n";
                    
                    mIronNumLabel.text=strb;
                    mIronCDLabel.text=GetBuildCDTimeString(mIronCDTime);
                }
                mIronCDTime=mi.mTimeLeft;
                string str="[e5f3f2]"+mIronBuildName+"[-][ffd130]"+mi.mLevel.ToString()+"级[-]\n";
                str+="[e5f3f2]每分钟产量:[-][ffd130]"+mi.mCurProductivityPerTime.ToString()+"[-]\n";
                str+="[e5f3f2]库存:[-][ffd130]"+mi.mCapacity.ToString();
                
                mIronDesc.text=str;
                
                // Quality is cast to int to index both arrays. Quality 2, for example, picks the
                // third colour tag and the third caption, and the ratio follows in the same
                // colour.
                mIronUpgradeInfo.text=mColorStrs[((int)mi.mQuality)]+mColorDescs[((int)mi.mQuality)]
                    +"[-]\n产量："+mColorStrs[((int)mi.mQuality)]+mi.mQualityRadio.ToString();
            }   
            else if(item==ManorType.MT_Material)
            {
                
                if(mi.mTimeLeft<=0)
                {
                    mFeatherNumLabel.text="[e5f3f2]可收获[-][ffd130]"+mi.mProductivity.ToString()+"[-][e5f3f2]炎核";
                    mFeatherGetBtn.SetActiveRecursively(true);
                    mFeatherCDLabel.text=string.Empty;
                }
                else
                {   
                    mFeatherGetBtn.SetActiveRecursively(false);
                    int p = mi.mProductivity*100/mi.mProductivityLimitation;
                    string strb="[e5f3f2]炎核制造中[-][ffd130]("+p.ToString()+"%)[-]\n";
                    strb+="[ffd130]"+mi.mProductivity.ToString()+"/"+mi.mProductivityLimitation.ToString()+"[-]\n";
                    
                    mFeatherNumLabel.text=strb;
                    mFeatherCDLabel.text=GetBuildCDTimeString(mFeatherCDTime);
                }
                mFeatherCDTime=mi.mTimeLeft;
                string str="[e5f3f2]"+mFeatherBuildName+"[-][ffd130]"+mi.mLevel.ToString()+"级[-]\n";
                str+="[e5f3f2]每分钟产量:[-][ffd130]"+mi.mCurProductivityPerTime.ToString()+"[-]\n";
                str+="[e5f3f2]库存:[-][ffd130]"+mi.mCapacity.ToString();
                mFeatherDesc.text=str;
                
                 mFeatherUpgradeInfo.text=mColorStrs[((int)mi.mQuality)]+mColorDescs[((int)mi.mQuality)]
                    +"[-]\n产量："+mColorStrs[((int)mi.mQuality)]+mi.mQualityRadio.ToString();
            }   
            else if(item==ManorType.MT_Wood)
            {
                if(mi.mTimeLeft<=0)
                {
                    mCrystalNumLabel.text="[e5f3f2]可收获[-][ffd130]"+mi.mProductivity.ToString()+"[-][e5f3f2]霜露";
                    mCrystalGetBtn.SetActiveRecursively(true);
                    mCrystalCDLabel.text=string.Empty;
                }
                else
                {   
                    mCrystalGetBtn.SetActiveRecursively(false);
                    int p = mi.mProductivity*100/mi.mProductivityLimitation;
                    string strb="[e5f3f2]霜露制造中[-][ffd130]("+p.ToString()+"%)[-]\n";
                    strb+="[ffd130]"+mi.mProductivity.ToString()+"/"+mi.mProductivityLimitation.ToString()+"[-]\n";
                    
                    mCrystalNumLabel.text=strb;
                    mCrystalCDLabel.text=GetBuildCDTimeString(mCrystalCDTime);
                }
                mCrystalCDTime=mi.mTimeLeft;
                string str="[e5f3f2]"+mCryStalBuildName+"[-][ffd130]"+mi.mLevel.ToString()+"级[-]\n";
                str+="[e5f3f2]每分钟产量:[-][ffd130]"+mi.mCurProductivityPerTime.ToString()+"[-]\n";
                str+="[e5f3f2]库存:[-][ffd130]"+mi.mCapacity.ToString();
                mCrystalDesc.text=str;
                
                 mCrystalUpgradeInfo.text=mColorStrs[((int)mi.mQuality)]+mColorDescs[((int)mi.mQuality)]
                    +"[-]\n产量："+mColorStrs[((int)mi.mQuality)]+mi.mQualityRadio.ToString();
            }   
        }   
    }
    
    /// <summary>
    /// Runs once per tick. The decrement comes before the view check, so the countdown keeps
    /// running while the detail view is open. When it reaches zero, and only if the countdown label
    /// was not empty, the building switches to its harvest state using the amount from
    /// mCurGardenInfo. The counter then drops below zero, and later ticks return early.
    /// </summary>
    public void SetIronCD()
    {
        mIronCDTime--;
        if(mUIType!=UiChildType.UCT_MainOther&&mUIType!=UiChildType.UCT_MainSelf)
        {
            return;
        }
        if(mIronCDTime<0)
        {
            return;
        }
        if(mIronCDTime==0)
        {
            mIronCDTime=0;
            if(mIronCDLabel.text!=string.Empty)
            {
                mIronNumLabel.text="[e5f3f2]可收获[-][ffd130]"
                    +mCurGardenInfo.mManors[ManorType.MT_Iron].mProductivity.ToString()
                        +"[-][e5f3f2]秘银";  
                mIronCDLabel.text=string.Empty;
                mIronGetBtn.SetActiveRecursively(true);
            }
        }
        else if(mIronCDTime>0)
        {
            mIronCDLabel.text=GetBuildCDTimeString(mIronCDTime);    
        }
    }
    
    /// <summary>
    /// Same scheme as SetIronCD, for the MT_Material building and its labels.
    /// </summary>
    public void SetFeatherCD()
    {
        mFeatherCDTime--;
        if(mUIType!=UiChildType.UCT_MainOther&&mUIType!=UiChildType.UCT_MainSelf)
        {
            return;
        }
        if(mFeatherCDTime<0)
        {
            return;
        }
        if(mFeatherCDTime==0)
        {
            if(mFeatherCDLabel.text!=string.Empty)
            {
                mFeatherNumLabel.text="[e5f3f2]可收获[-][ffd130]"
                    +mCurGardenInfo.mManors[ManorType.MT_Material].mProductivity.ToString()
                        +"[-][e5f3f2]炎核";
                mFeatherCDLabel.text=string.Empty;
                mFeatherGetBtn.SetActiveRecursively(true);
            }
        }
        else
        {
            mFeatherCDLabel.text=GetBuildCDTimeString(mFeatherCDTime);  
        }
    }
    
    
    /// <summary>
    /// Same scheme as SetIronCD, for the MT_Wood building and its labels.
    /// </summary>
    public void SetCrystalCD()
    {
        mCrystalCDTime--;
        if(mUIType!=UiChildType.UCT_MainOther&&mUIType!=UiChildType.UCT_MainSelf)
        {
            return;
        }
        if(mCrystalCDTime<0)
        {
            return;
        }
        if(mCrystalCDTime==0)
        {
            if(mCrystalCDLabel.text!=string.Empty)
            {
                mCrystalNumLabel.text="[e5f3f2]可收获[-][ffd130]"
                    +mCurGardenInfo.mManors[ManorType.MT_Wood].mProductivity.ToString()
                        +"[-][e5f3f2]霜露";
                mCrystalCDLabel.text=string.Empty;
                mCrystalGetBtn.SetActiveRecursively(true);
            }
        }
        else
        {
            mCrystalCDLabel.text=GetBuildCDTimeString(mCrystalCDTime);  
        }
    }
    
    /// <summary>
    /// All three cooldowns go down on every tick, but only the selected building's cooldown is
    /// shown, and only in UCT_ChildSelf. When it reaches zero while mUpgradeGoldDesc is enabled,
    /// the button changes from the diamond upgrade back to the normal upgrade with its coin cost.
    /// Disabling mUpgradeGoldDesc at that point makes sure the reset happens only once.
    /// </summary>
    private void SetUpgradeCD()
    {
        mIronUpgradeCDTime--;
        mFeatherUpgradeCDTime--;
        mCrystalUpgradeCDTime--;
        if(mUIType!=UiChildType.UCT_ChildSelf)
        {
            return;
        }
        int num=-1;
        if(mCurSelType==ManorType.MT_Iron)
        {
            num=mIronUpgradeCDTime;
        }
        else if(mCurSelType==ManorType.MT_Material)
        {
            num=mFeatherUpgradeCDTime;
        }
        else if(mCurSelType==ManorType.MT_Wood)
        {
            num=mCrystalUpgradeCDTime;
        }
        if(num<0)
        {
            return;
        }
        if(num==0)
        {
            if(mUpgradeGoldDesc.enabled)
            {
                mUpgradeGoldDesc.enabled=false;
                mGoldCostLabel.text="消耗"+mCurGardenInfo.mManors[mCurSelType].mUpgradeMoney.ToString()+"金币";
                mUpgradeCDLabel.text=string.Empty;
                mUpgradeBtn.GetComponentInChildren<UILabel>().text="升 级";
                mUpgradeBtn.GetComponentInChildren<UISprite>().spriteName="Mob_Btn_Short";
                mUpgradeBtn.GetComponentInChildren<UISprite>().MakePixelPerfect();
            }
        }
        else
        {
            mUpgradeCDLabel.text=UIManager.Instance.GetCountDownTime(num);  
        }
    }
    
    /// <summary>
    /// Same scheme for the shared trade cooldown. An enabled mTradeGoldDesc marks diamond-trade
    /// mode, and disabling it when the reset is done keeps the reset to a single run.
    /// </summary>
    private void SetTradeCD()
    {
        mTradeCDTime--;
        if(mUIType!=UiChildType.UCT_ChildSelf)
        {
            return;
        }
        if(mTradeCDTime<0)
        {
            return;
        }
        
        if(mTradeCDTime==0)
        {
            if(mTradeGoldDesc.enabled)
            {
                mTradeTargetLabel.text="选择交易的对象";
                mTradeCDLabel.text=string.Empty;
                mTradeBtn.GetComponentInChildren<UILabel>().text="交 易";
                mTradeBtn.GetComponentInChildren<UISprite>().spriteName="Mob_Btn_Short";
                mTradeBtn.GetComponentInChildren<UISprite>().MakePixelPerfect();
                mTradeGoldDesc.enabled=false;
            }
        }
        else
        {
            mTradeCDLabel.text=UIManager.Instance.GetCountDownTime(mTradeCDTime);          
        }
    }
    
    /// <summary>
    /// Inside FixedUpdate, Time.deltaTime is the fixed time step, so deltatm adds up fixed steps.
    /// Once it passes 1 second, it subtracts 1 instead of going to zero, which keeps the fraction
    /// left over, and runs one tick of every countdown. Each call runs at most one tick.
    /// </summary>
    public void FixedUpdate () 
    {
        deltatm+=Time.deltaTime;
        
        if(deltatm>1)
        {
            deltatm--;
            SetIronCD();
            SetFeatherCD();
            SetCrystalCD();
            SetUpgradeCD();
            SetTradeCD();   
        }
    }
    
    /// <summary>
    /// Opens the detail view for one building of mCurGardenInfo. It loads that building's upgrade
    /// cooldown and fills the header, the upgrade section, the current and next-level stats,
    /// storage and prices, and the trade section. The button captions written here are what
    /// OnGetChildrenMessage reads to decide what a press on the upgrade or trade button does.
    /// </summary>
    public void EnterBuildInfo(ManorType manortype)
    {
           mUIType=UiChildType.UCT_ChildSelf;
           mCurSelType=manortype;
           mStealTime.enabled=false;
           mTradeUI.SetActiveRecursively(false);
           mMainUI.SetActiveRecursively(false);
           mFriendUI.SetActiveRecursively(false);
           mDetailedInfoUI.SetActiveRecursively(true);

           foreach (ManorType item in mCurGardenInfo.mManors.Keys)
           {    
               if(item==manortype)
               {
                   string tradestr="[e5f3f2]资源名称: [-]";
                   ManorInfo mi=mCurGardenInfo.mManors[manortype];
                   if(manortype==ManorType.MT_Iron)
                   {
                      
                      mBuildLabel.text="[e5f3f2]"+mIronBuildName+"[-][ffd130]"+mi.mLevel.ToString()+"[-][e5f3f2]级";
                      mBuildDesc.text=mIronBuildDesc;
                       mBuildImg.spriteName="store_00000";
                      mBuildTitleLabel.text=mIronBuildName+"信息";
                      tradestr+="[ffd130]秘银[-]\n";
                       mIronUpgradeCDTime=mi.mUpgradeColddown;
                   }   
                   else if(manortype==ManorType.MT_Material)
                   {
                       mBuildLabel.text="[e5f3f2]"+mFeatherBuildName+"[-][ffd130]"+mi.mLevel.ToString()+"[-][e5f3f2]级";
                      mBuildDesc.text=mFeatherBuildDesc;
                       mBuildImg.spriteName="gold_00000";   
                      mBuildTitleLabel.text=mFeatherBuildName+"信息";
                      tradestr+="[ffd130]炎核[-]\n";
                       mFeatherUpgradeCDTime=mi.mUpgradeColddown;
                   }   
                   else if(manortype==ManorType.MT_Wood)
                   {
                      mBuildLabel.text="[e5f3f2]"+mCryStalBuildName+"[-][ffd130]"+mi.mLevel.ToString()+"[-][e5f3f2]级";
                      mBuildDesc.text=mCrystalBuildDesc;
                       mBuildImg.spriteName="iron_00000";   
                      mBuildTitleLabel.text=mCryStalBuildName+"信息";
                       tradestr+="[ffd130]霜露[-]\n";
                       mCrystalUpgradeCDTime=mi.mUpgradeColddown;
                   }   
                   
                   mBuildImg.MakePixelPerfect();
                   
                   // With no cooldown the button offers the normal coin upgrade. During a cooldown
                   // it offers the diamond upgrade with the remaining time, and enabling
                   // mUpgradeGoldDesc marks that mode for SetUpgradeCD.
                   if(mi.mUpgradeColddown==0)
                   {
                       mGoldCostLabel.text="消耗"+mi.mUpgradeMoney.ToString()+"金币";
                       mUpgradeCDLabel.text=string.Empty;
                       mUpgradeBtn.GetComponentInChildren<UILabel>().text="升 级";
                       mUpgradeBtn.GetComponentInChildren<UISprite>().spriteName="Mob_Btn_Short";
                       mUpgradeGoldDesc.enabled=false;
                   }
                   else
                   {
                       mGoldCostLabel.text="升级冷却中";
                       mUpgradeCDLabel.text=UIManager.Instance.GetCountDownTime(mi.mUpgradeColddown);
                       mUpgradeBtn.GetComponentInChildren<UILabel>().text="钻石升级";
                       mUpgradeBtn.GetComponentInChildren<UISprite>().spriteName="Mob_Btn_Long";
                       mUpgradeGoldDesc.enabled=true;
                   }
                       mUpgradeBtn.GetComponentInChildren<UISprite>().MakePixelPerfect();
                       
                   mMoneyLabel.text="[e5f3f2]金币:[-][ffd130]"+GameClient.Instance.MyAccount.mMoney.ToString();
                   mGoldLabel.text="[ff7f32]钻石:"+GameClient.Instance.MyAccount.mGoldMoney.ToString();
                   
                   
                   string strleft="[e5f3f2]当前等级\n每分钟产量:  [-][ffd130]"+mi.mCurProductivityPerTime.ToString()+"[-]\n";
                   strleft+="[e5f3f2]单次产量上限:  [-][ffd130]"+mi.mCurProductivityLimitation.ToString() +"[-]\n";
                   strleft+="[e5f3f2]仓库容量:  [-][ffd130]"+mi.mCurCapacityLimitation.ToString(); 
                   mCurLevelLabel.text=strleft;
                   
                   // A value of -1 in any next-level field means the building is already at its
                   // highest level, so no increases are shown.
                   if(mi.mNextProductivityLimitation==-1
                       ||mi.mNextProductivityPerTime==-1
                       ||mi.mNextCapacityLimitation==-1)
                   {
                       mNextLevelLabel.text="已达到最高等级"; 
                   }
                   else
                   {
                   // Each stat shows the current value and the gain to the next level: 10 per
                   // minute now and 15 at the next level shows as 10+5.
                   string strright="[e5f3f2]下一等级\n每分钟产量:  [-][ffd130]"+mi.mCurProductivityPerTime.ToString()
                       +"[15f158]+"+(mi.mNextProductivityPerTime-mi.mCurProductivityPerTime).ToString()+"[-]\n";
                   strright+="[e5f3f2]单次产量上限:  [-][ffd130]"+mi.mCurProductivityLimitation.ToString() 
                       +"[15f158]+"+(mi.mNextProductivityLimitation-mi.mCurProductivityLimitation).ToString()+"[-]\n";
                   strright+="[e5f3f2]仓库容量:  [-][ffd130]"+mi.mCurCapacityLimitation.ToString()
                       +"[15f158]+"+(mi.mNextCapacityLimitation-mi.mCurCapacityLimitation).ToString(); 
                   mNextLevelLabel.text=strright;
                   }
                   
                   tradestr+="[e5f3f3]当前储存量:  [-][ffd130]"+mi.mCapacity.ToString()+"[-]\n";
                   tradestr+="[e5f3f3]仓库储存上限:  [-][ffd130]"+mi.mCapacityLimitation.ToString()+"[-]\n";
                   tradestr+="[e5f3f3]收购价格:[-][ffd130]"+mi.mPriceNormal.ToString()+"[-]\n";
                   tradestr+="[e5f3f3]贸易价格:[-][ffd130]"+mi.mPricePlayer.ToString()+"[-]\n";
                   tradestr+="[e5f3f3]热销价格:[-][ffd130]"+mi.mPriceHot.ToString()+"[-]\n";
                   // Expected income is price times the current stock: a price of 3 with 200
                   // stored shows 600.
                   tradestr+="[e5f3f3]预期收入\n收购:[-][ffd130]"+(mi.mPriceNormal*mi.mCapacity).ToString()+"[-]\n";
                   tradestr+="[e5f3f3]贸易:[-][ffd130]"+(mi.mPricePlayer*mi.mCapacity).ToString()+"[-]\n";
                   tradestr+="[e5f3f3]热销:[-][ffd130]"+(mi.mPriceHot*mi.mCapacity).ToString();
                   mStoreInfoLabel.text=tradestr;
                   
                         ManorTradingInfo mti=mCurGardenInfo.mManorTrading;
                       // The local trade countdown is overwritten only when it is idle (negative)
                       // or when the server reports no cooldown. Reopening a building therefore
                       // keeps a countdown that is already running.
                       if(mTradeCDTime<0||mti.mTradingColddown==0)
                       {
                         mTradeCDTime=mti.mTradingColddown;   
                       }
                         
                       if(mti.mTradingColddown==0)
                       {
                           
                           mTradeTargetLabel.text="选择交易的对象";
                           mTradeCDLabel.text=string.Empty;
                           mTradeBtn.GetComponentInChildren<UILabel>().text="交 易";
                           mTradeBtn.GetComponentInChildren<UISprite>().spriteName="Mob_Btn_Short";
                           mTradeGoldDesc.enabled=false;
                       }
                       else
                       {
                           
                           mTradeTargetLabel.text="交易冷却中";
                           mTradeCDLabel.text=UIManager.Instance.GetCountDownTime(mti.mTradingColddown);
                           mTradeBtn.GetComponentInChildren<UILabel>().text="钻石交易";
                           mTradeBtn.GetComponentInChildren<UISprite>().spriteName="Mob_Btn_Long";
                           mTradeGoldDesc.enabled=true;
                       }
                       mTradeBtn.GetComponentInChildren<UISprite>().MakePixelPerfect();
               }
           }
    }
    
    /// <summary>
    /// Handles clicks on child objects by the clicked object's name. The harvest buttons send a
    /// pickup for the owner of mCurGardenInfo, so they work in either manor view. The enter buttons
    /// only set mUIType and mCurSelType and request the player's own manor info; this method does
    /// not call EnterBuildInfo itself.
    /// </summary>
    public void OnGetChildrenMessage(GameObject childObj)
    {
        string name=childObj.name;
        switch(name)
        {
            case "closeBtn":
                // In the main views, close shuts the window. In the detail view it returns to the
                // own manor and its friend list. Any other view type ignores the click.
                if(mUIType==UiChildType.UCT_MainOther||mUIType==UiChildType.UCT_MainSelf)
                {
                    UIManager.Instance.CloseUi(this.gameObject.name);                   
                }
                else if(mUIType==UiChildType.UCT_ChildSelf)
                {
                    DisplaySelfGarden();
                    DisplayFriendList();
                }
                break;
            case "ironGetBtn":
                GameClient.Instance.pickupManorProductivity(mCurGardenInfo.mPlayerIndex, ManorType.MT_Iron);
                break;
            case "featherGetBtn":
                GameClient.Instance.pickupManorProductivity(mCurGardenInfo.mPlayerIndex, ManorType.MT_Material);
                break;
            case "crystalGetBtn":
                GameClient.Instance.pickupManorProductivity(mCurGardenInfo.mPlayerIndex, ManorType.MT_Wood);
                break;
            case "ironEnterBtn":
                mUIType=UiChildType.UCT_ChildSelf;
                mCurSelType=ManorType.MT_Iron;
                GameClient.Instance.getManorInfo(GameClient.Instance.MyAccount.mPlayerIndex) ;  
                break;
            case "featherEnterBtn":
                mUIType=UiChildType.UCT_ChildSelf;
                mCurSelType=ManorType.MT_Material;
                GameClient.Instance.getManorInfo(GameClient.Instance.MyAccount.mPlayerIndex) ;  
                break;
            case "crystalEnterBtn":
                mUIType=UiChildType.UCT_ChildSelf;
                mCurSelType=ManorType.MT_Wood;
                GameClient.Instance.getManorInfo(GameClient.Instance.MyAccount.mPlayerIndex) ;  
                break;
            case "tradeBtn":
                // The trade button's caption holds its mode. The short caption opens the trade
                // list without diamonds; the diamond caption asks for confirmation first, and
                // ProcessGoldTradeCallBack then opens the list.
                if(mTradeBtn.GetComponentInChildren<UILabel>().text=="交 易")
                {
                    mUseGold=false;
                    DisplayTradeUI();
                }
                else if(mTradeBtn.GetComponentInChildren<UILabel>().text=="钻石交易")
                {
                    sMessageBoxInfo mbi=new sMessageBoxInfo();
                    mbi.btnText=string.Empty;
                    mbi.anotherBtnText="取消";
                    mbi.text="您是否确定花费[ff7f32]20钻石[-]进行钻石交易？";
                    mbi.type=MessageBoxType.MB_BothWithoutSel;
                    mbi.callback=ProcessGoldTradeCallBack;
                    MessageBoxManager.Instance.MessageBox(mbi);
                }
                break;
            case "upgradeBtn":
                if(mUpgradeBtn.GetComponentInChildren<UILabel>().text=="升 级")
                {
                    sMessageBoxInfo mbi=new sMessageBoxInfo();
                    mbi.btnText=string.Empty;
                    mbi.anotherBtnText="取消";
                    // The upgrade prices come from mSelfGardenInfo, because the detail view is
                    // only reached from the player's own manor.
                    mbi.text="升级需要花费[ffd130]"+mSelfGardenInfo.mManors[mCurSelType].mUpgradeMoney.ToString()+"金币[-]，是否升级？";
                    mbi.type=MessageBoxType.MB_BothWithoutSel;
                    mbi.callback=ProcessUpgradeCallBack;
                    MessageBoxManager.Instance.MessageBox(mbi);
                }
                else if(mUpgradeBtn.GetComponentInChildren<UILabel>().text=="钻石升级")
                {
                    sMessageBoxInfo mbi=new sMessageBoxInfo();
                    mbi.btnText=string.Empty;
                    mbi.anotherBtnText="取消";
                    mbi.text="钻石升级需要花费[ff7f32]"+mSelfGardenInfo.mManors[mCurSelType].mUpgradeGoldMoney.ToString()+"钻石[-],是否升级？";
                    mbi.type=MessageBoxType.MB_BothWithoutSel;
                    mbi.callback=ProcessGoldUpgradeCallBack;
                    MessageBoxManager.Instance.MessageBox(mbi);
                }
                break;
            case "bg":
                // The parent's name tells which list was clicked. "f" is tested first, and trade
                // rows such as t-2, t-1 and t0 contain no "f". Removing the letter leaves the
                // number: "t-2" becomes -2 (VIP), "t-1" becomes -1 (black market) and "t3" becomes
                // friend 3.
                if(childObj.transform.parent.name.Contains("f"))
                {
                    int num=int.Parse(childObj.transform.parent.name.Replace("f",string.Empty));
                    GameClient.Instance.getManorInfo(mSelfGardenInfo.mFriends[num].mPlayerIndex);
                }
                else if(childObj.transform.parent.name.Contains("t"))
                {
                    int num=int.Parse(childObj.transform.parent.name.Replace("t",string.Empty));
                    mCurSelID=num;
                    string str=string.Empty;
                    int cap=0;
                    float mon=0;
                    HotType ht=HotType.HT_Unknown;
                    // The amount offered is always the whole stock of the selected building.
                    if(mCurSelType==ManorType.MT_Iron)
                    {
                        str="秘银";
                        cap=mSelfGardenInfo.mManors[ManorType.MT_Iron].mCapacity;
                        ht=HotType.HT_Iron;
                    }
                    else if(mCurSelType==ManorType.MT_Material)
                    {
                        str="炎核"; 
                        cap=mSelfGardenInfo.mManors[ManorType.MT_Material].mCapacity;   
                        ht=HotType.HT_Material;
                    }   
                    else if(mCurSelType==ManorType.MT_Wood)
                    {   
                        str="霜露";
                        cap=mSelfGardenInfo.mManors[ManorType.MT_Wood].mCapacity;
                        ht=HotType.HT_Wood;
                    }   
                    string namestr=string.Empty;
                    if(mCurSelID>=0)
                    {
                        namestr=mSelfGardenInfo.mFriends[mCurSelID].mName;
                        // A friend whose hot type matches the building pays mPriceHot; otherwise
                        // the friend pays mPricePlayer. For example, 200 stock at a price of 2.5
                        // gives 500. The message casts the total to int, which truncates any
                        // fraction.
                        if(mSelfGardenInfo.mFriends[mCurSelID].mPlayerHotType==ht)
                        {
                            mon=cap*mSelfGardenInfo.mManors[mCurSelType].mPriceHot;
                        }
                        else
                        {
                            mon=cap*mSelfGardenInfo.mManors[mCurSelType].mPricePlayer;  
                        }
                    }
                    else if(mCurSelID==-1)
                    {
                        namestr="黑市商人";
                        mon=cap*mSelfGardenInfo.mManors[mCurSelType].mPriceNormal;
                    }
                    else if(mCurSelID==-2)
                    {
                        namestr="VIP商人";
                        mon=cap*mSelfGardenInfo.mManors[mCurSelType].mPriceVip; 
                    }
                    else
                    {
                        Debug.Log("-->mCurSelID="+mCurSelID);
                    }

                    // This only builds the confirmation text. The trade itself is sent by
                    // ProcessBoxCallBack, which reads mCurSelID again when the player answers.
                    sMessageBoxInfo mbi=new sMessageBoxInfo();
                    mbi.btnText=string.Empty;
                    mbi.anotherBtnText="取消";
                    mbi.text="您是否确定以"+((int)mon).ToString()+"金币的价格，出售"+cap.ToString()+"个"+str+"给"+namestr+"？";
                    mbi.type=MessageBoxType.MB_BothWithoutSel;
                    mbi.callback=ProcessBoxCallBack;
                    MessageBoxManager.Instance.MessageBox(mbi);
                }
                    break;
             case "tradeCloseBtn":
                mTradeUI.SetActiveRecursively(false);
                break;   
             case "returnBtn":
                GameClient.Instance.getManorInfo(GameClient.Instance.MyAccount.mPlayerIndex);
                break;
             case "upLevelBtn":
                // The building is chosen by whether the parent's name contains iron, feather or
                // crystal. Any other parent returns without opening a box. The type is stored in
                // mUpQualityType for ProcessLevelUpCallBack.
                string parentName=childObj.transform.parent.name;
                int num1=0;
                if(parentName.Contains("iron"))
                {
                    num1=mSelfGardenInfo.mManors[ManorType.MT_Iron].mQualityUpgradeGoldMoney;    
                    mUpQualityType=ManorType.MT_Iron;
                }
                else if(parentName.Contains("feather"))
                {
                    num1=mSelfGardenInfo.mManors[ManorType.MT_Material].mQualityUpgradeGoldMoney;    
                    mUpQualityType=ManorType.MT_Material;
                }
                else if(parentName.Contains("crystal"))
                {
                    num1=mSelfGardenInfo.mManors[ManorType.MT_Wood].mQualityUpgradeGoldMoney;    
                    mUpQualityType= ManorType.MT_Wood;
                }
                else
                {
                    return ;
                }
                     sMessageBoxInfo mbi1=new sMessageBoxInfo();
                    mbi1.btnText=string.Empty;
                    mbi1.anotherBtnText="取消";
                    mbi1.text="您是否花费[ff7f32]"+num1.ToString()+"[-]钻石，大幅提高当前建筑的产量？";
                    mbi1.type=MessageBoxType.MB_BothWithoutSel;
                    mbi1.callback=ProcessLevelUpCallBack;
                    MessageBoxManager.Instance.MessageBox(mbi1);
                break;
            case "speedUpBtn":
                    // parentName reuses the variable declared in the upLevelBtn case, because all
                    // switch sections share one scope.
                    parentName=childObj.transform.parent.name;
                if(parentName.Contains("iron"))
                {
                    mSpeedUpType=ManorType.MT_Iron;
                }
                else if(parentName.Contains("feather"))
                {
                    mSpeedUpType=ManorType.MT_Material;
                }
                else if(parentName.Contains("crystal"))
                {
                    mSpeedUpType=ManorType.MT_Wood;
                }
                else
                {
                    return ;
                }
                // Requests the diamond cost and remaining count for this building. mIsRealBuy
                // marks the request as coming from a button press, unlike the request made by
                // DisplaySelfGarden.
                mIsRealBuy = true;
                GameClient.Instance.getUseGoldMoneyInfo(UseGoldMoneyTarget.UGMT_ManorSpeedUp, (int) mSpeedUpType, 0);
                break;
        }   
    }
    
    /// <summary>
    /// Shows the speed-up confirmation with its diamond cost and today's remaining count. On OK,
    /// ProcessSpeedUpCallBack spends diamonds for the building stored in mSpeedUpType.
    /// </summary>
    public void onGetSpeedUpInfo(int nUseGoldMoney, int nTimes)
    {
        sMessageBoxInfo mbi=new sMessageBoxInfo();
        mbi.btnText=string.Empty;
        mbi.anotherBtnText="取消";
        mbi.TextLineWidth = 310;
        mbi.text="您是否花费[ff7f32]"+nUseGoldMoney.ToString()+"[-]钻石，加速完成当前建筑的资源生产？" + "\n\n今日剩余加速生产次数：[ffd130]"+nTimes.ToString();
        mbi.type=MessageBoxType.MB_BothWithoutSel;
        mbi.callback=ProcessSpeedUpCallBack;
        MessageBoxManager.Instance.MessageBox(mbi);
    }
    
    /// <summary>
    /// Like the other box callbacks in this class, it acts only when the player presses OK and does
    /// not look at isSelect.
    /// </summary>
    void ProcessLevelUpCallBack(bool IsClickOk, bool isSelect)
    {
        if (IsClickOk)
        {
            GameClient.Instance.upgradeManorQuality(mUpQualityType );
        }   
    }
    void ProcessSpeedUpCallBack(bool IsClickOk, bool isSelect)
    {
        if (IsClickOk)
        {
            GameClient.Instance.useGoldMoney(UseGoldMoneyTarget.UGMT_ManorSpeedUp, (int)mSpeedUpType, 0);
        }   
    }
    void ProcessUpgradeCallBack(bool IsClickOk, bool isSelect)
    {
        if (IsClickOk)
        {
            // Uses mCurSelType, so the selected building must not change between opening the box
            // and answering it.
            GameClient.Instance.upgradeManor(mCurSelType , ManorUpgradeOption.MUO_Normal);
        }   
    }
    void ProcessGoldUpgradeCallBack(bool IsClickOk, bool isSelect)
    {
        if (IsClickOk)
        {
            GameClient.Instance.upgradeManor(mCurSelType , ManorUpgradeOption.MUO_UseGoldMoney);
        }   
    }
    
    /// <summary>
    /// mUseGold is set before the trade list is rebuilt, so the trade picked from it is sent as a
    /// diamond trade. The normal trade path sets the flag back to false.
    /// </summary>
    void ProcessGoldTradeCallBack(bool IsClickOk, bool isSelect)
    {
        if (IsClickOk)
        {
            mUseGold=true;
            DisplayTradeUI();
        }   
    }
    
    /// <summary>
    /// Clears the friend's hot type in the local friend list before trading. ProcessBoxCallBack
    /// then reads that same field when it works out ishot.
    /// </summary>
    public void ProcessBoxCallBackByHot(bool IsClickOk, bool isSelect)
    {
        if (IsClickOk)
        {
            mSelfGardenInfo.mFriends[mCurSelID].mPlayerHotType=HotType.HT_Unknown;
            ProcessBoxCallBack(IsClickOk,isSelect) ;    
        }   
    }
    
    /// <summary>
    /// Sends the whole stock of the selected building; the other two amounts stay 0. A friend
    /// target sends the friend's player index with MTNT_Player, while the merchants send -1 with
    /// MTNT_Normal or MTNT_Vip.
    /// </summary>
    void ProcessBoxCallBack(bool IsClickOk, bool isSelect)
    {
        if (IsClickOk)
        {
            int playerindex=-1;
            ManorTradingNpcType mttt=ManorTradingNpcType.MTNT_Normal;
            int iron=0;
            int feather=0;
            int crystals=0;
            bool ishot=false;
            if(mCurSelType==ManorType.MT_Iron)
            {
                iron=mSelfGardenInfo.mManors[ManorType.MT_Iron].mCapacity;
            }
            else if(mCurSelType==ManorType.MT_Material)
            {
                feather= mSelfGardenInfo.mManors[ManorType.MT_Material].mCapacity;
            }   
            else if(mCurSelType==ManorType.MT_Wood)
            {   
                crystals=mSelfGardenInfo.mManors[ManorType.MT_Wood].mCapacity;
            }   
            if(mCurSelID>=0)
            {
                playerindex=mSelfGardenInfo.mFriends[mCurSelID].mPlayerIndex ;
                // ishot compares the friend's hot type and the selected building type by their
                // integer values. It is true only when those two values are equal.
                ishot=(int)mSelfGardenInfo.mFriends[mCurSelID].mPlayerHotType==(int)mCurSelType;
                mttt=ManorTradingNpcType.MTNT_Player;   
            }
            else if(mCurSelID==-1)
            {
                mttt=ManorTradingNpcType.MTNT_Normal;   
            }
            else if(mCurSelID==-2)
            {
                mttt=ManorTradingNpcType.MTNT_Vip;  
            }
            // The argument order is iron, then crystals, then feather, which differs from the
            // order the values were declared in.
            GameClient.Instance.manorTrade(playerindex
               ,iron,crystals,feather,mttt,mUseGold,ishot);
        }
    }
}
