/*
 * Shows a window with one equipment panel per role and a paged grid of bag slots. OpenWindow
 * refreshes the role list from GameClient, requests bag data and builds or reuses the role panels.
 * Bag slots are drawn a few per frame by Update once mSetedSpaceNumber is set to 0 or more. Child
 * buttons and page controls report back to this object through OnGetChildrenMessage and
 * OnPageChanged, which dispatch on the child object's name. The confirmation dialogs for buying
 * bag space and dismissing a role read the slot count and role ID that the click handler stored
 * earlier.
 */
using UnityEngine;
using System.Collections.Generic;
using ObneTra;

public class MobRoleUI : UiBase 
{
    /// <summary>
    /// Template instantiated by DisplayRoleEquip, once for each role that has no panel yet.
    /// </summary>
    public GameObject mEquipPrefab = null;
    public GameObject mEquips = null;
    public GameObject mSpaces = null;
    public GameObject mStrengthTip = null;
    public GameObject mTrainTip = null;
    public GameObject mDestinyTip = null;

    /// <summary>
    /// The five slot arrays run in parallel, indexed by bag slot number, and DisplayRoleBag reads
    /// one entry from each; Update only requests slots 0 to 59.
    /// </summary>
    public UILabel[] mSpaceNumbers = null;
    public UISprite[] mSpacePics = null;
    public UISprite[] mSpaceNumbgs = null;
    public UISprite[] mSpaceColors = null;
    public UISprite[] mSpaceBgs = null;
    /// <summary>
    /// One panel per role, in the same order as mRoles, so DisplaySingleRole can use a role's
    /// position in mRoles as the panel index.
    /// </summary>
    private List<GameObject> mEquipObjList = new List<GameObject>();
    /// <summary>
    /// Panel i is placed at x = -388 + i * 430; for example, i = 2 gives x = 472.
    /// </summary>
    private float mEquipBeginPosX = -388;
    private float mEquipPosY = -220;
    private int mEquipWidth = 430;
    public Bag mItems = null;
    public List<Role> mRoles = null;
    private MobUITauch mEquipTauch = null;
    private MobUITauch mSpaceTauch = null;
    public int mCurRolePage;
    public int mCurSpacePage;
    /// <summary>
    /// -1 means no bag redraw is pending; any value from 0 to 59 makes Update start drawing slots
    /// from that index.
    /// </summary>
    public int mSetedSpaceNumber = -1;
    private bool mFirstLoad;
    /// <summary>
    /// Number sent with the bag-space purchase; it is set when a locked slot is clicked and reset
    /// to -1 when the window opens or closes.
    /// </summary>
    public int mBuySpaceNumber = 0;
    /// <summary>
    /// Maps equipment positions to the "pic" sprites of the panel being filled; it is cleared at
    /// the start of every DisplayOneRoleDetail call.
    /// </summary>
    private Dictionary<int, UISprite> mTempEquipDict = new Dictionary<int, UISprite>();
    /// <summary>
    /// Scale given to the background of a locked slot.
    /// </summary>
    private Vector3 mIconScale = new Vector3(98, 98, 1);
    /// <summary>
    /// Collider size that makes a locked slot clickable; other slots get a zero-size collider.
    /// </summary>
    private Vector3 mVecOne = new Vector3(1, 1, 1);
	/// <summary>
	/// Role chosen for dismissal; it is set by the fireBtn click and read by
	/// ProcessFireRoleCallBack once the dialog is confirmed.
	/// </summary>
	private int mCurSelFireRoleID = -1;

	void Awake (  ) 
	{
        mFont = UIManager.Instance.MyFont;
        // Applies the shared UI font to every label under the window, including inactive children
        // as Unity's default lookup allows.
        UILabel[] labels = gameObject.GetComponentsInChildren<UILabel>();
        foreach (UILabel label in labels)
        {
            label.font = mFont;
        }
	    mCurRolePage = 0;
        mCurSpacePage = 0;
        // The MobUITauch paging components sit on the parents of the equipment and bag containers.
        // Setting their mSendMsgObj to this object is what routes page changes to OnPageChanged.
        mEquipTauch = mEquips.transform.parent.gameObject.GetComponent<MobUITauch>();
        mSpaceTauch = mSpaces.transform.parent.gameObject.GetComponent<MobUITauch>();
        mEquipTauch.mSendMsgObj = gameObject;
        mSpaceTauch.mSendMsgObj = gameObject;
        mFirstLoad = true;
    }

    public override void OpenWindow()
    {
        base.OpenWindow();
        CheckTipsShow();
        mBuySpaceNumber = -1;
        // Registers with UIManager only on the first open; later opens skip this step.
        if (mFirstLoad)
        {
            mFirstLoad = false;
            UIManager.Instance.mRoleUiScript = this;
        }
        // The player's roles are sorted first so that SortRoles and DisplayRoleEquip see them in
        // the sorted order.
        GameClient.Instance.sortPlayerRoles();
        SortRoles();

        GameClient.Instance.getBagData((int)BagType.BT_Bag);
        DisplayRoleEquip();
    }

    public void CheckTipsShow()
    {
        mStrengthTip.SetActiveRecursively(false);
        mTrainTip.SetActiveRecursively(false);
        mDestinyTip.SetActiveRecursively(false);
    }

    public override void CloseWindow()
    {
        mBuySpaceNumber = -1;
        mSetedSpaceNumber = -1;
        base.CloseWindow();
    }

    /// <summary>
    /// Returns null when the page index falls outside mRoles. Callers such as the fireBtn and
    /// equip-click handlers use the result without a null check.
    /// </summary>
    public Role GetRoleByCurPage()
    {
        if (mCurRolePage >= 0 && mCurRolePage < mRoles.Count)
        {
            return mRoles[mCurRolePage];
        }
        return null;
    }

    public void SortRoles()
    {
        // Keeps a reference to the player's own list rather than a copy, so later changes to
        // MyPlayer.mRoles appear here.
        mRoles = GameClient.Instance.MyPlayer.mRoles;
    }

    public void DisplaySingleRole(Role role)
    {
        // Finds the role's position by matching mRoleID and redraws the panel at that same index.
        for (int i = 0; i < mRoles.Count; ++i )
        {
            if (role.mRoleID == mRoles[i].mRoleID)
            {
                DisplayOneRoleDetail(role, mEquipObjList[i]);
            }
        }
    }

    /// <summary>
    /// Assumes mRoles holds at least MyPlayer.mRoleNum entries, because it reads mRoles[i] for
    /// every i below that count.
    /// </summary>
    public void DisplayRoleEquip()
    {
        int roleNumber = GameClient.Instance.MyPlayer.mRoleNum;
        int tempCount = 0;
        for (int i = 0; i < roleNumber; ++i)
        {
            tempCount++;
            // An existing panel is reused and only its contents are refreshed; a new panel is
            // created only past the end of the list.
            if (i < mEquipObjList.Count)
            {
                DisplayOneRoleDetail(mRoles[i], mEquipObjList[i]);
            }
            else
            {
                Vector3 vec = new Vector3(mEquipBeginPosX + i * mEquipWidth, mEquipPosY);
                GameObject obj = Instantiate(mEquipPrefab,
                        vec, Quaternion.identity) as GameObject;
                Transform trans = obj.transform;
                // Setting localPosition after reparenting places the panel in the container's own
                // coordinates.
                trans.parent = mEquips.transform;
                trans.localScale = new Vector3(1f, 1f, 1f);
                trans.localPosition = vec;
                obj.layer = 8;
                obj.name = "space" + i.ToString();
                // Click messages from the new panel's buttons are routed to OnGetChildrenMessage
                // on this window.
                MobUIClickButton[] btn = obj.GetComponentsInChildren<MobUIClickButton>();
                for (int j = 0; j < btn.Length; ++j)
                {
                    btn[j].mSendMessageObj = gameObject;
                }
                mEquipObjList.Add(obj);
                DisplayOneRoleDetail(mRoles[i], obj);
            }
        }

        int count = mEquipObjList.Count;
        // tempCount ends equal to roleNumber. Panels beyond it belong to roles that no longer
        // exist and are destroyed. Removing from the end keeps the remaining RemoveAt indices
        // valid; for example, with 4 panels and 2 roles, panels 3 and then 2 are removed.
        if (tempCount < mEquipObjList.Count)
        {
            for (int j = mEquipObjList.Count - 1; j >= tempCount; --j)
            {
                GameObject tempObj = mEquipObjList[j];
                mEquipObjList.RemoveAt(j);
                Destroy(tempObj);
            }
        }


        // Page count matches the role count, and the view always returns to the first role.
        mEquipTauch.PageCount = roleNumber;
        mCurRolePage = 0;
        mEquipTauch.CurPage = 0;
        mEquipTauch.SwitchToNextPage(0);
    }

    private static Dictionary<string, int> dl;

    /// <summary>
    /// Fills one role panel. Labels are matched by name, and equipment sprites are matched by their
    /// parent's name "equipN". The role's equipment is then placed into those sprites. Throws if
    /// the role ID is missing from RoleTable.
    /// </summary>
    private void DisplayOneRoleDetail(Role roleinfo, GameObject obj)
    {
        TRole trole = RoleTable.Instance.mRoleInfo[roleinfo.mRoleID];
        UILabel[] labels = obj.GetComponentsInChildren<UILabel>();
        UISprite[] sprites = obj.GetComponentsInChildren<UISprite>();
        // Fill ratio of the experience bar. A max of -1 leaves it full; for example, 150 current
        // out of 300 max gives 0.5. It uses the main role's experience for every panel.
        float num = 1f;
        if (GameClient.Instance.MyMainRole.mMaxExperience != -1)
        {
            num = (float)GameClient.Instance.MyMainRole.mCurExperience / (float)GameClient.Instance.MyMainRole.mMaxExperience;
        }
        foreach (UILabel label in labels)
        {
            label.font = mFont;

            if (label.name == null)
                continue;

            // The name-to-case table is static, built on first use and shared by every window
            // instance.
            if (dl == null)
            {
                dl = new Dictionary<string, int>(9);
                dl.Add("rolename", 0);
                dl.Add("level", 1);
                dl.Add("joblabel", 2);
                dl.Add("lifelabel", 3);
                dl.Add("skilllabel", 4);
                dl.Add("phylabel", 5);
                dl.Add("spelabel", 6);
                dl.Add("maglabel", 7);
                dl.Add("explabel", 8);
            }

            int num2;
            // Labels whose names are not in the table keep their existing text.
            if (!dl.TryGetValue(label.name, out num2))
                continue;

            switch (num2)
            {
                case 0:
                    // Role ID 0 shows the player's own name instead of the role table name. The
                    // [RRGGBB]...[-] wrappers are NGUI color markup.
                    if (roleinfo.mRoleID == 0)
                    {
                        label.text = "[FFFFFF]" + GameClient.Instance.MyPlayer.mName + "[-]";
                    }
                    else
                    {
                        label.text = "[FFFFFF]" + trole.mName + "[-]";
                    }
                    label.enabled = true;
                    label.MakePixelPerfect();
                    break;

                case 1:
                    // The level comes from the account, not from the role, so every panel shows
                    // the same level.
                    label.text = "[FFFFFF]" + GameClient.Instance.MyAccount.mLevel.ToString() + "级[-]";
                    label.enabled = true;
                    label.MakePixelPerfect();
                    break;

                case 2:
                    label.text = "[000000]职业 [-]" + "[000000]" + LoadData.Instance.m_sShipTypeName[roleinfo.mJob] + "[-]";
                    label.enabled = true;
                    label.MakePixelPerfect();
                    break;

                case 3:
                    label.text = "[000000]生命 [-]" + "[000000]" + roleinfo.mLife.ToString() + "[-]";
                    label.enabled = true;
                    label.MakePixelPerfect();
                    break;

                case 4:
                    label.text = "[000000]技能 [-]" + "[000000]" + SkillEffectTable.Instance.GetSkillName(roleinfo.mSkillID) + "[-]";
                    label.enabled = true;
                    label.MakePixelPerfect();
                    break;

                case 5:
                    label.text = "[000000]力量 [-]" + "[000000]" + roleinfo.mCommand.ToString() + "[-]";
                    label.enabled = true;
                    label.MakePixelPerfect();
                    break;

                case 6:
                    label.text = "[000000]绝技 [-]" + "[000000]" + roleinfo.mBlood.ToString() + "[-]";
                    label.enabled = true;
                    label.MakePixelPerfect();
                    break;

                case 7:
                    label.text = "[000000]智力 [-]" + "[000000]" + roleinfo.mWise.ToString() + "[-]";
                    label.enabled = true;
                    label.MakePixelPerfect();
                    break;

                case 8:
                    label.text = "[000000]" + GameClient.Instance.MyMainRole.mCurExperience.ToString() + "/" + GameClient.Instance.MyMainRole.mMaxExperience.ToString() + "[-]";
                    label.enabled = true;
                    label.MakePixelPerfect();
                    break;

                default:
                    break;
            }
        }

        // Each "pic" sprite starts cleared and unclickable, and is then registered under its
        // equipment position. Slots left without equipment stay blank.
        mTempEquipDict.Clear();
        foreach (UISprite sp in sprites)
        {
            if (sp.name == "pic")
            {
                sp.atlas = null;
                MobUIClickButton btn = sp.GetComponent<MobUIClickButton>();
                if (btn != null)
                {
                    btn.mSendMessageObj = gameObject;
                }
                // Reached even when the button lookup returned null.
                btn.clickEnabled = false;
                // The parent name must be "equip" followed by an integer, or int.Parse throws. For
                // example, "equip2" gives index 2, which maps to the weapon position.
                int nindex = int.Parse(sp.gameObject.transform.parent.name.Replace("equip", string.Empty));
                switch (nindex)
                {
                    case 0:
                        mTempEquipDict[(int)EquipmentPosition.EP_Armor] = sp;
                        break;
                    case 1:
                        mTempEquipDict[(int)EquipmentPosition.EP_Hull] = sp;
                        break;
                    case 2:
                        mTempEquipDict[(int)EquipmentPosition.EP_Weapon] = sp;
                        break;
                    case 3:
                        mTempEquipDict[(int)EquipmentPosition.EP_Statue] = sp;
                        break;
                    case 4:
                        mTempEquipDict[(int)EquipmentPosition.EP_Keel] = sp;
                        break;
                    case 5:
                        mTempEquipDict[(int)EquipmentPosition.EP_SailPaddle] = sp;
                        break;
                }
            }
            else if (sp.name == "color")
            {
                sp.enabled = false;
            }
            else if (sp.name == "roleImg")
            {
                DungeonIcon dicon = sp.gameObject.GetComponent<DungeonIcon>();
                if (dicon == null)
                {
                    dicon = sp.gameObject.AddComponent<DungeonIcon>();
                }
                // Role 0 gets DungeonID -1 rather than its own ID.
                if (roleinfo.mRoleID == 0)
                {
                    dicon.DungeonID = -1;
                }
                else
                {
                    dicon.DungeonID = roleinfo.mRoleID;
                }
                dicon.TableType = DungeonIcon.enTableType.eet_role_ex2d;
            }
            else if (sp.name == "slider")
            {
                UIFilledSprite usp = (UIFilledSprite)sp;
                usp.fillAmount = num;
                usp.enabled = true;
            }
            else if (sp.name == "attrBtn")
            {

            }
            else if (sp.name == "fireBtn")
            {
                // The dismiss button is hidden for role 0 and shown for all other roles, which
                // matches the fireBtn click handler refusing role 0.
                if (roleinfo.mRoleID == 0)
                {
                    sp.transform.parent.gameObject.SetActiveRecursively(false);
                }
                else
                {
                    sp.transform.parent.gameObject.SetActiveRecursively(true);
                }
            }
        }

        foreach (RoleEquipment roleEquipment in roleinfo.mEquipments)
        {
            // Only entries with a valid ID and type, and whose type matches a registered slot, are
            // drawn. Equipment in positions without a matching sprite is skipped.
            if (roleEquipment.mID != -1 && roleEquipment.mType != -1 && mTempEquipDict.ContainsKey(roleEquipment.mType))
            {
                UISprite temp = mTempEquipDict[roleEquipment.mType];
                temp.enabled = true;
                UIManager.Instance.OnCreateIconBackgroundColor(temp, roleEquipment.mType, roleEquipment.mID);
                DungeonIcon icon = temp.gameObject.GetComponent<DungeonIcon>();
                if (icon == null)
                {
                    icon = temp.gameObject.AddComponent<DungeonIcon>();
                }
                icon.icon = temp;
                // Equipment TableIDs use the form type_id_type; for example, type 3 and ID 17 give
                // "3_17_3". Bag slots use the item index as the third part instead.
                icon.TableID = roleEquipment.mType.ToString() + "_" + roleEquipment.mID.ToString() + "_" + roleEquipment.mType.ToString();
                icon.mDungeonID = roleEquipment.mItemIndex;
                icon.mSubItems = roleEquipment.mSubItems;
                icon.mElements = roleEquipment.mElements;
                icon.TableType = DungeonIcon.enTableType.ett_item;
                // Only slots that received equipment become clickable again.
                temp.gameObject.GetComponent<MobUIClickButton>().clickEnabled = true;
            }
        }
    }

    public void InitBagSpaceData()
    {
    }

    public void OnPageChanged(GameObject childObj)
    {
        MobUITauch tauch = childObj.GetComponent<MobUITauch>();
        if (childObj.name == "spacePanel")
        {
            // The stored page is the absolute value of CurPage, so a CurPage of -2 selects index
            // 2.
            mCurSpacePage = Mathf.Abs(tauch.CurPage);
        }
        else if (childObj.name == "rolePanel")
        {
            mCurRolePage = Mathf.Abs(tauch.CurPage);
        }
    }

    /// <summary>
    /// Draws one bag slot, starting from the empty look. Shows a locked slot if the index is at or
    /// beyond mItems.mItemNum, otherwise the item's icon, quality color and count. Expects spacenum
    /// to be valid for all five slot arrays and mItems to be loaded.
    /// </summary>
    public void DisplayRoleBag(int spacenum)
    {
        UISprite sp = mSpacePics[spacenum];
        DungeonIcon icon = sp.gameObject.GetComponent<DungeonIcon>();
        MobUIClickButton btn = sp.GetComponent<MobUIClickButton>();
        btn.mSendMessageObj = gameObject;
        UISprite bg = mSpaceBgs[spacenum];
        UISprite num1bg = mSpaceNumbgs[spacenum];
        UISprite col = mSpaceColors[spacenum];
        UILabel num = mSpaceNumbers[spacenum];

        sp.enabled = false;
        icon.enabled = false;
        col.depth = 4;
        col.gameObject.active = false;
        num1bg.enabled = false;
        bg.spriteName = "Mob_SpaceBoard";
        bg.MakePixelPerfect();
        num.enabled = false;

        BoxCollider com = sp.GetComponent<BoxCollider>();
        // A zero-size collider keeps empty and filled slots from receiving clicks; only the locked
        // branch restores a real size.
        com.size = Vector3.zero;
        btn.mNumber = 1;
        btn.mBagLock = false;
        // With 40 unlocked slots, for example, indices 40 to 59 are drawn as locked. Their click
        // then starts a space purchase instead of showing tips.
        if (spacenum >= mItems.mItemNum)
        {
            bg.spriteName = "lock";
            bg.transform.localScale = mIconScale;
            sp.atlas = null;
            com.size = mVecOne;
            if (btn != null)
            {
                btn.mBagLock = true;
            }
        }
        else if (mItems.mItems.ContainsKey(spacenum) 
            && mItems.mItems[spacenum].mType != -1
            && mItems.mItems[spacenum].mID != -1)
        {
            int id = mItems.mItems[spacenum].mID;
            int type = mItems.mItems[spacenum].mType;
            if (type == (int)ItemTable.eType.Fragment)
            {
                // For fragment items, the table lookup uses ID 1; the result is used here only for
                // the quality color.
                id = 1;
            }
            TItem titem = ItemTable.Instance.getItemInfo(type, id);
            col.gameObject.active = true;
            col.spriteName = "Mob_Color" + titem.mQuality.ToString();
            col.enabled = true;
            col.MakePixelPerfect();

            sp.enabled = true;
            icon.enabled = true;
            icon.icon = sp;
            icon.mDungeonID = mItems.mItems[spacenum].mItemIndex;
            icon.TableID = mItems.mItems[spacenum].mType.ToString() + "_"
                + mItems.mItems[spacenum].mID.ToString() + "_" 
                + mItems.mItems[spacenum].mItemIndex.ToString();
            icon.mSubItems = mItems.mItems[spacenum].mSubItems;
            icon.mElements = mItems.mItems[spacenum].mElements;
            icon.TableType = DungeonIcon.enTableType.ett_item;
            // The count badge appears only for stacks larger than one, while mNumber is always set
            // to the real count.
            if (mItems.mItems[spacenum].mItemNum > 1)
            {
                num1bg.enabled = true;
                num.text = "[daeaee]"+ mItems.mItems[spacenum].mItemNum.ToString()+"[-]";
                num.enabled = true;
                num.MakePixelPerfect();
            }
            btn.mNumber = mItems.mItems[spacenum].mItemNum;
        }
        else
        {
            sp.atlas = null;
            icon.enabled = false;
        }
    }

    void Update()
    {
        // Draws two slots per frame, advancing mSetedSpaceNumber after each one. Starting from 0,
        // the frames draw slots 0 and 1, then 2 and 3, and so on; after slot 59 the value returns
        // to -1, ending the sweep after 30 frames.
        if (mSetedSpaceNumber >= 0 && mSetedSpaceNumber < 60)
        {
            DisplayRoleBag(mSetedSpaceNumber);
            // At slot 0, the bag pager is set to 5 pages and refreshed at the current page, and
            // the UI-opened guide event is posted.
            if (mSetedSpaceNumber == 0)
            {
                mSpaceTauch.PageCount = 5;
                mSpaceTauch.UpdateCurSlot(0, mCurSpacePage);
                GuidProcesser.instance.PostEvent(GuidProcesser.GuidEventType.ui_openfinish, name, gameObject);
            }
            if (mSetedSpaceNumber == 59)
            {
                mSetedSpaceNumber = -1;
            }
            else
            {
                mSetedSpaceNumber++;
            }
            DisplayRoleBag(mSetedSpaceNumber);
            if (mSetedSpaceNumber == 59)
            {
                mSetedSpaceNumber = -1;
            }
            else
            {
                mSetedSpaceNumber++;
            }
        }
    }

    /// <summary>
    /// Asks the player to confirm the diamond cost. On confirmation, ProcessBoxCallBack sends
    /// mBuySpaceNumber as stored by the last locked-slot click.
    /// </summary>
    public void ProcessBuyItemSpace(int usemoney, int buynumber)
    {
        sMessageBoxInfo messageinfo = new sMessageBoxInfo();
        messageinfo.btnText = string.Empty;
        messageinfo.anotherBtnText = "取消";
        messageinfo.text = "您确定要花费" + usemoney + "钻石开启" + buynumber + "个背包空间？";
        messageinfo.type = MessageBoxType.MB_BothWithoutSel;
        messageinfo.callback = new ProcessBoxCallBack(ProcessBoxCallBack);
        MessageBoxManager.Instance.MessageBox(messageinfo);
    }

    void ProcessBoxCallBack(bool IsClickOk, bool isSelect)
    {
        if (IsClickOk)
        {
            // Sent only when the player confirms; cancelling leaves the request unsent.
            GameClient.Instance.useGoldMoney(UseGoldMoneyTarget.UGMT_BuyBagNum, 0, mBuySpaceNumber);
        }
    }

	void ProcessFireRoleCallBack( bool isClickOk, bool isSelect )
	{
		// Does nothing if no role has been chosen since mCurSelFireRoleID was initialized.
		if( isClickOk && mCurSelFireRoleID != -1 )
		{
			GameClient.Instance.dismissRole( mCurSelFireRoleID );
		}
	}
	
    /// <summary>
    /// Receives clicks from child buttons and branches on the clicked object's name. The branches
    /// close or open other windows, move pages, show tips, sort the bag, open the shop or confirm
    /// dismissing a role.
    /// </summary>
    public void OnGetChildrenMessage(GameObject childObj)
    {
        if (childObj.name == "closeBtn")
        {
            UIManager.Instance.CloseUi(name);
        }
        else if (childObj.name == "destinyBtn")
        {
            UIManager.Instance.CloseUi(name);
            UIManager.Instance.OpenUi("MobDestinyBagUI", true);
        }
        else if (childObj.name == "trainBtn")
        {
            UIManager.Instance.CloseUi(name);
            UIManager.Instance.OpenUi("MobPeiYangUI", true);
        }
        else if (childObj.name == "strengthBtn")
        {
            UIManager.Instance.CloseUi(name);
            UIManager.Instance.OpenUi("MobStrengthUI", true);
        }
        else if (childObj.name == "nextPage")
        {
            // nextPage sends -1 and prePage sends 1 to the equipment pager.
            mEquipTauch.SwitchToNextPage(-1, true);
        }
        else if (childObj.name == "prePage")
        {
            mEquipTauch.SwitchToNextPage(1, true);
        }
        else if (childObj.name == "pic")
        {
            // The tips window opens at the end of this branch even when the lookup returns null.
            // Only the locked-slot and missing-icon cases return early.
            UiBase tipsWindow = UIManager.Instance.getwindowui("MobTipsUI");
            if (tipsWindow != null)
            {
                MobUIClickButton btn = childObj.GetComponent<MobUIClickButton>();
                if (btn != null && btn.mBagLock)
                {
                    // The parent name must be "space" followed by an integer. Clicking slot 45,
                    // for example, stores 46 and requests its cost; the window state is left for
                    // the reply to handle.
                    int spaceIndex = int.Parse(childObj.transform.parent.name.Replace("space", string.Empty));
                    mBuySpaceNumber = spaceIndex + 1;
                    GameClient.Instance.getUseGoldMoneyInfo(UseGoldMoneyTarget.UGMT_BuyBagNum, 0, mBuySpaceNumber);
                    return;
                }
                MobTipsUI tips = tipsWindow as MobTipsUI;
                tips.TipType = MobTipsUI.enToolTipType.enTT_Item;
                DungeonIcon icon = childObj.GetComponent<DungeonIcon>();
                if (icon == null)
                {
                    return;
                }
                tips.mItemNumber = btn.mNumber;
                tips.TipId = icon.TableID;
                // Bag items are told apart from equipped items by their parent's name. For bag
                // items, the first two parts of the TableID give the item type and ID that the
                // branches below test.
                if (childObj.transform.parent.name.Contains("space"))
                {
                    string[] idParts = icon.TableID.Split(new char[] { '_' });
                    int itemType = int.Parse(idParts[0]);
                    int itemId = int.Parse(idParts[1]);
                    if (itemType == 11)
                    {
                        tips.mTipItemRoom = MobTipsUI.ItemRoom.IR_BAGCANLVUP;
                        UIManager.Instance.mCurCombineItemIndex = -1;
                        UIManager.Instance.mCurCombinePaperIndex = icon.mDungeonID;
                        UIManager.Instance.mCurCombinePlayerRoleID = -1;
                    }
                    else if (itemType == 13)
                    {
                        tips.TipType = MobTipsUI.enToolTipType.enTT_Gift;
                        tips.TipId = icon.mDungeonID.ToString();
                        tips.mTipItemRoom = MobTipsUI.ItemRoom.IR_BAG_CANUSE;
                        GameClient.Instance.getGiftInfo(itemId);
                    }
                    else if (itemType == 12 && itemId == 1003)
                    {
                        if (GameClient.Instance.MyAccount.mLevel < 20)
                        {
                            tips.mTipItemRoom = MobTipsUI.ItemRoom.IR_BAG_NOSELL;
                        }
                        else
                        {
                            tips.mTipItemRoom = MobTipsUI.ItemRoom.IR_BAG;
                            tips.mSubItems = icon.mSubItems;
                            tips.mElements = icon.mElements;
                        }
                    }
                    else
                    {
                        tips.mTipItemRoom = MobTipsUI.ItemRoom.IR_BAG;
                        tips.mSubItems = icon.mSubItems;
                        tips.mElements = icon.mElements;
                    }
                }
                else if (childObj.transform.parent.name.Contains("equip"))
                {
                    DungeonIcon equipIcon = childObj.GetComponent<DungeonIcon>();
                    // Records the current page's role in UIManager before the tips window opens.
                    // This throws if the page has no role.
                    Role curRole = GetRoleByCurPage();
                    UIManager.Instance.mCurCombinePlayerIndex = curRole.mRoleIndex;
                    UIManager.Instance.mCurCombinePlayerRoleID = curRole.mRoleID;
                    if (equipIcon != null)
                    {
                        GameClient.Instance.getCombineItemInfo(equipIcon.mDungeonID, -1);
                    }
                    tips.mTipItemRoom = MobTipsUI.ItemRoom.IR_EQUIPED;
                    tips.mSubItems = equipIcon.mSubItems;
                    tips.mElements = equipIcon.mElements;
                }
            }
            UIManager.Instance.OpenUi("MobTipsUI", true);
        }
        else if (childObj.name == "sortBtn")
        {
            GameClient.Instance.sortBag(BagType.BT_Bag);
        }
        else if (childObj.name == "shopBtn")
        {
            // Accounts below level 7 get a message, and the shop stays closed.
            if (GameClient.Instance.MyAccount.mLevel < 7)
            {
                MessageBoxManager.Instance.MessageLabel("等级不足7级，商店还未开启");
                return;
            }
            UIManager.Instance.CloseUi(name);
            GameClient.Instance.openShop((int)ShopType.ST_HerroShop);
        }
        else if (childObj.name == "fireBtn")
        {
            Role temp = GetRoleByCurPage();
            // Role 0 cannot be dismissed. For any other role, its ID is stored and a confirmation
            // is shown that calls ProcessFireRoleCallBack.
            if (temp.mRoleID == 0)
            {
                return;
            }
            TRole ttemp = RoleTable.Instance.mRoleInfo[temp.mRoleID];

            mCurSelFireRoleID = temp.mRoleID;

            sMessageBoxInfo messageinfo = new sMessageBoxInfo();
            messageinfo.btnText = string.Empty;
            messageinfo.anotherBtnText = "取消";
            messageinfo.text = "[e5f3f2]您确定要让[-][ffd130]" + ttemp.mName + "[-][e5f3f2]离队吗？";
            messageinfo.type = MessageBoxType.MB_BothWithoutSel;
            messageinfo.callback = new ProcessBoxCallBack(ProcessFireRoleCallBack);
            MessageBoxManager.Instance.MessageBox(messageinfo);
        }
        else if (childObj.name == "attrBtn")
        {
            UIManager.Instance.OpenUi("MobPropertyUI", true);
        }
    }
}
