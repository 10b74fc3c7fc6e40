/*
 * Persistent main HUD that survives scene loads. It shows the player's name, level, currencies,
 * experience, vitality and map, and routes clicks from its child buttons to other windows or to
 * client requests. UpdateMainUI pulls everything from GameClient. It runs on OpenWindow, and from
 * Update whenever UIManager's m_bMainUiChange flag is set while this window is visible.
 * PlayerPropChanged handles single-value changes with a label flash, the bag-full animation or the
 * level-up effect, which Update drives frame by frame.
 */
using UnityEngine;
using ObneTra;

public class MainUI : MainUIBase
{
	//--单独使用对象--//
	public UILabel mPlayerName;
	public UILabel mPlayerLv;
	public UILabel mGoldLabel;
	public UILabel mSilverLabel;
	public UILabel mSeeLabel;
	public UILabel mCreditLabel;
	public UILabel mStrengthLabel;
	public UISlider mActProgressBar;
	public UISlider mExpProgressBar;
	public UILabel mVipLv;
	public UILabel mActLabel;
	public UILabel mExpLabel;
	public UILabel mMapName;	
	public UISprite mHeadImg;
	public UISprite mExitDungeonBtn;
	public UISprite mBagFull;
	
	public GameObject mUpdateAnim;	
	/// <summary>
	/// Fill sprite inside mUpdateAnim whose fillAmount grows during the level-up effect.
	/// </summary>
	private UIFilledSprite mLevelUp;
	private int mLvAnimCD = 0;
	
    public bool mIsLevelUp = false;	
	
	
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	    
		// Looked up before mUpdateAnim is deactivated, since GetComponentInChildren skips inactive
		// objects.
		mLevelUp = mUpdateAnim.GetComponentInChildren<UIFilledSprite>();
		mLevelUp.fillAmount = 0.0f;
		mUpdateAnim.SetActiveRecursively(false);
		
		
		mFont = UIManager.Instance.MyFont;
		
        // Pointing every UIButtonMessage at this object routes child button clicks to handlers
        // here such as OnGetChildrenMessage.
        UIButtonMessage[] ButtonMessages = gameObject.GetComponentsInChildren<UIButtonMessage>();
        foreach (UIButtonMessage messager in ButtonMessages)
        {
            messager.target = gameObject;
        }
        UILabel[] SilverLabels = gameObject.GetComponentsInChildren<UILabel>();
        foreach (UILabel label in SilverLabels)
        {
			if (label == null)
				continue;
            label.font = mFont;
			label.transform.localScale = new Vector3(12,12,1);
			label.MakePixelPerfect();
        }
		if (mActLabel != null)
		{	
			mActLabel.enabled = false;
		}	
		if (mExpLabel != null)
		{
			mExpLabel.enabled = false;
		}
		
		if (mExitDungeonBtn != null)
		{
			mExitDungeonBtn.gameObject.active = false;	
		}
		
		mBagFull.enabled = false;

		UIManager.Instance.OpenUiBackground("uichat");
		UIManager.Instance.OpenUiBackground("TaskTraceUI");
		// Publishes the exit button's atlas under the mainuiatlas key for code that looks atlases
		// up in m_dicItemAtlas.
		LoadData.Instance.m_dicItemAtlas["mainuiatlas"] = mExitDungeonBtn.atlas;
	}
	
	/// <summary>
	/// Only a value of 1 shows the looping bagfull animation; any other value hides the marker.
	/// </summary>
	public void BagFullAnmi(int isFull)
	{
		if (isFull == 1)
		{
			mBagFull.gameObject.active = true;
			mBagFull.enabled = true;
			Animation anmi = mBagFull.GetComponent<Animation>();
			if (anmi != null)
			{
				anmi.wrapMode = WrapMode.Loop;
				anmi.Play("bagfull");
			}
		}
		else 
		{
			mBagFull.gameObject.active = false;
		}
	}
	
	public override void ActiveExitDungeonBtn(bool isActive)
	{
		base.ActiveExitDungeonBtn(isActive);
		
		if (mExitDungeonBtn == null)
			return;
		if (isActive)
		{
			mExitDungeonBtn.gameObject.active = true;	
		}
		else
		{
			mExitDungeonBtn.gameObject.active = false;	
		}
	}
	
	/// <summary>
	/// Resets the fill and the frame counter. Update then drives the effect until EndLevelupAnim.
	/// </summary>
	public void StartLevelupAnim()
	{
		mLevelUp.gameObject.active = true;
		mLevelUp.fillAmount = 0.0f;
		mLvAnimCD = 0;
		mIsLevelUp = true;
	}
	
	public void EndLevelupAnim()
	{
		mUpdateAnim.SetActiveRecursively(false);
		mIsLevelUp = false;
	}
	
	void Update ()
	{
		if (mIsLevelUp)
		{
			// mLvAnimCD counts frames since StartLevelupAnim reset it to 0.
			mLvAnimCD++;
			// The fill rises by 0.05 per frame, so it is full after about 20 frames, and is then
			// pinned at 1.
			if (mLevelUp.fillAmount < 1.0f)
			{
				mLevelUp.fillAmount += 0.05f;
			}
			else
			{
				mLevelUp.fillAmount = 1.0f;
			}
			// From a fresh start, frame 6 activates the whole mUpdateAnim tree if it is inactive,
			// and frame 61 calls EndLevelupAnim to hide it and stop the effect.
			if (mLvAnimCD > 60)
			{
				EndLevelupAnim();				
			}
			else if (mLvAnimCD > 5 && mUpdateAnim.active == false)
			{
				mUpdateAnim.SetActiveRecursively(true);
			}
		}
		// The flag is cleared even when this window is hidden, so changes made meanwhile appear
		// only after the next flag or OpenWindow.
		if (UIManager.Instance.m_bMainUiChange)
		{
			if (UIManager.Instance.isVisible(name))
			{
				UpdateMainUI();
			}
			UIManager.Instance.m_bMainUiChange = false;
		}
	}
	
	/// <summary>
	/// Gains flash green and losses red, and unlisted attribute types are ignored. MAT_BagIsMax
	/// needs newval to be an integer string, or int.Parse throws FormatException.
	/// </summary>
	public override void PlayerPropChanged (ModifiedAttributeType stype, string newval, bool bAdd)
	{
		Color flashColor = bAdd ? Color.green : Color.red;
        switch (stype)
        {
		case ModifiedAttributeType.MAT_Money:
            UIAnimManger.Instance.FlashLabel(mSilverLabel.gameObject, newval, flashColor);
			break;
        case ModifiedAttributeType.MAT_GoldMoney:
            UIAnimManger.Instance.FlashLabel(mGoldLabel.gameObject, newval, flashColor);
            break;
		case ModifiedAttributeType.MAT_MainRoleLevel:
			StartLevelupAnim();
			break; 
		case ModifiedAttributeType.MAT_BagIsMax:
		    BagFullAnmi(int.Parse(newval));
			break;
        }
	}
	
    public void UpdateMainUI()
    {
        // The sprite name is the gender value's text followed by the job's integer value; for
        // example, job 3 appends 3.
        mHeadImg.spriteName = GameClient.Instance.MyAccount.mGender.ToString() + ((int)(GameClient.Instance.MyAccount.mJob)).ToString();
        if (GameClient.Instance.isGame3D)
        {
            mPlayerLv.text = "Lv:" + GameClient.Instance.MyMainRole.mLevel.ToString();
        }
        else
        {
            mPlayerLv.text = GameClient.Instance.MyMainRole.mLevel.ToString();
        }

        float exp = 0f;
        // A maximum of -1 gives a full bar and current/current. Otherwise, for example, 300 of
        // 1200 sets the bar to 0.25.
        if (GameClient.Instance.MyMainRole.mMaxExperience == -1)
        {
            exp = 1f;
            mExpLabel.text = GameClient.Instance.MyMainRole.mCurExperience.ToString() + "/" + GameClient.Instance.MyMainRole.mCurExperience.ToString();
        }
        else
        {
            exp = (float)GameClient.Instance.MyMainRole.mCurExperience / (float)GameClient.Instance.MyMainRole.mMaxExperience;
            mExpLabel.text = GameClient.Instance.MyMainRole.mCurExperience.ToString() + "/" + GameClient.Instance.MyMainRole.mMaxExperience.ToString();
        }
        mExpProgressBar.rawValue = exp;
        // Vitality is shown against a fixed 200: 100 gives 0.5, while 200 or more is held at 0.99.
        float act = GameClient.Instance.MyAccount.mVitality / 200f;
        if (act >= 1.0f)
        {
            act = 0.99f;
        }
        mActProgressBar.rawValue = act;
        mActLabel.text = GameClient.Instance.MyAccount.mVitality.ToString() + "/200";
        mPlayerName.text = GameClient.Instance.MyPlayer.mName;
        mGoldLabel.text = GameClient.Instance.MyAccount.mGoldMoney.ToString();
        mSilverLabel.text = GameClient.Instance.MyAccount.mMoney.ToString();
		if (mSeeLabel != null)
		{
        	mSeeLabel.text = GameClient.Instance.MyAccount.mSophisticate.ToString();
		}
		if (mCreditLabel != null)
		{
        	mCreditLabel.text = GameClient.Instance.MyPlayer.mCredit.ToString();
		}
		if (mStrengthLabel != null)
		{
			mStrengthLabel.text = "战力：" + GameClient.Instance.MyAccount.mBattlePoint.ToString();
		}
		setMapLabel();
    }

    public override void OpenWindow()
    {
        base.OpenWindow();
        UpdateMainUI();
		// Re-allows the vitality purchase that AddEngBtn blocks while its request is sent.
		UIManager.Instance.mCanBuyVitality = true;
    }
	
	public void setMapLabel()
	{			
		TMap mapData = MapTable.Instance.mMaps[GameClient.Instance.MyAccount.mMapID];
		mMapName.text = mapData.mName;
		mMapName.enabled = true;
	}
    #region OnButtonMessage
    void OnGetChildrenMessage(GameObject obj)
    {
		if(obj == null)
			return;
        switch(obj.name)
        {
        //--打开背包--//            
        case "BagBtn":            
            UIManager.Instance.OpenUi("BagUI", true);
            break;
            //--打开角色--//
        case "RoleBtn":
            UIManager.Instance.OpenUi("RoleUI", true);
            break;
            //--打开阵型--//
        case "FormationBtn":
            UIManager.Instance.OpenUi("FormationUI", true);
            break;
        //--打开任务--//
        case "TaskBtn":
            UIManager.Instance.OpenUi("TaskUI", true);
            break;
            //--打开科技--//
        case "TechBtn":
            UIManager.Instance.OpenUi("TechUI", true);
            break;
            //--打开竞技场--//
        case "ArenaBtn":
            // The checks run in order, and each shows a message and returns: inside a dungeon,
            // then map ID 100 or above, then main role level below 5.
            if (GameClient.Instance.MyDungeon.IsDungeon)
            {
                MessageBoxManager.Instance.MessageLabel("副本中无法进入竞技场，请退出副本后再试！");
                return;
            }
			if (GameClient.Instance.MyAccount.mMapID >= 100)
			{
				MessageBoxManager.Instance.MessageLabel("Boss活动中...");
				return;
			}
			if (GameClient.Instance.MyMainRole.mLevel < 5)
			{
				MessageBoxManager.Instance.MessageLabel("等级不足5级，无法进入竞技场！");
				return;
			}
            UIManager.Instance.HideOpenUiExcept("uichat");
            UIManager.Instance.OpenUi("ArenaUI", true);
            break;
            //--打开强化--//
        case "StrengthBtn":
            break;
            //--打开雇佣--//
        case "EmployBtn":
			Global.DebugLogWarning("EmployBtn");
            UIManager.Instance.OpenUi("EmployUI", true);
            break;
        case "exitDungeonBtn":
            GameClient.Instance.MyDungeon.ApplyLeaveDungeon();
            break;
        case "AddEngBtn":
            Account acc = GameClient.Instance.MyAccount;
            if (acc != null)
            {
                if (acc.mBuyVitalityNum > 0)
                {
			    	// Cleared before sending, so repeated clicks send a single request. It stays
			    	// false until something sets it again, such as OpenWindow.
			    	if (UIManager.Instance.mCanBuyVitality)
					{
			    		UIManager.Instance.mCanBuyVitality = false;
                    	GameClient.Instance.useGoldMoney(UseGoldMoneyTarget.UGMT_BuyVitality, 0, 0);
					}
                }
                else
                {
                    MessageBoxManager.Instance.MessageLabel("今天的购买次数已经用完。");
                }
            }
            break;
        //--打开培养--//
        case "TrainBtn":
            UIManager.Instance.OpenUi("CultureUI", true);
            break;
        case "BuyMoneyBtn":
            Account acc1 = GameClient.Instance.MyAccount;
            if (acc1 != null)
            {
                // Opens the purchase window only while mBuyMoneyNum is above zero.
                if (acc1.mBuyMoneyNum > 0)
                {
                    UIManager.Instance.OpenUi("BuyMoneyUI", true);
                }
                else
                {
                    MessageBoxManager.Instance.MessageLabel("今天的购买次数已经用完。");
                }
            }
            break;
            //--命格--//
        case "DestinyBtn":
            UIManager.Instance.OpenUi("DestinyUI", true);
            break;
        case "SoundBtn":
            MusicManager.Instance.ChangeMusicSwitch();
            UISprite SoundSprite = obj.GetComponentInChildren<UISprite>();
            if (SoundSprite != null)
            {
                // The tint follows the state after the toggle: gray while music is on, white while
                // off.
                if (MusicManager.Instance.IsMusicOn)
                {
                    SoundSprite.color = Color.gray;
                }
                else
                {
                    SoundSprite.color = Color.white;
                }
            }
            break;
        case "FriendBtn":    
            UIManager.Instance.OpenUi("FriendUI", true);            
			break;
		case "ActBtn":
            // Other open windows except uichat are hidden before the garden window opens, as
            // ArenaBtn does.
            UIManager.Instance.HideOpenUiExcept("uichat");
            UIManager.Instance.OpenUi("GardenUI", true);
			break;
        }
    } 
    #endregion
}
