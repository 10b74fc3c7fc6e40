/*
 * Shows the player's game goals as a paged grid of cards, each listing the goal's targets with
 * progress, its rewards and a claim button that follows the goal status. OpenWindow asks
 * GameClient for the goal data. DisplayInfo then reads mGoalInfo, builds or reuses one card per
 * goal, and resets the pager. For a card index found in mClipDict whose level is above the
 * player's level, the card shows three upcoming features instead of the goal. Clicks from child
 * widgets arrive in OnGetChildrenMessage, which closes the window, claims a goal's award or opens
 * a tip for a preview icon.
 */
using UnityEngine;
using System.Collections.Generic;
using ObneTra;

public class MobTargetSystemUI : UiBase
{
  
	/// <summary>
	/// Pager that DisplayInfo gives the page count and sends back to page 0.
	/// </summary>
	public MobUITauch mTauch;
	public UIGrid mGrid;
	/// <summary>
	/// Template for one goal card: DisplayInfo hides it and clones it into mGrid once per goal
	/// index.
	/// </summary>
	public GameObject mElement;
	
	/// <summary>
	/// Preview of three locked features. The preview stays on the card while the player's level is
	/// below mLevel, and each of the three slots pairs an icon table ID with its label text.
	/// </summary>
	public struct mClipInfo
	{
		public int mLevel;
		public string mSpr1;
		public string mSpr2;
		public string mSpr3;
		
		public string mDesc1;
		public string mDesc2;
		public string mDesc3;
	}
	
	/// <summary>
	/// Cache of grid cards by goal index, so repeated DisplayInfo calls reuse cards instead of
	/// cloning them again. Cards are never removed here.
	/// </summary>
	Dictionary<int,GameObject> mTargetObjDict = new Dictionary<int,GameObject>();
	//功能开启最小等级-页面索引 从0开始
	Dictionary<int,mClipInfo> mClipDict = new Dictionary<int,mClipInfo>();
	
	/// <summary>
	/// Goal data read by DisplayInfo and by the claim branch of OnGetChildrenMessage, so it has to
	/// be filled before either runs.
	/// </summary>
	public GameGoalAwardInfo mGoalInfo;
	/// <summary>
	/// Tip text for preview icons, keyed by (card index - 1) * 3 + icon number, as
	/// OnGetChildrenMessage computes it.
	/// </summary>
	Dictionary<int,string> mClickShowDict = new Dictionary<int, string>();
	void Awake()
	{
		mFont = UIManager.Instance.MyFont;
	
		// Applies the UIManager font to the labels found under this window at Awake time.
		UILabel[] labels = gameObject.GetComponentsInChildren<UILabel>();
		foreach(UILabel p in labels)
		{
			p.font = mFont;
		}
		
		InitClip();
	}
	
	void InitClip()
	{
		// Fills the three preview entries, keyed 1 to 3 to match the card index that DisplayInfo
		// checks.
		mClipInfo tempInfo;
		tempInfo.mLevel = 9;
		tempInfo.mDesc1 = "仙风云体\n凝气聚气\n9级";
		tempInfo.mDesc2 = "高山流水\n莫逆之交\n10级";
		tempInfo.mDesc3 = "九宫八卦\n玄秘阵眼\n15级";
		
		tempInfo.mSpr1 = "MobKejiUI";
		tempInfo.mSpr2 = "MobFriendUI";
		tempInfo.mSpr3 = "MobFormationUI";
		
		mClipInfo tempInfo1;
		tempInfo1.mLevel = 16;
		tempInfo1.mDesc1 = "易筋锻骨\n铸体洗髓\n17级";
		tempInfo1.mDesc2 = "同舟共济\n共同进退\n20级";
		tempInfo1.mDesc3 = "技压群雄\n唯我独尊\n20级";
		
		tempInfo1.mSpr1 = "MobPeiYangUI";
		tempInfo1.mSpr2 = "MobTongUI";
		tempInfo1.mSpr3 = "MobArenaUI";
		
		mClipInfo tempInfo2;
		tempInfo2.mLevel = 21;
		tempInfo2.mDesc1 = "神魔乱世\n妖邪伏诛\n22级";
		tempInfo2.mDesc2 = "灭世轮回\n逆命战天\n25级";
		tempInfo2.mDesc3 = "闲坐庭前\n花开花落\n30级";
		
		tempInfo2.mSpr1 = "MobYXFBUI";
		tempInfo2.mSpr2 = "MobDestinyBagUI";
		tempInfo2.mSpr3 = "MobGardenUI";
		
		// Keys 1 to 9 hold the tips for nine preview icons, three per preview card. Keys 10 to 12
		// are empty strings.
		mClickShowDict[1] = "大道三千，移山填海。您可以在这里获取越来越强大的攻击技能和仙法增益！";
		mClickShowDict[2] = "玩家互动平台，记住您不是一个人在战斗！";
		mClickShowDict[3] = "八大阵法，妙用无穷。通过阵法切换获取不同增益，阵眼还会带来额外增益加成。";
		mClickShowDict[4] = "修仙先修体，易筋系统让您和您的同伴在这里脱胎换骨！";
		mClickShowDict[5] = "创建或加入一个帮会，和其他玩家一起面对成长路上的各项挑战。";
		mClickShowDict[6] = "强者的天堂，斗者的舞台，劲爆PVP系统。让你徜徉于无尽的战斗之中！";
		mClickShowDict[7] = "弱者的噩梦，强者的福地。挑战强大妖魔，获取高阶装备图纸，看谁是实力与智慧并重的通关达人！";
		mClickShowDict[8] = "观星而知命，谁人掌控命运的锁链。神奇星命，百变搭配；星辰护体，战无不胜。";
		mClickShowDict[9] = "无钱不修仙，庄园是您主要的经济来源之一。您不仅要抓住商机让您的资源卖出好价钱，也要小心梁上君子让您一无所获！";
		mClickShowDict[10] = string.Empty;
		mClickShowDict[11] = string.Empty;
		mClickShowDict[12] = string.Empty;
		
		
		mClipDict[1] = tempInfo;
		mClipDict[2] = tempInfo1;
		mClipDict[3] = tempInfo2;
		
	}
	
	public override void OpenWindow()
	{
		// This only requests the goal data. The cards are built by DisplayInfo from mGoalInfo.
		base.OpenWindow();
		//请求一次提示信息
		GameClient.Instance.getGameGoalAwardInfo();
	}
	
	public void DisplayInfo()
	{
		// Rounded up, so 10 goals give 3 pages and a final partial page is counted. From 1 to 3
		// goals give 1 page.
		int mPageCount = (mGoalInfo.mGoals.Count + 3) / 4;
		// Hides the template so that only the cloned cards are visible.
		mElement.SetActiveRecursively(false);
		for(int i = 0; i < mGoalInfo.mGoals.Count; ++i)
		{
			if(!mTargetObjDict.ContainsKey(i))
			{
				// The clone is named after the goal index, and OnGetChildrenMessage parses that
				// name back to find the goal.
				GameObject newObj = mGrid.AddChildFromTemplate(mElement,i.ToString(),true);
				mTargetObjDict[i] = newObj;
			}
			
			MobTargetSystemCompment newComp = mTargetObjDict[i].GetComponent<MobTargetSystemCompment>();
			var goal = mGoalInfo.mGoals[i];
			
			if(mClipDict.ContainsKey(i))
			{
				// Example: at player level 12, card 2 (mLevel 16) shows the preview, while card 1
				// (mLevel 9) falls through and shows its goal.
				if(mClipDict[i].mLevel > GameClient.Instance.MyAccount.mLevel)
				{
					mClipInfo tempInfo = mClipDict[i];
					newComp.mClip.SetActiveRecursively(true);
				
					newComp.mTarget.SetActiveRecursively(false);
					
					DungeonIcon tempIcon1 = newComp.mIcon1.GetComponentInChildren<DungeonIcon>();
					DungeonIcon tempIcon2 = newComp.mIcon2.GetComponentInChildren<DungeonIcon>();
					DungeonIcon tempIcon3 = newComp.mIcon3.GetComponentInChildren<DungeonIcon>();
				
					UILabel tempLabel1 = newComp.mIcon1.GetComponentInChildren<UILabel>();
					UILabel tempLabel2 = newComp.mIcon2.GetComponentInChildren<UILabel>();
					UILabel tempLabel3 = newComp.mIcon3.GetComponentInChildren<UILabel>();
				
				
					tempLabel1.text = tempInfo.mDesc1;
					tempLabel1.enabled = true;
					tempLabel2.text = tempInfo.mDesc2;
					tempLabel2.enabled = true;
					tempLabel3.text = tempInfo.mDesc3;
					tempLabel3.enabled = true;
				
					tempIcon1.TableID = tempInfo.mSpr1;
					tempIcon2.TableID = tempInfo.mSpr2;
					tempIcon3.TableID = tempInfo.mSpr3;
				
					tempIcon2.TableType = DungeonIcon.enTableType.ett_uitask;
					tempIcon1.TableType = DungeonIcon.enTableType.ett_uitask;
					tempIcon3.TableType = DungeonIcon.enTableType.ett_uitask;
					// A preview card skips the goal title, status, targets and rewards.
					continue;
				}
			}
			newComp.mClip.SetActiveRecursively(false);
			newComp.mTarget.SetActiveRecursively(true);
			
			newComp.mTitle.text = goal.mTitle;
			UILabel btnLabel = newComp.mBtn.GetComponentInChildren<UILabel>();
			MobUIClickButton btn = newComp.mBtn.GetComponentInChildren<MobUIClickButton>();
			// Only GGAS_Finished makes the claim button clickable. GGAS_Got shows the finished
			// mark with a claimed label, and unknown statuses hide the mark.
			switch(goal.mStatus)
			{
			case GameGoalAwardStatus.GGAS_Finished:
				newComp.mMark.spriteName = "Mob_TargetSystem_Finish";
				newComp.mMark.enabled = true;
				btnLabel.text = "领 取";
				btn.clickEnabled = true;
				break;
			case GameGoalAwardStatus.GGAS_NotFinished:
				newComp.mMark.spriteName = "Mob_TargetSystem_Unfinish";
				newComp.mMark.enabled = true;
				btnLabel.text = "领 取";
				btn.clickEnabled = false;
				break;
			case GameGoalAwardStatus.GGAS_Got:
				newComp.mMark.spriteName = "Mob_TargetSystem_Finish";
				newComp.mMark.enabled = true;
				btnLabel.text = "已领取";
				btn.clickEnabled = false;
				break;
			default:
				newComp.mMark.enabled = false;
				btn.clickEnabled = false;
				break;
			}
			UILabel[] goalUis = newComp.mTexts.GetComponentsInChildren<UILabel>();
			int goalIndex = 0;
			// Labels are filled in child order from mTargets. Labels beyond the target count are
			// cleared and left empty.
			foreach(UILabel goalUi in goalUis)
			{
				goalUi.text = string.Empty;
				string targetInfo = string.Empty;
				if(goal.mTargets.Count <= goalIndex)
				{
					continue;
				}
				var tempGoal = goal.mTargets[goalIndex];
				// The color tag marks one of three states: no progress, maximum reached or
				// exceeded, or partial progress.
				if(tempGoal.mCurValue == 0)
				{
					targetInfo = "[e5f3f2]";
				}
				else if(tempGoal.mCurValue >= tempGoal.mMaxValue)
				{
					targetInfo += "[15f158]";
				}
				else
				{
					targetInfo += "[f3390d]";
				}
					
				switch(tempGoal.mType)
				{
				case GameGoalType.GGT_BuyItem:
					targetInfo += "在商店购买道具:";
					break;
				case GameGoalType.GGT_CombineItem:
					// mParams[2] selects the equipment quality, from 0 for any quality up to 5.
					// Other values add no description, which leaves only the color tag and the
					// count.
					if(tempGoal.mParams[2] == 0)
					{
						targetInfo += "合成任意装备:";
					}
					else if(tempGoal.mParams[2] == 1)
					{
						targetInfo += "合成普通装备:";
					}
					else if(tempGoal.mParams[2] == 2)
					{
						targetInfo += "合成绿色装备:";
					}
					else if(tempGoal.mParams[2] == 3)
					{
						targetInfo += "合成蓝色装备:";
					}
					else if(tempGoal.mParams[2] == 4)
					{
						targetInfo += "合成紫色装备:";
					}
					else if(tempGoal.mParams[2] == 5)
					{
						targetInfo += "合成橙色装备:";
					}
					break;
				case GameGoalType.GGT_ComposeDestiny:
					// Same quality scale in mParams[2] as for combined items.
					if(tempGoal.mParams[2] == 0)
					{
						targetInfo += "获得星命:";
					}
					else if(tempGoal.mParams[2] == 1)
					{
						targetInfo += "获得普通星命:";
					}
					else if(tempGoal.mParams[2] == 2)
					{
						targetInfo += "获得绿色星命:";
					}
					else if(tempGoal.mParams[2] == 3)
					{
						targetInfo += "获得蓝色星命:";
					}
					else if(tempGoal.mParams[2] == 4)
					{
						targetInfo += "获得紫色星命:";
					}
					else if(tempGoal.mParams[2] == 5)
					{
						targetInfo += "获得橙色星命:";
					}
					break;
				case GameGoalType.GGT_CTrain:
					targetInfo += "使用训练:";
					break;
				case GameGoalType.GGT_Dungeon:
					// A mParams[0] of 0 means any dungeon. Otherwise it is looked up as a dungeon
					// ID, and no name is added if the table entry is null.
					if(tempGoal.mParams[0] == 0)
					{
						targetInfo += "通关任意副本:";
					}
					else
					{
						var tempDungeon = DungeonTable.Instance.mDungeons[tempGoal.mParams[0]];
						if(tempDungeon != null)
						{
							targetInfo += "通关副本" + tempDungeon.mName + ":";
						}
					}
					break;
				case GameGoalType.GGT_HeroDungeon:
					targetInfo += "通关精英副本:";
					break;
				case GameGoalType.GGT_KillEnemy:
					// mParams[0] is used as a role ID. A null entry adds no name.
					var tempRole = RoleTable.Instance.mRoleInfo[tempGoal.mParams[0]];
					if(tempRole != null)
					{
						targetInfo += "打败" + tempRole.mName + ":";
					}
					break;
				case GameGoalType.GGT_LevelUp:
					targetInfo = targetInfo + "等级提升到" + tempGoal.mMaxValue.ToString() + "级:";
					break;
				case GameGoalType.GGT_RecruitRole:
					if(tempGoal.mParams[0] == 0)
					{
						targetInfo += "招募任意伙伴:";
					}
					else
					{
						var tempRole1 = RoleTable.Instance.mRoleInfo[tempGoal.mParams[0]];
						if(tempRole1 != null)
						{
							targetInfo = targetInfo + "招募" + tempRole1.mName + ":";
						}
					}
					break;
				case GameGoalType.GGT_StrengthenItem:
					targetInfo = targetInfo + "强化装备" + tempGoal.mMaxValue.ToString() + "次:";
					break;
				case GameGoalType.GGT_UpgradeMainSkill:
					targetInfo = targetInfo + "主角技能升级" + tempGoal.mMaxValue.ToString() + "次:";
					break;
				case GameGoalType.GGT_UpgradeMainSkillStep:
					targetInfo += "主角技能升阶:";
					break;
				case GameGoalType.GGT_UpgradeSkill:
					targetInfo += "技能升级:";
					break;
				case GameGoalType.GGT_Arena:
					targetInfo += "参与竞技场:";
					break;
				}
				// Example: a strengthen goal with mCurValue 3 and mMaxValue 5 gets the
				// partial-progress color, then the strengthen text with 5, then 3/5.
				targetInfo = targetInfo + tempGoal.mCurValue.ToString() + "/" + tempGoal.mMaxValue.ToString();
				goalUi.text = targetInfo;
				++goalIndex;
			}
			UILabel[] awardUis = newComp.mAwards.GetComponentsInChildren<UILabel>();
			// Award labels are matched by name. awardtitle gets the heading, and award0 to award2
			// show the first three awards, each only if that award exists. Any other label stays
			// empty.
			foreach(UILabel awardUi in awardUis)
			{
				awardUi.text = string.Empty;
				if(awardUi.name == "awardtitle")
				{
					awardUi.text = "[e5f3f2]目标达成奖励:";
				}
				else if(awardUi.name == "award0")
				{
					if(goal.mAwards.Count >= 1)
					{
						awardUi.text = CommitAwardString(goal.mAwards[0]);
					}
				}
				else if(awardUi.name == "award1")
				{
					if(goal.mAwards.Count >= 2)
					{
						awardUi.text = CommitAwardString(goal.mAwards[1]);
					}
				}
				else if(awardUi.name == "award2")
				{
					if(goal.mAwards.Count >= 3)
					{
						awardUi.text = CommitAwardString(goal.mAwards[2]);
					}
				}
			}
		}
		// Lays out the cards, then gives the pager the computed count and resets it to page 0.
		mGrid.Reposition();
		mTauch.PageCount = mPageCount;
		mTauch.CurPage = 0;
		mTauch.SwitchToNextPage(0,false);
	}
	
	/// <summary>
	/// Builds one color-tagged reward line. For every type except items, mParams[0] is the amount.
	/// Items use mParams[0] and mParams[1] to look up the item and mParams[2] as the count, colored
	/// by quality through mColorDict. Unknown types and missing items give an empty string.
	/// </summary>
	public string CommitAwardString(GameGoalAward award)
	{
		string ret = string.Empty;
		switch(award.mType)
		{
		case GameGoalAwardType.GGAT_Credit:
			ret += "[e5f3f2]声望[-][ffd130]" + award.mParams[0].ToString();
			break;
		case GameGoalAwardType.GGAT_Experience:
			ret += "[e5f3f2]经验[-][ffd130]" + award.mParams[0].ToString();
			break;
		case GameGoalAwardType.GGAT_GoldMoney:
			ret += "[ff7f32]钻石" + award.mParams[0].ToString();
			break;
		case GameGoalAwardType.GGAT_Item:
			var tempItem = ItemTable.Instance.getItemInfo(award.mParams[0],award.mParams[1]);
			if(tempItem != null)
			{
				ret += UIManager.Instance.mColorDict[tempItem.mQuality] + tempItem.mName + "x" + award.mParams[2].ToString();
			}
			break;
		case GameGoalAwardType.GGAT_Money:
			ret += "[e5f3f2]金币[-][ffd130]" + award.mParams[0].ToString();
			break;
		case GameGoalAwardType.GGAT_Sophisticate:
			ret += "[e5f3f2]功勋[-][ffd130]" + award.mParams[0].ToString();
			break;
		case GameGoalAwardType.GGAT_Vitality:
			ret += "[e5f3f2]体力[-][ffd130]" + award.mParams[0].ToString();
			break;
		}
		return ret;
	}
	
	public void OnPageChanged(GameObject obj)
	{
	}
	
	public void  OnGetChildrenMessage( GameObject obj )
 	{
 		if(obj == null)
 		{
 			return;
 		}
 		if(obj.name == "closeBtn")
 		{
 			UIManager.Instance.CloseUi(name);
 		}
 		else if(obj.name == "getBtn")
 		{
 			// The button's great-grandparent is the card, whose name is the goal index set in
 			// DisplayInfo. int.Parse throws if that name is not an integer.
 			int index = int.Parse(obj.transform.parent.transform.parent.transform.parent.name);
 			GameClient.Instance.getGameGoalAward(mGoalInfo.mGoals[index].mID);
 		}
 		else if(obj.name == "pic")
 		{
 			int iconId = int.Parse(obj.transform.parent.name);
 			int labeId = int.Parse(obj.transform.parent.transform.parent.transform.parent.name);
 			// The icon's parent name is the icon number and its great-grandparent is the card.
 			// Example: icon 3 on card 2 reads key (2 - 1) * 3 + 3 = 6.
 			string tipContent = mClickShowDict[(labeId - 1) * 3 + iconId];
 			
 			// Sets up the shared tips window before opening it, so it shows this text as a common
 			// description.
 			UiBase newTipWin = UIManager.Instance.getwindowui("MobTipsUI");
			MobTipsUI temppM = newTipWin as MobTipsUI;
			temppM.TipId = tipContent;
			temppM.TipType = MobTipsUI.enToolTipType.enTT_CommonDesc;
			UIManager.Instance.OpenUi("MobTipsUI",true);
 		}
 	}
	
	
}
