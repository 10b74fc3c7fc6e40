/*
 * Shows a shop window with two tabs, one for buying from the current shop in pages and one for
 * buying back sold items. It fills a fixed set of item slots from the shared UIShopManager state.
 * Awake collects the slots and orders them in reading order, and OpenWindow always returns to the
 * buy tab on page 1. DisPlaySellPage and DisPlayRepurchasePage write item data into the slots and
 * blank the unused ones. The selected tab name is kept both here and in UIShopManager, which the
 * slots read on a double-click to choose between buying and buying back. CheckUpdate brings this
 * window in line when the shared value or the refresh flag changes, and OnGetChildrenMessage
 * handles the tab, paging and close buttons.
 */
using UnityEngine;
using System.Collections.Generic;
using ObneTra;

public class InitShopUi : UiBase
{
    public GameObject mUIObject;
    private List<GameObject> mItems = new List<GameObject>();
    /// <summary>
    /// Current sell page, counted from 1.
    /// </summary>
    private int mCurPage = 1;
    private int mTotalPage = 1;

    public UISprite mBuyBtn;
    public UISprite mRepoBtn;
    public UISprite mNextBtn;
    public UISprite mPreBtn;

    public UILabel mNumLabel;

    public string mCurSelLabelName = string.Empty;

    /// <summary>
    /// Used only to build the commodity index sent with a purchase. Page contents are sized by the
    /// slot count.
    /// </summary>
    private int mNumberPerPage = 12;
    void Awake()
    {
        mFont = ObneTra.UIManager.Instance.MyFont;
        // Every child label gets the shared font and a 12 by 12 scale.
        UILabel[] ArrLables = this.gameObject.GetComponentsInChildren<UILabel>();
        foreach (UILabel lbl in ArrLables)
        {
            lbl.font = mFont;
            lbl.transform.localScale = new Vector3(12, 12, 1);
        }

        // A selected tab shows its sprite with the "_S" suffix. The buy tab starts selected both
        // in this window and in the shared manager.
        mBuyBtn.spriteName = mBuyBtn.name + "_S";
        mBuyBtn.MakePixelPerfect();
        ObneTra.UIShopManager.Instance.mCurSelLabelName = mBuyBtn.name;
        mCurSelLabelName = mBuyBtn.name;

        mRepoBtn.spriteName = mRepoBtn.name;

        UIClickShopItem[] uiobjects = this.gameObject.GetComponentsInChildren<UIClickShopItem>();
        for (int i = 0; i < uiobjects.Length; i++)
        {
            mItems.Add(uiobjects[i].gameObject);
        }
        //根据从左至右 从上而下的排序
        //sort
        mItems.Sort(delegate(GameObject x, GameObject y)
        {
            int val = (y.transform.localPosition.y).CompareTo(x.transform.localPosition.y);
            if (val == 0)
                return x.transform.localPosition.x.CompareTo(y.transform.localPosition.x);
            else
                return val;
        });

        return;
    }
    public override void OpenWindow()
    {
        base.OpenWindow();
        mBuyBtn.spriteName = mBuyBtn.name + "_S";
        mBuyBtn.MakePixelPerfect();
        ObneTra.UIShopManager.Instance.mCurSelLabelName = mBuyBtn.name;
        mCurSelLabelName = mBuyBtn.name;
        mRepoBtn.spriteName = mRepoBtn.name;
        mRepoBtn.MakePixelPerfect();
        mCurPage = 1;
            DisPlaySellPage();
    }
    private void DisPlaySellPage()
    {
        // Page size is the number of slots found in Awake.
        int num = mItems.Count;
        // With no shop data nothing is redrawn, and the slots keep their previous contents.
        if (ObneTra.UIShopManager.Instance.mShopInfo != null)
        {
            // Ceiling division: 25 commodities over 12 slots gives 25/12+1 = 3 pages, and 24 gives
            // 2. With no commodities the total is 0, no slots are filled and the label reads
            // "1/0".
            if (ObneTra.UIShopManager.Instance.mShopInfo.mCommodityNum % num != 0)
            {
                mTotalPage = ObneTra.UIShopManager.Instance.mShopInfo.mCommodityNum/num + 1;

            }
            else
            {
                mTotalPage = ObneTra.UIShopManager.Instance.mShopInfo.mCommodityNum / num;
            }
            
            mNumLabel.text = "[fff6ce]" + mCurPage.ToString() + "/" + mTotalPage.ToString() + "[-]";
            mNumLabel.enabled = true;

            // With a single page both arrows are greyed. They stay enabled, but the click handler
            // bounds the page anyway.
            if (mTotalPage == 1)
            {
                mNextBtn.color = Color.gray;
                mPreBtn.color = Color.gray;
            }
            else
            {
                mNextBtn.color = Color.white;
                mPreBtn.color = Color.white;
            }

         
            mNextBtn.enabled = true;
            mPreBtn.enabled = true;

            int i = 0;

            if (mCurPage <= mTotalPage)
            {
                // Page p covers commodity indices (p-1)*num up to p*num-1 and stops at the
                // commodity count. i is the slot being filled.
                for (int j = (mCurPage - 1) * num; j < mCurPage * num; j++)
                {
                    if (ObneTra.UIShopManager.Instance.mShopInfo.mCommodityNum <= j)
                    {
                        break;
                    }
                    ShopCommodity comdoity = ObneTra.UIShopManager.Instance.mShopInfo.mCommodities[j];
                    

                    UIClickShopItem script = mItems[i].GetComponent<UIClickShopItem>();

                    TItem item = ObneTra.ItemTable.Instance.getItemInfo(comdoity.mItemType, comdoity.mItemID);
                    script.mItemType = item.mType;
                    script.mItemID = item.mID;
                    // This is the index sent to buyItem. On page 2, slot 3, with 12 per page, it
                    // is 15.
                    script.mCommondityIndex = (mCurPage - 1) * mNumberPerPage + i;
                    // The name is prefixed with the quality colour tag from the manager's
                    // dictionary and closed with "[-]".
                    script.mName.text = ObneTra.UIManager.Instance.mColorDict[item.mQuality] + item.mName + "[-]";
                    script.mName.enabled = true;
                    // The price label names the currency: coins, diamonds, merit, or the name of
                    // the required item for item prices. Any other price type leaves the previous
                    // text in place.
                    switch (comdoity.mType)
                    {
                        case CommodityPriceType.CPT_Money:
                            script.mContent.text = "[c7a900]金币：[-][ee8d3f]" + comdoity.mPrice.ToString() + "[-]";
                            script.mContent.enabled = true;
                            break;
                        case CommodityPriceType.CPT_GoldMoney:
                            script.mContent.text = "[c7a900]钻石：[-][ee8d3f]" + comdoity.mPrice.ToString() + "[-]";
                            script.mContent.enabled = true;
                            break;
                        case CommodityPriceType.CPT_Sophisticate:
                            script.mContent.text = "[c7a900]功勋：[-][ee8d3f]" + comdoity.mPrice.ToString() + "[-]";
                            script.mContent.enabled = true;
                            break;
                        case CommodityPriceType.CPT_Item:
                            TItem needitem = ObneTra.ItemTable.Instance.getItemInfo(comdoity.mNeedItemType, comdoity.mNeedItemID);
                            script.mContent.text = "[c7a900]" + needitem.mName + "：[-][ee8d3f]" + comdoity.mPrice.ToString() + "[-]";
                            script.mContent.enabled = true;
                            break;
                    }

                    script.mImg.atlas = ObneTra.LoadData.Instance.GetAtlasByName(item.mPicAtlas);
                    script.mImg.spriteName = item.mPicName;
                    script.mImg.enabled = true;
                    script.mNum.text = comdoity.mNum.ToString();
                    script.mNum.enabled = true;
                    i++;
                }
            }

            // Leftover slots are blanked with -1 ids, so UIClickShopItem shows no details and
            // ignores double-clicks on them.
            while (i < num)
            {

                UIClickShopItem script = mItems[i].GetComponent<UIClickShopItem>();
                i++;
                script.mCommondityIndex = -1;
                script.mItemType = -1;
                script.mItemID = -1;
                script.mBorder.enabled = false;
                script.mContent.enabled = false;
                script.mName.enabled = false;
                script.mImg.enabled = false;
                script.mNum.enabled = false;
            }
        }
    }
    private void DisPlayRepurchasePage()
    {
        // Buy-back has no paging, so the arrows and the page label are hidden.
        mNextBtn.enabled = false;
        mPreBtn.enabled = false;
        mNumLabel.enabled = false;

        int i = 0;
        int num = mItems.Count;
        // Only as many entries as there are slots are shown, and the rest of the list is skipped.
        foreach (RepurchaseItem item in ObneTra.UIShopManager.Instance.items)
        {
            if (i > num - 1)
            {
                break;
            }

            UIClickShopItem script = mItems[i].GetComponent<UIClickShopItem>();

            TItem itemInfo = ObneTra.ItemTable.Instance.getItemInfo(item.mItemType, item.mItemID);
            script.mItemType = itemInfo.mType;
            script.mItemID = itemInfo.mID;
            // The slot's position equals the entry's position in the list, and that is the value
            // repurchaseItem receives.
            script.mCommondityIndex = i;
            script.mName.text = ObneTra.UIManager.Instance.mColorDict[itemInfo.mQuality] + itemInfo.mName + "[-]";
            script.mName.enabled = true;

            //显示金币
            script.mContent.text = "[c7a900]金币：[-][ee8d3f]" + item.mPrice.ToString() + "[-]";
            script.mContent.enabled = true;

            script.mImg.atlas = ObneTra.LoadData.Instance.GetAtlasByName(itemInfo.mPicAtlas);
            script.mImg.spriteName = itemInfo.mPicName;
            script.mImg.enabled = true;

            script.mNum.text = item.mItemNum.ToString();
            script.mNum.enabled = true;
            i++;
        }

        while (i < num)
        {

            UIClickShopItem script = mItems[i].GetComponent<UIClickShopItem>();
            i++;
            script.mCommondityIndex = -1;
            script.mItemType = -1;
            script.mItemID = -1;
            script.mBorder.enabled = false;
            script.mContent.enabled = false;
            script.mName.enabled = false;
            script.mImg.enabled = false;
            script.mNum.enabled = false;
        }
    }
    public void CheckUpdate()
    {
        // Nothing happens while the window is hidden. Changes are picked up on the first call
        // after it is shown.
        if (ObneTra.UIManager.Instance.isVisible(this.gameObject.name))
        {
            // The shared selection can be changed outside this window, so the tab sprites and the
            // page are redrawn to match.
            if (mCurSelLabelName != ObneTra.UIShopManager.Instance.mCurSelLabelName)
            {
                mCurSelLabelName = ObneTra.UIShopManager.Instance.mCurSelLabelName;
                if (mCurSelLabelName == mBuyBtn.name)
                {
                    mBuyBtn.spriteName = mBuyBtn.name + "_S";
                    mBuyBtn.MakePixelPerfect();
                    mRepoBtn.spriteName = mRepoBtn.name;
                    mRepoBtn.MakePixelPerfect();
                    DisPlaySellPage();
                }
                else
                {
                    mRepoBtn.spriteName = mRepoBtn.name + "_S";
                    mRepoBtn.MakePixelPerfect();
                    mBuyBtn.spriteName = mBuyBtn.name;
                    mBuyBtn.MakePixelPerfect();
                    DisPlayRepurchasePage();
                }
            }

            // On the buy-back tab the list is redrawn once for each flagged change, and then the
            // flag is cleared.
            if (mCurSelLabelName == mRepoBtn.name)
            {
                //购买了之后应该更新
                if (ObneTra.UIShopManager.Instance.mNeedUpdateRepurchase == true)
                {
                    DisPlayRepurchasePage();
                    ObneTra.UIShopManager.Instance.mNeedUpdateRepurchase = false;
                }
            }
        }
    }

    private void OnGetChildrenMessage(GameObject childObj)
    {
        if (childObj == null)
        {
            return;
        }

        // Children are told apart by their GameObject name.
        switch (childObj.name)
        {
            case "closeBtn":
                ObneTra.UIManager.Instance.CloseUi(this.name);
                break;
            case "buyBtn":
                // The tab test compares the clicked child's name with mCurSelLabelName, which
                // holds the tab sprite's name, so the two objects need the same name. Clicking the
                // tab that is already open does nothing.
                if (mCurSelLabelName != childObj.name)
                {
                    ObneTra.UIShopManager.Instance.mCurSelLabelName = mBuyBtn.name;
                    mCurSelLabelName = mBuyBtn.name;
                    mBuyBtn.spriteName = mBuyBtn.name + "_S";
                    mRepoBtn.spriteName = mRepoBtn.name;
                    mBuyBtn.MakePixelPerfect();
                    mRepoBtn.MakePixelPerfect();
                    DisPlaySellPage();
                }
                break;
            case "repoBtn":
                if (mCurSelLabelName != childObj.name)
                {
                    ObneTra.UIShopManager.Instance.mCurSelLabelName = mRepoBtn.name;
                    mCurSelLabelName = mRepoBtn.name;
                    mRepoBtn.spriteName = mRepoBtn.name + "_S";
                    mBuyBtn.spriteName = mBuyBtn.name;
                    mBuyBtn.MakePixelPerfect();
                    mRepoBtn.MakePixelPerfect();
                    DisPlayRepurchasePage();
                }
                break;
            case "nextBtn":
                // Paging stays within 1 to mTotalPage and redraws only the sell page.
                if (mCurPage < mTotalPage)
                {
                    mCurPage++;
                    DisPlaySellPage();
                }
                break;
            case "preBtn":
                if (mCurPage > 1)
                {
                    mCurPage--;
                    DisPlaySellPage();
                }
                break;
        }
    }
}
