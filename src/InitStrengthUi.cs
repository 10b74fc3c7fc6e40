/*
 * Drives the equipment-strengthening window: a row of up to nine role tags on top, six equipment
 * slots in the middle, and a detail panel for the chosen item. Selection state lives in the shared
 * UIStrengthManager singleton, as the selected role index, slot type and next-level info. This
 * class reads and writes that state and redraws from it. Child widgets report hovers and presses
 * back through the two SendMessage handlers. A one-second coroutine counts down the shared
 * cooldown and refreshes its label while the window is visible.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ObneTra;

public class InitStrengthUi : UiBase {
    public UILabel mTip0;                       //选择框0
    public UILabel mTip1;                       //选择框1
    public UILabel mTip2;                       //选择框2
    public UILabel mTip3;                       //选择框3
    public UILabel mTip4;                       //选择框4
    public UILabel mTip5;                       //选择框5
    public UILabel mTip6;                       //选择框6
    public UILabel mTip7;                       //选择框7
    public UILabel mTip8;                       //选择框8
    public GameObject mArmor;                   //装甲
    public GameObject mWeapon;                  //武器
    public GameObject mHull;                    //船体
    public GameObject mKeel;                    //龙骨
    public GameObject mStatue;                  //船首像
    public GameObject mSailPaddle;              //帆桨
    public GameObject mStrengthItem;            //选中后的装备
    public UILabel mOwner;                      //装备拥有者
    public UILabel mItemInfo;
    public UILabel mCountDown;
    public UILabel mCDLabel;
    public UILabel mClearText;
    public UISprite mClearBtn;
    public UISprite mSelect;
    public UISprite mCritical;
    private UIAtlas mAtlas;
    /// <summary>
    /// Tip labels in role order: the role at index i of MyPlayer.mRoles is shown by mTips[i], so
    /// the Add order in Awake must stay tip0 to tip8.
    /// </summary>
    private List<UILabel> mTips = new List<UILabel>();              //上方人物显示
    /// <summary>
    /// Slot objects; DisPlayEquip and ClearEquipWindow only iterate over it, so the order matters
    /// only for consistency.
    /// </summary>
    private List<GameObject> mEquips = new List<GameObject>();      //装备界面中间显示
    public UISprite mSelectSpr;
    /// <summary>
    /// Depth to restore on the previously selected tag sprite when another tag is chosen;
    /// OpenWindow resets it to 9 and the "tip" case swaps it.
    /// </summary>
    private int mUnSelectDepth;                 //非选中的层级

    /// <summary>
    /// One-time setup: restyles every child label, builds the tip and slot lists, resets role
    /// selection to the first role, asks the server for the cooldown and starts the countdown
    /// coroutine.
    /// </summary>
    private void Awake()
    {
        if (mCritical != null)
        {
            mCritical.enabled = false;
        }
        // 设置字体
        mFont = UIManager.Instance.MyFont;
        mAtlas = mSelect.atlas;
        // Every label under the window gets the shared font and a 12x12 scale, then
        // MakePixelPerfect to snap its size.
        UILabel[] lableList = gameObject.GetComponentsInChildren<UILabel>();
        foreach (var lable in lableList)
        {
            lable.font = mFont;
            lable.transform.localScale = new Vector3(12, 12, 1);
            lable.MakePixelPerfect();
            // All labels start hidden except the one named "warnText"; the display methods enable
            // each label once it has content.
            if (lable.name != "warnText")
            {
                lable.enabled = false;
            }
        }

        mTips.Add(mTip0);
        mTips.Add(mTip1);
        mTips.Add(mTip2);
        mTips.Add(mTip3);
        mTips.Add(mTip4);
        mTips.Add(mTip5);
        mTips.Add(mTip6);
        mTips.Add(mTip7);
        mTips.Add(mTip8);

        mEquips.Add(mArmor);
        mEquips.Add(mHull);
        mEquips.Add(mKeel);
        mEquips.Add(mSailPaddle);
        mEquips.Add(mStatue);
        mEquips.Add(mWeapon);

		// Selects the first role (the player's own entry, which DisPlayWindow labels with the
		// player name).
		UIStrengthManager.Instance.mSelectTipNum = 0;
        mClearBtn.enabled = true;
        mSelect.enabled = false;
        mClearText.text = "[1E90FF]自动消除冷却时间[-]";
        mClearText.enabled = true;
        mCDLabel.text = "[1E90FF]强化冷却时间 [-]";
        // The reply is handled elsewhere; CalColddown only decrements mCDTime, so the value set
        // from this request is what it counts down from.
        GameClient.Instance.getStrengthenItemColddown();
        StartCoroutine(CalColddown());
    }

	/// <summary>
	/// 开启窗口
	/// </summary>
	public override void OpenWindow()
	{
		// Called on each open, unlike Awake; the order here is sort roles, redraw tags, redraw
		// slots, then request detail for one item.
		base.OpenWindow();
        mUnSelectDepth = 9;
        // Sorting first keeps mSelectTipNum and the tag indices pointing at the same role order
        // that DisPlayWindow and DisPlayEquip read.
        GameClient.Instance.sortPlayerRoles();
        DisPlayWindow();
        DisPlayEquip();
        // GetEquipOnRoleInfo falls back to the role's first non-empty equipment and updates
        // mSelectItemPosition, so this request always targets a real slot when the role has any
        // equipment.
        RoleEquipment equipment = UIStrengthManager.Instance.GetEquipOnRoleInfo();
        if (equipment != null)
        {
            GameClient.Instance.getStrengthenItemInfo(equipment.mItemIndex);
        }
        mCDLabel.enabled = true;
        mClearBtn.enabled = true;
        // Shows a zero countdown at once; the coroutine overwrites it with the real mCDTime on its
        // next tick.
        mCountDown.text = UIManager.Instance.GetCountDownTime(0);
        mCountDown.enabled = true;
    }

    /// <summary>
    /// Plays the "Shake" clip on the window and "ShakeScale" on the critical sprite; each part is
    /// skipped when its Animation component or sprite is absent.
    /// </summary>
    public void OnCritical()
    {
        Animation windowAnim = ui.gameObject.GetComponent<Animation>();
        if (windowAnim != null)
        {
            windowAnim.Play("Shake");
        }
        if (mCritical != null)
        {
            Animation spriteAnim = mCritical.GetComponent<Animation>();
            if (spriteAnim != null)
            {
                spriteAnim.Play("ShakeScale");
            }
        }
    }
    /// <summary>
    /// 初始化数据
    /// </summary>
    public void DisPlayWindow()
    {
        mClearBtn.enabled = true;
        int i = 0;
        // One tag per role, in list order; role 0 is captioned with the player name and every
        // other role with its name from RoleTable by mRoleID.
        foreach (Role role in GameClient.Instance.MyPlayer.mRoles)
        {
            mTips[i].transform.parent.gameObject.SetActiveRecursively(true);
            if (i == 0)
            {
                mTips[i].text = "[8B4513]" + GameClient.Instance.MyPlayer.mName + "[-]";
            }
            else
            {
                TRole personData = RoleTable.Instance.mRoleInfo[role.mRoleID];
                mTips[i].text = "[8B4513]" + personData.mName + "[-]";
            }

            // The tag background is the first UISprite under the tag's parent; the selected role
            // gets "tagLabel_S" and every other role gets "tagLabel".
            UISprite selectTip = mTips[i].transform.parent.GetComponentInChildren<UISprite>();
            if (i == UIStrengthManager.Instance.mSelectTipNum)
            {
                //选中状态
                selectTip.spriteName = "tagLabel_S";
            }
            else
            {
                selectTip.spriteName = "tagLabel";
            }
            selectTip.MakePixelPerfect();
            selectTip.enabled = true;

            mTips[i].enabled = true;
            i++;
        }

        // Hides the unused tags; with three roles, tags 3 to 8 are deactivated.
        for (; i < 9; i++)
        {
            mTips[i].transform.parent.gameObject.SetActiveRecursively(false);
        }
    }

    /// <summary>
    /// 清除装备界面
    /// </summary>
    public void ClearEquipWindow()
    {
        // Hides the detail text and owner, keeps the clear text and button visible, and in 3D mode
        // resets every slot and the preview to the placeholder icon.
        mItemInfo.enabled = false;
        if (mOwner != null)
        {
            mOwner.enabled = false;
        }
        mClearText.enabled = true;
        mClearBtn.enabled = true;
        if (GameClient.Instance.isGame3D)
        {
            UILabel name = mStrengthItem.GetComponentInChildren<UILabel>();
            name.enabled = false;
            foreach (GameObject rEquip in mEquips)
            {
                UISprite[] spriteList = rEquip.GetComponentsInChildren<UISprite>();
                UILabel rLabel = rEquip.GetComponentInChildren<UILabel>();
                UIClickButton button = rEquip.GetComponent<UIClickButton>();

                foreach (UISprite rSprite in spriteList)
                {
                    if (rSprite.name == "icon")
                    {
                        //恢复原状
                        rSprite.atlas = mAtlas;
                        rSprite.spriteName = "equipitem";
                    }
                }
                rLabel.text = string.Empty;
                rLabel.enabled = false;
                // The slot's UIClickButton is emptied here (item null, number -1); the
                // UIStrengthHover on the same slot is reset separately in DisPlayEquip.
                button.mItem = null;
                button.mNumber = -1;
            }

            //显示选中装备
            UISprite[] sArray = mStrengthItem.GetComponentsInChildren<UISprite>();
            // Only sprites named "icon" under the preview object are reset; other sprites keep
            // their state.
            foreach (UISprite spr in sArray)
            {
                if (spr.name == "icon")
                {
                    spr.atlas = mAtlas;
                    spr.spriteName = "equipitem";
                    spr.enabled = true;
                }
            }

        }
    }
    /// <summary>
    /// 显示装备
    /// </summary>
    public void DisPlayEquip()
    {
        // First pass blanks all six slots (icons and labels hidden, hover item cleared), so a slot
        // the selected role leaves empty shows nothing from the previous role.
        foreach (GameObject rEquip in mEquips)
        {
            UISprite[] spriteList = rEquip.GetComponentsInChildren<UISprite>();
            foreach (UISprite rSprite in spriteList)
            {
                if (rSprite.name == "icon")
                {
                    rSprite.enabled = false;
                }
            }
            UILabel[] rLabelList = rEquip.GetComponentsInChildren<UILabel>();
            foreach (UILabel rLabel in rLabelList)
            {
                rLabel.enabled = false;
            }
            UIStrengthHover rStrength = rEquip.GetComponent<UIStrengthHover>();
            rStrength.mItem = null;
        }


        //显示人物装备信息
        int index = UIStrengthManager.Instance.mSelectTipNum;
        // Range check on the shared role index; -1 or an index past the role list leaves every
        // slot blank.
        if (index > -1 && index < GameClient.Instance.MyPlayer.mRoles.Count)
        {

            Role role = GameClient.Instance.MyPlayer.mRoles[index];

            foreach (RoleEquipment it in role.mEquipments)
            {
                // Entries with mType or mID of -1 are empty equipment positions and are skipped.
                if (it.mType != -1 && it.mID != -1)
                {
                    TItem rItem = ItemTable.Instance.getItemInfo(it.mType, it.mID);
                    UISprite[] spriteList = null;
                    UILabel[] spriteLabel = null;
                    UIStrengthHover rStrength = null;
                    // The table item's mType chooses the slot: 0 weapon, 1 hull, 2 keel, 3 sail
                    // paddle, 4 armor, 5 statue. Any other value leaves the three lookups null,
                    // and the null check below skips it.
                    switch (rItem.mType)
                    {
                        case 4:
                            {
                                spriteList = mArmor.GetComponentsInChildren<UISprite>();
                                spriteLabel = mArmor.GetComponentsInChildren<UILabel>();
                                rStrength = mArmor.GetComponent<UIStrengthHover>();
                            }
                            break;
                        case 1:
                            {
                                spriteList = mHull.GetComponentsInChildren<UISprite>();
                                spriteLabel = mHull.GetComponentsInChildren<UILabel>();
                                rStrength = mHull.GetComponent<UIStrengthHover>();
                            }
                            break;
                        case 2:
                            {
                                spriteList = mKeel.GetComponentsInChildren<UISprite>();
                                spriteLabel = mKeel.GetComponentsInChildren<UILabel>();
                                rStrength = mKeel.GetComponent<UIStrengthHover>();
                            }
                            break;
                        case 3:
                            {
                                spriteList = mSailPaddle.GetComponentsInChildren<UISprite>();
                                spriteLabel = mSailPaddle.GetComponentsInChildren<UILabel>();
                                rStrength = mSailPaddle.GetComponent<UIStrengthHover>();
                            }
                            break;
                        case 5:
                            {
                                spriteList = mStatue.GetComponentsInChildren<UISprite>();
                                spriteLabel = mStatue.GetComponentsInChildren<UILabel>();
                                rStrength = mStatue.GetComponent<UIStrengthHover>();
                            }
                            break;
                        case 0:
                            {
                                spriteList = mWeapon.GetComponentsInChildren<UISprite>();
                                spriteLabel = mWeapon.GetComponentsInChildren<UILabel>();
                                rStrength = mWeapon.GetComponent<UIStrengthHover>();

								// Only the weapon case requests strengthen info, and only while
								// the manager holds none.
								if (UIStrengthManager.Instance.mItemInfo == null)
								{
									GameClient.Instance.getStrengthenItemInfo(it.mItemIndex);
								}
                            }
                            break;
                    }
                    // Fills the chosen slot: the icon from the item's atlas and picture, the
                    // upgrade-preview sprite hidden, and the "name" label set to quality colour,
                    // item name and strengthen level.
                    if (spriteList != null && spriteLabel != null)
                    {
                        foreach (UISprite rSprite in spriteList)
                        {
                            if (rSprite.name == "icon")
                            {
                                rSprite.atlas = LoadData.Instance.GetAtlasByName(rItem.mPicAtlas);
                                rSprite.spriteName = rItem.mPicName;
                                rSprite.enabled = true;
                            }
                            else if (rSprite.name == "updateImg")
                            {
                                rSprite.enabled = false;
                            }
                        }
                        foreach (UILabel rLabel in spriteLabel)
                        {
                            if (rLabel.name == "name")
                            {
                                // Two lines: the quality-coloured name from mColorDict keyed by
                                // mQuality, then the strengthen count; an item with
                                // mStrengthenTime 3 shows "强化+3".
                                rLabel.text = UIManager.Instance.mColorDict[rItem.mQuality] + rItem.mName + "[-]\n";
                                rLabel.text += "[FF0000]【强化+" + rItem.mStrengthenTime.ToString() + "】[-]";
                                rLabel.enabled = true;
                            }
                        }
                        // Stores the item and its mItemIndex on the hover component; the hover
                        // handler later reads them back to select this slot and request its info.
                        rStrength.mItem = rItem;
                        rStrength.mNumber = it.mItemIndex;
                    }
                }

            }

        }
    }

    /// <summary>
    /// Renders the detail panel for the item in the selected role's selected slot; it relies on
    /// UIStrengthManager.mItemInfo holding that item's next-level data.
    /// </summary>
    public void DisPlayStrength()
    {
        // Returns early when no role, no slot, or no equipment of the selected slot type is found,
        // leaving the panel as it was.
        if (UIStrengthManager.Instance.mSelectTipNum == -1)
        {
            return;
        }
        if (UIStrengthManager.Instance.mSelectItemPosition == -1)
        {
            return;
        }
        RoleEquipment rIt = UIStrengthManager.Instance.GetEquipOnRole();
        if (rIt == null)
        {
            return;
        }
        if (mClearText.enabled == false)
        {
            mClearText.enabled = true;
        }
        TItem rItem = ItemTable.Instance.getItemInfo(rIt.mType, rIt.mID);
        if (mOwner != null)
        {
            mOwner.text = "[8B4513]佩戴者[-]\n[1E90FF]";
            if (UIStrengthManager.Instance.mSelectTipNum == 0)
            {
                mOwner.text += GameClient.Instance.MyPlayer.mName + "[-]";
            }
            else
            {
                // The owner line follows DisPlayWindow's captioning: index 0 is the player, any
                // other index uses the role table name.
                TRole personData = RoleTable.Instance.mRoleInfo[GameClient.Instance.MyPlayer.mRoles[UIStrengthManager.Instance.mSelectTipNum].mRoleID];
                mOwner.text += personData.mName + "[-]";
            }

            mOwner.enabled = true;
        }



        // The large preview icon and its caption are only filled in 3D mode, the same condition
        // ClearEquipWindow uses to reset them.
        if (GameClient.Instance.isGame3D)
        {
            UISprite[] spriteList = mStrengthItem.GetComponentsInChildren<UISprite>();
            UILabel btNum = mStrengthItem.GetComponentInChildren<UILabel>();
            foreach (UISprite rSprite in spriteList)
            {
                if (rSprite.name == "icon")
                {
                    rSprite.atlas = LoadData.Instance.GetAtlasByName(rItem.mPicAtlas);
                    rSprite.spriteName = rItem.mPicName;
                    rSprite.enabled = true;
                }
            }
            btNum.text = UIManager.Instance.mColorDict[rItem.mQuality] + rItem.mName + "[-]\n";
            btNum.text += "[FF0000]【强化+" + rItem.mStrengthenTime + "】[-]";
            btNum.enabled = true;
        }

        // Panel layout: name, current strengthen level, a blank line, then either the max-level
        // notice or the next-level stats followed by the cost.
        mItemInfo.text = UIManager.Instance.mColorDict[rItem.mQuality] + rItem.mName + "[-]\n";
        mItemInfo.text += "[1E90FF]等级 强化" + rItem.mStrengthenTime + "[-]" + "\n\n";
        // An mItemType or mItemID of -1 in the strengthen info means there is no next level.
        if (UIStrengthManager.Instance.mItemInfo.mItemType == -1 || UIStrengthManager.Instance.mItemInfo.mItemID == -1)
        {
            mItemInfo.text += "[1E90FF]已强化到最高等级[-]";
        }
        else
        {
            TItem rNItem = ItemTable.Instance.getItemInfo(UIStrengthManager.Instance.mItemInfo.mItemType, UIStrengthManager.Instance.mItemInfo.mItemID);
            if (rNItem == null)
            {
                mItemInfo.text += "[1E90FF]已强化到最高等级[-]";
            }
            else
            {
                // Only stats present on both the current and next-level item are listed, and only
                // those MagicAttributeConverter can name. The value shown is taken from the
                // next-level item.
                foreach (int attr in rItem.mAttributes.Keys)
                {
                    string tempStr = MagicAttributeConverter.convertex(attr);
                    if (tempStr != string.Empty && rNItem.mAttributes.ContainsKey(attr))
                    {
                        mItemInfo.text += "[1E90FF]" + tempStr + "[-]" + "[32CD32]+" + rNItem.mAttributes[attr].ToString() + "\n";
                    }
                }
                // The cost is read from the strengthen info, not from either item table entry.
                mItemInfo.text += "\n" + "[FF0000]升级费用" + UIStrengthManager.Instance.mItemInfo.mMoney + "游戏币[-]" + "\n";

            }


        }


        mItemInfo.enabled = true;
        
    }

    //接收强化选中和装备选中发送的消息
    private void OnGetStrengthMessage(GameObject childObj)
    {
        if (childObj == null)
        {
            return;
        }
        // Raised by UIStrengthHover.OnPress on one of the six slots; it strengthens the
        // selected-slot equipment and passes the checkbox state (mSelect.enabled) as the second
        // argument.
        switch (childObj.name)
        {
            case "Armor":
            case "Hull":
            case "Keel":
            case "SailPaddle":
            case "Weapon":
            case "Statue":
                {
                    // Uses the slot already chosen by the hover handler, not the pressed object
                    // itself, so a press acts on whatever mSelectItemPosition holds.
                    RoleEquipment equipment = UIStrengthManager.Instance.GetEquipOnRole();
                    if (equipment != null)
                    {
                        if (mSelect.enabled == true)
                        {
                            GameClient.Instance.strengthenItem(equipment.mItemIndex, true, false);
                        }
                        else
                        {
                            GameClient.Instance.strengthenItem(equipment.mItemIndex, false, false);
                        }
                    }
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Raised by slot hovers and by other child controls; it dispatches on the sender's GameObject
    /// name.
    /// </summary>
    private void OnGetChildrenMessage(GameObject childObj)
    {
        if (childObj == null)
        {
            return;
        }
        switch (childObj.name)
        {
            case "Armor":
            case "Hull":
            case "Keel":
            case "SailPaddle":
            case "Weapon":
            case "Statue":
                {
                    UIStrengthHover strengthHover = childObj.GetComponent<UIStrengthHover>();
                    TItem rItem = strengthHover.mItem;
                    if (rItem != null)
                    {
                        // Slot position is stored as the item's type code, the same value
                        // GetEquipOnRole matches against mType, and the item's index is used to
                        // fetch its strengthen info.
                        UIStrengthManager.Instance.mSelectItemPosition = rItem.mType;
                        GameClient.Instance.getStrengthenItemInfo(strengthHover.mNumber);
                    }
                    else
                    {
                        // Hovering an empty slot clears the slot selection, so DisPlayStrength and
                        // the strengthen handlers do nothing until another slot is hovered.
                        UIStrengthManager.Instance.mSelectItemPosition = -1;
                    }
                }
                break;
            case "closeBtn":
                {
                    UIManager.Instance.CloseUi(this.name);
                }
                break;
            case "strengthBtn":
                {
                    RoleEquipment equipment = UIStrengthManager.Instance.GetEquipOnRole();
                    if (equipment != null)
                    {
                        // The upgrade button reads the checkbox from mSelect.enabled, as the
                        // slot press does.
                        if (mSelect.enabled == false)
                        {
                            GameClient.Instance.strengthenItem(equipment.mItemIndex, false, false);
                        }
                        else
                        {
                            GameClient.Instance.strengthenItem(equipment.mItemIndex, true, false);
                        }
                    }
                }
                break;
            case "img":
                {
                    // Toggles the checkbox sprite; its enabled flag is the only checkbox state the
                    // strengthen calls read.
                    if (mSelect.enabled == true)
                    {
                        mSelect.enabled = false;
                    }
                    else
                    {
                        mSelect.enabled = true;
                        mSelect.spriteName = "select";
                        mSelect.MakePixelPerfect();
                    }
                }
                break;
            case "tip":
                {
                    // The role index is the last character of the parent's name: a parent whose
                    // name ends in 4 selects role 4. Only one digit is read, so indices run 0 to
                    // 9.
                    int count = int.Parse(childObj.transform.parent.name.Substring(childObj.transform.parent.name.Length - 1, 1));
                    
                    // Gives the previously selected tag sprite back its saved depth, then saves
                    // this sprite's depth and raises it to 10 so it draws above the others.
                    if (mSelectSpr != null)
                    {
                        mSelectSpr.depth = mUnSelectDepth;
                    }
                    mUnSelectDepth = childObj.GetComponent<UISprite>().depth;
                    childObj.GetComponent<UISprite>().depth = 10;
                    mSelectSpr = childObj.GetComponent<UISprite>();

                    UIStrengthManager.Instance.mSelectTipNum = count;
                    // Resets the slot preference to type 0 (weapon); GetEquipOnRoleInfo below
                    // falls back to the first equipment if the role has no weapon.
                    UIStrengthManager.Instance.mSelectItemPosition = 0;
                    // The redraw order matters: tags first, then the preview is cleared and the
                    // slots are refilled for the new role, and only then is the slot's detail
                    // requested.
                    DisPlayWindow();
                    ClearEquipWindow();
                    DisPlayEquip();
                    RoleEquipment equipment = UIStrengthManager.Instance.GetEquipOnRoleInfo();
                    if (equipment != null)
                    {
                        GameClient.Instance.getStrengthenItemInfo(equipment.mItemIndex);
                    }
                }
                break;
            case "clearBtn":
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Runs for the object's lifetime. Each second it lowers the shared mCDTime by one and clamps
    /// it at 0; from 2 it reads 1, 0, then stays 0.
    /// </summary>
    private IEnumerator CalColddown()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);
            UIStrengthManager.Instance.mCDTime--;
            if (UIStrengthManager.Instance.mCDTime < 0)
            {
                UIStrengthManager.Instance.mCDTime = 0;
            }
            // The countdown keeps running while hidden; only the labels are skipped until the
            // window is visible again.
            if (UIManager.Instance.isVisible(gameObject.name))
            {
                mCDLabel.enabled = true;
                mClearBtn.enabled = true;
                mCountDown.text = UIManager.Instance.GetCountDownTime(UIStrengthManager.Instance.mCDTime);
                mCountDown.enabled = true;
            }
        }
    }
}
