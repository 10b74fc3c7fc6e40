/*
 * Runs the stone combine-and-sell window. The player picks stones from a paged bag grid, and the
 * selection is kept as a list of item indices. Each change that leaves stones selected asks
 * GameClient for compose info, and the combine and sell buttons send the same list to GameClient.
 * Bag slots are drawn across frames: once mSetedSpaceNumber is set, Update redraws two slots per
 * frame through DisplayStoneBag. m_bCanOperate gates every bag, combine and sell click, and
 * OpenWindow leaves it false. mItemIdxList and sellMoney are reset together on open, in
 * clearSelect and after a successful combine.
 */
using UnityEngine;
using System.Collections.Generic;
using ObneTra;

public class MobStoneCombineUI : UiBase
{
    public UILabel mDesc;
    public UISprite mItemImg;
    public UISprite mItemColor;
    public GameObject mCombineBtn;
    /// <summary>
    /// Slot objects are indexed by global slot number, page * 12 + slot, which is the same index
    /// used into mItems.
    /// </summary>
    public GameObject[] mSpaces;
    public MobUITauch mTauch;
    public UILabel mMoneyLabel;
    
    /// <summary>
    /// Gate for bag, combine and sell clicks; OpenWindow sets it false and nothing in this class
    /// sets it true.
    /// </summary>
    public bool m_bCanOperate;
    /// <summary>
    /// Price shown in the sell prompt: each selected stone adds its mStrengthenTime * 10000. For
    /// example, stones with 2 and 3 give 50000, and deselecting the 3 leaves 20000; the total never
    /// goes below 0.
    /// </summary>
    private int sellMoney;
    
    /// <summary>
    /// Bag contents in slot order; slots at or beyond Count are drawn empty and cannot be clicked.
    /// </summary>
    public List<Item> mItems = new List<Item>();
    /// <summary>
    /// Next slot Update will redraw, or -1 when idle; any value from 0 to 59 starts a pass that
    /// runs through slot 59.
    /// </summary>
    public int mSetedSpaceNumber = -1;
    Vector3 mSmallFontSize = new Vector3(24.0f, 24.0f, 1.0f);

    /// <summary>
    /// Selected stones as item indices (mItemIndex), not slot numbers; each click toggles a stone,
    /// so an index appears at most once.
    /// </summary>
    List<int> mItemIdxList = new List<int>();

    void Awake()
    {
        mFont = UIManager.Instance.MyFont;
        // By default only active children are returned, so labels that are inactive at Awake keep
        // their own font.
        UILabel[] mUILabels = gameObject.GetComponentsInChildren<UILabel>();
        foreach (UILabel label in mUILabels)
        {
            label.font = mFont;
        }

        mDesc.lineWidth = 300;

    }


    public override void OpenWindow()
    {
        base.OpenWindow();
        m_bCanOperate = false;

        mDesc.text = "请在星石背包中选取\n需要合成(出售)的星石";
        mItemIdxList.Clear();

        // Only requests bag data; this method neither fills mItems nor starts the slot redraw.
        GameClient.Instance.getStoneBagData();
        
        mTauch.PageCount = 5;
        mTauch.CurPage = 0;
        mTauch.SwitchToNextPage(0,false);
        // The preview stays hidden until a stone is selected or a combine result arrives.
        mItemImg.enabled = false;
        mItemColor.enabled = false;

        UpdataMoneyLabel();
        sellMoney = 0;
    }

    public override void CloseWindow()
    {
        mSetedSpaceNumber = -1;
        mItemIdxList.Clear();
        
        base.CloseWindow();
    }

    public void UpdataMoneyLabel()
    {
        // Reads the live account balance, so it must be called again after any money change to
        // stay current.
        mMoneyLabel.text = "金币：[ffd130]" + GameClient.Instance.MyAccount.mMoney.ToString();
    }

    /// <summary>
    /// Resets the selection list, prompt and price, but leaves each slot's sel highlight and the
    /// preview sprites as they are.
    /// </summary>
    public void clearSelect()
    {
        mItemIdxList.Clear();
        mDesc.text = "请在星石背包中选取\n需要合成(出售)的星石";
        sellMoney = 0;
    }

    public void DisplayCombineInfo(StoneComposeInfo info)
    {
        // Attribute and element show the placeholder text unless the matching random flag is
        // false, in which case the base value is converted for display.
        string attriStr = "随机";
        string elementStr = "随机";
        if (!info.mRandomMagicAttribute)
        {
            attriStr = MagicAttributeConverter.convertex((int)info.mBaseMagicAttribute);
        }

        if (!info.mRandomElement)
        {
            // mFiveEleDict has keys 1 to 5 only, so any other element value makes the dictionary
            // indexer throw KeyNotFoundException.
            elementStr = MobStoneManager.Instance.mFiveEleDict[(int)info.mBaseElement];
        }

        // F2 gives two decimals, so 12.5 becomes 12.50%.
        string lowstr = string.Format("{0:F2}%", info.mLowPercent);
        string highstr = string.Format("{0:F2}%", info.mHighPercent);
        // [rrggbb] opens an NGUI color and [-] closes it; the lines are stone count, low-level
        // rate, high-level rate, attribute, element and cost.
        string str = "已选星石数量：[ffd130]" + info.mStoneNum.ToString() 
                + "[-]\n[ffd130]" + info.mLowLevel.ToString() 
                + "[-]级星石成功率：[15f158]"+ lowstr + "[-]\n[ffd130]" 
                + info.mHighLevel + "[-]级星石成功率：[9d51e5]" + highstr + "[-]\n"
                + "星石属性：" + attriStr + "\n"
                + "自然属性：" + elementStr
                + "\n[-]合成消耗金币：[ffd130]" + info.mNeedMoney.ToString();

        mDesc.text = "[e5f3f2]" + str;

    }

    /// <summary>
    /// Shows the combined stone in the preview and drops the selection, so the next click starts a
    /// new combine.
    /// </summary>
    public void OnCombineSuccess(int itemIndex, int itemType, int itemID)
    {
        mItemIdxList.Clear();
        sellMoney = 0;
        
        mItemImg.enabled = true;
        TItem itemInfo = ItemTable.Instance.getItemInfo(itemType, itemID);
        
        DungeonIcon icon = mItemImg.GetComponent<DungeonIcon>();
        icon.icon = mItemImg;
        // TableID joins type, ID and index with underscores: type 3, ID 40512 and index 7 give
        // 3_40512_7.
        icon.TableID = itemType.ToString() + "_" + itemID.ToString() + "_" + itemIndex.ToString();
        icon.DungeonID = itemIndex;
        // Characters 1 and 2 of the decimal ID pick the color, so 40512 gives 05; the ID needs at
        // least three digits and the pair must be a mColorDict key.
        string colorStr = itemID.ToString().Substring(1, 2);
        icon.mColor = MobStoneManager.Instance.mColorDict[colorStr];
        icon.TableType = DungeonIcon.enTableType.ett_stoneitem;
        
        mItemColor.enabled = true;
        // The frame sprite is chosen by quality, so quality 4 uses Mob_Stone4.
        mItemColor.spriteName = "Mob_Stone" + itemInfo.mQuality.ToString();
        mItemColor.MakePixelPerfect();
        
        mDesc.text = UIManager.Instance.mStoneColorDict[itemInfo.mQuality] + itemInfo.mName;
        
    }

    /// <summary>
    /// Dispatches on the name of the child object passed in; bag, combine and sell actions return
    /// early while m_bCanOperate is false.
    /// </summary>
    void OnGetChildrenMessage(GameObject childobj)
    {
        string childname = childobj.name;
        if (childname == "closeBtn")
        {
            // Both closeBtn and stoneMainBtn close this window and return to MobStoneUI.
            UIManager.Instance.CloseUi(name);
            UIManager.Instance.OpenUi("MobStoneUI", true);
        }
        else if (childname == "stoneMainBtn")
        {
            UIManager.Instance.CloseUi(name);
            UIManager.Instance.OpenUi("MobStoneUI", true);
        }
        else if (childname == "stoneRecastBtn")
        {
            UIManager.Instance.CloseUi(name);
            UIManager.Instance.OpenUi("MobStoneRecastUI", true);
        }
        else if (childname == "bg")       //操作背包
        {
            if (!m_bCanOperate)
            {
                return;
            }
            // Slot and page numbers come from the parent and grandparent names. For example,
            // space5 under page2 gives 2 * 12 + 5 = 29; a name in any other form makes int.Parse
            // throw.
            int spaceNum = int.Parse(childobj.transform.parent.name.Replace("space", string.Empty));
            int pageNum = int.Parse(childobj.transform.parent.transform.parent.name.Replace("page", string.Empty));
            int count = pageNum * 12 + spaceNum;
            // Clicks on empty slots beyond the end of the bag are ignored.
            if (count < mItems.Count)
            {
                int itemIndex = mItems[count].mItemIndex;
                TItem info = ItemTable.Instance.getItemInfo(mItems[count].mType, mItems[count].mID);
                // Clicking a selected stone deselects it; otherwise the stone is added.
                if (mItemIdxList.Contains(itemIndex))
                {
                    mItemIdxList.Remove(itemIndex);
                    OnSelStone(count, false);
                    if (info != null)
                    {
                        // The subtraction is floored at zero, and a null table entry changes
                        // neither sum, so adding and removing the same stone stay balanced.
                        sellMoney -= info.mStrengthenTime * 10000;
                        if (sellMoney < 0)
                        {
                            sellMoney = 0;
                        }
                    }

                }
                else
                {
                    mItemIdxList.Add(itemIndex);
                    OnSelStone(count, true);
                    if (info != null)
                    {
                        sellMoney += info.mStrengthenTime * 10000;
                    }
                }
                

                // With nothing left selected the preview is cleared. Otherwise an unknown-stone
                // frame is shown and compose info is requested for the whole current list.
                if (mItemIdxList.Count < 1)
                {
                    mDesc.text = "请在星石背包中选取\n需要合成(出售)的星石";
                    mItemImg.enabled = false;
                    mItemColor.enabled = false;
                }
                else
                {
                    mItemImg.enabled = false;
                    mItemColor.enabled = true;
                    mItemColor.spriteName = "Mob_UnknownStone";
                    mItemColor.MakePixelPerfect();
                    GameClient.Instance.getStoneComposeInfo(mItemIdxList);
                }
            }       

        }
        else if (childname == "combineBtn")
        {
            if (!m_bCanOperate)
            {
                return;
            }
            
            // An empty selection sends nothing.
            if (mItemIdxList.Count > 0)
            {
                GameClient.Instance.composeStone(mItemIdxList);
            }
    
        }
        else if (childname == "sellBtn")
        {
            if (!m_bCanOperate)
            {
                return;
            }
            
            if (mItemIdxList.Count > 0)
            {
                sMessageBoxInfo info = new sMessageBoxInfo();
                info.text = "出售所选星石将获得\n[ffd130]" + sellMoney + "[-]金币\n"
                            + "是否出售?";
                info.type = MessageBoxType.MB_BothWithoutSel;
                // The sale is sent only after the player confirms, in ProcessSellCallBack.
                info.callback = new ProcessBoxCallBack(ProcessSellCallBack);
                MessageBoxManager.Instance.MessageBox(info);
            }

        }
    }

    /// <summary>
    /// Sends mItemIdxList as it stands when the callback runs, not as it was when the box opened.
    /// </summary>
    void ProcessSellCallBack(bool isClickOk, bool isSelect)
    {
        if (isClickOk)
        {
            GameClient.Instance.sellStone(mItemIdxList);
        }
    }

    /// <summary>
    /// Toggles only the child sprite named sel in slot spaceNum, which is a global slot index.
    /// </summary>
    public void OnSelStone(int spaceNum, bool isSel)
    {
        UISprite[] sp = mSpaces[spaceNum].GetComponentsInChildren<UISprite>();
        foreach (UISprite s in sp)
        {
            if (s.name == "sel")
            {
                if (isSel)
                {
                    s.enabled = true;
                }
                else
                {
                    s.enabled = false;
                }
            }
        }
    }

    /// <summary>
    /// Redraws slot spaceNum from mItems: everything is hidden first, then an occupied slot gets
    /// its quality frame, icon data and name label. Each slot needs children named pic and color,
    /// plus a BoxCollider, a DungeonIcon and a UILabel, or this throws.
    /// </summary>
    public void DisplayStoneBag(int spaceNum, bool isSel)
    {
        BoxCollider collider = mSpaces[spaceNum].GetComponentInChildren<BoxCollider>();
        DungeonIcon icon = mSpaces[spaceNum].GetComponentInChildren<DungeonIcon>();
        UILabel backLabel = mSpaces[spaceNum].GetComponentInChildren<UILabel>();
        UISprite[] sp = mSpaces[spaceNum].GetComponentsInChildren<UISprite>();
        UISprite pic = null;
        UISprite color = null;
        foreach (UISprite s in sp)
        {
            if (s.name == "pic")
            {
                pic = s;
            }
            else if (s.name == "color")
            {
                color = s;
            }
            else if (s.name == "sel")
            {
                if (isSel)
                {
                    s.enabled = true;
                }
                else
                {
                    s.enabled = false;
                }
            }
        }

        pic.enabled = false;
        icon.enabled = false;
        color.depth = 4;
        color.enabled = false;
        backLabel.enabled = false;

        // Past the end of the bag the slot stays hidden and its collider is off, so it ignores
        // clicks.
        if (spaceNum >= mItems.Count)
        {
            collider.enabled = false;
            pic.atlas = null;
            return;
        }
        Item item = mItems[spaceNum];
        TItem info = ItemTable.Instance.getItemInfo(item.mType, item.mID);

        color.enabled = true;
        color.spriteName = "Mob_Stone" + info.mQuality.ToString();
        color.enabled = true;
        color.MakePixelPerfect();

        collider.enabled = true;
        pic.enabled = true;
        icon.enabled = true;
        icon.icon = pic;
        icon.mDungeonID = item.mItemIndex;
        icon.TableID = item.mType.ToString() + "_" + item.mID.ToString() + "_" + item.mItemIndex.ToString();
        string colorStr = item.mID.ToString().Substring(1, 2);
		icon.mColor = MobStoneManager.Instance.mColorDict[colorStr];

        icon.TableType = DungeonIcon.enTableType.ett_stoneitem;

        backLabel.text = UIManager.Instance.mStoneColorDict[info.mQuality] + info.mName;
        backLabel.transform.localScale = mSmallFontSize;
        backLabel.enabled = true;

    }

    void Update()
    {
        // Draws two slots per frame starting at mSetedSpaceNumber, and after slot 59 the index
        // goes back to -1. The inner check stops the second draw once that happens, so a pass from
        // 0 takes 30 frames.
        if (mSetedSpaceNumber >= 0 && mSetedSpaceNumber < 60)
        {
            for (int i = 0; i < 2; ++i)
            {
                if (mSetedSpaceNumber >= 0 && mSetedSpaceNumber < 60)
                {
                    DisplayStoneBag(mSetedSpaceNumber, false);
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
        }

    }

}
