/*
 * Drives the goods shop window. It renders a shared static goods list into a grid, and lets the
 * player buy one entry or refresh the whole list through a confirmation dialog. Update polls the
 * static flags every frame: it re-requests data when told to or when the VIP level changes,
 * renders a newly arrived list once, and runs two timers measured from the last request time.
 * Clicks arrive by child object name in OnGetChildrenMessage. While a selection index or a refresh
 * flag is pending, further selections and refreshes are ignored, until ProcessEventExCallBack or
 * OnBuyFromTips clears them.
 */
using UnityEngine;
using System.Collections.Generic;
using ObneTra;
using System;

public class MobMagicShopUI : UiBase
{
    /// <summary>
    /// One shop entry. An sType of 0 means an item-table entry. Other non-negative values index
    /// AttributeName.g_AttributeName for the name and pick an attribute icon. sMoneyType also
    /// indexes that table to name the currency; 2 gets an orange price colour and 1 white.
    /// </summary>
    public struct MagicShopGoods
    {
        public int sRewardIndex;
        public int sRewardId;
		public int sType;		//those already shopped out will be assigned to -1;
        public int sMainID;
        public int sSubID;
        public int sCount;
        public int sMoneyType;
        public int sPrice;
    }
    /// <summary>
    /// Marks a newly arrived goods list. Update renders it once, clears the flag and starts the
    /// timers.
    /// </summary>
    public static bool ms_infoArrived = false;
    public static bool ms_timeinfoArrived = false;
    /// <summary>
    /// Takes priority in Update: it discards any pending render and asks GameClient for the shop
    /// data again.
    /// </summary>
    public static bool ms_infoChanged = false;
    private static MobMagicShopUI mSelf = null;
    public static MobMagicShopUI Instance
    {
        get
        {
            if (null == mSelf)
                mSelf = new MobMagicShopUI();
            return mSelf;
        }
    }

    /// <summary>
    /// List order fixes the grid child names: entry i lives in a child named i.ToString(), which
    /// the "rect" click parses back into an index.
    /// </summary>
    public static List<MagicShopGoods> mGoods = new List<MagicShopGoods>();
    public static MagicShopGoods mFreeItem = new MagicShopGoods();
    public static int RefreshPrice = 0;
    public static int LeftFreeCount = 0;
    public static int LeftGoldCount = 0;
    /// <summary>
    /// Seconds after mQueryTm at which Update re-requests the shop; OpenMagicShop sets it to 30.
    /// </summary>
    public static int mRefreshSecondsLeft = 0;
    /// <summary>
    /// Seconds after mQueryTm at which the on-screen countdown reaches zero.
    /// </summary>
    public static int mCloseSecondsLeft = 0;
    public static bool msOpenOnProtocol = false;
    /// <summary>
    /// Whole local-clock seconds, from GetSystemSeconds, recorded at the last request; both timers
    /// count from it.
    /// </summary>
    public static long mQueryTm = 0;
    public static int mGoodsNum;

    private int mLimitNum = 999;
    /// <summary>
    /// Index into mGoods of the entry being bought, or -1 for none; while it is set, refresh and
    /// new selections are refused.
    /// </summary>
    private int mGoodsIndex = -1;
    public GameObject mFreeContainer;
    public GameObject mConcreteFree;
    public GameObject mRefreshContainer;
    public GameObject mGoodsTemplate;

    public UIGrid mGoodsGrid = null;
    public UILabel mTitleName = null;
    public UILabel mElapseTime = null;   
    public UIAtlas mAtlas = null;

	/// <summary>
	/// Seconds before the countdown ends at which the warning announcement is shown once.
	/// </summary>
	private static int mNoticeTime  = 300;
    private bool mIsRefresh = false; 
    /// <summary>
    /// Reward index and id of the selected entry, kept so DisplayGoods can find the same entry
    /// again after the list is replaced.
    /// </summary>
    private static int mTmpRewardIndex = 0;
    private static int mTmpRewardID = 0;
	/// <summary>
	/// Set when the warning is shown and cleared when the refresh announcement is shown, so each
	/// message appears once per cycle.
	/// </summary>
	private bool mIsNotice  = false;
	private sMessageBoxInfo mBoxInfo = new sMessageBoxInfo();

   
    void Awake()
    {
        mFont = UIManager.Instance.MyFont;

        // Without includeInactive, labels under inactive objects are not returned and keep their
        // own font.
        UILabel[] mlabels = gameObject.GetComponentsInChildren<UILabel>();
        foreach (UILabel mlabel in mlabels)
            mlabel.font = mFont;

		mTitleName.text = "地精商店";        
    }

    /// <summary>
    /// Local time as whole seconds counted from DateTime's zero tick, so changing the device clock
    /// shifts both timers.
    /// </summary>
    public static long GetSystemSeconds
    {
        get
        {
            DateTime end = DateTime.Now;
            return end.Ticks / TimeSpan.TicksPerSecond;
        }
    }

    public static int ms_curVip = 0;

    /// <summary>
    /// Values from 10000 up are divided by 10000, rounded to no decimals and given the ten-thousand
    /// unit character, e.g. 12000 gives 1.2, shown as "1万"; 9999 stays "9999".
    /// </summary>
    public static string Formatprice(int num)
    {
        string result = string.Empty;
        if (num >= 10000)
        {
            result = (num/10000.0f).ToString("f0") + "万";
        }
        else
        {
            result = num.ToString();
        }

        return result;
    }

    /// <summary>
    /// Fills one slot through its named children "icon", "num", "info", "color" and "btnTxt". The
    /// icon and count are cleared first so a reused slot does not keep the previous entry's
    /// content.
    /// </summary>
    void DisplayItem(GameObject container, MagicShopGoods goods, bool FreeFlag)
    {
        GameObject itemContainer = container;
        DungeonIcon iconInfo = itemContainer.transform.FindChild("icon").GetComponent<DungeonIcon>();
        if (null == iconInfo)
        {
            iconInfo = itemContainer.transform.FindChild("icon").gameObject.AddComponent<DungeonIcon>();
        }
        if (null != iconInfo.icon)
        {
            iconInfo.icon.atlas = null;
            iconInfo.icon.spriteName = string.Empty;
        }

        itemContainer.transform.FindChild("num").GetComponent<UILabel>().text = string.Empty;
        if (goods.sType != -1)
        {
            UILabel itemNameLabel = itemContainer.transform.FindChild("info").GetComponent <UILabel>();
            string strName = string.Empty;
            UISprite colorSprite = itemContainer.transform.FindChild("color").GetComponent<UISprite>();
            // For main id 13 the name and quality come from entry (13, 1) whatever the sub id,
            // while the background colour still uses the real sub id.
            if (goods.sType == 0)
            {
                TItem item;
                if (goods.sMainID == 13)
                {
                    item = ItemTable.Instance.getItemInfo(13, 1);
                }
                else
                {
                    item = ItemTable.Instance.getItemInfo(goods.sMainID, goods.sSubID); 
                }
                if (null != item)
                {
                    itemNameLabel.text = UIManager.Instance.mColorDict[item.mQuality] + item.mName + "[-]";
                    UIManager.Instance.OnCreateIconBackgroundColor(colorSprite, goods.sMainID, goods.sSubID);    
                    if (goods.sCount > 1)
                    {
                        itemContainer.transform.FindChild("num").GetComponent<UILabel>().text = "X" + Formatprice(goods.sCount);
                    }
                }
                else
                    strName = "Exception";
            }
            else
            {
                // Attribute goods get a fixed background sprite from mAtlas instead of a quality
                // colour.
                itemNameLabel.text = AttributeName.g_AttributeName[goods.sType];
                itemContainer.transform.FindChild("color").GetComponent<UISprite>().spriteName = "Mob_Color2";
                itemContainer.transform.FindChild("color").GetComponent<UISprite>().atlas = mAtlas;
                itemContainer.transform.FindChild("color").GetComponent<UISprite>().depth = 3;
                itemContainer.transform.FindChild("color").GetComponent<UISprite>().MakePixelPerfect();
            }

            // Attribute goods set the icon sprite directly from mAtlas. Item goods hand a
            // "main_sub" key to DungeonIcon instead; main id 14 uses "main_sub_main" with the
            // stone table type.
            if (goods.sType != 0)
            {
                if (goods.sCount > 1)
                {
                    itemContainer.transform.FindChild("num").GetComponent<UILabel>().text = "X" + Formatprice(goods.sCount);
                }
                //icon init
                iconInfo = null;

                UISprite itemSprite = itemContainer.transform.FindChild("icon").GetComponent<UISprite>();
                itemSprite.atlas = mAtlas;
                itemSprite.depth = 4;
                itemSprite.color = Color.white;
                itemSprite.spriteName = AttributeName.getAttributeIcon(goods.sType);
                itemSprite.MakePixelPerfect();
            }
            else
            {
                if (goods.sMainID == 14)
                {
                    iconInfo.TableID = goods.sMainID.ToString() + "_" + goods.sSubID.ToString() + "_" + goods.sMainID.ToString();
                    iconInfo.TableType = DungeonIcon.enTableType.ett_stoneitem;
                }
                else
                {
                    iconInfo.TableID = goods.sMainID.ToString() + "_" + goods.sSubID.ToString();
                    iconInfo.TableType = DungeonIcon.enTableType.ett_item;
                }
            }

            // The price line is added only to grid slots, never to the free slot.
            if (!FreeFlag)
            {

                if (goods.sMoneyType == 2)
                {
                    itemNameLabel.text += "\n[f08519]" + Formatprice(goods.sPrice) + AttributeName.g_AttributeName[goods.sMoneyType] + "[-]";
                }
                else
                    itemNameLabel.text += "\n" + Formatprice(goods.sPrice) + AttributeName.g_AttributeName[goods.sMoneyType];
            }

        }
        else if (goods.sType == -1)
        {
            itemContainer.transform.FindChild("color").GetComponent<UISprite>().enabled = false;
            itemContainer.transform.FindChild("info").GetComponent<UILabel>().text = string.Empty;
            itemContainer.transform.FindChild("num").GetComponent<UILabel>().text = string.Empty;
            itemContainer.transform.FindChild("icon").GetComponent<UISprite>().enabled = false;
            itemContainer.transform.FindChild("btnTxt").GetComponent<UILabel>().text = "已经领取";
        }       
    }

    public void DisplayVIPCount(int free_cnt, int money_cnt)
    {
        int vip_level = GameClient.Instance.MyAccount.mVipLevel;
        // Recording the level here lets Update spot a later VIP change and request fresh counts.
        ms_curVip = vip_level;
        mRefreshContainer.transform.FindChild("Tip").GetComponent<UILabel>().text = "刷新需要 [f08519]" + RefreshPrice + "钻石[-]";
        mRefreshContainer.transform.FindChild("vip").GetComponent<UILabel>().text = "[f08519]VIP" + vip_level + "[-]享有\n免费刷新剩:[ffd130]" + free_cnt + "[-]次\n钻石刷新剩:[ffd130]" + money_cnt + "[-]次";
    }

    /// <summary>
    /// Creates or names one grid child per entry, then draws the free slot. Leftover children are
    /// deleted by counting up from the list length until a name is not found. For example, with 4
    /// entries after 6, children "4" and "5" are removed and the loop stops at "6".
    /// </summary>
    public void DisplayGoods()
    {
        DisplayVIPCount(LeftFreeCount, LeftGoldCount);

        int i = 0;
        foreach (MagicShopGoods goods in mGoods)
        {
            GameObject child = mGoodsGrid.AddChildFromTemplate(mGoodsTemplate, i.ToString(), false);
            DisplayItem(child, goods, false);
            ++i;
        }
        DisplayItem(mConcreteFree, mFreeItem, true);

        while (mGoodsGrid.DelChildrenWithName(i.ToString()))
        {
            ++i;
        }

        // A pending selection stays only if an entry with the same reward id and reward index
        // still exists, possibly at a new position; otherwise it becomes -1 and the confirmation
        // later reports that the list changed.
        if (mGoodsIndex != -1)
        {
            bool bDone = false;
            for (int j = 0; j != mGoods.Count; ++j )
            {
                if (mTmpRewardID == mGoods[j].sRewardId)
                {
                    if (mTmpRewardIndex == mGoods[j].sRewardIndex)
                    {
                        mGoodsIndex = j;
                        bDone = true;
                        break;
                    }                
                }
            }
            if (!bDone)
            {
                mGoodsIndex = -1;
            }
        }
        

        mGoodsGrid.Reposition();
    }


    public override void OpenWindow()
    {
        base.OpenWindow();
        // The template itself is hidden so it never shows as an extra goods slot.
        mGoodsTemplate.SetActiveRecursively(false);
    }
    // Use this for initialization


    void Start () 
    {             
        mRefreshContainer.transform.FindChild("content").GetComponent<UILabel>().text = "点击刷新，即可更换新一批商城道具！";
        mRefreshContainer.transform.FindChild("btnTxt").GetComponent<UILabel>().text = "刷新";
    }



    public static int CanOpen()
    {
        return -1;
    }

    /// <summary>
    /// Sends the request, stamps mQueryTm and gives a 30-second fallback re-request. Clearing
    /// ms_timeinfoArrived stops both timers until the next list is rendered.
    /// </summary>
    static public void OpenMagicShop()
    {
        GameClient.Instance.OpenMagicShop();
        msOpenOnProtocol = false;
        mQueryTm = GetSystemSeconds;
        mRefreshSecondsLeft = 30;
        ms_timeinfoArrived = false;
    }

	// Update is called once per frame
	void Update () 
    {
        if (ms_infoChanged)
        {
            ms_infoChanged = false;
            ms_infoArrived = false;
            GameClient.Instance.OpenMagicShop();		//remain opened
            msOpenOnProtocol = false;
        }
        else if (ms_infoArrived)
        {
            ms_timeinfoArrived = true;
            DisplayGoods();
            ms_infoArrived = false;
        }
        else
        {
            // Free and paid refresh counts depend on VIP level, so a level change triggers a fresh
            // request.
            if (GameClient.Instance.MyAccount.mVipLevel != ms_curVip)
            {
                ms_curVip = GameClient.Instance.MyAccount.mVipLevel;
                OpenMagicShop();
            }
        }

        if (ms_timeinfoArrived)
        {
            // With the 30 set by OpenMagicShop, a list rendered after a request at T is requested
            // again at T+30. Because OpenMagicShop clears ms_timeinfoArrived, this fires once per
            // request.
            if (GetSystemSeconds >= mQueryTm + mRefreshSecondsLeft)
            {
                if (mIsNotice)
                {
                    mIsNotice = false;
					MessageBoxManager.Instance.ShowHorseLamp("地精商店商品已刷新，欢迎各位前往选购！");
                }
                OpenMagicShop();
            }
        }

        // Remaining time is mQueryTm + mCloseSecondsLeft minus now. For example, with 3600 and a
        // request at T, the warning fires at T+3300. The exact equality still matches because
        // Update runs many times within each whole second.
        if (ms_timeinfoArrived && (GetSystemSeconds < (mCloseSecondsLeft + mQueryTm)))
        {
            long wannaclosetime = mQueryTm + mCloseSecondsLeft;
            long lefttime = wannaclosetime - GetSystemSeconds;
			if (lefttime == mNoticeTime && (!mIsNotice)) 
			{
				mIsNotice = true;
				MessageBoxManager.Instance.ShowHorseLamp("距离地精商店商品刷新还有5分钟！");
			}
			if (lefttime < 0)
			{
				lefttime = 0;
			}
			mElapseTime.text = "距离刷新还剩:" + UIManager.Instance.GetCountDownTime((int)(lefttime), true);
        }
	}
    /// <summary>
    /// OK with a selection buys by the server's reward index and id, then clears it. OK with no
    /// selection and no refresh means DisplayGoods dropped the selection, so the player is told the
    /// list changed. A pending refresh is sent after that. Cancel clears both pending states so new
    /// clicks are accepted.
    /// </summary>
    private void ProcessEventExCallBack(bool isOk, bool isSelect)
    {
        if (isOk)
        {
            if (mGoodsIndex != -1)
            {
                GameClient.Instance.BuyMagicShopItem(mGoods[mGoodsIndex].sRewardIndex, mGoods[mGoodsIndex].sRewardId);
                mGoodsIndex = -1;
            }
            else if (!mIsRefresh)
                MessageBoxManager.Instance.MessageLabel("商品列表已发生变化");
            if (mIsRefresh)
            {
                mIsRefresh = false;
                GameClient.Instance.RefreshMagicShop();
            }

        }
        else
        {
            mGoodsIndex = -1;
            mIsRefresh = false;
        }
    }

    /// <summary>
    /// Every confirmation reuses the one mBoxInfo, with two buttons, and answers through
    /// ProcessEventExCallBack.
    /// </summary>
    public void DisplayMessage(string content)
    {      
        mBoxInfo.btnText = "确定";
        mBoxInfo.anotherBtnText = "取消";
        mBoxInfo.text = content;
		mBoxInfo.type = MessageBoxType.MB_BothWithoutSel;
        mBoxInfo.callback = ProcessEventExCallBack;
        MessageBoxManager.Instance.MessageBox(mBoxInfo);   

    }

    /// <summary>
    /// Linear search for an entry by server reward index; returns its list position or -1.
    /// </summary>
    int GetGoodListIndexBuyGoodsServerIndex(int sidx)
    {
        int idx = 0;
        foreach (MagicShopGoods goods in mGoods)
        {
            if (goods.sRewardIndex == sidx)
            {
                return idx;
            }
            ++idx;
        }

        return -1;
    }

    /// <summary>
    /// Callback from the tips window. Only the "10buybtn" button leads on to the price
    /// confirmation; any other button drops the selection. A selection already cleared by a list
    /// reload produces the list-changed message instead.
    /// </summary>
    private void OnBuyFromTips(string objname)
    {
        if (objname == "10buybtn")
        {
            if (mGoodsIndex < 0)
            {
                MessageBoxManager.Instance.MessageLabel("商品列表已发生变化");    
                return;
            }
            string strName = string.Empty;
            if (mGoods[mGoodsIndex].sType == 0)
            {
                TItem item;
                if (mGoods[mGoodsIndex].sMainID == 13)
                {
                    item = ItemTable.Instance.getItemInfo(13, 1);
                }
                else
                {
                    item = ItemTable.Instance.getItemInfo(mGoods[mGoodsIndex].sMainID, mGoods[mGoodsIndex].sSubID);
                }
                strName = UIManager.Instance.mColorDict[item.mQuality] + item.mName + "[-]";
            }
            else if (mGoods[mGoodsIndex].sType != 0)
            {
                strName = AttributeName.g_AttributeName[mGoods[mGoodsIndex].sType];
            }

            string priceColor = string.Empty;
            if (mGoods[mGoodsIndex].sMoneyType == 2)
            {
                priceColor = "[f08519]";
            }
            else if (mGoods[mGoodsIndex].sMoneyType == 1)
            {
                priceColor = "[ffffff]";
            }
            DisplayMessage("确定花费:" + priceColor + Formatprice(mGoods[mGoodsIndex].sPrice) + AttributeName.g_AttributeName[mGoods[mGoodsIndex].sMoneyType] + "[-]购买\n[ffff00]" + strName + " X" + Formatprice(mGoods[mGoodsIndex].sCount) + "[-]吗？");
        }
        else
        {
            mGoodsIndex = -1;
        }
    }
    
    /// <summary>
    /// Dispatches clicks by the clicked object's name.
    /// </summary>
    private void OnGetChildrenMessage(GameObject obj)
	{
		switch (obj.name)
		{
			case "close":
                UIManager.Instance.CloseUi("MobMagicShopUI");
				break;
            case "receive":
                GameClient.Instance.GetFreeMagicShopItem();
                break;
            case "refresh":
                // Only one dialog may be pending: refresh is ignored while a purchase or another
                // refresh is waiting.
                if (!mIsRefresh && mGoodsIndex == -1)
                {
                    mIsRefresh = true;
                    DisplayMessage("确定刷新吗?");
                }
                break;
            case "rect":
                if (mGoodsIndex == -1 && !mIsRefresh)
                {
                    // The clicked object's parent is a grid slot whose name is its goods index.
                    mGoodsIndex = int.Parse(obj.transform.parent.name);
                    if (mGoods[mGoodsIndex].sType == -1)
                    {
                        mGoodsIndex = -1;
                        break;
                    }
                    TItem item;
                    if (mGoods[mGoodsIndex].sMainID == 13)
                    {
                        item = ItemTable.Instance.getItemInfo(13, 1);
                    }
                    else
                    {
                        item = ItemTable.Instance.getItemInfo(mGoods[mGoodsIndex].sMainID, mGoods[mGoodsIndex].sSubID);
                    }
                    
                    // The identity is saved before any dialog opens, so a list reload during the
                    // dialog can re-find or drop the selection.
                    mTmpRewardIndex = mGoods[mGoodsIndex].sRewardIndex;
                    mTmpRewardID = mGoods[mGoodsIndex].sRewardId;
                    string strName = string.Empty;
                    if (mGoods[mGoodsIndex].sType == 0)
                    {
                        strName = UIManager.Instance.mColorDict[item.mQuality] + item.mName + "[-]";
                    }
                    else if (mGoods[mGoodsIndex].sType != 0)
                    {
                        strName = AttributeName.g_AttributeName[mGoods[mGoodsIndex].sType];
                    }

                    string priceColor = string.Empty;
                    if (mGoods[mGoodsIndex].sMoneyType == 2)
                    {
                        priceColor = "[f08519]";
                    }
                    else if (mGoods[mGoodsIndex].sMoneyType == 1)
                    {
                        priceColor = "[ffffff]";
                    }
                    // Items and attribute type 6 open the tips window, whose buy button returns to
                    // OnBuyFromTips. For gifts (main id 13) the tip id is the main id alone, and
                    // the gift contents are requested by sub id. All other goods go straight to
                    // the price confirmation.
                    if (mGoods[mGoodsIndex].sType == 0 || mGoods[mGoodsIndex].sType == 6)
                    {
                        UiBase rUiBase = UIManager.Instance.getwindowui("MobTipsUI");
                        if (rUiBase != null)
                        {
                            MobTipsUI tipsUI = rUiBase as MobTipsUI;
                            tipsUI.TipType = mGoods[mGoodsIndex].sMainID == 13 ? MobTipsUI.enToolTipType.enTT_Gift : MobTipsUI.enToolTipType.enTT_Item;
                            tipsUI.mItemNumber = mGoods[mGoodsIndex].sCount;
                            tipsUI.TipId = mGoods[mGoodsIndex].sMainID == 13 ? mGoods[mGoodsIndex].sMainID.ToString() : mGoods[mGoodsIndex].sMainID.ToString() + "_" + mGoods[mGoodsIndex].sSubID.ToString();
                            tipsUI.mBtnCallBack = OnBuyFromTips;                            
                            tipsUI.mTipItemRoom = MobTipsUI.ItemRoom.IR_MAGIC_SHOP;
                            if (mGoods[mGoodsIndex].sMainID == 13)
                            {
                                GameClient.Instance.getGiftInfo(mGoods[mGoodsIndex].sSubID);
                            }
                        }
                        UIManager.Instance.OpenUi("MobTipsUI", true);
                    }
                    else
                    {
                        DisplayMessage("确定花费:" + priceColor + Formatprice(mGoods[mGoodsIndex].sPrice) + AttributeName.g_AttributeName[mGoods[mGoodsIndex].sMoneyType] + "[-]购买\n[ffff00]" + strName + " X" + Formatprice(mGoods[mGoodsIndex].sCount) + "[-]吗？");                        
                    }
                }
                break;
        }
	}

   
}
