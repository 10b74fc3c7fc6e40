/*
 * Drives one inventory or equipment slot: it finds its child sprites, shows an item tooltip on
 * hover, handles presses and double-clicks, and accepts drops from other slots. The bag id selects
 * the behavior: 0 is the player bag, 1 is storage and -1 is an equipment slot. The item state
 * decides whether a press does nothing, offers to buy a slot, or acts on an item. Tooltips and the
 * dragged icon go through SendMessage to the object named MouseItem, and presses switch off
 * UIManager's scene rotation until release.
 */
using UnityEngine;
using ObneTra;

public class UIClickItem : MonoBehaviour {

    /// <summary>
    /// 标识这个item属于元件的父物体
    /// </summary>
    public GameObject m_sParentObj;
    /// <summary>
    /// 这个item是属于哪个背包的（玩家背包或者装备）
    /// </summary>
    private int m_nBagID = -1;
    /// <summary>
    /// 这个icon类型是什么 (-1 为空的时候，1表示为装备，0表示为物品)
    /// </summary>
    private int m_nType = -1;
    /// <summary>
    /// 标识当前图标的状态 （-1为空，0为存在物品）
    /// </summary>
    private int m_nItemState = -1;
    /// <summary>
    /// 每个格子的spaceId
    /// </summary>
    public int m_nSpaceId = -1;
    /// <summary>
    /// 当替换装备时记录学生服务器返回的Item序列
    /// </summary>
    public int m_nItemIndex = -1;
    /// <summary>
    /// 当鼠标鼠标悬停在物品上时的取得物品所需参数
    /// </summary>
    public int m_nItemID = -1;
    /// <summary>
    /// Paired with m_nItemID to look up this item's table entry for the tooltip.
    /// </summary>
    public int m_nItemType = -1;

    /// <summary>
    /// 鼠标
    /// </summary>
    private GameObject mouseItem = null;
    UISprite[] mSps;
    /// <summary>
    /// icon图标
    /// </summary>
    public UISprite mSprite;
    /// <summary>
    /// Highlight sprite, taken from a child named hoverrect or hover; only one named hover starts
    /// disabled.
    /// </summary>
    UISprite mHoverSp;
    public UISprite HoverSp { get { return mHoverSp; } }
    /// <summary>
    /// 用于判断是否双击
    /// </summary>
    private float m_fClickLastTime;

    /// <summary>
    /// Child sprites are matched by name, and if several match, the last one found wins. MouseItem
    /// is looked up once here, so it must exist when this slot wakes.
    /// </summary>
    void Awake()
    {
        mSps = gameObject.GetComponentsInChildren<UISprite>();
        foreach (UISprite us in mSps)
        {
            if (us.name == "icon") mSprite = us;
            else if (us.name == "hoverrect") mHoverSp = us;
            else if (us.name == "hover")
            {
                mHoverSp = us;
                mHoverSp.enabled = false;
            }
        }
        if (mSprite == null) ObneTra.Global.DebugLogError("未能取到名为" + gameObject.name + "的背包空间中的uisprite");
        mouseItem = GameObject.Find("MouseItem");
    }
    /// <summary>
    /// The bag id, item state and item type set here drive the branches in OnHover, OnPress and
    /// OnDrop.
    /// </summary>
    public void SetBagId(int nId)
    {
        m_nBagID = nId;
    }
    public int GetBagId()
    {
        return m_nBagID;
    }
    public void SetItemState(int nState)
    {
        m_nItemState = nState;
    }
    public int GetItemState()
    {
        return m_nItemState;
    }
    public void SetItemType(int nType)
    {
        m_nType = nType;
    }
    public int GetItemType()
    {
        return m_nType;
    }

        /// <summary>
        /// Entering builds a tooltip in NGUI color markup and sends it to MouseItem; leaving hides
        /// it. The hover animation plays only in 3D mode on equipment slots. Leaving hides the
        /// highlight only outside equipment slots.
        /// </summary>
        void OnHover(bool isHover)
        {
            if (isHover)
            {
                if (mHoverSp != null)
                {
                    mHoverSp.enabled = true;
                }
                if (ObneTra.GameClient.Instance.isGame3D && m_nBagID == -1)
                {
                    Animation ac = mHoverSp.GetComponent<Animation>();
                    if (ac != null)
                    {
                        ac["hoverani"].wrapMode = WrapMode.Once;
                        ac.Play("hoverani");
                    }

                }
                //显示悬停文字说明
                TItem iInfo = ItemTable.Instance.getItemInfo(m_nItemType, m_nItemID);
                // No tooltip is sent when the table has no entry for this type and id.
                if (iInfo != null)
                {
                    string showText = string.Empty;
                    //品质
                    if (UIManager.Instance.mColorDict.ContainsKey(iInfo.mQuality))
                    {
                        // The quality color tag wraps the name and [-] closes it; an unknown
                        // quality leaves the name plain.
                        showText += UIManager.Instance.mColorDict[iInfo.mQuality] + iInfo.mName + "[-]" + "\n\n";
                    }
                    else
                    {
                        showText += iInfo.mName + "\n\n";
                    }
                    //简介
                    showText += iInfo.mDescription + "\n\n";
                    //属性
                    string attrname;
                    // Attributes whose converted name is empty are left out; main attributes show
                    // in orange, sub-attributes in yellow.
                    foreach (int key in iInfo.mAttributes.Keys)
                    {
                        attrname = MagicAttributeConverter.convertex(key);
                        if (attrname != string.Empty)
                        {
                            showText += "[FF8C00]" + attrname + "： " + MagicAttributeConverter.getAttrNum(key, iInfo.mAttributes[key]) + "[-]" + "\n";
                        }
                    }
                    foreach (int key in iInfo.mSubAttributes.Keys)
                    {
                        attrname = MagicAttributeConverter.convertex(key);
                        if (attrname != string.Empty)
                        {
                            showText += "[FFFF00]" + attrname + "： " + MagicAttributeConverter.getAttrNum(key, iInfo.mSubAttributes[key]) + "[-]" + "\n";
                        }
                    }
                    //穿戴需求
                    showText += "\n穿戴需求" + "\n" + "角色等级 ";
                    // The level requirement turns dark red when the main role's level is below it.
                    if (ObneTra.GameClient.Instance.MyMainRole.mLevel < iInfo.mLevelLimitation)//不满足等级
                    {
                        showText += "[8B0000]" + iInfo.mLevelLimitation.ToString() + "[-]" + "\n";
                    }
                    else
                    {
                        showText += iInfo.mLevelLimitation.ToString() + "\n";
                    }
                    showText += "角色职业 ";
                    // Job limitations missing from m_sShipTypeName print as unrestricted.
                    if (LoadData.Instance.m_sShipTypeName.ContainsKey(iInfo.mJobLimitation))
                    {
                        string jobName = string.Empty;

                        jobName = LoadData.Instance.GetRoleLimitName(iInfo.mJobLimitation) + "\n";
                        //不满足职业
                        if (UIManager.Instance.isVisible("RoleUI"))
                        {
                            InitRoleUi uir = UIManager.Instance.getwindowui("RoleUI") as InitRoleUi;
                            if (uir != null)
                            {
                                Role role = uir.GetSelRole();
                                int job = role.mJob;
                                // mJobLimitation is a bit mask with job n at bit n-1. For job 3
                                // the tested bit is 4, so a limitation of 5 passes and a
                                // limitation of 2 marks the name dark red. The check runs only
                                // while RoleUI is open.
                                if (((1 << (job - 1)) & iInfo.mJobLimitation) == 0)
                                {
                                    jobName = "[8B0000]" + LoadData.Instance.GetRoleLimitName(iInfo.mJobLimitation) + "[-]" + "\n";
                                }
                            }
                        }
                        showText += jobName;
                    }
                    else
                    {
                        showText += "不限" + "\n";
                    }
                    showText += "[696969]售价：" + iInfo.mSellSophisticatePrice.ToString() + "[-]";
                    //显示tips
                    mouseItem.SendMessage("ActiveLabel", showText);
                }
            }
            else
            {
                if (mHoverSp != null && m_nBagID != -1)
                {
                    mHoverSp.enabled = false;
                }
                mouseItem.SendMessage("DisActiveLabel");
            }
        }

    //处理弹出对话框回调函数
    void ProcessBoxCallBack(bool isOk, bool isSelect)
    {
        if (isOk) MessageBoxManager.Instance.MessageLabel("对不起，此功能暂未开放！");
    }

        /// <summary>
        /// A press grays the icon, hides the tooltip and dragged icon, and stops scene rotation.
        /// Release restores white, turns rotation back on and hides the dragged icon.
        /// </summary>
        void OnPress(bool isDown)
        {
            if (isDown)
            {
                if (mSprite != null)
                {
                    mSprite.color = Color.gray;
                }
                // Cleared so that dragging on this slot doesn't rotate the scene view.
                ObneTra.UIManager.Instance.m_bSceneWhirl = false;
                mouseItem.SendMessage("DisActiveLabel");
                mouseItem.SendMessage("DisActiveMouse");
                // State 0 does nothing and state -1 offers an extra bag slot; the dialog callback
                // only reports the feature as unavailable.
                if (m_nItemState == 0)
                {
                    //空格子
                    return;
                }
                else if (m_nItemState == -1)
                {
                    //扩充背包格子
                    sMessageBoxInfo mboxInfo = new sMessageBoxInfo();
                    mboxInfo.text = "是否花费" + 2 + "钻石增加一个背包空间？";
                    mboxInfo.type = MessageBoxType.MB_BothWithSel;
                    mboxInfo.callback = new ProcessBoxCallBack(ProcessBoxCallBack);
                    MessageBoxManager.Instance.MessageBox(mboxInfo);
                    return;
                }
                else
                {

                    //判断是否双击
                    if (Time.time - m_fClickLastTime < 0.5f)
                    {
                        m_fClickLastTime = 0;
                        // Slots without a server item index ignore double-clicks.
                        if (m_nItemIndex == -1)
                        {
                            return;
                        }
                        // Player bag: the visible window decides the action, checked in order.
                        // RoleUI equips on the selected role, ShopUI sells, and StoreUI moves to
                        // storage (bag 1). Otherwise RoleUI is opened and the item is equipped.
                        if (m_nBagID == 0)
                        {
                            //双击通过判断UI来判断执行什么操作
                            if (UIManager.Instance.isVisible("RoleUI"))
                            {
                                InitRoleUi uir = UIManager.Instance.getwindowui("RoleUI") as InitRoleUi;
                                if (uir != null)
                                {
                                    Role role = uir.GetSelRole();
                                    GameClient.Instance.equipItem(m_nItemIndex, role.mRoleIndex);
                                }
                            }
                            else if (UIManager.Instance.isVisible("ShopUI"))
                            {
                                //卖东西
                                GameClient.Instance.sellItem(m_nItemIndex);
                            }
                            else if (UIManager.Instance.isVisible("StoreUI"))
                            {
                                //双击仓库东西
                                GameClient.Instance.moveItem(GetBagId(), m_nSpaceId, 1, -1);
                            }
                            else
                            {
                                UIManager.Instance.OpenUi("RoleUI", true);
                                InitRoleUi uir = UIManager.Instance.getwindowui("RoleUI") as InitRoleUi;
                                if (uir != null)
                                {
                                    Role role = uir.GetSelRole();
                                    GameClient.Instance.equipItem(m_nItemIndex, role.mRoleIndex);
                                }
                            }
                        }
                        else if (m_nBagID == -1)
                        {
                            //装备栏双击，并且背包UI窗口是显示的话才发送消息
                            if (UIManager.Instance.isVisible("BagUI"))
                            {
                                // Nothing is sent when RoleUI can't be obtained as InitRoleUi.
                                InitRoleUi uir = UIManager.Instance.getwindowui("RoleUI") as InitRoleUi;
                                if (uir != null)
                                {
                                    Role role = uir.GetSelRole();
                                    GameClient.Instance.unequipItem(role.mRoleIndex, m_nType);
                                }
                            }
                        }
                        else if (m_nBagID == 1)
                        {
                            //当双击的是仓库
                            if (UIManager.Instance.isVisible("BagUI"))
                            {
                                //从仓库取出物品
                                GameClient.Instance.moveItem(GetBagId(), m_nSpaceId, 0, -1);
                                return;
                            }
                        }
                        // Every double-click path ends here, so it never reaches the drag-cursor
                        // code below.
                        return;
                    }
                    // Single press: MouseItem gets this icon sprite to follow the cursor, and the
                    // time is stored for double-click detection.
                    mouseItem.SendMessage("ActiveMouse", mSprite);
                    m_fClickLastTime = Time.time;
                }
            }
            else
            {
                if (mSprite != null)
                {
                    mSprite.color = Color.white;
                }

                ObneTra.UIManager.Instance.m_bSceneWhirl = true;
                mouseItem.SendMessage("DisActiveMouse");
            }
        }


        /// <summary>
        /// Only drops from objects carrying a UIClickItem are handled, and the guide system is told
        /// of each such drop before any move.
        /// </summary>
        void OnDrop(GameObject drag)
        {
            if (drag == null)
            {
                return;
            }
            UIClickItem dragIcon = drag.GetComponentInChildren<UIClickItem>();
            if (dragIcon == null)//拖动的类型一定要是uiclickitem
            {
                return;
            }
            GuidProcesser.instance.PostEvent(GuidProcesser.GuidEventType.icon_droped, string.Empty, drag);
            //背包之间交换图片
            if (dragIcon.GetBagId() != -1 && m_nBagID != -1)
            {
                // Both ends are bags, so the server is asked to move from the dragged slot to this
                // one; this also covers moves between bag 0 and storage.
                ObneTra.GameClient.Instance.moveItem(dragIcon.GetBagId(), dragIcon.m_nSpaceId, GetBagId(), m_nSpaceId);
            }
            else
            {
                // The remaining cases need the selected role from the RoleUI object found in the
                // scene.
                GameObject roleObj = GameObject.Find("RoleUI");
                if (roleObj == null)
                {
                    Global.DebugLogError("can't get roleui");
                }
                InitRoleUi roleUi = roleObj.GetComponent<InitRoleUi>();
                Role role = roleUi.GetSelRole();
                //头盔装备栏到背包（卸载装备）
                if (dragIcon.GetBagId() == -1 && m_nBagID == 0)
                {
                    // An equipment slot dropped on the player bag unequips into this slot, and a
                    // player-bag item dropped on an equipment slot is equipped. Other pairs, such
                    // as storage onto equipment, do nothing.
                    ObneTra.GameClient.Instance.unequipItem(role.mRoleIndex, dragIcon.GetItemType(), m_nSpaceId);
                }
                //头盔背包到装备栏(装备装备)
                else if (m_nBagID == -1 && dragIcon.GetBagId() == 0)
                {
                    GameClient.Instance.equipItem(dragIcon.m_nItemIndex, role.mRoleIndex);
                }
            }
        }
}
