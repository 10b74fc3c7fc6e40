/*
 * Runs the destiny bag window, which has a paged grid of unequipped destiny items and one page per
 * role showing that role's destiny slots. OpenWindow asks GameClient for the bag and for every
 * role's details. DisplaySpaces builds the grid from mItems, and DisplayRoleDetail builds the role
 * pages from mRolesDetail; both reuse pooled page objects kept by page index and destroy any pages
 * beyond the current count. Child buttons send their clicks to OnGetChildrenMessage, which acts on
 * the GameObject name. A one-key conversion records mCurChangeType, shows a confirmation box and
 * clears UIManager's mCanChangeDestiny flag; ProcessBoxCallBack then either sends destroyDestiny
 * or, on cancel, sets the flag back.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ObneTra;

/// <summary>
/// 命运背包界面
/// </summary>
public class MobDestinyBagUI : UiBase 
{
    /// <summary>
    /// The parent of mEquips carries the MobUITauch pager for the role pages; Awake looks it up
    /// there.
    /// </summary>
    public GameObject mEquipPrefab; //角色装备预设
    public GameObject mEquips; //角色装备
    public GameObject mSpacePrefab; //格子预设
    public GameObject mSpaces; //格子
    public GameObject mBtns;
    public GameObject mGreenBtn;
    public GameObject mBlueBtn;
    public GameObject mPurpleBtn;
    public GameObject mSoulBtn;
    /// <summary>
    /// Cells per grid page; DisplaySpaces maps page i, cell j to item i * 8 + j.
    /// </summary>
    private int mMaxPerPage = 8; //一页最大格子数
    /// <summary>
    /// Grid page i is placed at x = 75 + i * 430, so page 2 sits at x = 935, with y fixed at 10.
    /// </summary>
    private float mSpaceBeginPosX = 75; //起始格子偏移
    private float mSpacePosY = 10; //格子偏移
    private int mSpaceWidth = 430; //格子宽度
    /// <summary>
    /// Role page i is placed at x = -368 + i * 450, so page 1 sits at x = 82, with y fixed at -200,
    /// scaled to 0.9.
    /// </summary>
    private float mEquipBeginPosX = -368;
    private float mEquipPosY = -200;
    private int mEquipWidth = 450;
    /// <summary>
    /// Keyed by page index and kept across calls, so an existing page object is reused instead of
    /// instantiated again.
    /// </summary>
    private Dictionary<int, GameObject> mSpaceObjDict = new Dictionary<int, GameObject>(); //格子字典
    private Dictionary<int, GameObject> mRoleObjDict = new Dictionary<int, GameObject>(); //角色字典
    public List<Item> mItems; //星命列表
    public List<RoleDestinyDetail> mRolesDetail; //角色星命装备列表
    /// <summary>
    /// Keyed by mRoleIndex, not by page index, and rebuilt by each DisplayRoleDetail;
    /// DisplayCurSelRoleDetail reads it.
    /// </summary>
    private Dictionary<int, GameObject> mEquipObjDict;
    /// <summary>
    /// Inner keys are the numbers parsed from the cell object names, so they must run 0..Count-1
    /// for the drawing loop.
    /// </summary>
    private Dictionary<int, Dictionary<int, GameObject>> mGameObjDict; //当前格子中每一个物件的字典，首索引为所在页数
    /// <summary>
    /// Index into mRolesDetail, taken as the absolute value of the pager's CurPage.
    /// </summary>
    public int mCurSelPage; //当前选择页
    private MobUITauch mEquipTauch;
    public UIAtlas mAtlas;

    /// <summary>
    /// Stays null if no child label is named numberLabel, and then UpdateDestinyNum does nothing.
    /// </summary>
    private UILabel mNumberLabel; //星力数量

    //一键转化类型
    public enum ChangeDestinyType
    {
        CDT_Unknown,
        CDT_GREEN_ALL,
        CDT_BLUE_ALL,
        CDT_PURPLE_ALL,
        CDT_NOUSE_ALL,
        CDT_PURPLE_SINGLE,
        CDT_ORANGE_SINGLE,
    }
    /// <summary>
    /// Set just before the confirmation box opens and read by ProcessBoxCallBack, so it holds only
    /// the latest pending conversion.
    /// </summary>
    public ChangeDestinyType mCurChangeType;

    // Use this for initialization
    void Awake()
    {
        mFont = UIManager.Instance.MyFont;
        // Every child label gets the shared font, and the label named numberLabel is kept for the
        // fragment count.
        UILabel[] labels = this.gameObject.GetComponentsInChildren<UILabel>();
        foreach (UILabel label in labels)
        {
            label.font = mFont;
            if (label.name == "numberLabel")
            {
                mNumberLabel = label;
            }
        }
        // The lists start empty, so DisplaySpaces can draw one empty page before any data is
        // stored.
        mItems = new List<Item>();
        mRolesDetail = new List<RoleDestinyDetail>();
        mEquipTauch = mEquips.transform.parent.gameObject.GetComponent<MobUITauch>();
        // Points the role pager's messages at this window.
        mEquipTauch.mSendMsgObj = this.gameObject;
    }

    public override void OpenWindow()
    {
        base.OpenWindow();
        //请求获取命运背包数据
        GameClient.Instance.getDestinyBagData(0);

        //请求获取所有角色装备详细情况-1为全部
        GameClient.Instance.getRoleDestinyDetail(-1);

        // Every opening starts on the first role page and clears any conversion lock left over
        // from an earlier opening.
        mCurSelPage = 0;
        UIManager.Instance.mCanChangeDestiny = true;
    }

    public override void CloseWindow()
    {
        // Hides every grid sprite and label, so a reopened window shows no old items until
        // DisplaySpaces turns them on again.
        UISprite[] sprites = mSpaces.GetComponentsInChildren<UISprite>();
        foreach (UISprite sprite in sprites)
        {
            sprite.enabled = false;
        }
        UILabel[] labels = mSpaces.GetComponentsInChildren<UILabel>();
        foreach (UILabel label in labels)
        {
            label.enabled = false;
        }
        base.CloseWindow();
    }

    /// <summary>
    /// 显示格子中物件
    /// </summary>
    public void DisplaySpaces()
    {
        UpdateDestinyNum();
        mGameObjDict = new Dictionary<int, Dictionary<int, GameObject>>();
        // Counts whole pages, and the loop builds count + 1 pages: 9 items give count 1 and two
        // pages, 8 items also give two pages with the second one empty, and 0 items give one empty
        // page.
        int count = mItems.Count / mMaxPerPage;
        MobUITauch mobTauh = mSpaces.transform.parent.gameObject.GetComponent<MobUITauch>();
        int n = 0;
        for (int i = 0; i <= count; i++)
        {
            n++;
            // Only page indexes that have no pooled object are instantiated.
            if (!mSpaceObjDict.ContainsKey(i))
            {
                Vector3 pos = new Vector3(mSpaceBeginPosX + i * mSpaceWidth, mSpacePosY, 0);
                GameObject newgameobj = Instantiate(mSpacePrefab, pos, Quaternion.identity) as GameObject;
                Transform tran = newgameobj.transform;
                tran.parent = mSpaces.transform;
                tran.localScale = new Vector3(1, 1, 1);
                // The same position is set again as localPosition after parenting, so the
                // placement is relative to mSpaces.
                tran.localPosition = pos;
                newgameobj.layer = 8;
                newgameobj.name = "space" + i.ToString();
                mSpaceObjDict[i] = newgameobj;
            }
            Dictionary<int, GameObject> temp = new Dictionary<int, GameObject>();
            MobUIClickButton[] btns = mSpaceObjDict[i].GetComponentsInChildren<MobUIClickButton>();
            foreach (MobUIClickButton btn in btns)
            {
                // The cell index comes from the cell object's name with "space" removed, so
                // "space3" becomes 3; a name that is not numeric after removal makes Int32.Parse
                // throw.
                temp[Int32.Parse(btn.transform.parent.name.Replace("space", string.Empty))] = btn.transform.parent.gameObject;
                // Cell clicks go to OnGetChildrenMessage.
                btn.mSendMessageObj = this.gameObject;
            }
            mGameObjDict[i] = temp;
        }

        //删除无用格子
        if (n < mSpaceObjDict.Count)
        {
            for (int i = mSpaceObjDict.Count - 1; i >= n; i--)
            {
                Destroy(mSpaceObjDict[i]);
                mSpaceObjDict.Remove(i);
            }
        }

        for (int i = 0; i < mGameObjDict.Count; i++)
        {
            for (int j = 0; j < mGameObjDict[i].Count; j++)
            {
                // Page 1, cell 3 maps to item 11; any index past the end of mItems is drawn as an
                // empty cell.
                int index = i * mMaxPerPage + j;
                UISprite[] sprites = mGameObjDict[i][j].GetComponentsInChildren<UISprite>();
                UILabel[] labels = mGameObjDict[i][j].GetComponentsInChildren<UILabel>();
                if (index < mItems.Count)
                {
                    // info is used below without a null check, so each item's type and ID must
                    // exist in ItemTable.
                    TItem info = ItemTable.Instance.getItemInfo(mItems[index].mType, mItems[index].mID);
                    foreach (UISprite sprite in sprites)
                    {
                        // Every sprite is enabled first, and the numbg and effect branches then
                        // decide their own visibility.
                        sprite.enabled = true;
                        if (sprite.name == "pic")
                        {
                            DungeonIcon icon = sprite.gameObject.GetComponent<DungeonIcon>();
                            if (icon == null)
                            {
                                icon = sprite.gameObject.AddComponent<DungeonIcon>();
                            }
                            icon.icon = sprite;
                            // The tip key is "type_id_itemIndex"; role slots add the slot number,
                            // which gives four parts instead of three.
                            icon.TableID = mItems[index].mType.ToString() + "_" + mItems[index].mID.ToString() + "_" + mItems[index].mItemIndex.ToString();
                            icon.TableType = DungeonIcon.enTableType.ett_item;

                            // The collider is added if missing and enabled here, which makes the
                            // picture clickable; empty cells disable it.
                            BoxCollider bc = sprite.gameObject.GetComponent<BoxCollider>();
                            if (bc == null)
                            {
                                bc = sprite.gameObject.AddComponent<BoxCollider>();
                            }
                            bc.enabled = true;

                            MobUIClickButton button = sprite.gameObject.GetComponent<MobUIClickButton>();
                            string tempName = info.mPicName;
                            // Pictures whose name begins with "721" get a tint instead of white:
                            // quality 5 and quality 4 each have their own colour, and every other
                            // quality shares a third. DisplayOneRoleDetail applies the same rule.
                            if (tempName.Substring(0, 3) == "721")
                            {
                                button.m_bWhiteColor = false;
                                if (info.mQuality == 5)
                                {
                                    button.mOrgColor = new Color32(255, 181, 0, 240);
                                }
                                else if (info.mQuality == 4)
                                {
                                    button.mOrgColor = new Color32(191, 57, 255, 240);
                                }
                                else
                                {
                                    button.mOrgColor = new Color32(55, 121, 255, 240);
                                }
                            }
                            else
                            {
                                button.m_bWhiteColor = true;
                                button.mOrgColor = Color.white;
                            }
                        }
                        else if (sprite.name == "numbg")
                        {
                            //显示数量时启用
                            if (mItems[index].mItemNum > 1)
                            {
                                sprite.enabled = true;
                            }
                            else
                            {
                                sprite.enabled = false;
                            }
                        }
                        else if (sprite.name == "effect")
                        {
                            sprite.enabled = true;
                        }
                    }
                    foreach (UILabel label in labels)
                    {
                        label.font = mFont;
                        if (label.name == "name")
                        {
                            // mColorDict, keyed by quality, supplies the colour prefix that "[-]"
                            // closes.
                            label.text = UIManager.Instance.mColorDict[info.mQuality] + info.mName + "[-]";
                            label.enabled = true;
                            label.MakePixelPerfect();
                        }
                        if (label.name == "num")
                        {
                            if (mItems[index].mItemNum > 1)
                            {
                                label.text = "[daeaee]" + mItems[index].mItemNum.ToString() + "[-]";
                                label.enabled = true;
                                label.MakePixelPerfect();
                            }
                            else
                            {
                                label.enabled = false;
                            }
                        }
                    }
                }
                else
                {
                    foreach (UISprite sprite in sprites)
                    {
                        sprite.enabled = true;
                        if (sprite.name == "pic")
                        {
                            // Clearing the atlas blanks the picture of an unused cell.
                            sprite.atlas = null;
                            BoxCollider bc = sprite.gameObject.GetComponent<BoxCollider>();
                            if (bc != null)
                            {
                                bc.enabled = false;
                            }
                        }
                        else if (sprite.name == "numbg")
                        {
                            sprite.enabled = false;
                        }
                        else if (sprite.name == "effect")
                        {
                            sprite.enabled = false;
                        }
                    }
                    foreach (UILabel label in labels)
                    {
                        label.enabled = false;
                    }
                }
            }
        }
        // Matches the count + 1 pages built above.
        mobTauh.PageCount = count + 1;
        mobTauh.UpdateCurSlot(0, 0);
        // Reports that the grid has finished building, using the window's name.
        GuidProcesser.instance.PostEvent(GuidProcesser.GuidEventType.ui_openfinish, this.name, this.gameObject);
    }

    public void OnPageChanged(GameObject childObj)
    {
        MobUITauch tauch = childObj.GetComponent<MobUITauch>();
        // The nextPage button moves the pager by -1, so CurPage can be negative; Abs turns it into
        // a list index, for example -2 into 2.
        mCurSelPage = Mathf.Abs(tauch.CurPage);
    }

    public RoleDestinyDetail GetRoleByCurPage()
    {
        // Returns null when the page has no role, such as when the list is empty.
        if (mCurSelPage < mRolesDetail.Count)
        {
            return mRolesDetail[mCurSelPage];
        }
        return null;
    }

    //将上阵英雄放在前面
    public void SortRoles()
    {
        // Makes a stable partition: roles in the current formation come first in their existing
        // order, then all the others. Call it before DisplayRoleDetail so the page order follows
        // it.
        List<RoleDestinyDetail> tempList1 = new List<RoleDestinyDetail>();
        List<RoleDestinyDetail> tempList2 = new List<RoleDestinyDetail>();
        List<RoleDestinyDetail> tempList3 = new List<RoleDestinyDetail>();
        FormationInfo curFormations = null;
        foreach (FormationInfo it in GameClient.Instance.MyPlayer.CurFormation.mFormations)
        {
            // If several formations match the current ID, the last one is used.
            if (it.mFormationID == GameClient.Instance.MyPlayer.CurFormation.mCurFormationID)
            {
                curFormations = it;
            }
        }

        foreach (RoleDestinyDetail info in mRolesDetail)
        {
            // Membership is checked by role index among the formation's keys.
            if (curFormations.mRoleInFormation.ContainsKey(info.mRoleIndex))
            {
                tempList1.Add(info);
            }
            else
            {
                tempList2.Add(info);
            }
        }
        foreach (RoleDestinyDetail info in tempList1)
        {
            tempList3.Add(info);
        }
        foreach (RoleDestinyDetail info in tempList2)
        {
            tempList3.Add(info);
        }
        mRolesDetail = tempList3;
    }

    public void DisplayRoleDetail()
    {
        // Rebuilt on every call, so keys of roles that are gone do not remain.
        mEquipObjDict = new Dictionary<int, GameObject>();
        int count = mRolesDetail.Count;
        int n = 0;
        // Builds one page per role; an empty list builds none, and the trim below removes every
        // pooled page.
        for (int i = 0; i < count; i++)
        {
            n++;
            if (!mRoleObjDict.ContainsKey(i))
            {
                Vector3 pos = new Vector3(mEquipBeginPosX + i * mEquipWidth, mEquipPosY, 0);
                GameObject newgameobj = Instantiate(mEquipPrefab, pos, Quaternion.identity) as GameObject;
                Transform tran = newgameobj.transform;
                tran.parent = mEquips.transform;
                tran.localScale = new Vector3(0.9f, 0.9f, 1);
                tran.localPosition = pos;
                newgameobj.layer = 8;
                newgameobj.name = "space" + i.ToString();
                // Buttons are wired only when a page is first created; pooled pages keep their
                // earlier wiring.
                MobUIClickButton[] btns = newgameobj.GetComponentsInChildren<MobUIClickButton>();
                foreach (MobUIClickButton btn in btns)
                {
                    btn.mSendMessageObj = this.gameObject;
                }
                mRoleObjDict[i] = newgameobj;
            }
            mEquipObjDict[mRolesDetail[i].mRoleIndex] = mRoleObjDict[i];
            DisplayOneRoleDetail(mRolesDetail[i], mRoleObjDict[i]);
        }

        //删除无用格子
        if (n < mRoleObjDict.Count)
        {
            for (int i = mRoleObjDict.Count - 1; i >= n; i--)
            {
                Destroy(mRoleObjDict[i]);
                mRoleObjDict.Remove(i);
            }
        }
        // Resets the pager to page 0 without changing mCurSelPage.
        mEquipTauch.PageCount = count;
        mEquipTauch.CurPage = 0;
        mEquipTauch.SwitchToNextPage(0, false);
        GuidProcesser.instance.PostEvent(GuidProcesser.GuidEventType.ui_openfinish, mEquipTauch.name, mEquipTauch.gameObject);
    }


    //重新刷新当前选择角色详细
    public void DisplayCurSelRoleDetail()
    {
        // Expects DisplayRoleDetail to have run on the current mRolesDetail, with mCurSelPage in
        // range; otherwise the index or the key lookup throws.
        DisplayOneRoleDetail(mRolesDetail[mCurSelPage], mEquipObjDict[mRolesDetail[mCurSelPage].mRoleIndex]);
    }
    
    //更新星命数量 一键转化后
    public void UpdateDestinyNum()
    {
        if (mNumberLabel != null)
        {
            // Shows the account's destiny fragment count.
            mNumberLabel.text = "[ff7200]星力 " + GameClient.Instance.MyAccount.mDestinyFragmentNum.ToString() + "[-]";
            mNumberLabel.MakePixelPerfect();
        }
    }

    public void DisplayOneRoleDetail(RoleDestinyDetail info, GameObject obj)
    {
        Role curRole = null;
        // Finds the player's role by mRoleIndex, and the last match wins; if none matches, the
        // page is left as it was.
        foreach (Role it in GameClient.Instance.MyPlayer.mRoles)
        {
            if (it.mRoleIndex == info.mRoleIndex)
            {
                curRole = it;
            }
        }
        if (curRole == null)
        {
            return;
        }
        TRole curRoleInfo = RoleTable.Instance.mRoleInfo[curRole.mRoleID];
        UILabel[] labels = obj.GetComponentsInChildren<UILabel>();
        UISprite[] sprites = obj.GetComponentsInChildren<UISprite>();

        foreach (UILabel label in labels)
        {
            label.font = mFont;
            if (label.name == "rolename")
            {
                // Role ID 0 shows the player's own name, and any other ID shows the name from
                // RoleTable.
                if (curRole.mRoleID == 0)
                {
                    label.text = "[e5f3f2]" + GameClient.Instance.MyPlayer.mName + "[-]";
                }
                else
                {
                    label.text = "[e5f3f2]" + curRoleInfo.mName + "[-]";
                }
                label.enabled = true;
                label.MakePixelPerfect();
            }
        }

        Dictionary<int, GameObject> tempObj = new Dictionary<int, GameObject>();
        foreach (UISprite sprite in sprites)
        {
            if (sprite.name == "pic")
            {
                // Slots are keyed by the number in their parent's name with "equip" removed, so
                // "equip2" becomes 2. Each picture is blanked and made unclickable here, so only
                // opened, filled slots turn clicking back on.
                tempObj[Int32.Parse(sprite.gameObject.transform.parent.name.Replace("equip", string.Empty))] = sprite.gameObject;
                sprite.atlas = null;
                sprite.transform.GetComponent<MobUIClickButton>().clickEnabled = false;
            }
            else if (sprite.name == "roleImg")
            {
                // The portrait icon takes the role ID as its table key.
                DungeonIcon icon = sprite.gameObject.GetComponent<DungeonIcon>();
                if (icon == null)
                {
                    icon = sprite.gameObject.AddComponent<DungeonIcon>();
                }
                icon.icon = sprite;
                icon.mDungeonID = curRole.mRoleID;
                icon.TableID = curRole.mRoleID.ToString();
                icon.mAdjustSize = false;
                icon.TableType = DungeonIcon.enTableType.ett_formationheadicon;
            }
        }

        //是否有正在使用的命运
        Dictionary<int, Item> tempDestiny = new Dictionary<int, Item>();
        foreach (Item it in info.mDestiny)
        {
            // Equipped items are keyed by slot position; a later item in the same position
            // replaces an earlier one.
            tempDestiny[it.mPosition] = it;
        }

        //更新星命状态
        for (int i = 0; i < tempObj.Count; i++)
        {
            // Slots below mDestinyOpened are open: with a value of 3, slots 0 to 2 are drawn as
            // open and slot 3 and above as locked.
            if (i < info.mDestinyOpened)
            {
                UILabel[] tempLabels = tempObj[i].transform.parent.gameObject.GetComponentsInChildren<UILabel>();
                foreach (UILabel it in tempLabels)
                {
                    if (it.name == "equiplevel")
                    {
                        // Open slots show no unlock-level text.
                        it.text = string.Empty; ;
                    }
                }

                if (tempDestiny.ContainsKey(i))
                {
                    TItem tItem = ItemTable.Instance.getItemInfo(tempDestiny[i].mType, tempDestiny[i].mID);
                    // If ItemTable has no entry, the slot stays blank and unclickable from the
                    // reset above.
                    if (tItem != null)
                    {
                        MobUIClickButton btn = tempObj[i].GetComponent<MobUIClickButton>();
                        btn.mSendMessageObj = this.gameObject;
                        btn.clickEnabled = true;
                        DungeonIcon icon = tempObj[i].GetComponent<DungeonIcon>();
                        if (icon == null)
                        {
                            icon = tempObj[i].AddComponent<DungeonIcon>();
                        }
                        icon.icon = tempObj[i].GetComponent<UISprite>();
                        // The tip key is "type_id_slot_itemIndex", which adds the slot number to
                        // the grid's format.
                        icon.TableID = tempDestiny[i].mType.ToString() + "_" + tempDestiny[i].mID.ToString() + "_" + i.ToString() + "_" + tempDestiny[i].mItemIndex.ToString();
                        icon.TableType = DungeonIcon.enTableType.ett_item;

                        string tempName = tItem.mPicName;
                        if (tempName.Substring(0, 3) == "721")
                        {
                            btn.m_bWhiteColor = false;
                            if (tItem.mQuality == 5)
                            {
                                btn.mOrgColor = new Color32(255, 181, 0, 240);
                            }
                            else if (tItem.mQuality == 4)
                            {
                                btn.mOrgColor = new Color32(191, 57, 255, 240);
                            }
                            else
                            {
                                btn.mOrgColor = new Color32(55, 121, 255, 240);
                            }
                        }
                        else
                        {
                            btn.m_bWhiteColor = true;
                            btn.mOrgColor = Color.white;
                        }
                    }
                }
                else
                {
                    //display sthing else
                    UISprite tempSprite = tempObj[i].GetComponent<UISprite>();
                    // An open but empty slot shows the board sprite from mAtlas.
                    tempSprite.atlas = mAtlas;
                    tempSprite.spriteName = "Mob_SpaceBoard";
                    tempSprite.depth = 0;
                    tempSprite.MakePixelPerfect();
                }
            }
            else
            {
                UILabel[] tempLabels = tempObj[i].transform.parent.gameObject.GetComponentsInChildren<UILabel>();
                foreach(UILabel it in tempLabels)
                {
                    if (it.name == "equiplevel")
                    {
                        // mDestinyOpenLevel must have an entry at each locked slot index; a slot
                        // with value 30 reads "30级\n开启" in red.
                        int v = info.mDestinyOpenLevel[i];
                        it.text = "[cd1926]" + v.ToString() + "级\n开启";
                        it.MakePixelPerfect();
                        it.enabled = true;
                    }
                }
                UISprite[] tempSprites = tempObj[i].transform.parent.gameObject.GetComponentsInChildren<UISprite>();
                foreach (UISprite it in tempSprites)
                {
                    if (it.name == "pic")
                    {
                        // Locked slots show the lock sprite in the picture.
                        it.atlas = mAtlas;
                        it.spriteName = "destinylock";
                        it.depth = 0;
                        it.MakePixelPerfect();
                    }
                }
            }
        }
    }

    //一键转化回调函数
    private void ProcessBoxCallBack(bool IsClickOk, bool isSelect)
    {
        // On OK, sends one destroyDestiny request matching mCurChangeType, and only the four *_ALL
        // values send anything. The flag stays cleared after OK; only cancel sets it back here.
        if (IsClickOk)
        {
            if (mCurChangeType == ChangeDestinyType.CDT_GREEN_ALL)
            {
                GameClient.Instance.destroyDestiny(-1, DestoryDestinyOption.DDO_Green);
            }
            else if (mCurChangeType == ChangeDestinyType.CDT_BLUE_ALL)
            {
                GameClient.Instance.destroyDestiny(-1, DestoryDestinyOption.DDO_Blue);
            }
            else if (mCurChangeType == ChangeDestinyType.CDT_PURPLE_ALL)
            {
                GameClient.Instance.destroyDestiny(-1, DestoryDestinyOption.DDO_Purple);
            }
            else if (mCurChangeType == ChangeDestinyType.CDT_NOUSE_ALL)
            {
                GameClient.Instance.destroyDestiny(-1, DestoryDestinyOption.DDO_NoUsage);
            }
        }
        else
        {
            UIManager.Instance.mCanChangeDestiny = true;
        }
    }

    private bool checkCanChange()
    {
        // Blocks the player only when all three conditions hold; for example, level 45 without VIP
        // passes.
        if (GameClient.Instance.MyAccount.mVipLevel < 1 && GameClient.Instance.MyAccount.mLevel < 40 && GameClient.Instance.MyAccount.mTempVipLevel == 0)
        {
            MessageBoxManager.Instance.MessageLabel("一键转化需要VIP1或者40级以上才能使用");
            return false;
        }
        return true;
    }

    public void OnGetChildrenMessage(GameObject childObj)
    {
        // Each click is routed by the name of the child that sent it.
        if (childObj.name == "closeBtn")
        {
            UIManager.Instance.CloseUi(this.name);
        }
        else if (childObj.name == "changegreenbtn")
        {
            // The level and VIP check runs before the lock is looked at, so a refused click leaves
            // the flag unchanged.
            if (!checkCanChange())
            {
                return;
            }
            // While a confirmation is pending the flag is false, so further clicks open no second
            // box.
            if (UIManager.Instance.mCanChangeDestiny)
            {
                sMessageBoxInfo info = new sMessageBoxInfo();
                info.text = "您确定要一键转化所有绿色星命？";
                info.btnText = string.Empty;
                info.anotherBtnText = "取消";
                info.type = MessageBoxType.MB_BothWithoutSel;
                info.callback = ProcessBoxCallBack;
                mCurChangeType = ChangeDestinyType.CDT_GREEN_ALL;
                MessageBoxManager.Instance.MessageBox(info);
                UIManager.Instance.mCanChangeDestiny = false;
            }
        }
        else if (childObj.name == "changebluebtn")
        {
            if (!checkCanChange())
            {
                return;
            }
            if (UIManager.Instance.mCanChangeDestiny)
            {
                sMessageBoxInfo info = new sMessageBoxInfo();
                info.text = "您确定要一键转化所有蓝色星命？";
                info.btnText = string.Empty;
                info.anotherBtnText = "取消";
                info.type = MessageBoxType.MB_BothWithoutSel;
                info.callback = ProcessBoxCallBack;
                mCurChangeType = ChangeDestinyType.CDT_BLUE_ALL;
                MessageBoxManager.Instance.MessageBox(info);
                UIManager.Instance.mCanChangeDestiny = false;
            }
        }
        else if (childObj.name == "changepurplebtn")
        {
            if (!checkCanChange())
            {
                return;
            }
            if (UIManager.Instance.mCanChangeDestiny)
            {
                sMessageBoxInfo info = new sMessageBoxInfo();
                info.text = "您确定要一键转化所有紫色星命？";
                info.btnText = string.Empty;
                info.anotherBtnText = "取消";
                info.type = MessageBoxType.MB_BothWithoutSel;
                info.callback = ProcessBoxCallBack;
                mCurChangeType = ChangeDestinyType.CDT_PURPLE_ALL;
                MessageBoxManager.Instance.MessageBox(info);
                UIManager.Instance.mCanChangeDestiny = false;
            }
        }
        else if (childObj.name == "changeexpbtn")
        {
            // Converting the dust stones skips checkCanChange, so the VIP and level gate does not
            // apply to it.
            if (UIManager.Instance.mCanChangeDestiny)
            {
                sMessageBoxInfo info = new sMessageBoxInfo();
                info.text = "您确定要一键转化所有星尘石？";
                info.btnText = string.Empty;
                info.anotherBtnText = "取消";
                info.type = MessageBoxType.MB_BothWithoutSel;
                info.callback = ProcessBoxCallBack;
                mCurChangeType = ChangeDestinyType.CDT_NOUSE_ALL;
                MessageBoxManager.Instance.MessageBox(info);
                UIManager.Instance.mCanChangeDestiny = false;
            }
        }
        else if (childObj.name == "getBtn")
        {
            // Opening divination needs level 25; otherwise a message appears and the window stays
            // open.
            if (GameClient.Instance.MyAccount.mLevel < 25)
            {
                MessageBoxManager.Instance.MessageLabel("等级不足25级，无法占卜。");
                return;
            }
            UIManager.Instance.CloseUi(this.name);
            UIManager.Instance.OpenUi("MobGetDestinyUI", true);
        }
        else if (childObj.name == "trainBtn")
        {
            UIManager.Instance.CloseUi(this.name);
            UIManager.Instance.OpenUi("MobPeiYangUI", true);
        }
        else if (childObj.name == "strengthBtn")
        {
            UIManager.Instance.CloseUi(this.name);
            UIManager.Instance.OpenUi("MobStrengthUI", true);
        }
        else if (childObj.name == "nextPage")
        {
            // nextPage moves the pager by -1 and prePage by +1.
            mEquipTauch.SwitchToNextPage(-1, true);
        }
        else if (childObj.name == "prePage")
        {
            mEquipTauch.SwitchToNextPage(1, true);
        }
        else if (childObj.name == "roleBtn")
        {
            UIManager.Instance.CloseUi(this.name);
            UIManager.Instance.OpenUi("MobRoleUI", true);
        }
        else if (childObj.name == "pic")
        {
            // A tip opens only if the MobTipsUI window exists and the clicked picture carries a
            // DungeonIcon.
            UiBase tempwindowui = UIManager.Instance.getwindowui("MobTipsUI");
            if (tempwindowui != null
                && childObj.GetComponent<DungeonIcon>() != null)
            {
                MobTipsUI ui = tempwindowui as MobTipsUI;
                ui.TipType = MobTipsUI.enToolTipType.enTT_Item;
                ui.TipId = childObj.GetComponent<DungeonIcon>().TableID;
                // A parent name containing "space" marks a grid item as unequipped, and "equip"
                // marks a role slot item as equipped; any other name leaves mTipItemRoom at its
                // earlier value.
                if (childObj.transform.parent.name.Contains("space"))
                {
                    ui.mTipItemRoom = MobTipsUI.ItemRoom.IR_DEST_UNEQUIPED;
                }
                else if (childObj.transform.parent.name.Contains("equip"))
                {
                    ui.mTipItemRoom = MobTipsUI.ItemRoom.IR_DEST_EQUIPED;
                }
                UIManager.Instance.OpenUi("MobTipsUI", true);
            }
        }
    }
}
