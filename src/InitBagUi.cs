/*
 * Shows a bag window whose slots are child UIClickItem objects keyed by the number in their names.
 * Awake, Start and OpenWindow each call GameClient.Instance.getBagData(0). UpdateBagData then
 * copies ItemManager's bag into the slots as filled, empty or locked, and writes an
 * items-over-open-slots count. Button clicks reach OnGetChildrenMessage, which closes this window,
 * toggles the store or opens the shop.
 */
using UnityEngine;
using ObneTra;
using System.Collections.Generic;

public class InitBagUi : UiBase{

    UIClickItem[] bagItems;
	public Dictionary<int,Item> mItems;
	public Dictionary<int, UIClickItem> mClickItems;

	public bool mbOpen = false;

	public UILabel mSpaceNum;


	// Use this for initialization
	void Awake () {
		GameClient.Instance.getBagData (0);
		InitClickItemSpr();
	}

	public override void OpenWindow()
	{
		
			base.OpenWindow ();
			GameClient.Instance.getBagData(0);
			UpdateBagData();
			mbOpen = true;

	}

	public override void CloseWindow ()
	{
		base.CloseWindow ();
		mbOpen = false;
	}

	void InitClickItemSpr()
	{
		mClickItems = new Dictionary<int, UIClickItem>();
		bagItems = gameObject.GetComponentsInChildren<UIClickItem>();
		foreach (UIClickItem item in bagItems) {
			// A child named "item12" maps to slot 12. A name that leaves no integer after removing
			// "item" makes int.Parse throw.
			int nBagIndex = int.Parse(item.name.Replace("item",string.Empty));
			mClickItems[nBagIndex] = item;
			item.m_nSpaceId = nBagIndex;
			item.SetBagId(0);
		}
	}

	//更新背包数据
	public void UpdateBagData()
	{
		// Nothing is redrawn while MyBag is null, and that includes mSpaceNum.
		if (ItemManager.Instance.MyBag != null) {
			int nTotalNum = 0;
			int nItemNum = 0;
			mItems = ItemManager.Instance.MyBag.mItems;
			// Slots 0 to 48 are read from mClickItems with no key check, so each index needs a
			// child named itemN.
			for(int i = 0; i < 49; ++i)
			{
				// A key in the bag marks an open slot. A missing key draws the slot locked, with
				// state -1.
				if(mItems.ContainsKey(i))
				{
					nTotalNum ++;
					UISprite[] spr =  mClickItems[i].GetComponentsInChildren<UISprite>(); 
					foreach (UISprite temp in spr) {
						if(temp.name == "icon")
						{
							
							
							if(mItems[i].mItemIndex != -1)
							{
								nItemNum ++;
								TItem tempItem = ItemTable.Instance.getItemInfo(mItems[i].mType,mItems[i].mID);
								if(tempItem == null)
								{
									// An unknown item leaves this icon and its slot fields
									// unchanged, but it still counts in nItemNum.
									continue;
								}
								temp.atlas = LoadData.Instance.GetAtlasByName(tempItem.mPicAtlas);
								temp.spriteName = tempItem.mPicName;
								temp.MakePixelPerfect();
								UILabel  tty = mClickItems[i].GetComponentInChildren<UILabel>();
								// Stack counts show only above 1, so a single item gets a blank
								// label.
								if(mItems[i].mItemNum > 1)
								{
									tty.text = mItems[i].mItemNum.ToString();
									
								}
								else
								{
									tty.text = string.Empty;
								}
								mClickItems[i].m_nItemIndex = mItems[i].mItemIndex;
								mClickItems[i].m_nItemID = mItems[i].mID;
								mClickItems[i].m_nItemType = mItems[i].mType;
								mClickItems[i].SetItemState(1);
								
							}
							else
							{
								temp.atlas = null;
								UILabel  tty = mClickItems[i].GetComponentInChildren<UILabel>();
								tty.text = string.Empty;
								mClickItems[i].m_nItemID = -1;
								mClickItems[i].m_nItemType = -1;
								mClickItems[i].m_nItemIndex = -1 ;
								mClickItems[i].SetItemState(0);
							}
							
						}
					}
				}
				else
				{
					UISprite[] spr =  mClickItems[i].GetComponentsInChildren<UISprite>(); 
					foreach (UISprite temp in spr) {
						if(temp.name == "icon")
						{
							temp.spriteName = "lock";
							UILabel  tty = mClickItems[i].GetComponentInChildren<UILabel>();
							tty.text = string.Empty;
							mClickItems[i].m_nItemID = -1;
							mClickItems[i].m_nItemType = -1;
							mClickItems[i].m_nItemIndex = -1 ;
							mClickItems[i].SetItemState(-1);
						}
					}
				}

			}
			// With 3 items across 10 open slots, the label reads 3/10 inside an NGUI colour tag.
			mSpaceNum.text = "[8B4513]" +nItemNum.ToString()+"/" +nTotalNum.ToString()+"[-]";
			mSpaceNum.enabled = true;
		}
	}

	#region 初始化
	void Start () {
		mFont = UIManager.Instance.MyFont;
		UILabel[] tempLabel  = gameObject.GetComponentsInChildren<UILabel>();
		foreach (UILabel temp in tempLabel) {
			temp.font = mFont;
			temp.MakePixelPerfect();
		}
		GameClient.Instance.getBagData (0);
	}
	#endregion

	//接受子广播 接受子消息
	void OnGetChildrenMessage(GameObject childObj)
	{


	
		//节点名字
		if(childObj.name == "CloseBtn")
		{
			UIManager.Instance.CloseUi(gameObject.name);
		}
		else if(childObj.name == "StoreBtn")
		{
			
			// When StoreUI is visible the store button closes it; otherwise it only requests bag
			// data with 1.
			if(UIManager.Instance.isVisible("StoreUI"))
			{
				UIManager.Instance.CloseUi("StoreUI");
			}
			else
			{
				
				GameClient.Instance.getBagData(1);
			}

		}
		else if(childObj.name == "IBShopBtn")
		{

			GameClient.Instance.openShop(1);
			
		}

	}

}
