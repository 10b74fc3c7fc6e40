/*
 * Drives the manor screen: three production fields (iron, wood, and MT_Material shown with the
 * bone widgets) plus a trading post. OpenWindow requests manor data. DisplayGarden takes a
 * ManorSystemInfo and fills the tooltips, toggles the ready-to-pick-up icons and seeds each
 * field's upgrade cooldown. The CalColddown coroutine, started once in Awake, ticks every second
 * while the window is open, counts those cooldowns down and requests data again about once a
 * minute. Upgrade buttons keep their state in their sprite name, which the click handler reads
 * back to choose a normal or a gold-paid upgrade.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ObneTra;

public class InitGardenUI : UiBase
{
	/// <summary>
	/// 右边农田
	/// </summary>
	public UISprite mWoodBuild;
	public UISprite mWoodBtn;
	public UISprite mWoodTimeBg;
	public UISprite mWoodIcon;
    public GameObject mWoodTip;
	public UILabel mWoodCDLabel;
	
	/// <summary>
	/// 左上农田
	/// </summary>
	public UISprite mIronBuild;
	public UISprite mIronBtn;
	public UISprite mIronTimeBg;
	public UISprite mIronIcon;
	public GameObject mIronTip;
	public UILabel mIronCDLabel;
	
	/// <summary>
	/// 左下农田
	/// </summary>
	public UISprite mBoneBuild;
	public UISprite mBoneBtn;
	public UISprite mBoneTimeBg;	
	public UISprite mBoneIcon;
    public GameObject mBoneTip;
	public UILabel mBoneCDLabel;
	
	/// <summary>
	/// 交易所
	/// </summary>
	public UISprite mTradeBuild;
	public UISprite mTradeBtn;
	public UISprite mTradeTimeBg;
	public UISprite mTradeIcon;
    public GameObject mTradeTip;
	public UILabel mTradeCDLabel;
	public UISprite mTradeTimeBg1;
	public UILabel mTradeCDLabel1;
	public GameObject mTradeUI;
	private UISprite mWoodTipBg;
	private UILabel mWoodTipLabel;
	private UISprite mIronTipBg;
	private UILabel mIronTipLabel;
	private UISprite mBoneTipBg;
	private UILabel mBoneTipLabel;
	private UISprite mTradeTipBg;
	private UILabel mTradeTipLabel;
	/// <summary>
	/// Last data given to DisplayGarden. The periodic refresh and the pickup requests read its
	/// mPlayerIndex, so both rely on DisplayGarden having run first.
	/// </summary>
	public ManorSystemInfo mCurInfo;
	/// <summary>
	/// While false, CalColddown does nothing, so cooldowns freeze and no refresh is requested.
	/// </summary>
	private bool mIsOpen = false;
	private int mTempCount = 0;
	/// <summary>
	/// Remaining upgrade cooldowns in one-second coroutine ticks, one per field. Zero or less means
	/// no cooldown, and the button shows upgradeBtn.
	/// </summary>
	private int mIronUpdateCD = 0;
	private int mWoodUpdateCD = 0;
	private int mBoneUpdateCD = 0;
	private int mTradeUpdateCD = 0;	
	void Awake()
	{
		// Deactivated first because GetComponentsInChildren without includeInactive skips inactive
		// objects, so the loop leaves the trade panel's labels alone. Every other label gets the
		// shared font, empty text and a disabled component, which is why later code re-enables
		// labels explicitly.
		mTradeUI.SetActiveRecursively(false);
		mFont = UIManager.Instance.MyFont;
        UILabel[] NameLabels = gameObject.GetComponentsInChildren<UILabel>();
        foreach (UILabel label in NameLabels)
        {
            label.font = mFont;
			label.text = string.Empty;
            label.enabled = false;
        }
		// Tip children are looked up before DisAbleWidget deactivates the tips, since
		// GetComponentInChildren does not search inactive objects.
		mWoodTipBg = mWoodTip.GetComponentInChildren<UISprite>();
		mWoodTipLabel = mWoodTip.GetComponentInChildren<UILabel>();
		mIronTipBg = mIronTip.GetComponentInChildren<UISprite>();
		mIronTipLabel = mIronTip.GetComponentInChildren<UILabel>();
		mBoneTipBg = mBoneTip.GetComponentInChildren<UISprite>();
		mBoneTipLabel = mBoneTip.GetComponentInChildren<UILabel>();
		mTradeTipBg = mTradeTip.GetComponentInChildren<UISprite>();
		mTradeTipLabel = mTradeTip.GetComponentInChildren<UILabel>();
	
		DisAbleWidget();
		 // Runs for the component's lifetime across opens and closes, acting only while mIsOpen is
		 // true.
		 StartCoroutine(CalColddown());
	}
	
	/// <summary>
	/// Hides every timer, icon, tooltip and countdown until DisplayGarden or OnGetActiveObj turns
	/// them on.
	/// </summary>
	void DisAbleWidget()
	{
		mWoodTimeBg.gameObject.active = false;
		mWoodIcon.gameObject.active = false;
		mWoodTip.SetActiveRecursively(false);
		mWoodCDLabel.gameObject.active = false;
		mIronTimeBg.gameObject.active = false;
		mIronIcon.gameObject.active = false;
		mIronTip.SetActiveRecursively(false);
		mIronCDLabel.gameObject.active = false;	
		mBoneTimeBg.gameObject.active = false;
		mBoneIcon.gameObject.active = false;	
		mBoneTip.SetActiveRecursively(false);
		mBoneCDLabel.gameObject.active = false;	
		mTradeTimeBg.gameObject.active = false;
		mTradeIcon.gameObject.active = false;
		mTradeTip.SetActiveRecursively(false);
		mTradeCDLabel.gameObject.active = false;	
		mTradeTimeBg1.gameObject.active = false;
		mTradeCDLabel1.gameObject.active = false;
	}
	
	public override void OpenWindow ()
	{
		base.OpenWindow();
		// Requests data for the local player. Resetting mTempCount puts the next automatic request
		// a full 59 ticks away.
		GameClient.Instance.getManorInfo(GameClient.Instance.MyAccount.mPlayerIndex);
		mIsOpen = true;
		mTempCount = 0;
	}
	
	public override void CloseWindow ()
	{
		base.CloseWindow();
		// Pauses the countdowns, so a reopened window shows frozen values until DisplayGarden runs
		// again.
		mIsOpen = false;
	}
	
	/// <summary>
	/// Each field's tooltip uses NGUI color tags. Level, capacity and output are gold. The pickup
	/// line is green when mProductivity has reached mProductivityLimitation, which also shows the
	/// animated icon, and red below it. For example, 50 of 50 gives green and a looping icon, while
	/// 49 of 50 gives red and a hidden icon.
	/// </summary>
	public void DisplayGarden(ManorSystemInfo info)
	{
		mCurInfo = info;
		mTempCount = 0;
		foreach(ManorType key in info.mManors.Keys)
		{
			bool IsShowIcon = false;
			string TipLabel = string.Empty;
			ManorInfo manor = info.mManors[key];
			TipLabel += "[ffd100]LV：" + manor.mLevel.ToString() + "\n";
			TipLabel += "容量：" + manor.mCapacity.ToString() + "/" + manor.mCapacityLimitation.ToString() +"\n";
			TipLabel += "产量：" + manor.mProductivityPerTime.ToString() + "/分钟[-]\n";
			if (manor.mProductivity >= manor.mProductivityLimitation)
			{
				TipLabel += "[0c7616]"; 
				IsShowIcon = true;
			}
			else
			{
				TipLabel += "[ff0000]"; 
			}
			TipLabel += "拾取：" + manor.mProductivity.ToString() + "/" + manor.mProductivityLimitation.ToString() + "[-]\n";
			TipLabel += "[ffd100]升级需求：" + manor.mUpgradeMoney.ToString() + "金币[-]";
		    // Starts as the iron icon, so the iron branch needs no assignment. The wood and
		    // material branches replace it.
		    var iconImage = mIronIcon;
			if (key == ManorType.MT_Iron)
			{
				mIronTipLabel.text = "[ffd100]钢铁 [-]" + TipLabel;
				if (manor.mUpgradeColddown <= 0)
				{
					mIronUpdateCD = 0;
					mIronCDLabel.gameObject.active = false;
					mIronTimeBg.gameObject.active = false;	
					// The sprite name doubles as state: OnGetChildrenMessage sends a normal
					// upgrade for upgradeBtn and a gold-paid one for ibBtn.
					mIronBtn.spriteName = "upgradeBtn";
				}
				else
				{	
					// Both the objects and the components are switched on, because DisAbleWidget
					// deactivated the objects and Awake disabled the label component.
					mIronTimeBg.gameObject.active = true;
					mIronTimeBg.enabled = true;
					mIronCDLabel.gameObject.active = true;	
					mIronCDLabel.text = UIManager.Instance.GetCountDownTime(manor.mUpgradeColddown);
					// Seeds the per-second countdown in CalColddown; a cooldown of zero or less
					// clears it in the branch above.
					mIronUpdateCD = manor.mUpgradeColddown;
					mIronCDLabel.enabled = true;
					mIronBtn.spriteName = "ibBtn";
				}
			}
			else if (key == ManorType.MT_Wood)
			{
				iconImage = mWoodIcon;
				mWoodTipLabel.text = "[ffd100]木材 [-]" + TipLabel;
				if (manor.mUpgradeColddown <= 0)
				{
					mWoodUpdateCD = 0;
					mWoodCDLabel.gameObject.active = false;
					mWoodTimeBg.gameObject.active = false;	
					mWoodBtn.spriteName = "upgradeBtn";
				}
				else
				{	
					mWoodTimeBg.gameObject.active = true;
					mWoodTimeBg.enabled = true;
					mWoodCDLabel.gameObject.active = true;	
					mWoodCDLabel.text = UIManager.Instance.GetCountDownTime(manor.mUpgradeColddown);
					mWoodUpdateCD = manor.mUpgradeColddown;
					mWoodCDLabel.enabled = true;
					mWoodBtn.spriteName = "ibBtn";
				}
			}
			else if (key == ManorType.MT_Material)
			{
				// MT_Material is shown with the bone widgets and tooltip.
				iconImage = mBoneIcon;
				mBoneTipLabel.text = "[ffd100]骨头 [-]" + TipLabel;
				if (manor.mUpgradeColddown <= 0)
				{
					mBoneUpdateCD = 0;
					mBoneCDLabel.gameObject.active = false;
					mBoneTimeBg.gameObject.active = false;	
					mBoneBtn.spriteName = "upgradeBtn";
				}
				else
				{	
					mBoneTimeBg.gameObject.active = true;
					mBoneTimeBg.enabled = true;
					mBoneCDLabel.gameObject.active = true;	
					mBoneCDLabel.text = UIManager.Instance.GetCountDownTime(manor.mUpgradeColddown);
					mBoneUpdateCD = manor.mUpgradeColddown;
					mBoneCDLabel.enabled = true;
					mBoneBtn.spriteName = "ibBtn";
				}
			}
			
			// Any Animation on the icon loops the gardenicon clip while the field is ready.
			if (IsShowIcon)
			{
				iconImage.gameObject.active = true;
				iconImage.enabled = true;
				Animation anmi = iconImage.GetComponent<Animation>();
				if (anmi != null)
				{
					anmi.wrapMode = WrapMode.Loop;
					anmi.Play("gardenicon");
				}
				
			}
			else
			{
				iconImage.gameObject.active = false;
			}
		}
		// The count line shows mTradingMaxNum minus mTradingNum over the maximum. For example, max
		// 10 with mTradingNum 3 gives 7/10 in gold. An mTradingNum of zero or less switches the
		// tag to red.
		string tradeTip = "[ffd100]贸易所 LV：" + info.mManorTrading.mLevel.ToString() + "\n";
		tradeTip += "单次交易量：" + info.mManorTrading.mTradingVolume.ToString() + "\n";
		tradeTip += "交易时间：" + info.mManorTrading.mTradingColddownNeed.ToString() + "[-]\n";
		if (info.mManorTrading.mTradingNum <= 0)
		{
			tradeTip += "[ff0000]"; 
		}
		else
		{
			tradeTip += "[ffd100]"; 
		}
		tradeTip += "交易次数：" + (info.mManorTrading.mTradingMaxNum - info.mManorTrading.mTradingNum).ToString() + "/" + info.mManorTrading.mTradingMaxNum.ToString() + "[-]";
		mTradeTipLabel.text = tradeTip;
		
		// Only a negative trading cooldown hides the trade icon.
		if (info.mManorTrading.mTradingColddown >= 0)
		{
			mTradeIcon.gameObject.active = true;
			mTradeIcon.enabled = true;
		}
		else
		{
			mTradeIcon.gameObject.active = false;
		}
	}
	#region OnButtonMessage
	/// <summary>
	/// Dispatches on the GameObject's name. It shows the matching tooltip and, for fields, swaps
	/// the icon to the sprite with an _S suffix; MakePixelPerfect then resizes the widget to that
	/// sprite. The tooltip components are enabled by hand because Awake disabled them. Null and
	/// unknown names are ignored.
	/// </summary>
	void OnGetActiveObj(GameObject obj)
	{
		if(obj == null)
			return;
		switch(obj.name)
		{
		case "bone":
			mBoneTip.SetActiveRecursively(true);
			mBoneTipBg.enabled = true;
			mBoneTipLabel.enabled = true;
			mBoneIcon.spriteName = mBoneIcon.name + "_S";
			mBoneIcon.MakePixelPerfect();	
			break;
		case "wood":
			mWoodTip.SetActiveRecursively(true);
			mWoodTipBg.enabled = true;
			mWoodTipLabel.enabled = true;
			mWoodIcon.spriteName = mWoodIcon.name + "_S";
			mWoodIcon.MakePixelPerfect();			
			break;
		case "trade":
			mTradeTip.SetActiveRecursively(true);			
			mTradeTipBg.enabled = true;
			mTradeTipLabel.enabled = true;
			break;
		case "iron":
			mIronTip.SetActiveRecursively(true);
			mIronTipBg.enabled = true;
			mIronTipLabel.enabled = true;
			mIronIcon.spriteName = mIronIcon.name + "_S";
			mIronIcon.MakePixelPerfect();			
			break;
		}
	}
	
	/// <summary>
	/// Reverses OnGetActiveObj: it hides the tooltip and restores the icon sprite named after the
	/// icon GameObject itself.
	/// </summary>
	void OnGetDisActiveObj(GameObject obj)
	{
		if(obj == null)
			return;
		switch(obj.name)
		{
		case "bone":
			mBoneTip.SetActiveRecursively(false);
			mBoneIcon.spriteName = mBoneIcon.name;
			mBoneIcon.MakePixelPerfect();		
			break;
		case "wood":
			mWoodTip.SetActiveRecursively(false);
			mWoodIcon.spriteName = mWoodIcon.name;
			mWoodIcon.MakePixelPerfect();			
			break;
		case "trade":
			mTradeTip.SetActiveRecursively(false);
			break;
		case "iron":
			mIronTip.SetActiveRecursively(false);
			mIronIcon.spriteName = mIronIcon.name;
			mIronIcon.MakePixelPerfect();			
			break;
		}
	}
	
	/// <summary>
	/// A field name requests a pickup of that manor type for mCurInfo's player. The name trade
	/// opens the trade panel instead.
	/// </summary>
	void OnPickUpMaterial (string szName)
	{	
		switch(szName)
		{
		case "bone":
			GameClient.Instance.pickupManorProductivity(mCurInfo.mPlayerIndex, ManorType.MT_Material);
			break;
		case "wood":
			GameClient.Instance.pickupManorProductivity(mCurInfo.mPlayerIndex, ManorType.MT_Wood);
			break;
		case "iron":
			GameClient.Instance.pickupManorProductivity(mCurInfo.mPlayerIndex, ManorType.MT_Iron);
			break;
		case "trade":
			mTradeUI.SetActiveRecursively(true);
			break;
		}
	}
	
    void OnGetChildrenMessage(GameObject obj)
    {
		if(obj == null)
			return;
        switch(obj.name)
        {
        case "closeBtn":
            UIManager.Instance.CloseUi(name);
			UIManager.Instance.UnHideAllOpenUi();
            break;
		case "closeSaleBtn":
			mTradeUI.SetActiveRecursively(false);
			break;
		case "woodBtn":
			UISprite woodBtn = obj.GetComponent<UISprite>();
			// Reads back the sprite set by DisplayGarden or CalColddown. ibBtn, shown while a
			// cooldown runs, upgrades with gold money; any other sprite upgrades normally.
			if (woodBtn.spriteName == "ibBtn")
			{
				GameClient.Instance.upgradeManor(ManorType.MT_Wood, ManorUpgradeOption.MUO_UseGoldMoney);
			}
			else
			{
				GameClient.Instance.upgradeManor(ManorType.MT_Wood, ManorUpgradeOption.MUO_Normal);
			}
			
			break;
		case "boneBtn":
			UISprite boneBtn = obj.GetComponent<UISprite>();
			if (boneBtn.spriteName == "ibBtn")
			{
				GameClient.Instance.upgradeManor(ManorType.MT_Material, ManorUpgradeOption.MUO_UseGoldMoney);
			}
			else
			{
				GameClient.Instance.upgradeManor(ManorType.MT_Material, ManorUpgradeOption.MUO_Normal);
			}
			break;
		case "ironBtn":
			UISprite ironBtn = obj.GetComponent<UISprite>();
			if (ironBtn.spriteName == "ibBtn")
			{
				GameClient.Instance.upgradeManor(ManorType.MT_Iron, ManorUpgradeOption.MUO_UseGoldMoney);
			}
			else
			{
				GameClient.Instance.upgradeManor(ManorType.MT_Iron, ManorUpgradeOption.MUO_Normal);
			}
			break;	
		case "tradeBtn":
			break;
		}
	}
	#endregion
	
	/// <summary>
	/// Each tick while open advances mTempCount and requests data at 59, so roughly once a minute.
	/// A cooldown label shows the current value and then decrements it. For example, a cooldown of
	/// 3 shows 3, 2 and 1 over three ticks, and the fourth tick hides the label and background and
	/// restores upgradeBtn. The else branches repeat on every tick for idle fields.
	/// </summary>
	IEnumerator CalColddown()
	{
		while(true)
		{
			yield return new WaitForSeconds(1.0f);
			if (mIsOpen)
			{
				mTempCount ++;
				if (mTempCount >= 59)
				{
					GameClient.Instance.getManorInfo(mCurInfo.mPlayerIndex);
					mTempCount = 0;
				}
				//--冷却刷新--//
				if (mBoneUpdateCD > 0)
				{
					mBoneCDLabel.text = UIManager.Instance.GetCountDownTime(mBoneUpdateCD);
					mBoneUpdateCD--;
					mBoneBtn.spriteName = "ibBtn";
				}
				else
				{
					mBoneCDLabel.gameObject.active = false;
					mBoneTimeBg.gameObject.active = false;
					mBoneBtn.spriteName = "upgradeBtn";
				}
				if (mIronUpdateCD > 0)
				{
					mIronCDLabel.text = UIManager.Instance.GetCountDownTime(mIronUpdateCD);
					mIronUpdateCD--;
					mIronBtn.spriteName = "ibBtn";
				}
				else
				{
					mIronCDLabel.gameObject.active = false;
					mIronTimeBg.gameObject.active = false;
					mIronBtn.spriteName = "upgradeBtn";
				}
				if (mWoodUpdateCD > 0)
				{
					mWoodCDLabel.text = UIManager.Instance.GetCountDownTime(mWoodUpdateCD);
					mWoodUpdateCD--;
					mWoodBtn.spriteName = "ibBtn";
				}
				else
				{
					mWoodCDLabel.gameObject.active = false;
					mWoodTimeBg.gameObject.active = false;
					mWoodBtn.spriteName = "upgradeBtn";
				}
				if (mTradeUpdateCD > 0)
				{
					mTradeCDLabel.text = UIManager.Instance.GetCountDownTime(mTradeUpdateCD);
					mTradeUpdateCD--;
					mTradeBtn.spriteName = "ibBtn";
				}
				else
				{
					mTradeCDLabel.gameObject.active = false;
					mTradeTimeBg.gameObject.active = false;
					mTradeBtn.spriteName = "upgradeBtn";
				}				
			}
		}
	}
}
