/*
 * Shows the player's destiny items as pages of 15 slots and lets them be converted in bulk by
 * quality. DisplaySpaces rebuilds every page from mItems, sets up MobUIDrag paging and routes each
 * slot button's clicks back to this object. OnGetChildrenMessage handles those clicks: a convert
 * button sends one destroyDestiny request, clears mCanChange and records the option.
 * UpdateChangedSpace then drops items of that quality, and UpdateOneSpaceChanged drops one item by
 * its index; both end by redrawing through DisplaySpaces.
 */
using UnityEngine;
using ObneTra;
using System.Collections.Generic;

public class MobChangeDestinyUI : UiBase
{
    public GameObject mSpacePrefab;//空间预设
    public GameObject mSpaces;//空间父类
    public UILabel mInfoLabel;
    public List<Item> mItems;
    /// <summary>
    /// Maps a page index to a map from slot number to slot GameObject; the slot number is parsed
    /// from the slot object's name, and the whole map is rebuilt on each DisplaySpaces call.
    /// </summary>
    Dictionary<int, Dictionary<int, GameObject>> mGameObjDict;//防止gameobject find 的开销

    /// <summary>
    /// UpdateChangedSpace removes items whose quality equals this option's int value plus one; for
    /// example, an option that casts to 2 removes quality 3 items.
    /// </summary>
    public DestoryDestinyOption mCurDestoryOption;
    int mMaxPerPage = 15;
    float mSpaceBeginPosX = -340f;
	float mSpacePosY = -160f;
	int   mSpaceWidth = 700;//空间坐标变化
    /// <summary>
    /// Blocks repeated convert requests: each convert button clears it, and OpenWindow sets it back
    /// to true.
    /// </summary>
    public bool mCanChange = true;

    void Awake()
    {
        // Applies the shared UI font to every label under this window once, before anything is
        // shown.
        mFont = UIManager.Instance.MyFont;
        UILabel[] labels = gameObject.GetComponentsInChildren<UILabel>();
        foreach (UILabel label in labels)
        {
            label.font = mFont;
        }
        mItems = new List<Item>();
    }

	public override void  OpenWindow()
	{
		base.OpenWindow ();
		// Asks the client for bag data; reopening the window also re-enables conversion.
		GameClient.Instance.getDestinyBagData(0);
        mCanChange = true;
	}

    public override void CloseWindow()
    {
        // Only hides sprites and labels under mSpaces; the page objects remain until DisplaySpaces
        // destroys and recreates them.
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
    /// 刷新天命碎片数量
    /// </summary>
    public void UpdateDestinyNum()
    {
        mInfoLabel.text = "[e5f3f2]星力：[-]" + "[ffd130]" + GameClient.Instance.MyAccount.mDestinyFragmentNum.ToString() + "[-]";
        mInfoLabel.MakePixelPerfect();
    }
    /// <summary>
    ///  添加格子
    /// </summary>
    public void DisplaySpaces()
    {
        UpdateDestinyNum();

        mGameObjDict = new Dictionary<int, Dictionary<int, GameObject>>();

        // num is the last page index: 20 items gives 20 / 15 = 1, so pages 0 and 1 are built,
        // mLeftPosx is -700 and mPageNum is 2.
        int num = (mItems.Count / mMaxPerPage);
        MobUIDrag drag = mSpaces.transform.parent.gameObject.GetComponent<MobUIDrag>();
        drag.mLeftPosx = num * -1 * mSpaceWidth;//计算一下当前拖动
        drag.mPageLength = mSpaceWidth;
        drag.mPageNum = num + 1;
        drag.UpdateCurSlot(num + 1);

        //刷新 size 大小
        drag.ChangeDots(1);

        //清除已有的
        foreach (Transform child in mSpaces.GetComponentsInChildren<Transform>())
        {
            // GetComponentsInChildren includes mSpaces' own transform, so it is skipped to keep
            // the container alive.
            if (child.gameObject != mSpaces)
            {
                Destroy(child.gameObject);
            }
        }

        //0-14 代表了一个界面
        for (int i = 0; i <= num; i++)
        {
			// Pages sit one width apart: page 1 is at x = -340 + 700 = 360, y = -160.
			Vector3 pos = new Vector3(mSpaceBeginPosX +  i * mSpaceWidth, mSpacePosY, 0);
            GameObject go = Instantiate(mSpacePrefab,pos, Quaternion.identity) as GameObject;
            Transform spaceTf = go.transform;
            spaceTf.parent = mSpaces.transform;
			spaceTf.localScale = new Vector3(1, 1, 1);
			// Position is set again after reparenting so the offset is relative to mSpaces rather
			// than to world space.
			spaceTf.localPosition = pos;
			go.layer = 8;//ugui
			go.name = "space" + i.ToString();//命名
            Dictionary<int, GameObject> dict = new Dictionary<int, GameObject>();
            MobUIClickButton[] uiclicbtns = go.GetComponentsInChildren<MobUIClickButton>();
            foreach (MobUIClickButton uiclickbtn in uiclicbtns)
            {
                // The key comes from the button's parent name with "space" removed, so slot
                // objects must be named like "space0"; int.Parse throws on any other name, and a
                // repeated number overwrites the earlier slot.
                dict[int.Parse(uiclickbtn.gameObject.transform.parent.name.Replace("space", string.Empty))] = uiclickbtn.gameObject.transform.parent.gameObject;
                uiclickbtn.mSendMessageObj = this.gameObject;//发送给自己
            }
            mGameObjDict[i] = dict;
        }
        // Second pass fills the slots; indexing mGameObjDict[i][index] requires slot keys 0 to
        // Count-1 on each page, or it throws KeyNotFoundException.
        for (int i = 0; i < mGameObjDict.Count; i++)
        {
            for (int index = 0; index < mGameObjDict[i].Count; index++)
            {
                // Global item position: page 1, slot 3 gives 1 * 15 + 3 = 18.
                int j = i * mMaxPerPage + index;
                UISprite[] sprites = mGameObjDict[i][index].GetComponentsInChildren<UISprite>();
                UILabel[] labels = mGameObjDict[i][index].GetComponentsInChildren<UILabel>();
                if (j < mItems.Count)
                {
                    TItem itemInfo = ItemTable.Instance.getItemInfo(mItems[j].mType, mItems[j].mID);
                    foreach (UISprite sprite in sprites)
                    {
                        if (sprite.name == "pic")
                        {
							DungeonIcon icon = sprite.gameObject.GetComponent<DungeonIcon>();
							if(icon == null)
							{
							icon = sprite.gameObject.AddComponent<DungeonIcon>();
							}
                            icon.icon = sprite;
                            // Type, ID and item index joined by underscores; a click on this pic
                            // passes it to MobTipsUI as TipId.
                            icon.TableID = mItems[j].mType.ToString() + "_" + mItems[j].mID.ToString() + "_" + mItems[j].mItemIndex.ToString();
							icon.TableType = DungeonIcon.enTableType.ett_item;

                        }
                        else if (sprite.name == "numbg")
                        {
                            // The count badge is shown only for stacks above one.
                            if (mItems[j].mItemNum > 1)
                            {
                                sprite.enabled = true;
                            }
                            else
                            {
                                sprite.enabled = false;
                            }
                        }
                        else if (sprite.name == "effet")
                        {
                            sprite.enabled = true;
                        }
                    }

                    foreach (UILabel label in labels)
                    {
                        label.font = mFont;
                        if (label.name == "name")
                        {
                            // Colour prefix looked up by the item's quality, closed by the "[-]"
                            // tag.
                            label.text = ObneTra.UIManager.Instance.mColorDict[itemInfo.mQuality] + itemInfo.mName + "[-]";
                            label.enabled = true;
                            label.MakePixelPerfect();
                        }
                        if (label.name == "num")
                        {
                            if (mItems[j].mItemNum > 1)
                            {
                                label.text = "[daeaee]" + mItems[j].mItemNum.ToString() + "[-]";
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
                        if (sprite.name == "pic")
                        {
                            // Empty slots lose their picture atlas, and every label in them is
                            // hidden below.
                            sprite.atlas = null;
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

        // Run after all slots are built, so the drag component sees the final children.
        drag.CheckCollider();
    }

    /// <summary>
    /// 刷新改变某一格的内容
    /// </summary>
    /// <param name="idx"></param>
    public void UpdateOneSpaceChanged(int idx)
    {
        // Matches on the item's mItemIndex, not on its list position, and removes only the first
        // match; with no match the pages are still redrawn.
        for (int i = 0; i < mItems.Count; i++)
        {
            if (mItems[i].mItemIndex == idx)
            {
                mItems.RemoveAt(i);
                break;
            }
        }
        DisplaySpaces();
    }
    /// <summary>
    /// 刷新改变某格的内容
    /// </summary>
    public void UpdateChangedSpace()
    {
        //过滤
        List<Item> tempItems = new List<Item>();
        // Builds a new list instead of removing in place; items with no table entry are dropped as
        // well.
        for (int i = 0; i < mItems.Count; i++)
        {
            TItem item = ItemTable.Instance.getItemInfo(mItems[i].mType, mItems[i].mID);
            if (item != null
                && (int)(mCurDestoryOption) + 1 != item.mQuality)
            {
                tempItems.Add(mItems[i]);
            }
        }

        mItems = tempItems;
        DisplaySpaces();
    }
    public void OnGetChildrenMessage(GameObject childObj)
    {
        // Clicked children are told apart only by GameObject name.
        if (childObj == null) return;
        if (childObj.name == "closeBtn")
        {
            UIManager.Instance.CloseUi(this.name);
        }
        else if (childObj.name == "returnBtn")
        {
            UIManager.Instance.CloseUi(this.name);
            // Return closes this window before opening the bag window.
            UIManager.Instance.OpenUi("MobDestinyBagUI");
        }
        else if (childObj.name == "changepurpleBtn")
        {
            if (mCanChange)
            {
                mCanChange = false;
                // The request is sent with -1 and the option, and the option is stored so the
                // later filter knows which quality to drop.
                GameClient.Instance.destroyDestiny(-1, DestoryDestinyOption.DDO_Purple);
                mCurDestoryOption = DestoryDestinyOption.DDO_Purple;
            }
        }
        else if (childObj.name == "changeblueBtn")
        {
            if (mCanChange)
            {
                mCanChange = false;
                GameClient.Instance.destroyDestiny(-1, DestoryDestinyOption.DDO_Blue);
                mCurDestoryOption = DestoryDestinyOption.DDO_Blue;
            }
        }
        else if (childObj.name == "changegreenBtn")
        {
            if (mCanChange)
            {
                mCanChange = false;
                GameClient.Instance.destroyDestiny(-1, DestoryDestinyOption.DDO_Green);
                mCurDestoryOption = DestoryDestinyOption.DDO_Green;
            }
        }
        else if (childObj.name == "pic")
        {
            UiBase tipbase = UIManager.Instance.getwindowui("MobTipsUI");
            // A tip opens only if the MobTipsUI window exists and the clicked pic carries a
            // DungeonIcon, which DisplaySpaces adds to filled slots.
            if (tipbase != null && childObj.GetComponent<DungeonIcon>() != null)
            {
                MobTipsUI tips = tipbase as MobTipsUI;
                tips.TipType = MobTipsUI.enToolTipType.enTT_DESTINY_CHANGE;
                tips.TipId = childObj.GetComponent<DungeonIcon>().TableID;
                tips.mTipItemRoom = MobTipsUI.ItemRoom.IR_DEST_CHANGE;
                // Tip type, id and room are all set before the window is opened.
                UIManager.Instance.OpenUi("MobTipsUI");
            }
        }
    }
}
