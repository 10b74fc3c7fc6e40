/*
 * Maps each child slot to a numeric store index, then paints the 49 store slots from ItemManager's
 * store. Slots that hold an item get its icon and stack count, and open empty slots get a cleared
 * icon. Indices missing from the store dictionary are drawn as locked. Awake builds the slot map
 * once, and OpenWindow redraws the slots each time the window opens.
 */
using UnityEngine;
using ObneTra;
using System.Collections.Generic;

public class InitStoreUi : UiBase
{   
	public UILabel mNumLabel;
	
	/// <summary>
	/// Keyed by the number parsed from each child's name. DisplayWindow looks up keys 0 to 48, so
	/// each key must have a child or the lookup throws.
	/// </summary>
	Dictionary<int, UIClickItem> mClickItems = new Dictionary<int, UIClickItem>();

	// Use this for initialization
	void Awake ()
	{
		mNumLabel.font = UIManager.Instance.MyFont;
		
		mNumLabel.enabled = false;
		
		InitClickItemSpr();
	}
	
	void InitClickItemSpr()
	{
		UIClickItem[] items = this.gameObject.GetComponentsInChildren<UIClickItem>();
		foreach(UIClickItem item in items)
		{
			// A child named "item12" yields 12; a name that leaves no integer after "item" is
			// removed makes int.Parse throw.
			int tempI = int.Parse(item.name.Replace("item", string.Empty));
			mClickItems[tempI] = item;
			
			item.m_nSpaceId = tempI;
			item.SetBagId(1);
		}
	}

	public override void OpenWindow()
	{
		base.OpenWindow();
		
		DisplayWindow();
	}
	
	public void DisplayWindow()
	{
		if(ItemManager.Instance.MyStore == null)
		{
			return;
		}
		
		// maxClickItems counts slots present in the store and i counts those holding an item, so
		// keys 0–19 with 12 filled show "12/20".
		int maxClickItems = 0;
		int i = 0;
		Dictionary<int, Item> items = ItemManager.Instance.MyStore.mItems;
		for(int j = 0; j < 49; ++j)
		{
			if(items.ContainsKey(j) == true)
			{
				++maxClickItems;
				UISprite[] sprites = mClickItems[j].GetComponentsInChildren<UISprite>();
				foreach (UISprite tempSprite in sprites)
				{
					if(tempSprite.name == "icon")
					{
						if(items[j].mItemIndex != -1)
						{
							++i;
							TItem item = ItemTable.Instance.getItemInfo(items[j].mType, items[j].mID);
							tempSprite.atlas = LoadData.Instance.GetAtlasByName(item.mPicAtlas);
							tempSprite.spriteName = item.mPicName;
							tempSprite.MakePixelPerfect();
							
							UILabel tempLabel = mClickItems[j].GetComponentInChildren<UILabel>();
							if(items[j].mItemNum > 1)
							{
								tempLabel.text = items[j].mItemNum.ToString();
							}
							else
							{
								tempLabel.text = string.Empty;
							}
							
							mClickItems[j].m_nItemIndex = items[j].mItemIndex;
							mClickItems[j].m_nItemID = items[j].mID;
							mClickItems[j].m_nItemType = items[j].mType;
							mClickItems[j].SetItemState(1);
						}
						else
						{
							tempSprite.atlas = null;
							
							UILabel tempLabel = mClickItems[j].GetComponentInChildren<UILabel>();
							tempLabel.text = string.Empty;
							
							mClickItems[j].m_nItemID = -1;
							mClickItems[j].m_nItemType = -1;
							mClickItems[j].m_nItemIndex = -1;
							mClickItems[j].SetItemState(0);
						}
					}
				}
			}
			else
			{
				// A key missing from the store draws the slot with the "lock" sprite and state -1,
				// unlike the state 0 of an open empty slot.
				UISprite[] tempSprites = mClickItems[j].GetComponentsInChildren<UISprite>();
				foreach (UISprite tempSprite in tempSprites)
				{
					if(tempSprite.name == "icon")
					{
						tempSprite.spriteName = "lock";
						tempSprite.MakePixelPerfect();
						
						UILabel tempLabel = mClickItems[j].GetComponentInChildren<UILabel>();
						tempLabel.text = string.Empty;
						
						mClickItems[j].m_nItemID = -1;
						mClickItems[j].m_nItemType = -1;
						mClickItems[j].m_nItemIndex = -1;
						mClickItems[j].SetItemState(-1);
					}
				}
			}
			// Rewritten on each pass of the loop, so only the totals after slot 48 remain.
			mNumLabel.text = "[302208]" + i.ToString() + "/" + maxClickItems.ToString() + "[-]";
			mNumLabel.enabled = true;
		}
	}
	
	void OnGetChildrenMessage(GameObject childObj)
	{
		switch(childObj.name)
		{
		case "closeBtn":
			UIManager.Instance.CloseUi(base.gameObject.name);
			break;
		}
	}
}
