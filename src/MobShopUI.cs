/*
 * Drives a shop window that lists items for purchase or repurchase next to a fixed grid of bag
 * slots. Awake builds the bag slots once, and OpenWindow then requests bag data, fills the goods
 * list and shows the player's money. BagListChanged repaints the bag slots from the item manager's
 * bag when the data arrives. DisplayGoodsList rebuilds the goods grid from either the shop's
 * commodities or the repurchase list, depending on mShowBuy. Clicks from child widgets come in
 * through OnGetChildrenMessage by object name; they open tooltips, send buy or repurchase
 * requests, or switch between the two lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ObneTra;

/// <summary>
/// Shop window built on UiBase; it keeps the bag grid and the goods grid separate, each with its
/// own paging control.
/// </summary>
public class MobShopUI : UiBase
{
    /// <summary>
    /// Number of bag slots built in Awake and scanned in BagListChanged; slot names run from
    /// "0item" to "59item".
    /// </summary>
    const int ItemCount = 60;
    public GameObject goodsTemplate = null;
    public UIGrid mGridGoods;

    public GameObject PacketTemplate = null;
    public UIGrid mGridPackets;
    /// <summary>
    /// Paging controls: the bag one gets its page count in InitAllPacketItems, the goods one in
    /// DisplayGoodsList.
    /// </summary>
    public MobUITauch mTauchPacket = null;
    public MobUITauch mTauchGoods = null;

    /// <summary>
    /// True shows the shop's commodities, false shows the repurchase list; it also decides whether
    /// "btnbuy" sends a buy or a repurchase request.
    /// </summary>
    bool mShowBuy = true;
    /// <summary>
    /// Found by name in Awake; UpdateMoneyLabel fails if no child label is called "MoneyLabel".
    /// </summary>
    UILabel mMoneyLabel;

    //构造
    public MobShopUI()
    {
    }

    /// <summary>
    /// Runs before OpenWindow, so the bag slots already exist when the window first opens.
    /// </summary>
    void Awake()
    {
        mFont = UIManager.Instance.MyFont;

        UILabel[] labels = this.gameObject.GetComponentsInChildren<UILabel>();
        foreach (UILabel it in labels)
        {
            it.font = mFont;
            if (it.name == "MoneyLabel")
            {
                mMoneyLabel = it;
            }
        }

        // Moves the bag grid's parent back one unit on z and leaves x and y unchanged.
        mGridPackets.transform.parent.localPosition = new Vector3(mGridPackets.transform.parent.localPosition.x, mGridPackets.transform.parent.localPosition.y, mGridPackets.transform.parent.localPosition.z - 1);
        InitAllPacketItems();
    }

    //初始化所有和背包物品相关的物品格
    void InitAllPacketItems()
    {
        for (int i = 0; i < ItemCount; i++)
        {
            // Each slot is named by its index plus "item", which is how BagListChanged later finds
            // it with FindChild.
            mGridPackets.AddChildFromTemplate(PacketTemplate, i.ToString() + "item", true);
        }
        mGridPackets.Reposition();
        // Integer division gives whole pages only; with 5 per line and 4 per column, 60 / 20 = 3
        // pages, and any remainder slots would not count toward a page.
        mTauchPacket.PageCount = (ItemCount / (mGridPackets.maxPerLine * mGridPackets.maxPerColumn));           
    }

    //启动
    void Start () {
    }

    //更新
    void Update ()
    {
    }

    //回购列表刷新
    public void RepurchaseListChanged()
    {
    }

    


    //打开窗口
    public override void OpenWindow()
    {
        base.OpenWindow();

        // Hides the templates themselves so that only the children cloned from them show in the
        // grids.
        PacketTemplate.SetActiveRecursively(false);
        goodsTemplate.SetActiveRecursively(false);

        // Turns off every sprite named "slot" under the bag paging control's page slot object.
        UISprite[] sprites = mTauchPacket.pageSlot.GetComponentsInChildren<UISprite>();
        foreach (UISprite it in sprites)
        {
            if (it.name == "slot")
            {
                it.gameObject.active = false;
            }
        }

        // Only asks for bag data; the slots are filled later, when BagListChanged is called after
        // the data comes back.
        GameClient.Instance.getBagData(0);
        mShowBuy = true;
        // Each time the window opens it starts on the buy list, whatever mode was last chosen.
        DisplayGoodsList();
        UpdateMoneyLabel();
    }

    //能否发送界面打开事件
    public override bool canPostOpenEvent()
    {
        // Returning false stops the base class from posting the open event; the buy branch of
        // DisplayGoodsList posts ui_openfinish itself once the list is built.
        return false;
    }

    //刷新金币显示
    public void UpdateMoneyLabel()
    {
        // Uses NGUI colour tags: a light label colour for the word, then a gold colour for the
        // amount, each closed by "[-]".
        mMoneyLabel.text = "[e5f3f2]金币 [-][ffd130]" + GameClient.Instance.MyAccount.mMoney.ToString() + "[-]";
    }
    //当得到包裹中的数据后要通知进行刷新
    public void BagListChanged()
    {
        // With no bag loaded, nothing is cleared or painted, so the slots keep their last state.
        if (ItemManager.Instance.MyBag != null)
        {
            // First pass: blanks every slot's icon, turns off its click and hides its colour
            // overlay, so no stale item survives the second pass.
            for (int i = 0; i < mGridPackets.transform.childCount; i++)
            {

                Transform PacketItem = mGridPackets.transform.GetChild(i).FindChild("item");

                PacketItem.GetComponent<UISprite>().atlas = null;
                PacketItem.GetComponent<UISprite>().spriteName = string.Empty; 
                PacketItem.GetComponent<MobUIClickButton>().clickEnabled = false;

                Transform color = mGridPackets.transform.GetChild(i).FindChild("color");

                color.GetComponent<UISprite>().enabled = false;
                
            }

            // Keys are checked against 0..ItemCount-1; a key outside that range is never shown.
            Dictionary<int, Item> Items = ItemManager.Instance.MyBag.mItems;

            for (int i = 0; i < ItemCount; i++)
            {
                if (Items.ContainsKey(i))
                {
                    // An entry with type -1 stands for an open but empty slot; a missing key
                    // stands for a locked slot.
                    if (Items[i].mType != -1)
                    {
                        // The slot is found by the item's own mPosition, not by the loop index i,
                        // so entry i is drawn wherever its position points.
                        Transform PacketItem = mGridPackets.transform.FindChild(Items[i].mPosition.ToString() + "item");

                        MobUIClickButton click = PacketItem.GetComponentInChildren<MobUIClickButton>();
                        click.clickEnabled = true;

                        DungeonIcon image = PacketItem.FindChild("item").GetComponent<DungeonIcon>();
                        // Stored as "type_id_index"; OnGetChildrenMessage later splits this on '_'
                        // to read back the type and id.
                        image.TableID = Items[i].mType.ToString() + "_" + Items[i].mID.ToString() + "_" + Items[i].mItemIndex;
                        image.mDungeonID = Items[i].mID;
                        image.TableType = DungeonIcon.enTableType.ett_item;

                        UIManager.Instance.OnCreateIconBackgroundColor(image.gameObject.GetComponent<UISprite>(), Items[i].mType, Items[i].mID);

                        PacketItem.FindChild("itembg").gameObject.GetComponent<UISprite>().spriteName =  "Mob_SpaceBoard";

                        PacketItem.FindChild("effect").gameObject.GetComponent<UISprite>().enabled = true;

                        UISprite bg = PacketItem.FindChild("bgnum").gameObject.GetComponent<UISprite>();
                        UILabel label = PacketItem.FindChild("numlabel").gameObject.GetComponent<UILabel>();


                        // The stack count is kept on the button for the tooltip. The count badge
                        // only appears for stacks above one, so a single item shows no number.
                        click.mNumber = Items[i].mItemNum;
                        if (Items[i].mItemNum > 1)
                        {
                            bg.enabled = true;
                            label.text = Items[i].mItemNum.ToString();
                        }
                        else
                        {
                            bg.enabled = false;
                            label.text = string.Empty;
                        }
                    }
                    else
                    {
                        // Open but empty slot: normal board, no effect, no count and no click.
                        Transform PacketItem = mGridPackets.transform.FindChild(Items[i].mPosition.ToString() + "item");
                        PacketItem.FindChild("itembg").gameObject.GetComponent<UISprite>().spriteName = "Mob_SpaceBoard";
                        PacketItem.FindChild("effect").gameObject.GetComponent<UISprite>().enabled = false;

                        UISprite bg = PacketItem.FindChild("bgnum").gameObject.GetComponent<UISprite>();
                        UILabel label = PacketItem.FindChild("numlabel").gameObject.GetComponent<UILabel>();
                        bg.enabled = false;
                        label.text = string.Empty;
                        PacketItem.gameObject.GetComponentInChildren<MobUIClickButton>().clickEnabled = false;
                    }
                }
                else
                {
                    // No bag entry at this index, so the slot shows the "lock" board and cannot be
                    // clicked.
                    Transform PacketItem = mGridPackets.transform.FindChild(i.ToString() + "item");

                    PacketItem.FindChild("itembg").gameObject.GetComponent<UISprite>().spriteName = "lock";
                    PacketItem.FindChild("effect").gameObject.GetComponent<UISprite>().enabled = false;

                    UISprite bg = PacketItem.FindChild("bgnum").gameObject.GetComponent<UISprite>();
                    UILabel label = PacketItem.FindChild("numlabel").gameObject.GetComponent<UILabel>();
                    bg.enabled = false;
                    label.text = string.Empty;
                    PacketItem.gameObject.GetComponentInChildren<MobUIClickButton>().clickEnabled = false;

                    Transform color = PacketItem.FindChild("color");

                    color.GetComponent<UISprite>().enabled = false;

                }

            }
        }
    }
	
	//清除某个格子内的所有子类
	private void ClearActivedChild(UIGrid target)
	{
		// Only active children are destroyed. Unity's Destroy takes effect at the end of the
		// frame, so childCount stays the same while the loop runs.
		for(int i = 0; i< target.transform.childCount; i++)
		{
			GameObject item = target.transform.GetChild(i).gameObject;
			if (item.active)
			{
                item.SetActiveRecursively(false);
                GameObject.Destroy(item);
			}

		}
	}
	
	//显示商品列表
	public void DisplayGoodsList()
	{
        // Both branches reuse goods entries named "<index>goods" and then trim the leftovers, so
        // the grid always matches the current list length.
        if (mShowBuy)
        {
            Shop target = UIShopManager.Instance.mShopInfo;
            // With no shop data, the method returns before Reposition and the page count update,
            // leaving the grid as it was.
            if(target == null || target.mCommodities == null)
            {
                return;
            }
            // j is declared outside the loop so that the trim loop below starts at the first index
            // past the new list.
            int j = 0;
            for (; j < target.mCommodities.Count; j++)
            {
                GameObject itemCommodity = mGridGoods.AddChildFromTemplate(goodsTemplate, j.ToString() + "goods", false);
                DungeonIcon itemIcon = itemCommodity.GetComponentInChildren<DungeonIcon>();
                itemIcon.TableID = target.mCommodities[j].mItemType.ToString() + "_" + target.mCommodities[j].mItemID.ToString();
                itemIcon.TableType = DungeonIcon.enTableType.ett_item;
                string moneyType = string.Empty;
                // Picks the price prefix from the currency type; any type not listed leaves it
                // empty.
                switch (target.mCommodities[j].mType)
                {
                    case CommodityPriceType.CPT_Money:
                        moneyType = "金币:";
                        break;
                    case CommodityPriceType.CPT_GoldMoney:
                        moneyType = "[ff7f32]钻石:[-]";
                        break;
                    case CommodityPriceType.CPT_Sophisticate:
                        moneyType = "功勋:";
                        break;
                    // When the price is paid in another item, that item's name is used as the
                    // currency; if the item is not found, the prefix stays empty and the price
                    // label is not written.
                    case CommodityPriceType.CPT_Item:
                        TItem itemInfo = ItemTable.Instance.getItemInfo(target.mCommodities[j].mNeedItemType, target.mCommodities[j].mNeedItemID);
                        if (itemInfo != null)
                        {
                            moneyType = itemInfo.mName+":";
                        }
                        break;
                }
                //设置物品价格
                if (moneyType != string.Empty)
                {
                    // The price text is the prefix followed by a gold-coloured amount;
                    // MakePixelPerfect resizes the label to its new text.
                    UILabel label_price = itemCommodity.transform.FindChild("price").gameObject.GetComponent<UILabel>();
                    label_price.text = moneyType + "[ffd130]" + target.mCommodities[j].mPrice.ToString(); ;
					label_price.MakePixelPerfect();
				}
                TItem commodityItemInfo = ItemTable.Instance.getItemInfo(target.mCommodities[j].mItemType, target.mCommodities[j].mItemID);

                // The name is prefixed with the colour string from mColorDict for the item's
                // quality; the repurchase branch below shows the plain name.
                itemCommodity.transform.FindChild("name").gameObject.GetComponent<UILabel>().text = UIManager.Instance.mColorDict[commodityItemInfo.mQuality] + commodityItemInfo.mName;

                //创建带有品质颜色框的物品图标
                UIManager.Instance.OnCreateIconBackgroundColor(itemIcon.GetComponent<UISprite>(), commodityItemInfo.mType, commodityItemInfo.mID);

                UISprite bg = itemCommodity.transform.FindChild("bgnum").gameObject.GetComponent<UISprite>();
                UILabel label = itemCommodity.transform.FindChild("numlabel").gameObject.GetComponent<UILabel>();

                // Same badge rule as the bag slots: a number only for bundles of more than one.
                if (target.mCommodities[j].mNum > 1)
                {
                    bg.enabled = true;
                    label.text = target.mCommodities[j].mNum.ToString();
                }
                else
                {
                    bg.enabled = false;
                    label.text = string.Empty;
                }
            }
            // Deletes "<j>goods", "<j+1>goods" and so on until one is not found. For example,
            // going from 10 entries to 7 deletes 7, 8 and 9, then stops at 10.
            while (true)
            {
                if (!mGridGoods.DelChildrenWithName(j.ToString() + "goods"))
                {
                    break;
                }
                j++;
            }
        	// Sent only after a successful buy-list build, never in repurchase mode.
        	GuidProcesser.instance.PostEvent(GuidProcesser.GuidEventType.ui_openfinish, base.name, this.gameObject);
        }
        else //回购
        {
            // Repurchase prices are always shown in gold coins, and there is no currency switch
            // here.
            List<RepurchaseItem> target = UIShopManager.Instance.items;

            int j = 0;
            for (; j < target.Count; j++)
            {
                GameObject itemCommodity = mGridGoods.AddChildFromTemplate(goodsTemplate, j.ToString() + "goods", false);
                DungeonIcon itemIcon = itemCommodity.GetComponentInChildren<DungeonIcon>();
                itemIcon.TableID = target[j].mItemType.ToString() + "_" + target[j].mItemID.ToString();
                itemIcon.TableType = DungeonIcon.enTableType.ett_item;

                //设置价格
                UILabel label_price = itemCommodity.transform.FindChild("price").gameObject.GetComponent<UILabel>();
                label_price.text = "金币:[ffd130]" + target[j].mPrice.ToString();
                label_price.MakePixelPerfect();

                TItem commodityItemInfo = ItemTable.Instance.getItemInfo(target[j].mItemType, target[j].mItemID);

                // getItemInfo must return an entry here, because the name is read from it without
                // a null check.
                itemCommodity.transform.FindChild("name").gameObject.GetComponent<UILabel>().text = commodityItemInfo.mName;

                //创建带有品质颜色框的物品图标
                UIManager.Instance.OnCreateIconBackgroundColor(itemIcon.GetComponent<UISprite>(), commodityItemInfo.mType, commodityItemInfo.mID);

                UISprite bg = itemCommodity.transform.FindChild("bgnum").gameObject.GetComponent<UISprite>();
                UILabel label = itemCommodity.transform.FindChild("numlabel").gameObject.GetComponent<UILabel>();

                if (target[j].mItemNum > 1)
                {
                    bg.enabled = true;
                    label.text = target[j].mItemNum.ToString();
                }
                else
                {
                    bg.enabled = false;
                    label.text = string.Empty;
                }
            }
            while (true)
            {
                if (!mGridGoods.DelChildrenWithName(j.ToString() + "goods"))
                {
                    break;
                }
                j++;
            }                         
        }

        mGridGoods.Reposition();

        // Rounds up at four entries per page; for example, 9 entries give (9 + 3) / 4 = 3 pages,
        // and 0 entries give 0.
        mTauchGoods.mPageCount = (mGridGoods.transform.childCount + 3) / 4;
    }
    #region 事件
    /// <summary>
    /// Routes clicks by the clicked object's name. "item" and "goods" open tooltips, "btnbuy" sends
    /// a purchase, "buy" and "huigou" switch lists, and "close" shuts the window.
    /// </summary>
    void OnGetChildrenMessage(GameObject obj)
    {
        if (obj== null)
        {
            return;
        }

        switch (obj.name)
        {
            case "item":
                {
                    UiBase windowMobTipsUI = UIManager.Instance.getwindowui("MobTipsUI");

                    if (windowMobTipsUI != null)
                    {
                        DungeonIcon icon = obj.GetComponent<DungeonIcon>();
                        MobUIClickButton click = obj.GetComponent<MobUIClickButton>();

                        // Reads the "type_id" prefix written by BagListChanged; TableID must hold
                        // at least two '_'-separated integers, or the parse throws.
                        var s = icon.TableID.Split('_');
                        int mType = int.Parse(s[0]);
                        int mId = int.Parse(s[1]);

                        MobTipsUI mToolTipsGui = windowMobTipsUI as MobTipsUI;
                        // Gift items get a gift tooltip keyed by mDungeonID, and their details are
                        // requested from the server.
                        if (mType == (int)ItemType.IT_Gift)
                        {
                            mToolTipsGui.TipType = MobTipsUI.enToolTipType.enTT_Gift;
                            mToolTipsGui.TipId = icon.mDungeonID.ToString();
                            mToolTipsGui.mItemNumber = click.mNumber;
                            mToolTipsGui.mTipItemRoom = MobTipsUI.ItemRoom.IR_SHOPBAG_NOSELL;
                            GameClient.Instance.getGiftInfo(icon.mDungeonID);
                        }
                        else if (mType == (int)ItemType.IT_Material && mId == 1003)
                        {
                            // The material with id 1003 gets the bag no-sell room instead of the
                            // shop-bag room used by the else branch.
                            mToolTipsGui.TipType = MobTipsUI.enToolTipType.enTT_Item;
                            mToolTipsGui.mItemNumber = click.mNumber;
                            mToolTipsGui.TipId = icon.TableID;
                            mToolTipsGui.mTipItemRoom = MobTipsUI.ItemRoom.IR_BAG_NOSELL;
                        }
                        else
                        {
                            mToolTipsGui.TipType = MobTipsUI.enToolTipType.enTT_Item;
                            mToolTipsGui.mItemNumber = click.mNumber;
                            mToolTipsGui.TipId = icon.TableID;
                            mToolTipsGui.mTipItemRoom = MobTipsUI.ItemRoom.IR_SHOPBAG;
                        }
                    }

                    // The tooltip window is opened even when it could not be found and set up
                    // above.
                    UIManager.Instance.OpenUi("MobTipsUI", true);
                }
                break;
            case "btnbuy":
                {
                    // The grandparent's name is "<index>goods"; splitting on 'g' leaves the index
                    // in front, so "12goods" gives "12" and index 12.
                    var s = obj.transform.parent.transform.parent.name.Split('g');
					int index = int.Parse(s[0]);

                    // The same index means a commodity index in buy mode and a repurchase list
                    // index otherwise.
                    if (mShowBuy)
                    {
                        if (UIShopManager.Instance.mShopInfo != null)
                        {
							GameClient.Instance.buyItem(UIShopManager.Instance.mShopInfo.mShopID, index);                            
                        }
                    }
                    else
                    {
                        GameClient.Instance.repurchaseItem(index);
                    }
                }
                break;
            case "buy":
                {
                    // Changes mode before rebuilding, because DisplayGoodsList reads mShowBuy to
                    // pick its source list.
                    mShowBuy = true;
                    DisplayGoodsList();
					// Resets paging to the first page, since the new list may have fewer pages
					// than the one shown before.
					mTauchGoods.CurPage = 0;
                    mTauchGoods.SwitchToNextPage(0,true);
                }
                break;
            case "huigou":
                {
                    mShowBuy = false;
                    DisplayGoodsList();
					mTauchGoods.CurPage = 0;
                    mTauchGoods.SwitchToNextPage(0,true);
                }
                break;
            // Shop entries open the tooltip with the shop room, which is different from the bag
            // rooms used for "item".
            case "goods":
                {	
                    UiBase windowMobTipsUI = UIManager.Instance.getwindowui("MobTipsUI");

                    if (windowMobTipsUI != null)
                    {
                        MobTipsUI mToolTipsGui = windowMobTipsUI as MobTipsUI;
                        mToolTipsGui.TipType = MobTipsUI.enToolTipType.enTT_Item;
                        mToolTipsGui.TipId = obj.GetComponent<DungeonIcon>().TableID;
                        mToolTipsGui.mTipItemRoom = MobTipsUI.ItemRoom.IR_SHOP;
                    }

                    UIManager.Instance.OpenUi("MobTipsUI", true);
                 }
                 break;
            // Closes the window by this component's object name through the UI manager.
            case "close":
                {
                    UIManager.Instance.CloseUi(this.name);
                    break;
                }
            default:
                {
                    break;
                }
        }
    }
    #endregion
}
