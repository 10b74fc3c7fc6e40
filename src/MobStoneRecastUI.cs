/*
 * Runs the stone recast window. Clicking a bag slot selects one stone and shows its details and
 * lock options. The recast button sends the chosen lock option to GameClient, and
 * UpdateRecastStone writes the result back into mItems and the panel. mCurSelItemSpaceNum and
 * mCurSelItemIndex tie the clicked slot to later result updates, so a slot must be clicked before
 * UpdateRecastStone runs. Locks need VIP 3 for the element and VIP 6 for the attribute, and
 * switching one lock hook on switches the other off.
 */
using UnityEngine;
using System.Collections.Generic;
using ObneTra;

public class MobStoneRecastUI : UiBase
{
    public UILabel mMoneyLabel;
    public UILabel mGoldMoneyLabel;
    public UILabel mDesc;
    public UILabel mItemName;
    public UILabel mAttriLabel;
    public UILabel mFiveEleLabel;
    public UILabel mRecastInfoLabel;
    public UILabel mSucessLabel;
    public UILabel mAttriVipLabel;
    public UILabel mVipLabel;
    public UILabel mRecastBtnName;

    public UISprite mItemImg;
    public UISprite mAttriHook;
    public UISprite mFiveEleHook;
    public UISprite mItemColor;
    public UISprite mAttriBoard;
    public UISprite mFiveEleBoard;

    public GameObject mRecastInfoObj;
    /// <summary>
    /// Indexed by global slot number, page * 12 + slot.
    /// </summary>
    public GameObject[] mSpaces;
	public MobUITauch mTauch;
    /// <summary>
    /// Cost data for the selected stone; DisplayCurRecastingInfo does nothing while this is null.
    /// </summary>
    public StoneRecastingInfo mCurRecastingInfo;
    
    /// <summary>
    /// Gate for slot and recast clicks; OpenWindow sets it false and this class never sets it true.
    /// </summary>
    public bool m_bCanOperate;

    public List<Item> mItems = new List<Item>();
    public int mSetedSpaceNumber = -1;
    Vector3 mSmallFontSize = new Vector3(24.0f, 24.0f, 1.0f);

    /// <summary>
    /// Item index sent with recastingStone; it stays -1 until a slot is clicked.
    /// </summary>
    private int mCurSelItemIndex = -1;
    /// <summary>
    /// Position in mItems of the selected stone, which UpdateRecastStone uses to write back the
    /// result.
    /// </summary>
    private int mCurSelItemSpaceNum = -1;

    void Awake()
    {
        mFont = UIManager.Instance.MyFont;
        UILabel[] mUILabels = gameObject.GetComponentsInChildren<UILabel>();
        foreach (UILabel label in mUILabels)
        {
            label.font = mFont;
        }

        setLableUseSmallFontSize();

    }

    void setLableUseSmallFontSize()
    {
        mAttriLabel.transform.localScale = mSmallFontSize;
        mFiveEleLabel.transform.localScale = mSmallFontSize;
        mSucessLabel.transform.localScale = mSmallFontSize;
        mAttriVipLabel.transform.localScale = mSmallFontSize;
        mVipLabel.transform.localScale = mSmallFontSize;
    }

    public override void OpenWindow()
    {
        base.OpenWindow();
        m_bCanOperate = false;

        // Only requests bag data; mItems and the slot redraw are not set here.
        GameClient.Instance.getStoneBagData();

        mDesc.enabled = true;
        mItemColor.spriteName = "space";
        mItemColor.MakePixelPerfect();
        mItemImg.enabled = false;
        // The detail panel stays hidden until SetRecastStone shows it.
        mRecastInfoObj.SetActiveRecursively(false);
        UpdateMoneyLabel();

        mTauch.PageCount = 5;
        mTauch.CurPage = 0;
        mTauch.SwitchToNextPage(0, false);
    }

    public override void CloseWindow()
    {
        mSetedSpaceNumber = -1;
        base.CloseWindow();
    }

    public void UpdateMoneyLabel()
    {
        mMoneyLabel.text = "金币：[ffd130]" + GameClient.Instance.MyAccount.mMoney.ToString();
        mGoldMoneyLabel.text = "钻石：[ff7f32]" + GameClient.Instance.MyAccount.mGoldMoney.ToString();
    }

    public void DisplayCurRecastingInfo()
    {
        if (mCurRecastingInfo == null)
        {
            return;
        }

        // While free recasts remain, no cost is shown. Otherwise the diamond cost is the base plus
        // the surcharge of the active lock, so base 20 with an element-lock surcharge of 15 gives
        // 35. The attribute lock is checked first.
        if (mCurRecastingInfo.mFreeNumber > 0)
        {
            mRecastInfoLabel.text = "免费重铸次数：[ffd130]" + mCurRecastingInfo.mFreeNumber.ToString();
        }
        else
        {
            int goldMoney = mCurRecastingInfo.mGoldMoney;
            if (mAttriHook.enabled)
            {
                goldMoney += mCurRecastingInfo.mLockMAGoldMoney;
            }
            else if (mFiveEleHook.enabled)
            {
                goldMoney += mCurRecastingInfo.mLockEGoldMoney;
            }
            mRecastInfoLabel.text = "花费金币：[ffd130]" + mCurRecastingInfo.mMoney.ToString() + 
                                    "[-]\n花费钻石：[ff7f32]" + goldMoney.ToString();
        }
    }


    /// <summary>
    /// Applies a recast result to the slot selected earlier: it rewrites that mItems entry, redraws
    /// the slot, requests fresh cost data and refreshes the detail panel. mCurSelItemSpaceNum must
    /// be a valid index, and only a slot click sets it.
    /// </summary>
    public void UpdateRecastStone(int itemType, int itemID, int itemIndex)
    {
        mCurSelItemIndex = itemIndex;

        mItems[mCurSelItemSpaceNum].mID = itemID;
        mItems[mCurSelItemSpaceNum].mType = itemType;
        mItems[mCurSelItemSpaceNum].mItemIndex = itemIndex;

        DisplayStoneBag(mCurSelItemSpaceNum);
        
        // Cost data is fetched again for the new item index.
        GameClient.Instance.getStoneRecastingInfo(itemIndex);

        TItem info = ItemTable.Instance.getItemInfo(itemType, itemID);
		mItemName.text = UIManager.Instance.mStoneColorDict[info.mQuality] + info.mName;
        
        // Unlike SetRecastStone, this leaves mItemImg.enabled and icon.icon as they were.
        DungeonIcon icon = mItemImg.GetComponent<DungeonIcon>();
        icon.mDungeonID = itemIndex;
        icon.TableID = itemType.ToString() + "_" + itemID.ToString() + "_" + itemIndex.ToString();
        // Same color key rule as the bag slots: ID digits 1 and 2, so 40512 gives 05.
        string colorStr = itemID.ToString().Substring(1, 2);
		icon.mColor = MobStoneManager.Instance.mColorDict[colorStr];
		icon.TableType = DungeonIcon.enTableType.ett_stoneitem;
        
        mItemColor.spriteName = "Mob_Stone" + info.mQuality.ToString();
        mItemColor.MakePixelPerfect();


        string attriInfo = "属性:";
        // Each attribute whose name converts to a non-empty string is appended with its value, and
        // entries are joined with no separator.
        if (info.mAttributes.Count > 0)
        {
            
            foreach (int key in info.mAttributes.Keys)
            {
                string attriStr = MagicAttributeConverter.convertex(key);
                if (attriStr != string.Empty)
                {
                    attriInfo += "[ffcf00]" + attriStr +
                        "[-][15f158]+" + MagicAttributeConverter.getAttrNum(key,
                        info.mAttributes[key]) + "[-]";
                }
                
            }
        }
        mAttriLabel.text = attriInfo;

        // The element text is looked up by quality, and mFiveEleDict only has keys 1 to 5.
        mFiveEleLabel.text = "自然:" + MobStoneManager.Instance.mFiveEleDict[info.mQuality];

        // The lock hooks are not reset here, so the chosen lock carries over to the next recast.
        mSucessLabel.text = "星石重铸成功";
        mRecastBtnName.text = "继续重铸";

    }

    /// <summary>
    /// Shows a newly clicked stone: it requests cost data, opens the detail panel, fills in the
    /// icon and text, and clears both lock hooks.
    /// </summary>
    public void SetRecastStone(Item item)
    {
        GameClient.Instance.getStoneRecastingInfo(item.mItemIndex);

        mDesc.enabled = false;
        mRecastInfoObj.SetActiveRecursively(true);

        TItem info = ItemTable.Instance.getItemInfo(item.mType, item.mID);
		mItemName.text = UIManager.Instance.mStoneColorDict[info.mQuality] + info.mName;

        
        DungeonIcon icon = mItemImg.GetComponent<DungeonIcon>();
        mItemImg.enabled = true;
        icon.icon = mItemImg;
        icon.mDungeonID = item.mItemIndex;
        icon.TableID = item.mType.ToString() + "_" + item.mID.ToString() + "_" + item.mItemIndex.ToString();
        string colorStr = item.mID.ToString().Substring(1, 2);
		icon.mColor = MobStoneManager.Instance.mColorDict[colorStr];
        icon.TableType = DungeonIcon.enTableType.ett_stoneitem;

        mItemColor.spriteName = "Mob_Stone" + info.mQuality.ToString();
        mItemColor.MakePixelPerfect();
        

        string attriInfo = "属性:";
        if (info.mAttributes.Count > 0)
        {

            foreach (int key in info.mAttributes.Keys)
            {
                string attriStr = MagicAttributeConverter.convertex(key);
                if (attriStr != string.Empty)
                {
                    attriInfo += "[ffcf00]" +attriStr +
                        "[-][15f158]+" + MagicAttributeConverter.getAttrNum(key,
                        info.mAttributes[key]) + "[-]";
                }

            }
        }
        mAttriLabel.text = attriInfo;
        mAttriHook.enabled = false;

        mFiveEleLabel.text = "自然:" + MobStoneManager.Instance.mFiveEleDict[info.mQuality];
        mFiveEleHook.enabled = false;

        // The element lock needs VIP 3 or more and the attribute lock VIP 6 or more; below that
        // the board is hidden and the notice is shown. VIP 4, for example, gets only the element
        // lock, and the click handler checks the same limits.
        if (GameClient.Instance.MyAccount.mVipLevel < 3)
        {
            mVipLabel.enabled = true;
            mFiveEleBoard.enabled = false;
        }
        else
        {
            mVipLabel.enabled = false;
            mFiveEleBoard.enabled = true;
        }

        if (GameClient.Instance.MyAccount.mVipLevel < 6)
        {
            mAttriVipLabel.enabled = true;
            mAttriBoard.enabled = false;
        }
        else
        {
            mAttriVipLabel.enabled = false;
            mAttriBoard.enabled = true;
        }
        mSucessLabel.text = "点击勾选锁定属性\n重铸后可保留被锁定属性";

        mRecastBtnName.text = "重 铸";
    }

    /// <summary>
    /// Redraws one slot like the combine window does, but without a selection highlight, and hides
    /// the color frame by deactivating its GameObject.
    /// </summary>
    public void DisplayStoneBag(int spaceNum)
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
        }

        pic.enabled = false;
        icon.enabled = false;
        color.depth = 4;
        // The whole GameObject is switched off, not just the sprite, and it is switched back on
        // below for occupied slots.
        color.gameObject.active = false;
        backLabel.enabled = false;

        // Slots past the end of the bag keep no active collider, so they cannot be selected.
        if (spaceNum >= mItems.Count)
        {
            collider.enabled = false;
            pic.atlas = null;
            return;
        }
        Item item = mItems[spaceNum];
        TItem info = ItemTable.Instance.getItemInfo(item.mType, item.mID);

        color.gameObject.active = true;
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

    void OnGetChildrenMessage(GameObject childobj)
    {
        string childname = childobj.name;
        if (childname == "closeBtn")
        {
            UIManager.Instance.CloseUi(name);
            UIManager.Instance.OpenUi("MobStoneUI", true);
        }

        else if (childname == "bg")       //操作背包
        {           
            // Parent and grandparent names give the slot, so space3 under page1 is 1 * 12 + 3 =
            // 15.
            if (m_bCanOperate)
            {
                int spaceNum = int.Parse(childobj.transform.parent.name.Replace("space", string.Empty));
                int pageNum = int.Parse(childobj.transform.parent.transform.parent.name.Replace("page", string.Empty));
                int count = pageNum * 12 + spaceNum;
                if (count < mItems.Count)
                {
                    // Both the slot and the item index are stored so that later results can be
                    // written back.
                    mCurSelItemSpaceNum = count;
                    mCurSelItemIndex = mItems[count].mItemIndex;
                    SetRecastStone(mItems[count]);
                }
            }        

            
          
        }

        else if (childname == "fiveeleboard")
        {
            // Below VIP 3 the click is ignored.
            if (GameClient.Instance.MyAccount.mVipLevel < 3)
            {
                return;
            }

            // Toggles the hook; switching it on switches the attribute lock off, and the cost is
            // shown again with the new surcharge.
            mFiveEleHook.enabled = !mFiveEleHook.enabled;
            if (mFiveEleHook.enabled)
            {
                mAttriHook.enabled = false;
            }

            DisplayCurRecastingInfo();
        }

        else if (childname == "attriboard")
        {
            
            if (GameClient.Instance.MyAccount.mVipLevel < 6)
            {
                return;
            }
            // Same toggle for the attribute lock, and it needs VIP 6; switching it on switches the
            // element lock off.
            mAttriHook.enabled = !mAttriHook.enabled;
            if (mAttriHook.enabled)
            {
                mFiveEleHook.enabled = false;
            }

            DisplayCurRecastingInfo();       
            

        }

        else if (childname == "stoneMainBtn")
        {
            UIManager.Instance.CloseUi(name);
            UIManager.Instance.OpenUi("MobStoneUI", true);
        }

        else if (childname == "stoneCombineBtn")
        {
            UIManager.Instance.CloseUi(name);
            UIManager.Instance.OpenUi("MobStoneCombineUI", true);
        }

        else if (childname == "recastBtn")
        {
            if (!m_bCanOperate)
            {
                return;
            }
            // The attribute lock wins if both hooks were on; with neither on, a normal recast is
            // sent.
            if (mAttriHook.enabled)
            {
                GameClient.Instance.recastingStone(mCurSelItemIndex, StoneRecastingOption.SRO_LockMagicAttribute);
            }
            else if (mFiveEleHook.enabled)
            {
                GameClient.Instance.recastingStone(mCurSelItemIndex, StoneRecastingOption.SRO_LockElement);
            }
            else
            {
                GameClient.Instance.recastingStone(mCurSelItemIndex, StoneRecastingOption.SRO_Normal);
            }
        }
    }

    void Update()
    {
        // Draws two slots per frame up to slot 59 and then goes idle at -1; CloseWindow also stops
        // a pass that is under way.
        if (mSetedSpaceNumber >= 0 && mSetedSpaceNumber < 60)
        {
            for (int i = 0; i < 2; ++i)
            {
                if (mSetedSpaceNumber >= 0 && mSetedSpaceNumber < 60)
                {
                    DisplayStoneBag(mSetedSpaceNumber);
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
