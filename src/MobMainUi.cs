/*
 * Drives the main in-game HUD: it fills the player's name, level, currencies, VIP, vitality and
 * experience from GameClient, shows the tracked task with its icon and marker, and routes each
 * child button click by the clicked object's name to a window, a GameClient call or a message
 * label. UIManager.m_bMainUiChange is the shared dirty flag. When it is set, Update refreshes the
 * HUD, rebuilds which guide-step buttons are visible, and then clears it; OpenWindow raises it
 * briefly to force the same rebuild. TaskInfoChanged parses the current task's link into
 * mCurlinktype and mCurlinkvalue, which the Task button later hands to LinkTextParser. The
 * daily-action button's sprite, chosen in setDailyAction, also decides what clicking that button
 * does.
 */
using UnityEngine;
using System;
using ObneTra;
using System.Collections.Generic;
/// <summary>
/// OpenWindow, HideLeftBtns and ActiveExitDungeonBtn run the MainUIBase version first; CloseWindow
/// runs it last, after clearing the chat layout.
/// </summary>
public class MobMainUi : MainUIBase
{
    //////////公用控件begin//////////
    public GameObject lvl2_Role;
    public GameObject lvl2_Social;
    public GameObject lvl2_Team;
    public UISprite lvl2_Role_board;
    public UISprite lvl2_Social_board;
    public UISprite lvl2_Team_board;
    public UISprite lvl2_Role_Sel;
    public UISprite lvl2_Social_Sel;
    public UISprite lvl2_Team_Sel;
    public UILabel mActLabel;
    public UILabel mGoldLabel;
    public UILabel mSilverLabel;
    public UILabel mVipLv;
    public UILabel mName;
    public UILabel mSph;
    public UILabel mLevel;
    public UISprite mTaskBtn;
    public UILabel mTaskLabel;
    public UILabel mExpLabel;
    public UIFilledSprite mExpSlider;
    public UISprite mImg;
    public GameObject mChat;
    public GameObject mChatObj;
    public UISprite mExitBtn;
    public GameObject mGroup_Right_Up;
    public GameObject mMarks;
    public GameObject mGiftBagObj;
    public GameObject mGiftBagEffect;
    public GameObject mNormalEffect;
    public GameObject mDailyActObj;
    public GameObject mDailyActEffect;
    public UISprite mDailyBtnImg;
    /// <summary>
    /// Sprite under mMarks, found once in Awake; TaskInfoChanged and ChangeOneKeyMark swap its
    /// sprite name to show the task marker.
    /// </summary>
    UISprite mMarkSign;
    public GameObject mNoticeMail;
    public GameObject mNoticeMailEffect;
    
    //////////公用控件end//////////
    string mLastlinktype = string.Empty; //保存最后一次的链接类型
    /// <summary>
    /// Filled by LinkTextParser.Parse in TaskInfoChanged and read by the Task click and the icon
    /// switch; it is null until a parse sets it, which the Task click checks for.
    /// </summary>
    string mCurlinktype; // 当前链接类型
    string mCurlinkvalue; // 链接参数
    int mLasttaskid = -1; // 最后一次的任务ID

    bool m_bCanAutoProcessLink = false; // 可以自动处理的任务

    /// 任务状态
    enum TASK_STATE
    {
        TS_NONE, //无
        TS_CANACC, // 可接收
        TS_ACC, // 已接收
        TS_FINISH, // 完成
    }

    /// <summary>
    /// Set by TaskInfoChanged and copied to mLastTaskState at the end of a full pass. It is
    /// TS_FINISH for a completed tracked task whose marker parent is active, TS_ACC for any other
    /// tracked task, and TS_CANACC for a task that can only be accepted.
    /// </summary>
    TASK_STATE mCurTaskState = TASK_STATE.TS_NONE; //最新的任务状态
    TASK_STATE mLastTaskState = TASK_STATE.TS_NONE; // 老的任务状态

    string mLastProductID = string.Empty; // 最后一次购买的商品id

    GameObject mcurlvl1; // 当前1级菜单
    UIGrid mGrid;
    public GameObject mGogo; // 公告的叹号等

    public GameObject mNoticeTween;

    /// <summary>
    /// Remembered so that LevelChanged can re-apply the notice state after it activates the whole
    /// HUD; any child click clears it.
    /// </summary>
    public bool mIsNoticeShow;

    public GameObject mBtns;

    /// <summary>
    /// Set to DAT_Unknown by OpenWindow below level 20; the button itself is driven from
    /// UIManager.Instance.mDailyActType.
    /// </summary>
    public DailyActionType mDailyActType;

    void Awake()
    {
        // Gives every child label the shared UI font. GetComponentsInChildren without the
        // includeInactive flag skips labels under inactive objects, so those keep their own font.
        this.mFont = UIManager.Instance.MyFont;
        UILabel[] labels = gameObject.GetComponentsInChildren<UILabel>();
        foreach (UILabel l in labels)
        {
            l.font = this.mFont;
        }
        mMarkSign = mMarks.GetComponentInChildren<UISprite>();

        // Creates the chat layout that MobChatManager fills; CloseWindow clears it, and OpenWindow
        // asks MobChatManager to refill it.
        MobChatManager.Instance.mMainUiChatLayout = new NGUILayout(mChat,
        new Rect(0, 67, 450, 102));
        MobChatManager.Instance.mMainUiChatLayout.SetDownToward();
        MobChatManager.Instance.mMainUiChatLayout.SetAutoScroll();
        // mGrid is the UIGrid that holds mGroup_Right_Up; it is re-laid out after the gift bag,
        // exit button or right-up group change visibility.
        mGrid = mGroup_Right_Up.transform.parent.GetComponent<UIGrid>();
        mTaskLabel.color = Color.white;
        mTaskLabel.effectStyle = UILabel.Effect.Outline;
        mTaskLabel.effectColor = Color.black;
    }
    void Start()
    {
        // Fills the task line before the first frame. The four GameClient calls are the same ones
        // OpenWindow makes, and Update later shows SkillCDTime, StrengthTime and ArenaTime.
        this.TaskInfoChanged();
        GameClient.Instance.getStrengthenItemColddown();
        GameClient.Instance.getArenaInfo();
        GameClient.Instance.getUpgradeSkillColddown();
        GameClient.Instance.getDundeonSaoColddown();
    }
    void CheckNormalBtnShow()
    {
        // Only restarts the effect if something else already activated it; this method never
        // changes its active state.
        if (mNormalEffect.active)
        {
            Animation mNormalAnimation = mNormalEffect.GetComponentInChildren<Animation>();
            // Forces looping on the animation and on every particle system, so the highlight keeps
            // running until the object is hidden. The same pattern is repeated for the gift bag,
            // notice mail, daily action and active-button effects.
            mNormalAnimation.wrapMode = WrapMode.Loop;
            mNormalAnimation.Play();
            ParticleSystem[] particleArray = mNormalEffect.GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem ps in particleArray)
            {
                ps.loop = true;
                ps.Play();
            }
        }
    }
    public void SetNoticeActive(bool isNotice)
    {
        // The flag is stored even when the tween is not shown, so LevelChanged can re-apply it
        // later.
        mIsNoticeShow = isNotice;
        if (isNotice)
        {
            // The tween is only started while its parent is active; otherwise the request lives on
            // in mIsNoticeShow alone.
            if (mNoticeTween.transform.parent.gameObject.active)
            {
                mNoticeTween.SetActiveRecursively(isNotice);
                TweenPosition tp = mNoticeTween.GetComponent<TweenPosition>();
                tp.Play(true);
            }
        }
        else
        {
            mNoticeTween.SetActiveRecursively(false);
        }
    }
    void CheckCanGetGiftBag()
    {
        // The gift bag entry needs both UIManager.mHaveGetGiftBag and an account level of 5 or
        // more; at level 4 it stays hidden even with a gift waiting.
        if (UIManager.Instance.mHaveGetGiftBag
            && GameClient.Instance.MyAccount.mLevel >= 5)
        {
            mGiftBagObj.SetActiveRecursively(true);
            Animation mGiftAnimation = mGiftBagEffect.GetComponentInChildren<Animation>();
            mGiftAnimation.wrapMode = WrapMode.Loop;
            mGiftAnimation.Play();
            ParticleSystem[] particleArray = mGiftBagEffect.GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem ps in particleArray)
            {
                ps.loop = true;
                ps.Play();
            }			
			// Tells the guide system that the gift bag is on screen, passing the effect object,
			// but only when the entry is shown.
			GuidProcesser.instance.PostEvent(GuidProcesser.GuidEventType.ui_opened,"GiftBag",mGiftBagEffect);
        }
		else 
		{
            mGiftBagObj.SetActiveRecursively(false);
        }
		// Runs on both branches, because showing or hiding the entry changes the grid's children.
		mGrid.Reposition();
    }
    public void CheckNewNoticeMail()
    {
        bool haveNewMessage = false;
        // Scans only the first mNumber entries of the notice list and stops at the first unread
        // one; with mNumber 0 the mail icon is hidden.
        for ( int i = 0; i < UIManager.Instance.mActionNoticeList.mNumber; i++)
        {
            ActionNoticeInfo lAction = UIManager.Instance.mActionNoticeList.mList[i];
            if (!lAction.mIsRead)
            {
                haveNewMessage = true;
                break;
            }
        }
        if ( haveNewMessage )
        {
            mNoticeMail.SetActiveRecursively(true);
            mNoticeMailEffect.SetActiveRecursively(true);
            Animation mNoticeMailAnimation = mNoticeMailEffect.GetComponentInChildren<Animation>();
            mNoticeMailAnimation.wrapMode = WrapMode.Loop;
            mNoticeMailAnimation.Play();
            ParticleSystem[] particleArray = mNoticeMailEffect.GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem ps in particleArray)
            {
                ps.loop = true;
                ps.Play();
            }
        }
        else 
        {
            mNoticeMail.SetActiveRecursively(false);
        }
    }
    public void setDailyAction(DailyActionType actionType)
    {
        // Below level 20, both the stored type and the argument are forced to DAT_Unknown, which
        // hides the button. From level 20, a stored DAT_Unknown is promoted to DAT_Normal and
        // overrides the argument. Example: at level 25 with stored Unknown, a call with
        // DAT_DefendBoss shows the normal icon and stores DAT_Normal. Otherwise the argument is
        // used as given.
        if ( GameClient.Instance.MyAccount.mLevel < 20)
        {
            UIManager.Instance.mDailyActType = DailyActionType.DAT_Unknown;
            actionType = DailyActionType.DAT_Unknown;
        }
        else if ( UIManager.Instance.mDailyActType == DailyActionType.DAT_Unknown)
        {
            UIManager.Instance.mDailyActType = DailyActionType.DAT_Normal;
            actionType = DailyActionType.DAT_Normal;
        }
        // The sprite name set here is what the dailyActBtn click compares against to choose
        // between the boss fight, the heroes fight and the daily action window.
        switch (actionType)
        {
            case DailyActionType.DAT_Unknown:
                mDailyActObj.SetActiveRecursively(false);
                setDailyActionEffect(false, actionType);
                break;
            case DailyActionType.DAT_Normal:
                mDailyActObj.SetActiveRecursively(true);
                mDailyBtnImg.spriteName = "actionicon";
                // MakePixelPerfect resizes the sprite to the new image's native size.
                mDailyBtnImg.MakePixelPerfect();
                setDailyActionEffect(false, actionType);
                break;
            case DailyActionType.DAT_DefendBoss:
                mDailyActObj.SetActiveRecursively(true);
                mDailyBtnImg.spriteName = "Mob_DefendBossBtn";
                mDailyBtnImg.MakePixelPerfect();
                setDailyActionEffect(true, actionType);
                break;
            case DailyActionType.DAT_HeroesFight:
                mDailyActObj.SetActiveRecursively(true);
                mDailyBtnImg.spriteName = "Mob_HeroesFight_Icon";
                mDailyBtnImg.MakePixelPerfect();
                setDailyActionEffect(true, actionType);
                break;
        }
    }
    void setDailyActionEffect( bool isAction, DailyActionType actionType )
    {
        // The effect object follows isAction; the animation and particles are only restarted when
        // it is on and the type is known.
        mDailyActEffect.SetActiveRecursively(isAction);
        if (isAction && actionType != DailyActionType.DAT_Unknown)
        {
            Animation mNormalAnimation = mDailyActEffect.GetComponentInChildren<Animation>();
            mNormalAnimation.wrapMode = WrapMode.Loop;
            mNormalAnimation.Play();
            ParticleSystem[] particleArray = mDailyActEffect.GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem ps in particleArray)
            {
                ps.loop = true;
                ps.Play();
            }
        }
    }
    /// <summary>
    /// Message box callback for the weekly settlement result; OK closes the box by its window name.
    /// </summary>
    void OfferResultCallBack(bool isok, bool bsel)
    {
        if (isok)
        {
            UIManager.Instance.CloseUi("MobMessageBoxUI");
        }
    }
    
    /// <summary>
    /// Time.time of the last accepted Role click, used for the 0.6 second debounce.
    /// </summary>
    float pressTime;
    public UILabel mSkillCDLabel;
    public UILabel mStrengthCDLabel;
    public UILabel mArenaLabel;
	public GameObject Activeeffect;
	
	public GameObject FirstObj;
    /// <summary>
    /// Seconds accumulated since the countdown labels were last refreshed.
    /// </summary>
    float checkTime;
    void Update()
    {
        // When the dirty flag is set, the HUD values and the guide-step button visibility are
        // rebuilt once and the flag is then cleared. LevelChanged must run before the clear,
        // because it does nothing while the flag is false.
        if (UIManager.Instance.m_bMainUiChange)
        {
            this.UpdateMainUI();
            LevelChanged();
            UIManager.Instance.m_bMainUiChange = false;
        }
        if (MobFamilyOffer.mWeekSettleResultArrive)
        {
            sMessageBoxInfo info = new sMessageBoxInfo();
            // The arrival flag is cleared before the box is built, so the result is shown once
            // rather than every frame.
            MobFamilyOffer.mWeekSettleResultArrive = false;
            info.btnText = "确定";
            info.text = MobFamilyOffer.mWeekSettleResult;
            info.type = MessageBoxType.MB_OkWithoutSel;
            info.callback = OfferResultCallBack;
            info.TextLineWidth = 400;
            MessageBoxManager.Instance.MessageBox(info);
        }
        if (MobFamilyOffer.mJoinSettledTimeArrive)
        {
            // Seconds left until the settlement: query time plus settled time minus now. Example:
            // queried at 1000 with a settled time of 60, at 1061 this gives -1, so the flag is
            // cleared and the family offer window opens once.
            long timeOffset = MobFamilyOffer.mJoinSettledQueryTime + MobFamilyOffer.mSettledTime - MobFamilyOffer.GetSystemSeconds;
            if (timeOffset <= 0)
            {
                MobFamilyOffer.mJoinSettledTimeArrive = false;                
                GameClient.Instance.OpenFamilyOffer();
            }
            // The offer limit has its own deadline, query time plus mOfferLimitTime, checked on
            // every frame while mJoinSettledTimeArrive is still set; a limit of 0 or less skips
            // the check.
            if (MobFamilyOffer.mOfferLimitTime > 0)
            {
                long timeOffsetEx = MobFamilyOffer.mJoinSettledQueryTime + MobFamilyOffer.mOfferLimitTime - MobFamilyOffer.GetSystemSeconds;
                if (timeOffsetEx <= 0)
                {
                    GameClient.Instance.JoinFamilyRank();
                }
            }
        }

        // Countdown labels refresh about once per second rather than every frame. A positive time
        // is formatted by UIManager.GetCountDownTime, and zero or less empties the label.
        checkTime += Time.deltaTime;
        if (checkTime > 1f)
        {
            checkTime = 0;
            if (GameClient.Instance.SkillCDTime > 0)
            {
                mSkillCDLabel.text = UIManager.Instance.GetCountDownTime(GameClient.Instance.SkillCDTime, true);
            }
            else 
            {
                mSkillCDLabel.text = string.Empty;
            }

            if (GameClient.Instance.StrengthTime > 0)
            {
                mStrengthCDLabel.text = UIManager.Instance.GetCountDownTime(GameClient.Instance.StrengthTime, true);
            }
            else
            {
                mStrengthCDLabel.text = string.Empty;
            }
            if ( GameClient.Instance.ArenaTime > 0)
            {
                mArenaLabel.text = UIManager.Instance.GetCountDownTime(GameClient.Instance.ArenaTime, true);
            }
            else
            {
                mArenaLabel.text = string.Empty;
            }
        }
    }
    public override void BeginGuid()
    {
        // Starting a guide collapses the Role and Social sub-menus and puts the chat back in
        // place.
        closeSel();
    }
    /// <summary>
    /// 更新人物UI模块
    /// </summary>
    public void UpdateMainUI()
    {
        // Nothing is refreshed until both the account and the player exist.
        if ( GameClient.Instance.MyAccount == null || GameClient.Instance.MyPlayer == null)
        {
            return;
        }
        // The head icon's DungeonIcon is added on first use and reused afterwards; it is pointed
        // at the main role's ID with the ett_mainhead table.
        DungeonIcon icon = mImg.gameObject.GetComponent<DungeonIcon>();
        if (icon == null)
        {
            icon = mImg.gameObject.AddComponent<DungeonIcon>();
        }
        icon.icon = mImg;
        icon.mDungeonID = GameClient.Instance.MyMainRole.mRoleID;
        icon.TableID = GameClient.Instance.MyMainRole.mRoleID.ToString();
        icon.mAdjustSize = true;
        icon.TableType = DungeonIcon.enTableType.ett_mainhead;

        mName.text = GameClient.Instance.MyPlayer.mName;
        mLevel.text = GameClient.Instance.MyAccount.mLevel.ToString();
        // Vitality is shown against a fixed maximum of 200.
        mActLabel.text = GameClient.Instance.MyAccount.mVitality.ToString() + "/200";

        int goldMoney = GameClient.Instance.MyAccount.mGoldMoney;
        int silverMoney = GameClient.Instance.MyAccount.mMoney;
        int sph = GameClient.Instance.MyAccount.mSophisticate;

        // Values over 100000 are shown in units of ten thousand with the 万 suffix, truncated by
        // integer division. So 123456 shows as 12万, 100000 itself shows in full, and 100001 shows
        // as 10万.
        if (goldMoney > 100000)
        {
            mGoldLabel.text = (goldMoney / 10000).ToString() + "万";
        }
        else
        {
            mGoldLabel.text = goldMoney.ToString();
        }
        if (silverMoney > 100000)
        {
            mSilverLabel.text = (silverMoney / 10000).ToString() + "万";
        }
        else
        {
            mSilverLabel.text = silverMoney.ToString();
        }
        if (sph > 100000)
        {
            mSph.text = (sph / 10000).ToString() + "万";
        }
        else
        {
            mSph.text = sph.ToString();
        }
        mVipLv.text = "VIP" + GameClient.Instance.MyAccount.mVipLevel.ToString();
        // A temporary VIP level replaces the normal one only when it is higher. VIP 2 with a
        // temporary 5 shows VIP5 with the (赠) suffix, while a temporary 1 leaves VIP2.
        if (GameClient.Instance.MyAccount.mTempVipLevel > 0 && GameClient.Instance.MyAccount.mTempVipLevel > GameClient.Instance.MyAccount.mVipLevel)
        {
            mVipLv.text = "VIP" + GameClient.Instance.MyAccount.mTempVipLevel.ToString() + "(赠)";
        }
        UpdateMainUIExpSlider();
    }
    /// <summary>
    /// 更新人物经验条UI
    /// </summary>
    public void UpdateMainUIExpSlider()
    {
        // Fraction of the current level's experience. Multiplying by 1.0f makes the division
        // floating point, so it is not truncated: 250 of 1000 gives 0.25, shown as 25.00% inside
        // the [ffd130] colour tag and used as the fill amount.
        float exp = GameClient.Instance.MyMainRole.mCurExperience * 1.0f / GameClient.Instance.MyMainRole.mMaxExperience;
        mExpLabel.text = string.Format("[ffd130]{0:F2}%", (exp * 100));
        mExpSlider.fillAmount = exp;
    }
    /// <summary>
    /// 人物属性变化
    /// </summary>
    public override void PlayerPropChanged(ModifiedAttributeType stype, string newval, bool bAdd)
    {
        // Money, gold and vitality changes refresh the whole stat block. A guide step change calls
        // LevelChanged, which only rebuilds the buttons if UIManager.m_bMainUiChange is already
        // set.
        switch (stype)
        {
            case ModifiedAttributeType.MAT_Money:
            case ModifiedAttributeType.MAT_GoldMoney:
            case ModifiedAttributeType.MAT_Vitality:
                UpdateMainUI();
                break;
            case ModifiedAttributeType.MAT_GuideStep:
                LevelChanged();
                break;
            default:
                break;
        }
        // 更新专属副本数据
        if (stype == ModifiedAttributeType.MAT_Vitality && UIManager.Instance.isVisible("MobYXFBUI"))
        {
            MobYXFBUI mYXMainUi = UIManager.Instance.getwindowui("MobYXFBUI") as MobYXFBUI;
            mYXMainUi.UI_VitalityChanged(newval);
        }
    }

    public override void HideLeftBtns(bool bHide)
    {
        base.HideLeftBtns(bHide);
        if (mBtns != null)
        {
            mBtns.SetActiveRecursively(false);
        }
    }
    void ShowGroup(GameObject it, bool bShow)
    {
        // Plays the group's TweenPosition forward to show it and backward to hide it; a group
        // without a TweenPosition is left alone.
        TweenPosition tp = it.GetComponent<TweenPosition>();
        if (tp != null)
        {
            UIGrid grid = it.GetComponentInChildren<UIGrid>();
            if (grid == null)
            {
                tp.Play(bShow);
            }
            else
            {
                tp.Play(bShow);
            }
        }
    }

    void closeSel()
    {
        // Resets the Role sub-menu state that TweenScaleOnly toggles. Both groups slide back, the
        // selection sprite turns off, and the chat returns to its zero local position, which
        // undoes any 1000 unit shift.
        ShowGroup(lvl2_Role, false);
        ShowGroup(lvl2_Social, false);
        lvl2_Role_Sel.enabled = false;

        mChatObj.transform.localPosition = Vector3.zero;
    }
    void TweenScaleOnly(string szName)
    {
        // Only the Role entry does anything. The chat object moves 1000 units left when the Role
        // selection turns on and back right when it turns off, and the selection sprite is then
        // toggled. Any other name, including the empty string passed after opening a window,
        // changes nothing.
        if (szName == "Role")
        {
            if (lvl2_Role_Sel.enabled)
            {
                mChatObj.transform.Translate(1000f, 0f, 0f);
            }
            else
            {
                if (lvl2_Role_Sel.enabled == false)
                {
                    mChatObj.transform.Translate(-1000f, 0f, 0f);
                }
            }
            lvl2_Role_Sel.enabled = !lvl2_Role_Sel.enabled;
        }
    }
    /// <summary>
    /// 打开窗口
    /// </summary>

    public override void OpenWindow()
    {
        base.OpenWindow();
        UpdateMainUI();
        TweenScaleOnly(string.Empty);

        // LevelChanged only works while UIManager.m_bMainUiChange is true, so the flag is raised
        // just for this call and lowered again. If it was already true, Update rebuilds on the
        // next frame and clears it.
        if (!UIManager.Instance.m_bMainUiChange)
        {
            UIManager.Instance.m_bMainUiChange = true;
            LevelChanged();
            UIManager.Instance.m_bMainUiChange = false;
        }
        // Inside a dungeon or a boss fight, the left buttons are hidden and the exit button
        // replaces the right-up group.
        if ( GameClient.Instance.MyDungeon.IsDungeon ||
            GameClient.Instance.MyDungeon.m_FightRender.m_curFightType == eFightType.T_BossFight)
        {
            this.HideLeftBtns(true);
            this.ActiveExitDungeonBtn(true);
        }
        else
        {
            this.HideLeftBtns(false);
            this.ActiveExitDungeonBtn(false);
        }
        // Refreshes the task line; it returns early inside a dungeon or on map IDs of 100 and
        // above.
        this.TaskInfoChanged();
        if ( GameClient.Instance.MyAccount.mLevel < 20)
        {
            mDailyActType = DailyActionType.DAT_Unknown;
        }
        // setDailyAction reads the stored UIManager type and checks the level itself.
        this.setDailyAction(UIManager.Instance.mDailyActType);
        MobChatManager.Instance.updateTotalMainUiChat();
        GameClient.Instance.hasGift();
        // These run after LevelChanged, so any notice, mail or gift bag entry it showed is hidden
        // again until a later LevelChanged pass or SetNoticeActive call.
        mGogo.SetActiveRecursively(false);
        mNoticeTween.SetActiveRecursively(false);
        mNoticeMail.SetActiveRecursively(false);
        mGiftBagObj.SetActiveRecursively(false);
		updataEffect();
        GameClient.Instance.getStrengthenItemColddown();
        GameClient.Instance.getArenaInfo();
        GameClient.Instance.getUpgradeSkillColddown();
        GameClient.Instance.getDundeonSaoColddown();
    }
	
	void updataEffect()
	{
		// The active-button effect is shown and looped from level 14 upward and hidden below that.
		if(GameClient.Instance.MyAccount.mLevel > 13)
		{
			Activeeffect.SetActive(true);
			Animation Animation = Activeeffect.GetComponentInChildren<Animation>();
            Animation.wrapMode = WrapMode.Loop;
            Animation.Play();
            ParticleSystem[] particleArray = Activeeffect.GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem ps in particleArray)
            {
                ps.loop = true;
                ps.Play();
            }
		}
		else
		{
			Activeeffect.SetActive(false);
		}
	}
    /// <summary>
    /// 关闭窗口
    /// </summary>
    public override void CloseWindow()
    {
        // The chat layout is cleared before the base close; OpenWindow later refills it through
        // MobChatManager.
        MobChatManager.Instance.mMainUiChatLayout.ClearLayout();
        base.CloseWindow();
    }
    void OnGetChildrenMessage(GameObject obj)
    {
        // Child buttons report the clicked object here, and the switch dispatches on its name; a
        // null object is ignored.
        if (obj == null)
        {
            return;
        }
        /// 公告的叹号等提示消失
        if (this.mIsNoticeShow)
        {
            this.SetNoticeActive(false);
        }
        // The notice indicator is already hidden at this point, but no button acts while the
        // dungeon reward or dungeon over window is visible.
        if ( UIManager.Instance.isVisible ( "MobDungeonReward") ||
            UIManager.Instance.isVisible ( "MobDungeonOver"))
        {
            return;
        }
        switch (obj.name)
        {
            case "5firstrecharge":
                UIManager.Instance.OpenUi("Mob0FirstRecharge", false);
                break;
            case "ActiveBtn":
                UIManager.Instance.OpenUi("MobActiveUI",true );
                break;
            ////////左边菜单栏begin////////
            case "Role"://人物
                if (Time.time - pressTime < 0.6f)//防止多次点,点太快报错
                    return;
                // pressTime only moves on an accepted click. With clicks at 10.0 and 10.4, the
                // second is ignored and the next one is accepted from 10.6 on.
                pressTime = Time.time;
                this.TweenScaleOnly(obj.name);
                // Each group toggles from its TweenPosition's hasPlayed state, where not yet
                // played means show. Role also toggles Social, and Team is always closed.
                this.ShowGroup(lvl2_Role, !lvl2_Role.GetComponent<TweenPosition>().hasPlayed);
                this.ShowGroup(lvl2_Social, !lvl2_Social.GetComponent<TweenPosition>().hasPlayed);
                this.ShowGroup(lvl2_Team, false);
                break;
            case "Social": //社交
                this.TweenScaleOnly(obj.name);
                this.ShowGroup(lvl2_Role, false);
                this.ShowGroup(lvl2_Social, !lvl2_Social.GetComponent<TweenPosition>().hasPlayed);
                this.ShowGroup(lvl2_Team, false);
                break;
            case "Team":
                this.TweenScaleOnly(obj.name);
                this.ShowGroup(lvl2_Role, false);
                this.ShowGroup(lvl2_Social, false);
                this.ShowGroup(lvl2_Team, !lvl2_Team.GetComponent<TweenPosition>().hasPlayed);
                break;
            case "1Train":
                UIManager.Instance.OpenUi("MobPeiYangUI");
                this.TweenScaleOnly(string.Empty);
                break;
            case "1keji":
                UIManager.Instance.OpenUi("MobKejiUI");
                this.TweenScaleOnly(string.Empty);
                break;
            case "5task":
                // Several entries refuse to open inside a dungeon or on map IDs of 100 and above,
                // and show a short message label instead.
                if (GameClient.Instance.MyDungeon.IsDungeon)
                {
                    MessageBoxManager.Instance.MessageLabel("副本中......");
                    return;
                }
                if (GameClient.Instance.MyAccount.mMapID >= 100)
                {
                    MessageBoxManager.Instance.MessageLabel("Boss活动中...");
                    return;
                }
                UIManager.Instance.OpenUi("MobNineTaskUI", true);
                this.TweenScaleOnly(string.Empty);
                break;
            case "Task":
                {
                    // mIsTaskLimit is set by TaskInfoChanged when the current acceptable task
                    // needs a higher level; in that case the limit window opens instead of
                    // following the link.
                    if (GameClientAssist.Instance().mIsTaskLimit)
                    {
                        UIManager.Instance.OpenUi("MobLimitUI",true );
                    }
                    else
                    {
                        Global.DebugLog(mCurlinktype + "::" + mCurlinkvalue);
                        // The link is followed only after TaskInfoChanged has parsed one; an Npc
                        // link with an empty value is also ignored.
                        if ( mCurlinktype == null || mCurlinkvalue == null)
                        {
                            return;
                        }
                        if (mCurlinktype == "Npc" && mCurlinkvalue == string.Empty)
                        {
                            return;
                        }
                        LinkTextParser.ProcessLinkEvent(mCurlinktype, mCurlinkvalue);
                    }
                    break;
                }
            case "2Enhance":
                UIManager.Instance.OpenUi("MobStrengthUI");
                this.TweenScaleOnly(string.Empty);
                break;
            case "6buzhen":
                UIManager.Instance.OpenUi("MobFormationUI");
                this.TweenScaleOnly(string.Empty);
                break;
            case "0worldmap":
                if (GameClient.Instance.MyDungeon.IsDungeon)
                {
                    MessageBoxManager.Instance.MessageLabel("副本中......");
                    return;
                }
                if (GameClient.Instance.MyAccount.mMapID >= 100)
                {
                    MessageBoxManager.Instance.MessageLabel("Boss活动中...");
                    return;
                }
                UIManager.Instance.OpenUi("MobWorldMap");
                this.TweenScaleOnly(string.Empty);
                break;
            case "7Equipment":
                UIManager.Instance.OpenUi("MobRoleUI");
                this.TweenScaleOnly(string.Empty);
                break;
            case "2Destiny":
                UIManager.Instance.OpenUi("MobDestinyBagUI");
                this.TweenScaleOnly(string.Empty);
                break;
            case "5zhaomu":
                UIManager.Instance.OpenUi("MobEmployUI");
                this.TweenScaleOnly(string.Empty);
                break;
            case "Normal":
                if (GameClient.Instance.MyDungeon.IsDungeon)
                {
                    MessageBoxManager.Instance.MessageLabel("副本中......");
                    return;
                }
                if (GameClient.Instance.MyAccount.mMapID >= 100)
                {
                    MessageBoxManager.Instance.MessageLabel("Boss活动中...");
                    return;
                }
                UIManager.Instance.OpenUi("MobDailyUI");
                break;
            case "exitBtn":
                // On map IDs of 100 and above, the boss fight's own exit handles the prompt;
                // elsewhere a yes/no box calls EscapeDungeon.
                if (GameClient.Instance.MyAccount.mMapID >= 100)
                {
                    GameClient.Instance.m_curBossFight.ExitBossMapEx("您确定退出？");
                }
                else
                {
                
                    sMessageBoxInfo info = new sMessageBoxInfo();
                    info.text = "您确定退出？";
                    info.type = MessageBoxType.MB_BothWithoutSel;
                    info.callback = EscapeDungeon;
                    MessageBoxManager.Instance.MessageBox(info);
                }
                break;
            ////////左边菜单栏end////////
            ////////Right Up菜单栏begin////////
            case "3sit":
                GameClient.Instance.practice();
                this.TweenScaleOnly(string.Empty);
                break;
            ////////Right Up菜单栏end////////
            ////////头像begin////////
            case "HeadImg":
                UIManager.Instance.OpenUi("MobRoleUI");
                break;
            case "chatBtn":
                UIManager.Instance.OpenUi("MobChatUI");
                break;
            case "chongzhi":
                UIManager.Instance.OpenUi("MobActionUI");
                break;
            case "buymoneyBtn":
                // Buying money opens from level 21; at level 20 only the message label appears.
                if (GameClient.Instance.MyAccount.mLevel < 21)
                {
                    MessageBoxManager.Instance.MessageLabel("等级不足，21级开放此功能！");
                    return;
                }
                UIManager.Instance.OpenUi("MobBuyMoneyUI");
                break;
            case "addtili":
                {
                    ObneTra.Account account = GameClient.Instance.MyAccount;					
                    if (account != null)
                    {
                        // A vitality purchase needs purchases left today and
                        // UIManager.mCanBuyVitality. The flag is cleared before the gold spend is
                        // sent, so further clicks send nothing while it stays false.
                        if (account.mBuyVitalityNum > 0)
                        {
                            if (UIManager.Instance.mCanBuyVitality)
                            {
                                UIManager.Instance.mCanBuyVitality = false;
                                GameClient.Instance.useGoldMoney(UseGoldMoneyTarget.UGMT_BuyVitality, 0,0);
                            }
                        }
                        else
                        {
                            MessageBoxManager.Instance.MessageLabel("今天的购买次数已经用完。");
                        }
                    }
                }
                break;
            case "ForumBtn":
                GameClient.Instance.ntModule.enterAppBBS();
                break;
            case "PersonalCenterBtn":
                GameClient.Instance.ntModule.enterPlatform();
                break;
            case "2settingsBtn":
                UIManager.Instance.OpenUi("MobSettingsUI");
                break;
            case "1RankingBtn":
                UIManager.Instance.OpenUi("MobRankingUI");
                break;
            case "giftbagBtn":
                GameClient.Instance.getGift();
                break;
            ////////社交begin////////
            case "4zhuangyuan":
                // The garden opens for the player's own index, which is stored on UIManager before
                // the window opens.
                UIManager.Instance.mEnterGardenPlayerIndex = GameClient.Instance.MyAccount.mPlayerIndex;
                UIManager.Instance.OpenUi("MobGardenUI");
                this.TweenScaleOnly(string.Empty);
                break;
            case "1friend":
                UIManager.Instance.OpenUi("MobFriendUI");
                this.TweenScaleOnly(string.Empty);
                break;
            ////////社交end////////
			case "chongzhilibaoBtn":
				UIManager.Instance.OpenUi("MobActionUI");
			break;
			case "taskuiBtn":
				UIManager.Instance.OpenUi("MobTaskUI");
			break;
            case "AnnounBtn":
                UIManager.Instance.OpenUi("MobAnnounUI");
                break;
            case "SpringFestivalBtn":
                UIManager.Instance.OpenUi("MobFestivalUI");
                break;
            case "4arenaBtn":
                if (GameClient.Instance.MyDungeon.IsDungeon)
                {
                    MessageBoxManager.Instance.MessageLabel("副本中......");
                    return;
                }
                if (GameClient.Instance.MyAccount.mMapID >= 100)
                {
                    MessageBoxManager.Instance.MessageLabel("Boss活动中...");
                    return;
                }
                UIManager.Instance.OpenUi("MobArenaUI");
                break;
            case "dailyActBtn":
                // Below level 20 only a message is shown. Otherwise the current sprite, chosen by
                // setDailyAction, picks the action: the boss defend sprite enters the boss fight,
                // the heroes fight sprite joins it, and any other sprite opens the daily action
                // window.
                if (GameClient.Instance.MyAccount.mLevel >= 20)
                {
                    if (GameClient.Instance.MyDungeon.IsDungeon)
                    {
                        MessageBoxManager.Instance.MessageLabel("副本中......");
                        return;
                    }
                    if (GameClient.Instance.MyAccount.mMapID >= 100)
                    {
                        MessageBoxManager.Instance.MessageLabel("Boss活动中...");
                        return;
                    }
                    if (mDailyBtnImg.spriteName == "Mob_DefendBossBtn")
                    {
                        GameClient.Instance.EnterBossFight();
                    }
                    else if (mDailyBtnImg.spriteName == "Mob_HeroesFight_Icon")
                    {
                        GameClient.Instance.joinHeroesFight();
                    }                    
                    else
                    {
                        UIManager.Instance.OpenUi("MobDailyActionUI", true);
                    }
                }
                else
                {
                    MessageBoxManager.Instance.MessageLabel("等级不足20级，无法打开");
                }
                break;
            case "0tong":
                // Players without a family name get the apply window; the others get the family
                // window.
                if (string.IsNullOrEmpty(GameClient.Instance.MyPlayer.mFamilyName))
                {
                    UIManager.Instance.OpenUi("MobTongApplyUI", true);
                }
                else
                {
                    UIManager.Instance.OpenUi("MobTongUI", true);
                }
                this.TweenScaleOnly(string.Empty);
                break;
            case "3Stone":
                UIManager.Instance.OpenUi("MobStoneUI");
                this.TweenScaleOnly(string.Empty);
                break;
            case "noticemailBtn":
                UIManager.Instance.OpenUi("MobOfflineMsgUI");
                break;
            case "tili":
                    UIManager.Instance.OpenUi("MobBuyVitalityUI");
                break;
            case "7mailBtn":
                UIManager.Instance.OpenUi("MobOfflineMsgUI");
                break;
            default:
                break;
        }
    }
    private void ProcessBuyCallback(bool IsClickOk, bool isSelect)
    {
        // On OK, the stored product ID is used for one order serial request and then cleared; an
        // empty ID sends nothing.
        if (IsClickOk)
        {
            if (mLastProductID != string.Empty)
            {
                GameClient.Instance.iapGetOrderSerial(mLastProductID);
                mLastProductID = string.Empty;
            }
        }
    }

    /// <summary>
    /// 改变关闭NPC标志
    /// </summary>
    /// <param name="markname">Markname.</param>
    public override void ChangeOneKeyMark(string markname)
    {
        // The marker is only changed while its parent is active, so a hidden marker area stays
        // hidden.
        if ( mMarks.transform.parent.gameObject.active )
        {
            this.mMarks.SetActiveRecursively(true);
            mMarkSign.spriteName = markname;
            mMarkSign.MakePixelPerfect();
        }
    }
    static Dictionary<string, int> da = null;
    static Dictionary<string, int> db = null;
    /// <summary>
    /// Filled by LevelChanged with every child guide button named taskuiBtn, so that their
    /// visibility can be set after the rebuild.
    /// </summary>
    List<GameObject> taskBtnObject = new List<GameObject>();
    /// <summary>
    /// 任务信息改变
    /// </summary>
    public override void TaskInfoChanged()
    {
        Global.DebugLog("TaskInfoChanged ...........");
        // The task line is left as it is inside a dungeon or on map IDs of 100 and above.
        if (GameClient.Instance.MyDungeon.IsDungeon)
        {
            return;
        }
        if ( GameClient.Instance.MyAccount!= null && GameClient.Instance.MyAccount.mMapID>= 100)
        {
            return;
        }

        string strMsg = TasktraceMsg.Instance.CurOneKeyTaskMessage;
        int taskId = TasktraceMsg.Instance.CurOneKeyTaskId;
        // A task ID of -1 means there is no tracked task: the label is emptied, and the icon and
        // state are not touched.
        if ( taskId == -1)
        {
            this.mTaskLabel.text = string.Empty;
            return;
        }
        if (strMsg == null)
            return;
        // Parse writes the link type and value of the task message into the two fields through
        // ref; the previous type is kept in mLastlinktype first.
        mLastlinktype = mCurlinktype;
        LinkTextParser lp = new LinkTextParser();
        lp.Parse(strMsg, ref mCurlinktype, ref mCurlinkvalue);
        DungeonIcon icon = mTaskBtn.GetComponent<DungeonIcon>();
        if (icon == null)
        {
            // The task button's DungeonIcon is created on first use and reused afterwards.
            icon = mTaskBtn.gameObject.AddComponent("DungeonIcon") as DungeonIcon;
        }
        // Three cases: a tracked task in mTraceDic, a task that can only be accepted in
        // mCanAcceptDict, or neither, in which case only the link icon below is updated.
        if (TasktraceMsg.Instance.mTraceDic.ContainsKey(taskId))
        {
            TaskNotify msg = TasktraceMsg.Instance.mTraceDic[taskId];
            Global.DebugLog(msg.mMessage + "<<-----------------------------------------");
            // The label is the text between the first '}' and the next '{' of the trace message.
            // For "{a}Go here{b}", splitting on '}' gives "{a", "Go here{b" and "", and splitting
            // the second piece on '{' leaves "Go here".
            string[] arr = msg.mMessage.Split(new char[] { '}' });
            this.mTaskLabel.text = arr[1].Split(new char[] { '{' })[0];
            if (TasktraceMsg.Instance.mCurTaskDict.ContainsKey(taskId))
            {
                TaskInfo ti = TasktraceMsg.Instance.mCurTaskDict[taskId];
                // A completed task shows the completed-task sprite only if the marker's parent is
                // active; with a hidden parent, the state falls to TS_ACC.
                if (ti.mCompleted && mMarks.transform.parent.gameObject.active)
                { 
                     this.mMarks.SetActiveRecursively(true);
                     mMarkSign.spriteName = "yellowwenhao";
                     mMarkSign.MakePixelPerfect();
                    mCurTaskState = TASK_STATE.TS_FINISH;
                }
                else
                {
                    mCurTaskState = TASK_STATE.TS_ACC;
                }
            }
        }
        else if (TasktraceMsg.Instance.mCanAcceptDict.ContainsKey(taskId))
        {
            mCurTaskState = TASK_STATE.TS_CANACC;
            TaskCanAcceptInfo taskState = TasktraceMsg.Instance.mCanAcceptDict[taskId];
            TTalkNpc talkNpcData = null;
            if (mMarks.transform.parent.gameObject.active)
            {
                this.mMarks.SetActiveRecursively(true);
                mMarkSign.spriteName = "yellowtanhao";
                mMarkSign.MakePixelPerfect();
            }
            // A level requirement shows the task name with the required level in a colour tag. It
            // then sets mIsTaskLimit so the Task button opens the limit window, and returns before
            // the icon is updated.
            if (taskState.mLevelLimitation > 0)
            {
                mTaskLabel.text = taskState.mName + "\n[cd1926]需要" + taskState.mLevelLimitation + "级[-]";
                GameClientAssist.Instance().mIsTaskLimit = true;
                return;
            }
            // If the start NPC is missing from TalkNpcTable, the method returns here and leaves
            // the label, the icon and the last-task fields unchanged.
            if (TalkNpcTable.Instance.mTalkNpc.ContainsKey(taskState.mStartNpc))
            {
                talkNpcData = TalkNpcTable.Instance.mTalkNpc[taskState.mStartNpc];
            }
            else
                return;

            if (talkNpcData != null)
            {
                mTaskLabel.text = taskState.mName + "\n去找" + talkNpcData.mName;
                GameClientAssist.Instance().mIsTaskLimit = false;
            }
        }
        // Reached for tracked tasks, for acceptable tasks with a known start NPC, and for IDs in
        // neither dictionary; all of them clear the level limit.
        GameClientAssist.Instance().mIsTaskLimit = false;
        // The icon follows the link type. Npc and OpenShop use the talk NPC table and take the
        // board's scale, Dungeon parses the value as a dungeon ID, and OpenUi uses the value as a
        // table ID.
        switch (mCurlinktype)
        {
            case "Npc":
            case "OpenShop":
                icon.mAdjustSize = false;
                mTaskBtn.transform.localScale = mTaskBtn.transform.parent.parent.FindChild("board").localScale;
                icon.mUnLoadAssertWhenDisable = true;
                // An empty or non-numeric link value (a shop link needs none) gives 0, and the
                // icon keeps its sprite.
                int.TryParse(mCurlinkvalue, out icon.mDungeonID);
                icon.TableType = DungeonIcon.enTableType.ett_talknpc;
                break;
            case "Dungeon":
                icon.DungeonID = int.Parse(mCurlinkvalue);
                icon.TableType = DungeonIcon.enTableType.ett_dungeon;
                break;
            case "OpenUi":                
                icon.mAdjustSize = true;
                icon.TableID = mCurlinkvalue;
                icon.TableType = DungeonIcon.enTableType.ett_uitask;
                break;
            default:
                Global.DebugLogWarning("not support task link type");
                break;
        }


        // A task chosen from the task window is followed at once unless MobScreenUI is visible;
        // the flag is cleared first, so this happens once per choice.
        if (TasktraceMsg.Instance.mChangeTaskIdByTaskUI)
        {
            TasktraceMsg.Instance.mChangeTaskIdByTaskUI = false;
            if (!UIManager.Instance.isVisible("MobScreenUI"))
            {
                LinkTextParser.ProcessLinkEvent(mCurlinktype, mCurlinkvalue);
            }

        }
        mLasttaskid = taskId;
        mLastTaskState = mCurTaskState;
        
    }
    /// <summary>
    /// 设置退出副本按钮
    /// </summary>
    /// <param name="bActive">If set to <c>true</c> b active.</param>
    public override void ActiveExitDungeonBtn(bool bActive)
    {
        // The exit button and the right-up group are shown as alternatives; afterwards the grid is
        // re-laid out and the task line refreshed.
        base.ActiveExitDungeonBtn(bActive);
        mExitBtn.transform.parent.gameObject.SetActiveRecursively(bActive);
        mGroup_Right_Up.SetActiveRecursively(!bActive);
        mGrid.Reposition();
        TaskInfoChanged();
    }

    /// <summary>
    /// 等级改变
    /// </summary>
    public void LevelChanged()
    {
        // Does nothing unless UIManager.m_bMainUiChange is set, which Update and OpenWindow
        // arrange before calling it.
        if (UIManager.Instance.m_bMainUiChange)
        {
            // The exit button, right-up group and marker states are saved first, because the
            // blanket activation below turns everything on; they are restored after the rebuild.
            bool bActiveExitDungeonBtn = mExitBtn.gameObject.active;
            bool mGroup_Right_Upactive = mGroup_Right_Up.gameObject.active;
            bool mMarkActive = mMarks.gameObject.active;
            Account account = null;
            account = GameClient.Instance.MyAccount;

            bool isShowTask = false;
            taskBtnObject.Clear();
            if (account != null)
            {
                bool isActiveGogo = mGogo.active;
                bool isBtnActive = mBtns.active;
                // Activates the whole HUD, then puts back the indicator and button groups that
                // were off and re-applies the notice state.
                this.gameObject.SetActiveRecursively(true);
                if (!isActiveGogo)
                {
                    mGogo.SetActiveRecursively(false);
                }
                /// 老OBT玩家的第一步引导按钮恢复
                if (!isBtnActive)
                {
                    mBtns.SetActiveRecursively(false);
                }
                SetNoticeActive(mIsNoticeShow);

                // For App Store accounts, FirstObj shows only while the VIP level is 0; for other
                // account types it is hidden.
                if (GameClient.Instance.AccountType == AccountType.AT_AppStore)
                {
                    if (account.mVipLevel > 0)
                    {
                        FirstObj.SetActive(false);
                    }
                    else
                    {
                        FirstObj.SetActive(true);
                    }
                }
                else
                {
                    FirstObj.SetActive(false);
                }

                //引导限制界面显示
                MobGuideStep[] allChild = this.gameObject.GetComponentsInChildren<MobGuideStep>();
                Dictionary<string, MobGuideStep> childDic = new Dictionary<string, MobGuideStep>();
                foreach (MobGuideStep child in allChild)
                {
                    childDic[child.name] = child;
                    if (child.name == "taskuiBtn")
                    {
                        taskBtnObject.Add(child.gameObject);
                    }
                    if (child.name != "chongzhi" && child.name != "addtili" && child.name != "3giftbagBtn")
                    {
                        child.gameObject.SetActiveRecursively(false);
                    }
                }

                // Only the children named for the current guide step in GuideStepTable are shown
                // again; with no entry for the step, they all stay hidden. A shown taskuiBtn sets
                // isShowTask.
                int curStep = account.mGuideStep;
                Dictionary<int, Dictionary<string, int>> uiLimitedList = GuideStepTable.Instance.mGuideStepUILimited;
                if (uiLimitedList != null && uiLimitedList.ContainsKey(curStep))
                {
                    foreach (string key in uiLimitedList[curStep].Keys)
                    {
                        if (childDic.ContainsKey(key))
                        {
                            childDic[key].gameObject.SetActiveRecursively(true);
                            if ( key == "taskuiBtn")
                            {
                                isShowTask = true;
                            }
                        }
                    }
                }

                childDic.Clear();
               
                //子窗口重新排序
                UIGrid[] allGrid = this.gameObject.GetComponentsInChildren<UIGrid>();
                foreach (UIGrid child in allGrid)
                {
                    child.Reposition();
                }
            }
            mExitBtn.transform.parent.gameObject.SetActiveRecursively(bActiveExitDungeonBtn);
            mGroup_Right_Up.SetActiveRecursively(mGroup_Right_Upactive);
            // Task buttons have their widgets hidden unless the guide step allows them, and their
            // active state is only changed if the right-up group was active before the rebuild.
            foreach ( GameObject go in taskBtnObject )
            {
                UIPanel.HideWidgets(go, !isShowTask);
                if (mGroup_Right_Upactive)
                {
                    go.SetActiveRecursively(isShowTask);
                }
            }
            
            mMarks.SetActiveRecursively(mMarkActive);
            mGrid.Reposition();
            // The gift bag, normal effect, notice mail, daily action and active-button effect are
            // recomputed after the rebuild, because the blanket activation may have turned them
            // on.
            CheckCanGetGiftBag();
            CheckNormalBtnShow();
            CheckNewNoticeMail();
            this.setDailyAction(UIManager.Instance.mDailyActType);
			updataEffect();
        }
    }


    public void EscapeDungeon(bool IsClickOk, bool isSelect)
    {
        // Leaving the dungeon needs both the OK button and UIManager.mCanEscapeDungeon.
        if (IsClickOk && UIManager.Instance.mCanEscapeDungeon)
        {
            GameClient.Instance.MyDungeon.ApplyLeaveDungeon();
        }
    }
}
