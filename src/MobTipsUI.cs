/*
 * Shows a tooltip panel for items, skills, role descriptions, gifts and dungeon rewards, and turns
 * clicks on its buttons into game-client requests. Setting TipType or TipId re-runs UpdateTips,
 * which dispatches on the tip type to a builder that writes colour-tagged text into mLabel,
 * appends mExtendDesc and resizes the background. OpenWindow places the panel at the mouse, and
 * SetItemFrom then picks the visible buttons from mTipItemRoom and the item's type. The tip id
 * string, split on '_', is shared state: its first two fields look up the item, and any later
 * fields become mUniversalID, the ids the button handlers send to GameClient.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ObneTra;

public class MobTipsUI : UiBase
{
    /// <summary>
    /// Where the tip was opened from. SetItemFrom maps each value to a set of button names,
    /// UpdateGiftTips uses it for gift buttons, and the item builder uses it to choose the gem,
    /// set-bonus and price sections.
    /// </summary>
    public enum ItemRoom
    {
        IR_NONE				= 0,
        IR_EQUIPED 			= 1,	// 屏幕下方装备栏中的装备
        IR_EQUIPEDCANLVUP 	= 2,	// 镶嵌了至少一颗锻石的装备
        IR_BAGCANLVUP 		= 3,	// 装备，背包里可锻造的
        IR_BAG 				= 4,	// 背包里的装备
        IR_SHOP				= 5,	// 商店里的装备
        IR_SHOPBAG			= 6,	// 商店里的背包界面，点后面要打开商店
        IR_DEST_EQUIPED		= 7,	// 已装备天蚕
        IR_DEST_UNEQUIPED 	= 8,	// 未装备
        IR_DEST_UNGET		= 9,	// 合成的天蚕
        IR_DEST_CHANGE		= 10,	// 天蚕转物品
        IR_BAG_CANUSE		= 11,	// 礼包类道具，背包使用
        IR_SHOPBAG_NOSELL	= 12,	// 商店里的背包界面，点后不用打开商店，称号
        IR_BAG_NOSELL       = 13,    // 背包物品不可出售
        IR_MAGIC_SHOP		= 14,   // 神秘商店道具
		IR_DUNGEON_REWARD	= 15,	// 副本通关奖励中的物品
        IR_Roulette         = 16,
        IR_ONLY_SEE         = 17,
    }
    /// <summary>
    /// Grid whose children are the action buttons. They are shown by looking up child names such as
    /// "0equip", while OnGetChildrenMessage compares clicked object names such as "0equipbtn".
    /// </summary>
    public UIGrid btnGroups;
	public UISlicedSprite mBg;
    public UILabel mLabel; // 文本

    public delegate void ProcessTipCallBack(string btnName);

    /// <summary>
    /// The setter rebuilds only when the value changes, so assigning the current type again does
    /// not refresh the text. UpdateTips returns at once while mTipId is null, so setting the type
    /// first just records it until an id arrives.
    /// </summary>
    public enToolTipType TipType
    {
		get { return mTipType; }
		set
        {
            if (value != mTipType)
            {
                mTipType = value;
                UpdateTips();
            }
        }
	}
    /// <summary>
    /// For item and destiny tips the format is "type_index" with optional extra id fields. Other
    /// tip types read it differently: a single skill index, "skillId_requirement", or the display
    /// text itself.
    /// </summary>
    public string TipId
    {
		get { return mTipId; }
		set
        {
            if (value != mTipId)
            {
                mTipId = value;
                UpdateTips();
            }
        }
	}

    /// <summary>
    /// Chooses the builder in UpdateTips. enTT_None and any unlisted value reach the default
    /// branch, which returns without touching the label or the size.
    /// </summary>
    public enum enToolTipType
    {
        enTT_None 					= 0,
        enTT_Item 					= 1,
        enTT_PASSIVE_SKILL 			= 2,
        enTT_ROLE_SKILL 			= 3,
        enTT_DESTINY_CHANGE 		= 4,
        enTT_Role_Desc				= 5,
        enTT_Gift					= 6,
        enTT_CommonDesc				= 7,
		enTT_DunGeonRewardInfo		= 8,	// 通关奖励
    }
    private enToolTipType mTipType;
    private string mTipId;

    /// <summary>
    /// Item type parsed from the tip id by the item and destiny builders. The unequip handler
    /// passes it to unequipItem.
    /// </summary>
    private int mType;
    public MobTipsUI.ItemRoom mTipItemRoom;
    public MobTipsUI.ProcessTipCallBack mBtnCallBack;

    /// <summary>
    /// Ids taken from the tip id fields after the second one. Handlers read index 0, and the
    /// upgrade handler reads index 1. Each rebuild replaces the list with a new one.
    /// </summary>
    private List<int> mUniversalID = new List<int>();
    /// <summary>
    /// Multiplies the unit sell price in bag tips. Values below 1 are raised to 1 when the text is
    /// built.
    /// </summary>
    public int mItemNumber = 1;

    /// <summary>
    /// Extra text appended once by UpdateTips and then cleared, so it must be set before the
    /// rebuild it belongs to. Early returns in UpdateTips leave it in place for the next rebuild.
    /// </summary>
    public string mExtendDesc = string.Empty;

    public ObneTra.DungeonRewardInfo mDungeonRewardInfo; // 副本通关奖励
	public List<ObneTra.SubItem> mSubItems; // 精华list
	public Dictionary<ObneTra.ItemElementType, int> mElements;

    /// <summary>
    /// The panel posts its open event itself, from SetItemFrom and UpdateGiftTips, once the buttons
    /// and size are settled.
    /// </summary>
    public override bool canPostOpenEvent()
    {
        return false;
    }

    /// <summary>
    /// GetComponentsInChildren without the include-inactive flag only returns labels on active
    /// objects, so labels under hidden buttons keep their font.
    /// </summary>
    void Awake()
    {
        mFont = UIManager.Instance.MyFont;
        UILabel[] labels = gameObject.GetComponentsInChildren<UILabel>();
        foreach (UILabel l in labels)
        {
            l.font = mFont;
        }
        // Baseline width. UpdateTips resets it to 230 on every rebuild, and the item builder
        // widens it to 320 when a set bonus is shown.
        mLabel.lineWidth = 230;
    }

    /// <summary>
    /// Picks the visible buttons for item, destiny-change and dungeon-reward tips. Other tip types
    /// return early, leaving the buttons as OpenWindow hid them. The tip id needs at least two
    /// numeric fields, and a third one when the item is usable.
    /// </summary>
    public void SetItemFrom()
    {
        MobTipsUI.ItemRoom tipFrom = mTipItemRoom;
        if (mTipId == null)
        {
            return;
        }
        // Only these three tip types carry an item-style "type_index" id; the others use formats
        // that the parsing below cannot handle.
        if (mTipType != MobTipsUI.enToolTipType.enTT_Item && mTipType != MobTipsUI.enToolTipType.enTT_DESTINY_CHANGE && mTipType != enToolTipType.enTT_DunGeonRewardInfo )
        {
            return;
        }
        string[] vals = mTipId.Split('_');
        // int.Parse throws a FormatException on non-numeric fields, and indexing vals[1] throws
        // when the id has no underscore.
        int t = int.Parse(vals[0]);
        int idx = int.Parse(vals[1]);
        TItem item = ItemTable.Instance.getItemInfo(t, idx);
        bool bEquip = true;
        bool use = false;
        if (item != null)
        {
            // Types 0 to 5 count as equipment and get the equip button. If the lookup fails,
            // bEquip stays true and use stays false, so a bag item still gets equip and sell.
            bEquip = item.mType >= 0 && item.mType < 6;
            use = item.mType == 15; // 矿的类型不可出售，但可使用
        }
        Dictionary<int, string> lstName = new Dictionary<int, string>();
        if (tipFrom == MobTipsUI.ItemRoom.IR_BAG)
        {
            if (bEquip)
            {
                lstName.Add(0, "0equip");
            }
            if (use)
            {
                lstName.Add(2, "8use");
                // Builds the id list here so the use handler finds the id at index 0. The
                // UpdateTips call at the end rebuilds it again for item tips from every field
                // after the second.
                mUniversalID = new List<int>();
                mUniversalID.Add(int.Parse(vals[2]));
            }
            else
            {
                lstName.Add(1, "5sell");
            }
        }
		else if (tipFrom == MobTipsUI.ItemRoom.IR_SHOPBAG) // 用于背包开启商店后显示，点装备也是显示出售
        {
            lstName.Add(0, "5sell");
		}
        else if (tipFrom == MobTipsUI.ItemRoom.IR_EQUIPED)
        {
            lstName.Add(0, "1unequip");
        }
        else if (tipFrom == MobTipsUI.ItemRoom.IR_EQUIPEDCANLVUP)
        {
            lstName.Add(0, "1unequip");
            lstName.Add(1, "3combine");
        }
        else if (tipFrom == MobTipsUI.ItemRoom.IR_BAGCANLVUP)
        {
            lstName.Add(0, "3combine");
            lstName.Add(1, "5sell");
        }
        else if (tipFrom == MobTipsUI.ItemRoom.IR_DEST_EQUIPED)
        {
            lstName.Add(0, "1unequip");
            lstName.Add(1, "2upgrade");
        }
        else if (tipFrom == MobTipsUI.ItemRoom.IR_DEST_UNEQUIPED)
        {
            lstName.Add(0, "0equip");
            lstName.Add(1, "4change");
        }
        else if (tipFrom == MobTipsUI.ItemRoom.IR_DEST_UNGET)
        {
        }
        else if (tipFrom == MobTipsUI.ItemRoom.IR_DEST_CHANGE)
        {
			lstName.Add(0, "4change");
        }
        else if (tipFrom == MobTipsUI.ItemRoom.IR_MAGIC_SHOP)
        {
			lstName.Add(0, "10buy");
            lstName.Add(1, "7cancel");
        }
		else if( tipFrom == MobTipsUI.ItemRoom.IR_DUNGEON_REWARD )
        {
			lstName.Add(0, "9challenge");
		}
		else if( tipFrom == MobTipsUI.ItemRoom.IR_ONLY_SEE )
		{
			// nothing
		}
        // Hides every button first so none from a previous tip remains. Names with no matching
        // child are skipped.
        HideBtnGroup();
        foreach (int i in lstName.Keys)
        {
            UnityEngine.Transform btnTrans = btnGroups.transform.FindChild(lstName[i]);
            if (btnTrans != null)
            {
                btnTrans.gameObject.SetActiveRecursively(true);
            }
        }
        btnGroups.Reposition(); // 更新btn的排版
        UpdateSize(); // 更新背景大小
        PostOpenEvent();
        // Sets the text and calls UpdateSize again. The sizing above ran against the old label
        // text, so the final size follows this rebuild.
        UpdateTips();
    }

    /// <summary>
    /// 隐藏所以按钮
    /// </summary>
    private void HideBtnGroup()
    {
        // SetActiveRecursively deactivates each child together with its descendants. UpdateSize
        // later counts visible buttons through gameObject.active.
        for (int i = 0; i < btnGroups.transform.childCount; i++)
        {
            GameObject btnGameObject = btnGroups.transform.GetChild(i).gameObject;
            btnGameObject.SetActiveRecursively(false);
        }
    }

    /// <summary>
    /// 调整面板大小
    /// </summary>
    private void UpdateSize()
    {
        // Counts buttons still active after SetItemFrom or UpdateGiftTips, to size the button
        // area.
        int activeBtns = 0;
        for (int i = 0; i < btnGroups.transform.childCount; i++)
        {
            if (btnGroups.transform.GetChild(i).gameObject.active) activeBtns++;
        }
        // unit is half a font size, used as padding, and height is one font size, used as a gap.
        // Without zoom, font size 20 gives unit 10 and height 20; size 21 gives unit 10 because
        // the integer division truncates. Android zoom scales both by ZoomVal.
        float unit = 0f;
        int height = 0;
        if (Global.IsAndroidZoom)
        {
            unit = mLabel.font.size * Global.ZoomVal / 2f;
            height = (int)(mLabel.font.size * Global.ZoomVal);
        }
        else
        {
            unit = mLabel.font.size / 2;
            height = mLabel.font.size;
        }

        int lableHeight = GetTipsHeight(); // 图文混排，无法直接获得mLabel.height
        // Background height is the estimated text height plus one unit of padding above and below,
        // e.g. 100 + 2 × 10 = 120.
        float bgHeight = lableHeight + unit * 2;
        if (activeBtns > 0)
        {
            // 调整按钮位置
            float btnHeight = activeBtns / btnGroups.maxPerLine * btnGroups.cellHeight;
            // Rows come from integer division plus one row for a partial line. With maxPerLine 3
            // and 4 buttons, 4/3 = 1 row plus 1 for the remainder gives 2 rows. With label 100,
            // unit 10, height 20 and cellHeight 40, bgHeight becomes 120 + 80 + 20 = 220, and the
            // grid y becomes 80 − 110 − 10 − 10 = −50.
            if (activeBtns > 0 && activeBtns % btnGroups.maxPerLine != 0)
            {
                btnHeight += btnGroups.cellHeight;
            }
            bgHeight += btnHeight + height;
            btnGroups.transform.localPosition = new Vector3(btnGroups.transform.localPosition.x, btnHeight - bgHeight / 2 - unit - 10, btnGroups.transform.localPosition.z);
        }
        // 调整Label位置
        mLabel.pivot = UIWidget.Pivot.Left;
        // With a left pivot the label's position is its vertical centre, so its top edge lands one
        // unit below bgHeight/2. For 220 and 100 this gives y = 60 − 10 = 50.
        mLabel.transform.localPosition = new Vector3(mLabel.transform.localPosition.x, (bgHeight - lableHeight) / 2 - unit, mLabel.transform.localPosition.z);
        // 调整背景大小
		mBg.transform.localScale = new Vector3(mLabel.lineWidth + 40, bgHeight, mBg.transform.localScale.z);
        // Shifts the background right by half of any widening past 230, plus 5: width 320 gives
        // (320−230)/2 + 5 = 50, and width 230 gives 5.
        mBg.transform.localPosition = new Vector3((mLabel.lineWidth-230) / 2+5, mBg.transform.localPosition.y, mBg.transform.localPosition.z);
        // 调整面板位置
        AdjustPos();
    }
    /// <summary>
    /// Estimates text height by wrapping the text, splitting on newlines and multiplying the line
    /// count by one line's height. For example, 5 lines of font size 20 with vertical spacing 4
    /// give 5 × 24 = 120.
    /// </summary>
    private int GetTipsHeight()
    {
        if (Global.IsAndroidZoom)
        {
            string newline = mLabel.font.WrapText(mLabel.text, mLabel.lineWidth / (mLabel.font.size * Global.ZoomVal + mLabel.font.horizontalSpacing), true, true);
            string[] lines = newline.Split(new char[] { '\n' });
            return lines.Length * ((int)(mLabel.font.verticalSpacing + mLabel.font.size * Global.ZoomVal));
        }
        else
        {
            string newline = mLabel.font.WrapText(mLabel.text, mLabel.lineWidth / (mLabel.font.size + mLabel.font.horizontalSpacing), true, true);
            string[] lines = newline.Split(new char[] { '\n' });
            return lines.Length * (mLabel.font.verticalSpacing + mLabel.font.size);
        }
    }

    /// <summary>
    /// Builds the item text. The name comes first in its quality colour, then a star line for type
    /// 7 and types 0–5, then attributes or description, gem and set-bonus sections for equipment, a
    /// job-restriction line and a price chosen by room. Gift-type ids produce empty text.
    /// </summary>
    private void _ConstructItemTip()
    {
        string tipDesc = string.Empty;
        if (mTipId == null || mTipId == string.Empty)
        {
            Global.DebugLogError("没有赋值tipId");
            return;
        }
        string[] vals = mTipId.Split('_');
        int t = int.Parse(vals[0]);
        mType = t;
        int idx = int.Parse(vals[1]);
        if (t == (int)ItemType.IT_Gift)
        {
            tipDesc = string.Empty;
        }
        else
        {
            mUniversalID = new List<int>();
            // The loop reads vals[2] up to the last field. "1_5_77_88" gives [77, 88], and a
            // two-field id leaves the list empty.
            if (vals.Length >= 3)
            {
                for (int i = 3; i <= vals.Length; i++)
                {
                    mUniversalID.Add(int.Parse(vals[i - 1]));
                }
            }
            TItem item = ItemTable.Instance.getItemInfo(t, idx);
            // An unknown item shows an error line with the type and index instead of a tip.
            // UpdateTips still appends the extra text and resizes.
            if (item == null)
            {
                tipDesc = "道具错误" + t.ToString() + " " + idx.ToString();
                mLabel.text = tipDesc;
                return;
            }
            // The colour opened by the quality prefix is closed by the "[-]" that ends the star
            // line below.
            tipDesc += UIManager.Instance.mColorDict[item.mQuality] + item.mName + "\n"; // 第一行 称号的颜色和装备一样
            // 第二行，装备的精炼等级
            if (mType == 7)
            {
                // A strengthen time of 11 or more shows one fixed top-rank label instead of a
                // count.
                if (item.mStrengthenTime >= 11)
                    tipDesc += "极星" + "[-]\n";
                else
                    tipDesc += item.mStrengthenTime + "星" + "[-]\n";
            }
            else if (mType >= 0 && mType <= 5)
            {
                // Equipment levels come in bands of ten with a star count from 1 to 10. For
                // example, 23 gives band (23-1)/10 = 2 and star 3, and 20 gives band 1 and star
                // 10. A strengthen time of 0 gives band 0 and star 0.
                int lev = 0;
                if(item.mStrengthenTime > 0)
                    lev = (item.mStrengthenTime-1)/10;
                int leave = item.mStrengthenTime % 10;
                if(leave == 0 && item.mStrengthenTime > 0)
                    leave = 10;
                // A band with no entry in mStrengthIntToStrDict falls back to the raw strengthen
                // time followed by the star word.
                if (UIManager.Instance.mStrengthIntToStrDict.ContainsKey(lev))
                    tipDesc +=  UIManager.Instance.mStrengthIntToStrDict[lev] + leave.ToString()+ "星" + "[-]\n";
                else
                    tipDesc += item.mStrengthenTime + "星" + "[-]\n";
            }
            // Type 7 shows its description and then its sub-attributes. Other types show main
            // attributes, or the description only when there are none. Attributes whose converted
            // name is empty are skipped.
            if (mType == 7)
            {
                tipDesc += "\n" + item.mDescription + "\n";
                if (item.mSubAttributes.Count > 0)
                {
                    foreach (int subAtt in item.mSubAttributes.Keys)
                    {
                        string magicDesc = MagicAttributeConverter.convertex(subAtt);
                        if (magicDesc != string.Empty)
                        {
                            tipDesc += "\n" + "[ffcf00]" + magicDesc + "[-]" + " " + "[15f158]" + "+" + MagicAttributeConverter.getAttrNum(subAtt, item.mSubAttributes[subAtt])
                                + "[-]";
                        }
                    }
                }
            }
            else
            {
                if (item.mAttributes.Count > 0)
                {
                    foreach (int value in item.mAttributes.Keys)
                    {
                        string tmpDesc = MagicAttributeConverter.convertex(value);
                        if (tmpDesc != string.Empty)
                        {
                            tipDesc += "\n" + "[ffcf00]" + tmpDesc + "[-]" + " " + "[15f158]" + "+" + MagicAttributeConverter.getAttrNum(value, item.mAttributes[value])
                                + "[-]";
                        }
                    }
                }
                else
                {
                    tipDesc += "\n" + item.mDescription;
                }
            }

            // 职业限制
            RoleJob job = RoleJob.RJ_Unknown;

            // The current job comes from the role on the visible MobRoleUI page. Otherwise it
            // stays RJ_Unknown, which turns off red job colouring below and selects the set-bonus
            // lookup for that value.
            MobRoleUI roleUI = (MobRoleUI)UIManager.Instance.getwindowui("MobRoleUI");
            if (roleUI && roleUI.visible)
            {
                Role role = roleUI.GetRoleByCurPage();
                if (role != null)
                {
                    job = (RoleJob)role.mJob;
                }
            }

            if (mType <= 5)
            { // 装备
              // 精华信息
              if (mTipItemRoom == ItemRoom.IR_BAG || mTipItemRoom == ItemRoom.IR_EQUIPED || mTipItemRoom == ItemRoom.IR_EQUIPEDCANLVUP)
              {
                    // mSubItems must be assigned before a tip for these rooms is built, because
                    // its Count is read directly. Each gem lists its attributes, and any positive
                    // extra value from getExtraMagicAttribute is shown as a separate bonus.
                    if (mSubItems.Count > 0)
                    {
                        tipDesc += "\n\n" + "星石";
                        foreach (SubItem sub in mSubItems)
                        {
                            TItem eInfo = ItemTable.Instance.getItemInfo(sub.mItemType, sub.mItemID);
                            tipDesc += "\n" + UIManager.Instance.mStoneColorDict[eInfo.mQuality] + eInfo.mName + "[-]";
                            foreach (int att in eInfo.mAttributes.Keys)
                            {
                                string tmpDesc = MagicAttributeConverter.convertex(att);
                                if (tmpDesc != string.Empty)
                                {
                                    tipDesc += "\n" + tmpDesc + " +" + MagicAttributeConverter.getAttrNum(att, eInfo.mAttributes[att]);
                                    int extraAtt= sub.getExtraMagicAttribute(att);
                                    if (extraAtt > 0)
                                    {
                                        tipDesc += " [15f158]+" + MagicAttributeConverter.getAttrNum(att, extraAtt) + "[-]";
                                    }
                                }
                            }
                        }
                    }
                }
                // Set bonus for equipped tips, counted in mElements for the element type mapped
                // from the job. A count of 2 gives level 0, 3 gives level 1, and 4 or more gives
                // level 2; for example, 3 selects str[1] and mStoneBuffNum[1]. When the job has no
                // mapping, TryGetValue leaves type at the enum's default value. mElements must be
                // assigned for these rooms.
                if( mTipItemRoom == ItemRoom.IR_EQUIPEDCANLVUP || mTipItemRoom == ItemRoom.IR_EQUIPED)
                {
                    string[] str = { "之怒", "祝福", "传承" };
                    int tmp = 0;
                    ItemElementType type = ItemElementType.IET_Unknown;
                    MobStoneManager.Instance.mJobToTypeDict.TryGetValue((int)job, out type);
                    if (mElements.ContainsKey(type))
                    {
                        tmp = mElements[type];
                        if (tmp >= 2)
                        {
                            // Widens the label for the longer bonus line. The next UpdateTips puts
                            // it back to 230.
                            mLabel.lineWidth = 320;
                            int buffLev = 0;
                            string magicSuitName = MobStoneManager.Instance.mBuffNameDict[(int)job];
                            tipDesc += "\n\n";
                            if (tmp >= 4)
                            {
                                buffLev = 2;
                            }
                            else if (tmp >= 3)
                            {
                                buffLev = 1;
                            }
                            tipDesc += MobStoneManager.Instance.mJobColorDict[(int)job];
                            tipDesc += magicSuitName + str[buffLev] + "星石效果+" + MobStoneManager.Instance.mStoneBuffNum[buffLev] + "% " + tmp + "/" + tmp + "[-]\n";
                        }
                    }
                }
            }
            // 职业限制
            uint jobMask = 0; // 用于判断职业门是否全部开启
            // The mask ORs the limitation bits of every job from RJ_Frigate up to value 5. The job
            // line appears only when the item restricts jobs and its limitation differs from this
            // full mask.
            for (RoleJob tmpJob = RoleJob.RJ_Frigate; (int)tmpJob < 6; tmpJob++)
            {
                jobMask |= (uint)RoleJobLimitationChecker.convert(tmpJob);
            }

            if (item.mJobLimitation > 0 && item.mJobLimitation != jobMask)
            {
                tipDesc += "\n" + "职业 ";
                for (RoleJob tmpJob = RoleJob.RJ_Frigate; (int)tmpJob < 6; tmpJob++)
                {
                    if (RoleJobLimitationChecker.check(tmpJob, item.mJobLimitation))
                    {
                        // Allowed jobs are drawn in a warning colour only when the current role's
                        // job is known and is a different job. Otherwise they are drawn in the
                        // neutral colour.
                        if (job != RoleJob.RJ_Unknown && job != tmpJob)
                        {
                            tipDesc += "[ff0000]";
                        }
                        else
                        {
                            tipDesc += "[ffffff]";
                        }
                        tipDesc += LoadData.Instance.m_sShipTypeName[(int)tmpJob] + "[-] ";
                    }
                }
            }
            // 价格
            if (mType == 7) // 神秘商店
            {
				// Type 7 shows an upgrade cost from mBuyPrice instead of a sell or shop price, and
				// only when that cost is positive.
				if (item.mBuyPrice > 0)
					tipDesc += "\n\n" + "升级消耗" + item.mBuyPrice.ToString() + "星力";
            }
            else if (mTipItemRoom == ItemRoom.IR_SHOPBAG || mTipItemRoom == ItemRoom.IR_BAG)
            {
                // The bag sell line multiplies the count by the unit price, e.g. 3 items at 50
                // show 150. Type 15 gets no sell line, matching the use button SetItemFrom gives
                // it instead of sell.
                if (mItemNumber < 1)
                {
                    mItemNumber = 1;
                }
                if (mType != 15)
                {
                    tipDesc += "\n\n" + "售价 " + (mItemNumber * item.mSellPrice).ToString() + "金币";
                }
            }
            else if (mTipItemRoom == ItemRoom.IR_SHOP)
            {
                // Items of type IT_Stone are priced in diamonds through mBuyGoldPrice;
                // everything else uses the gold mBuyPrice.
                if (item.mType == (int)ItemType.IT_Stone)
                {
                    tipDesc += "\n\n" + "价格 " + item.mBuyGoldPrice.ToString() + "钻石";
                }
                else
                {
                    tipDesc += "\n\n" + "价格 " + item.mBuyPrice.ToString() + "金币";
                }
            }
        }
        mLabel.text = tipDesc;
    }

    /// <summary>
    /// The tip id is the display text itself; UpdateTips later turns literal "\n" sequences in it
    /// into line breaks.
    /// </summary>
    private void _ConstructCommonDesc()
    {
        mLabel.text = mTipId;
    }

    /// <summary>
    /// The id is "skillId_requirement". The second field is compared with the account's
    /// mSophisticate. Each requirement gets one colour when met and another when not. A skill id
    /// missing from mPassiveSkills makes the indexer throw.
    /// </summary>
    private void _ConstructPassiveSkillTip()
    {
        string[] vals = mTipId.Split('_');
        int funlimit = int.Parse(vals[1]);
        int skillId = int.Parse(vals[0]);
        TPassiveSkill skillInfo = PassiveSkillTable.Instance.mPassiveSkills[skillId];
        string tipDesc = string.Empty;
        tipDesc = "[ffdd8b]" + skillInfo.mName + "（" + skillInfo.mLevel.ToString() + "级）[-]" + "\n\n"; // 技能的名字和等级
        foreach (MagicAttribute key in skillInfo.mAttributes.Keys)
        {
            string desc = MagicAttributeConverter.convertex((int)key);
            if (desc != string.Empty)
            {
                tipDesc += "[00ff00]" + "提升" + skillInfo.mAttributes[key].ToString() + "点" + desc + "[-]" + "\n\n";
            }
            break; // 只显示第一个属性加成
        }
        tipDesc += "[ffdd8b]" + "升级需求" + "\n"; // 技能的等级需求
        if (GameClient.Instance.MyMainRole.mLevel >= skillInfo.mLevelLimitation)
        {
            tipDesc += "[ffff00]" + "人物等级" + skillInfo.mLevelLimitation.ToString() + "级" + "[-]" + "\n";
        }
        else
        {
            tipDesc += "[e60011]" + "人物等级" + skillInfo.mLevelLimitation.ToString() + "级" + "[-]" + "\n";
        }
        if (GameClient.Instance.MyAccount.mSophisticate >= funlimit)
        {
            tipDesc += "[ffff00]" + "功勋 " + funlimit.ToString() + "[-]";
        }
        else
        {
            tipDesc += "[e60011]" + "功勋 " + funlimit.ToString() + "[-]";
        }
        mLabel.text = tipDesc;
    }

    /// <summary>
    /// The id is a single skill index for the name, level and description. Next-level requirements
    /// come from UIManager's mRoleSkillInfo rather than from the index. An mNextSkillID of −1 adds
    /// the max-level line instead, and with no info at all only the description follows the title.
    /// </summary>
    private void _ConstructRoleSkillTip()
    {
        int skillIndex = int.Parse(mTipId);
        int skillLevel = SkillEffectTable.Instance.GetSkillLvl(skillIndex);
        string skillName = SkillEffectTable.Instance.GetSkillName(skillIndex);
        string skillDes = SkillEffectTable.Instance.GetSkillDes(skillIndex);
        if (UIManager.Instance.mRoleSkillInfo != null)
        {
            RoleSkillInfo nextSkillInfo = UIManager.Instance.mRoleSkillInfo;
            if (nextSkillInfo.mNextSkillID != -1)
            {
                skillDes += "\n[ffdd8b]"+"升级需求"+"\n";
                if (GameClient.Instance.MyMainRole.mLevel >= nextSkillInfo.mLevelLimitation)
                {
                    skillDes += "[ffff00]人物等级" + nextSkillInfo.mLevelLimitation.ToString() + "级[-]\n";
                }
                else
                {
                    skillDes += "[e60011]人物等级" + nextSkillInfo.mLevelLimitation.ToString() + "级[-]\n";
                }
                if (GameClient.Instance.MyAccount.mSophisticate >= nextSkillInfo.mSophisticateLimitation)
                {
                    skillDes += "[ffff00]功勋 " + nextSkillInfo.mSophisticateLimitation.ToString()+"[-]";
                }
                else
                {
                    skillDes += "[e60011]功勋 " + nextSkillInfo.mSophisticateLimitation.ToString()+"[-]";
                }
            }
            else
            {
                skillDes += "\n\n[ffff00]已满级";
            }
        }
        mLabel.text = "[ffdd8b]" + skillName + "（" + skillLevel.ToString() + "级）[-]" + "\n\n";
        mLabel.text += skillDes;
    }

    /// <summary>
    /// Parses the id the same way as item tips, then shows the name, the star line (11 or more
    /// gives the fixed label) and mSellPrice as the conversion value.
    /// </summary>
    private void _ConstructDestinyChangeTip()   // 天蚕
    {
        string tipDesc = string.Empty;
        if (mTipId == null || mTipId == string.Empty)
        {
            Global.DebugLogError("没有赋值tipId");
            return;
        }
        string[] vals = mTipId.Split('_');
        int t = int.Parse(vals[0]);
        mType = t;
        int idx = int.Parse(vals[1]);
        mUniversalID = new List<int>();
        if (vals.Length >= 3)
        {
            for (int i = 3; i <= vals.Length; i++)
            {
                mUniversalID.Add(int.Parse(vals[i - 1]));
            }
        }
        TItem item = ItemTable.Instance.getItemInfo(t, idx);
        // 名字
        tipDesc += UIManager.Instance.mColorDict[item.mQuality] + item.mName + "\n";
        // 精炼
        if (item.mStrengthenTime >= 11)
        {
            tipDesc += "极星" + "[-]\n";
        }
        else
        {
            tipDesc += item.mStrengthenTime + "星" + "[-]\n";
        }
        // 转化
        tipDesc += "可转化为" + item.mSellPrice.ToString() + "点星力";
        mLabel.text = tipDesc;
    }
    /// <summary>
	/// 构造礼品描述(永生塔)
    /// </summary>
    private void _ConstructGiftTip()
    {
        // Leaves the label text alone, because UpdateGiftTips writes it before calling UpdateTips.
        // It only stores the first id field as mUniversalID[0] for the use button.
        if (mTipId == null || mTipId == string.Empty)
        {
            Global.DebugLogError("没有赋值tipId");
            return;
        }
        string[] vals = mTipId.Split('_');
        int idx = int.Parse(vals[0]);
        mUniversalID = new List<int>();
        mUniversalID.Add(idx);
    }
    /// <summary>
    /// Needs mDungeonRewardInfo assigned first. When it is null, an error is logged and the old
    /// text stays. Each reward line appears only for a positive amount. Boss drops are listed only
    /// for quality 3 and above, with spaces removed from the names.
    /// </summary>
    private void _ConstructDungeonRewardDesc()
    {
        if (mDungeonRewardInfo == null)
        {
            Global.DebugLogError("英雄副本找到");
            return;
        }
        string str = "[15f158]"+"通关奖励："+"[-]\n";
        if (mDungeonRewardInfo.mExperience > 0)
        {
            str += "经验 [ffd130]" + mDungeonRewardInfo.mExperience.ToString()+"[-]\n";
        }
        if (mDungeonRewardInfo.mMoney > 0)
        {
            str += "金币 [ffd130]" + mDungeonRewardInfo.mMoney.ToString() + "[-]\n";
        }
        if (mDungeonRewardInfo.mSophisticate > 0)
        {
            str += "功勋 [ffd130]" + mDungeonRewardInfo.mSophisticate.ToString() + "[-]\n";
        }
        if (mDungeonRewardInfo.mCredit > 0)
        {
            str += "声望 [ffd130]" + mDungeonRewardInfo.mCredit.ToString() + "[-]\n";
        }
        if (mDungeonRewardInfo.mDrops.Count > 0)
        {
            str += "[15f158]" + "BOSS掉落：" + "[-]\n";
            foreach (DungeonDropItem d in mDungeonRewardInfo.mDrops)
			{
				TItem item = ItemTable.Instance.getItemInfo ((int)d.mType, d.mID);
				if( item.mQuality >= 3 )
				{
					str += UIManager.Instance.mColorDict[item.mQuality] + item.mName.Replace(" ", string.Empty) + "\n";
				}
            }
        }
        mLabel.text = str;
    }

    /// <summary>
    /// Writes gift text directly. The title takes the colour of gift item index 1's quality, and
    /// the level requirement is coloured by whether the main role meets it. It then sets buttons by
    /// room and follows the same reposition, size, open-event and UpdateTips order as SetItemFrom.
    /// </summary>
    public void UpdateGiftTips(string name, string description, int levelLimitation)
    {
        TItem item = ItemTable.Instance.getItemInfo((int)ItemType.IT_Gift, 1);
        mLabel.text = UIManager.Instance.mColorDict[item.mQuality] + name + "[-]" + "\n\n" + description + "\n\n";
        // 等级限制
        if (GameClient.Instance.MyMainRole.mLevel < levelLimitation)
        {
            mLabel.text += "等级需求：" + "[ff0000]" + levelLimitation.ToString() + "[-]";
        }
        else
        {
            mLabel.text += "等级需求：" + "[00ff00]" + levelLimitation.ToString() + "[-]";
        }
        // 按钮需求
        HideBtnGroup();
        // 永生塔奖励
        if (mTipItemRoom == ItemRoom.IR_MAGIC_SHOP)
        {
            // Magic-shop gifts show buy and cancel. Only-see and no-sell rooms show none, and
            // every other room shows the use button.
            UnityEngine.Transform upGradeBtn = btnGroups.transform.FindChild("10buy");
            UnityEngine.Transform migrateBtn = btnGroups.transform.FindChild("7cancel");
            if (upGradeBtn != null)
            {
                upGradeBtn.gameObject.SetActiveRecursively(true);
            }
            if (migrateBtn != null)
            {
                migrateBtn.gameObject.SetActiveRecursively(true);
            }
        }
		else if (mTipItemRoom == ItemRoom.IR_ONLY_SEE)
		{
			// 抽奖中的物品，没有按钮
		}
		else if( mTipItemRoom == ItemRoom.IR_SHOPBAG_NOSELL )
		{
		//	称号不用显示使用按钮
		}
		else	// 包裹中的道具
		{
            UnityEngine.Transform btnTrans = btnGroups.transform.FindChild("8use");
            if (btnTrans != null)
			{
                btnTrans.gameObject.SetActiveRecursively(true);
			}
		}
        btnGroups.Reposition(); // 更新btn的排版
        UpdateSize(); // 更新背景大小
        PostOpenEvent();
        UpdateTips();
    }

    // 自动添加Tip信息
    private void UpdateTips()
    {
        // A null id skips the rebuild completely, including the size update and the clearing of
        // mExtendDesc.
        if (mTipId == null)
        {
            return;
        }
        // Resetting here keeps a 320 width from a previous set-bonus tip out of the next tip.
        mLabel.lineWidth = 230;
        switch (mTipType)
        {
            case enToolTipType.enTT_Item:
                _ConstructItemTip();
                break;
            case enToolTipType.enTT_PASSIVE_SKILL:
                _ConstructPassiveSkillTip();
                HideBtnGroup(); // 隐藏按钮
                break;
            case enToolTipType.enTT_CommonDesc:
                _ConstructCommonDesc();
                HideBtnGroup(); // 隐藏按钮
                break;
			case enToolTipType.enTT_DunGeonRewardInfo:
				_ConstructDungeonRewardDesc();
				break;
            case enToolTipType.enTT_ROLE_SKILL:
                _ConstructRoleSkillTip();
                HideBtnGroup(); // 隐藏按钮
                break;
            case enToolTipType.enTT_DESTINY_CHANGE:
                _ConstructDestinyChangeTip();
                break;
            case enToolTipType.enTT_Role_Desc:
                // A role id that is missing, or whose description is empty, closes this panel
                // through its object name instead of showing an empty tip.
                int idx = int.Parse(mTipId);
                if (RoleTable.Instance.mRoleInfo.ContainsKey(idx))
                {
                    mLabel.text = RoleTable.Instance.mRoleInfo[idx].mRoleDesc;
                    if (mLabel.text.Length == 0)
                    {
                        UIManager.Instance.CloseUi(name);
                        return;
                    }
                }
                else
                {
                    UIManager.Instance.CloseUi(name);
                    return;
                }
                break;
            case enToolTipType.enTT_Gift:
                _ConstructGiftTip();
                break;
            default:
                return;
        }
        mLabel.text += mExtendDesc;
        // Table text can hold a literal backslash followed by n; this turns each one into a real
        // line break before the height is estimated.
        mLabel.text = mLabel.text.Replace("\\n", "\n");
        UpdateSize();
        // Cleared after use so a one-off addition does not carry into later tips.
        mExtendDesc = string.Empty;
    }

    #region 计算位置
    /// <summary>
    /// Clamps the panel centre so the background stays on screen, treating the origin as the screen
    /// centre. With screen width 960 and background width 260, x is held between −350 and 350; y
    /// works the same way with heights.
    /// </summary>
    private void AdjustPos()									// 处理tip边缘
    {
        float width = mBg.transform.localScale.x;
        float height = mBg.transform.localScale.y;

        float localX = ui.transform.localPosition.x;
        float localY = ui.transform.localPosition.y;

        if (ui.transform.localPosition.x < (width - Global.screenWidth) / 2)
        {
            localX = (width - Global.screenWidth) / 2;
        }
        else if (ui.transform.localPosition.x > (Global.screenWidth - width) / 2)
        {
            localX = (Global.screenWidth - width) / 2;
        }
        if (ui.transform.localPosition.y < (height - Global.screenHeight) / 2)
        {
            localY = (height - Global.screenHeight) / 2;
        }
        else if (ui.transform.localPosition.y > (Global.screenHeight - height) / 2)
        {
            localY = (Global.screenHeight - height) / 2;
        }
        ui.transform.localPosition = new Vector3(localX, localY, ui.transform.localPosition.z);

    }
    #endregion
    #region 内置处理函数
    public override void OpenWindow()
    {
        base.OpenWindow();
        HideBtnGroup();
        // Only the z of the configured open position is used, so the panel keeps that depth while
        // x and y follow the mouse.
        Vector3 mPos = UIManager.Instance.GetOpenUIPosition(name);
        Vector3 point = Input.mousePosition;
        // Converts the mouse pixel position to UI units, then subtracts half the screen to move
        // the origin to the centre. With size 1 on a 960×640 screen, a mouse at (480, 320) maps to
        // (0, 0).
        point.x *= UIManager.Instance.UICamera.orthographicSize;
        point.y *= UIManager.Instance.UICamera.orthographicSize;
        ui.transform.localPosition = point - new Vector3(Global.screenWidth / 2f, Global.screenHeight / 2f, -mPos.z);

        // Buttons and size depend on the tip set before opening. Clamping comes last because
        // SetItemFrom can change the background size.
        SetItemFrom();
        AdjustPos();
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        if (mBtnCallBack != null)
        {
            // A null name tells the callback the panel closed without a button press. Clearing it
            // makes the callback fire at most once.
            mBtnCallBack(null);
            mBtnCallBack = null;
        }
        // Fields are cleared directly rather than through the properties, so no rebuild runs on
        // close.
        mTipId = null; // 清除TIP信息
        mTipType = enToolTipType.enTT_None;
    }

    /// <summary>
    /// Runs the action for the clicked button, then reports the button name to the callback and
    /// closes the panel. The level, dungeon and map checks return early, skipping both, so the
    /// panel stays open. Most branches read mUniversalID[0], so the tip id needs at least three
    /// fields.
    /// </summary>
    public void OnGetChildrenMessage(GameObject childObj)
    {
        if (childObj.name == "0equipbtn")
        {
            // 装备
            if (mUniversalID[0] >= 0)
            {
                // A visible role window takes precedence over the destiny bag when deciding what
                // to equip.
                if (UIManager.Instance.isVisible("MobRoleUI"))
	            {
                    MobRoleUI uPlayer = UIManager.Instance.getwindowui("MobRoleUI") as MobRoleUI;
                    Role role = uPlayer.GetRoleByCurPage();
                    if (role != null)
                    {
                        GameClient.Instance.equipItem(mUniversalID[0], role.mRoleIndex);
                    }
                }
                else if (UIManager.Instance.isVisible("MobDestinyBagUI"))
                {
                    MobDestinyBagUI destinyui = UIManager.Instance.getwindowui("MobDestinyBagUI") as MobDestinyBagUI;
                    RoleDestinyDetail destiny = destinyui.GetRoleByCurPage();
                    if (destiny != null)
                    {
                        GameClient.Instance.equipDestiny(destiny.mRoleIndex, mUniversalID[0], -1);
                    }
                }
            }
        }
        else if (childObj.name == "1unequipbtn")
        {
            // 脱下
            if (mUniversalID[0] >= 0)
            {
                if (UIManager.Instance.isVisible("MobRoleUI"))
                {
					// Unequipping is refused below account level 5. Unlike equip, both windows are
					// checked independently, so each visible one gets a request.
					if(GameClient.Instance.MyAccount.mLevel < 5 )
                    {
						MessageBoxManager.Instance.MessageLabel("等级不足4级，无法卸下装备");
                        return;
                    }
                    MobRoleUI uPlayer = UIManager.Instance.getwindowui("MobRoleUI") as MobRoleUI;
                    Role role = uPlayer.GetRoleByCurPage();
                    if (role != null)
                    {
                        GameClient.Instance.unequipItem(role.mRoleIndex, mType);
                    }
                }
                if (UIManager.Instance.isVisible("MobDestinyBagUI"))
                {
                    MobDestinyBagUI destinyui = UIManager.Instance.getwindowui("MobDestinyBagUI") as MobDestinyBagUI;
                    RoleDestinyDetail destiny = destinyui.GetRoleByCurPage();
                    if (destiny != null)
                    {
                        GameClient.Instance.unequipDestiny(destiny.mRoleIndex, mUniversalID[0]);
                    }
                }
            }
        }
        else if (childObj.name == "3combinebtn")
        {
			if( GameClient.Instance.MyDungeon.IsDungeon )
			{
				MessageBoxManager.Instance.MessageLabel("副本中......");
				return;
				}
			
			// Forging is also refused while the account's map id is 100 or more.
			if( GameClient.Instance.MyAccount.mMapID >= 100)
			{
				MessageBoxManager.Instance.MessageLabel("Boss活动中...");
				return;
			}
			
            // 锻造
            string[] vals = mTipId.Split('_');
            int t = int.Parse(vals[0]);
            int idx = int.Parse(vals[1]);
            TItem item = ItemTable.Instance.getItemInfo(t, idx);

            if (UIManager.Instance.isVisible("MobRoleUI"))
            {
                UIManager.Instance.CloseUi("MobRoleUI");
            }
            UIManager.Instance.OpenUi("MobCombineUI", true);
            
        }
        else if (childObj.name == "2upgradebtn")
        {
            // 升级
            if (UIManager.Instance.isVisible("MobDestinyBagUI"))
            {
                // Upgrade uses the second id, so the tip id needs at least four fields.
                GameClient.Instance.upgradeDestiny(mUniversalID[1]);
            }
        }
        else if (childObj.name == "4changebtn")
        {
            // 天蚕转化
            if (mUniversalID[0] >= 0)
            {
                string[] vals = mTipId.Split('_');
                int t = int.Parse(vals[0]);
                int idx = int.Parse(vals[1]);
                TItem item = ItemTable.Instance.getItemInfo(t, idx);
                if (UIManager.Instance.isVisible("MobDestinyBagUI"))
                {
                    // Quality 4 and above asks for confirmation before converting. Lower qualities
                    // convert at once.
                    if (item.mQuality >= 4)
                    {
                        sMessageBoxInfo box = new sMessageBoxInfo();
                        box.btnText = string.Empty;

                        box.anotherBtnText = "取消";
                        box.text = "您确定要将" + UIManager.Instance.mColorDict[item.mQuality] + item.mName + "[-]" + "转化为星力？";

                        box.type = MessageBoxType.MB_BothWithoutSel;
                        box.callback = ProcessBoxChangeDestiny;
                        MessageBoxManager.Instance.MessageBox(box);
                    }
                    else
                    {
                        GameClient.Instance.destroyDestiny(mUniversalID[0], DestoryDestinyOption.DDO_Green);
                    }
                }
            }
        }
        else if (childObj.name == "5sellbtn")
        {
            Global.DebugLog(mUniversalID[0]+"<=========enTT_DESTINY_CHANGE");
            // 销售
            if (mUniversalID[0] >= 0)
            {
                // Selling always asks first. The answer arrives after this panel has closed, and
                // ProcessBoxCallBack then reads mUniversalID[0] as it is at that moment.
                sMessageBoxInfo box = new sMessageBoxInfo();
                box.btnText = string.Empty;

                box.anotherBtnText = "取消";
                box.text = "您确定要出售此物品？";

                box.type = MessageBoxType.MB_BothWithoutSel;
                box.callback = ProcessBoxCallBack;
                MessageBoxManager.Instance.MessageBox(box);
            }
        }
        else if (childObj.name == "8usebtn")
        {
            // 使用
            GameClient.Instance.useItem(mUniversalID[0]);
        }
		else if(childObj.name == "9challengebtn")
		{
			// Requests entry to the dungeon named in the reward info and closes the dungeon list
			// window.
			GameClient.Instance.MyDungeon.ApplyEnterDungeon( mDungeonRewardInfo.mDungeonID );
			UIManager.Instance.CloseUi("MobYXFBUI");
		}
        // 使用完自动关闭tip面板
        if (mBtnCallBack != null)
        {
            mBtnCallBack(childObj.name);
            mBtnCallBack = null;
        }
        // Closes through the object name, which runs CloseWindow. The callback was already cleared
        // above, so it does not fire a second time with null.
        UIManager.Instance.CloseUi(name);
    }

    /// <summary>
    /// Sells only on the confirm button. The selection flag is not used.
    /// </summary>
    void ProcessBoxCallBack(bool IsClickOk, bool isSelect)
    {
        if (IsClickOk)
        {
            GameClient.Instance.sellItem(mUniversalID[0]);
        }
    }

    /// <summary>
    /// Converts the destiny item only when confirmed, with the same option the low-quality path
    /// uses without asking.
    /// </summary>
    void ProcessBoxChangeDestiny(bool isOk, bool isSelect)
    {
        if (isOk)
        {
            GameClient.Instance.destroyDestiny(mUniversalID[0], DestoryDestinyOption.DDO_Green);
        }
    }

    #endregion
}
