/*
 * Shows the dungeon board for the player's current map. Opening the window asks GameClient for the
 * dungeon list, and the reply arrives in OnGetDungeonList, which records which dungeons are listed
 * and which group IDs exist, then rebuilds the board. UpdateBoard destroys the old buttons, builds
 * three page containers, fills them with one prefab button per listed dungeon of groups 1 to 3,
 * and hands the page count and starting page to the MobUITauch swipe script. Page changes come
 * back through OnPageChanged, which refreshes the title, and button clicks arrive in
 * OnGetChildrenMessage, which reads the dungeon ID and a tag back out of the clicked object's
 * name.
 */
using UnityEngine;
using System.Collections.Generic;
using ObneTra;

public class MobDungeonBoardUI : UiBase
{
    List<GameObject> mDots = new List<GameObject>();
    public GameObject buttonPrefab;
    public GameObject buttons;
    public UILabel dungeonTitle;
    public UILabel dungeonAct;

    /// <summary>
    /// Maps dungeon ID to the flag from the server's list. A present key means the dungeon gets a
    /// usable button instead of a lock, and the bool decides whether its sweep button and name
    /// label are enabled.
    /// </summary>
    Dictionary<int, bool> mDungeonInfo;
    /// <summary>
    /// Distinct dungeon group IDs, sorted. A list index is a page index, so when a tip is pending,
    /// the page whose group matches the target dungeon's group becomes mCurPage.
    /// </summary>
    List<int> mDungeonPages;
    /// <summary>
    /// Set to the highest group placed on the board, and passed to the swipe script as its page
    /// count.
    /// </summary>
    int mTotalPage = 0;
    /// <summary>
    /// Zero-based page index. DisplayPage reads group mCurPage+1 for the title.
    /// </summary>
    int mCurPage = 0;

    public GameObject mArrowPanel;
    /// <summary>
    /// Local positions for the "effect" frame sprite of normal and big dungeons.
    /// </summary>
    Vector3 mSmallPos = new Vector3(0, 0, -3);
    Vector3 mBigPos = new Vector3(18, 11, -3);

    MobUIDrag mDragScript;
	MobUITauch mTauchScript;
	UILabel mBuyTiliTime = null;

	/// <summary>
	/// Makes the swipe script report back to this object and gives every child label the shared UI
	/// font. The label named buytilitime is kept for UpdateIBTili.
	/// </summary>
	void Awake()
	{
		mTauchScript = gameObject.GetComponentInChildren<MobUITauch>();
		mTauchScript.mSendMsgObj = gameObject;
        mDungeonInfo = new Dictionary<int, bool>();
        mDungeonPages = new List<int>();

        //添加字体
		UILabel[] lables = gameObject.GetComponentsInChildren<UILabel>();
		mFont = UIManager.Instance.MyFont;
		foreach(UILabel lab in lables)
		{
			lab.font = mFont;
			if(lab.name == "buytilitime")
			{
				mBuyTiliTime = lab;
			}
		}
	}

	/// <summary>
	/// Resets to the first page and requests the list for the current map. The board is built
	/// later, when OnGetDungeonList receives the reply, so nothing is requested without an account.
	/// </summary>
	public override void OpenWindow ()
	{
		base.OpenWindow();
        GameClient.Instance.StopShowAutoFindWay();
        mCurPage = 0;
        
        Account account = GameClient.Instance.MyAccount;
        if (account != null)
        {
            GameClient.Instance.getDungeonList(account.mMapID);
        }

		// The addBtn handler clears this after sending one purchase request, so repeat taps send
		// nothing until it is set true again, as here.
		UIManager.Instance.mCanBuyVitality = true;
		mArrowPanel.SetActiveRecursively(false);


	}

	/// <summary>
	/// Drops any pending target-dungeon tip; -1 is the "no target" value that OnGetDungeonList
	/// checks before looking for a tip page.
	/// </summary>
	public override void CloseWindow ()
	{
		UIManager.Instance.m_bShowDungeonTip = false;
		UIManager.Instance.m_nDungeonTipNum = -1;
		base.CloseWindow();
	}

	/// <summary>
	/// Writes the vitality purchase line with NGUI color tags. With nTime 0 or less it shows zero
	/// purchases left; otherwise, for example with nTime 3 and nMoney 20, it shows a cost of 20
	/// diamonds for 40 vitality and 3 purchases left.
	/// </summary>
	public void UpdateIBTili(int nTime, int nMoney)
	{
		if(nTime <= 0)
		{
			mBuyTiliTime.text = "[e5f3f2]剩余购买次数 0次";
		}
		else
		{
			mBuyTiliTime.text = "[e5f3f2]消耗[-]"+"[ff7f32]"+nMoney.ToString()+"钻石[-][e5f3f2]购买40点体力\n"+"剩余购买次数 [-][ffd130]"+nTime.ToString()+"次";
		}
	}

	public void UpdateActLabel()
	{
		Account account = GameClient.Instance.MyAccount;
		if (account != null)
		{
		}
	}

      /// <summary>
      /// Handles the server's list. Both collections are reset, every distinct group ID in the
      /// whole dungeon table is gathered when the current map exists in MapTable, each returned
      /// dungeon's flag is stored, and the board is built. If a tip is pending, the page holding
      /// the target dungeon is found and the board is built again.
      /// </summary>
      public void OnGetDungeonList(DungeonInfo[] info)
	{
        mDungeonInfo.Clear();
        mDungeonPages.Clear();

        Account account = GameClient.Instance.MyAccount;
        if (account != null)
        {
			UpdateActLabel();
            int mapID = account.mMapID;
            Dictionary<int, TMap> maps = MapTable.Instance.mMaps;
            if (maps.ContainsKey(mapID))
            {
                Dictionary<int, TDungeon> dungeons = DungeonTable.Instance.mDungeons;

                // Used as a set so that each group ID is added to mDungeonPages once.
                Dictionary<int, int> pages = new Dictionary<int, int>();
                
                foreach(TDungeon du in dungeons.Values)
                {
                    int groupid = du.mDungeonGroupID;
                    if (pages.ContainsKey(groupid) == false)
                    {
                        pages[groupid] = 1;
                        mDungeonPages.Add(groupid);
                    }
                }
            }
        }
        // Runs even without an account. A repeated dungeon ID overwrites the earlier one, so the
        // last flag wins.
        foreach(DungeonInfo in1 in info)
        {
            mDungeonInfo[in1.mDungeonID] = in1.mOk;
        }

        // Page order follows group ID order; for example, groups found as 3, 1, 2 become [1, 2,
        // 3], so group 2 sits on page index 1.
        mDungeonPages.Sort();
        UpdateBoard();

        if (UIManager.Instance.m_bShowDungeonTip)
        {
            if (UIManager.Instance.m_nDungeonTipNum != -1)
            {
                Dictionary<int, TDungeon> dungeons = DungeonTable.Instance.mDungeons;
                foreach(TDungeon du in dungeons.Values)
                {
                    if (UIManager.Instance.m_nDungeonTipNum == du.mID)
                    {
						// With pages [1, 2, 3] and a target dungeon in group 2, mCurPage becomes
						// 1.
						for (int nn = 0; nn < mDungeonPages.Count; nn++)
						{
							if (mDungeonPages[nn]==du.mDungeonGroupID)
                            {
								mCurPage = (int)nn;
								break;
							}
						}
                    }
                }
            }
            // The second build is needed because UpdateBoard keeps mCurPage while a tip is
            // pending, so it now opens on the page just found.
            UpdateBoard();
        }
	}

	void UpdateBoard()
	{
		Account account = GameClient.Instance.MyAccount;
        if (account != null)
        {
            // GetComponentsInChildren includes the buttons object itself, hence the check. Destroy
            // takes effect at the end of the frame, so the old children still exist while the new
            // pages are added.
            Transform[] transforms = buttons.GetComponentsInChildren<Transform>();
			foreach(Transform t in transforms)
			{
				if (t.gameObject != buttons)
				{
					Destroy(t.gameObject);
				}
			}
            
            // Three fixed page containers 855 units apart. Dungeons of groups 1, 2 and 3 go into
            // page1, page2 and page3; dungeons of other groups get no button.
            GameObject page1 = new GameObject();
            GameObject page2 = new GameObject();
            GameObject page3 = new GameObject();
            page1.transform.parent = buttons.transform;
            page2.transform.parent = buttons.transform;
            page3.transform.parent = buttons.transform;

            page1.transform.localPosition = new Vector3(0, 0, 0);
            page2.transform.localPosition = new Vector3(855, 0, 0);
            page3.transform.localPosition = new Vector3(1710, 0, 0);
            page1.transform.localScale = new Vector3(1, 1, 1);
            page2.transform.localScale = new Vector3(1, 1, 1);
            page3.transform.localScale = new Vector3(1, 1, 1);
            page1.layer = 8;
            page2.layer = 8;
            page3.layer = 8;
            page1.name = "page1";
            page2.name = "page2";
            page3.name = "page3";

            int mapID = account.mMapID;
            Dictionary<int, TMap> maps = MapTable.Instance.mMaps;
            if (maps.ContainsKey(mapID))
            {
                TMap map = maps[mapID];
                Dictionary<int, TDungeon> dungeons = DungeonTable.Instance.mDungeons;
			// Starts at 1 and rises to the highest group that gets a button, so buttons in groups
			// 1 and 3 alone still give 3 pages.
			int maxPage=1;
                // Walks the map's own dungeon list in order and skips dungeons the server did not
                // list.
                foreach (int dungeonID in map.mDungeons)
                {
                    if (mDungeonInfo.ContainsKey(dungeonID))
                    {
                        TDungeon dungeon = dungeons[dungeonID];
						if(dungeon.mDungeonGroupID == 1 || 
						   dungeon.mDungeonGroupID == 2 ||
						   dungeon.mDungeonGroupID == 3)
						{
						if(dungeon.mDungeonGroupID>maxPage) maxPage = dungeon.mDungeonGroupID;
						int posX = dungeon.mIconX;
						int posY = dungeon.mIconY;
						Vector3 pos = new Vector3((float)posX, (float)posY, 0);
						GameObject obj = Instantiate(buttonPrefab, pos, Quaternion.identity) as GameObject;
						Transform trans = obj.transform;

						if (dungeon.mDungeonGroupID == 1)
						{
							trans.parent = page1.transform;
						}
						else if (dungeon.mDungeonGroupID == 2)
						{
							trans.parent = page2.transform;
						}
						else if(dungeon.mDungeonGroupID == 3)
						{
							trans.parent = page3.transform;
							
						}
                        
                        trans.localScale = new Vector3(1, 1, 1);
                        // The icon coordinates are applied again after parenting, so mIconX and
                        // mIconY are positions inside the page container.
                        trans.localPosition = pos;
                        obj.layer = 8;
                        obj.name = "Dungeon_"+dungeonID.ToString();

                        UILabel lb = obj.GetComponentInChildren<UILabel>();
						if (lb != null)
						{
							if (mDungeonInfo.ContainsKey(dungeonID))
							{
								lb.font = UIManager.Instance.MyFont;
								// Big dungeons get a purple outlined name; the others get a yellow
								// name with no outline.
								if(dungeon.mIsBigDungeon)
								{
									lb.effectStyle = UILabel.Effect.Outline;
									lb.text = "[9d51e5]"+dungeon.mName+"[-]";
								}
								else
								{
									lb.effectStyle = UILabel.Effect.None;
									lb.text = "[ddc800]"+dungeon.mName+"[-]";
								}
								lb.MakePixelPerfect();
							}
							else
							{
								lb.enabled = false;
							}
						}

                        		// Sends click messages from every clickable part of the button to
                        		// this object, where OnGetChildrenMessage handles them.
                        		MobUIClickButton[] msg = obj.GetComponentsInChildren<MobUIClickButton>();
						foreach(MobUIClickButton m in msg)
						{
							m.mSendMessageObj = this.gameObject;
						}

                        UILabel[] labels = obj.GetComponentsInChildren<UILabel>();
                        foreach (UILabel label in labels)
                        {
                            label.font = mFont;
                            // The buttonname label is shown when the server flag is true.
                            if (label.name == "buttonname")
                            {
                                if (mDungeonInfo.ContainsKey(dungeonID))
                                {
                                    if (mDungeonInfo[dungeonID])
                                    {
                                        label.enabled = true;
                                    }
                                    else
                                    {
                                        label.enabled = false;
                                    }
                                }
                                else
                                {
                                    label.enabled = false;
                                }
                            }
                        }

                        UISprite[] sprites = obj.GetComponentsInChildren<UISprite>();
                        foreach (UISprite sprite in sprites)
                        {
                            switch (sprite.name)
                            {
                                // The sel highlight marks the tip target dungeon. Below level 18,
                                // or when the target's flag is false, the arrow is placed 70 right
                                // and 30 up from the highlight's parent. From level 18 with a true
                                // flag, the Button case places the arrow instead.
                                case "sel":
                                    if (dungeonID == UIManager.Instance.m_nDungeonTipNum )
                                    {
                                        if (GameClient.Instance.MyAccount.mLevel < 18 || //18级屏蔽新手指引
                                            (mDungeonInfo.ContainsKey(dungeonID) && !mDungeonInfo[dungeonID]))
                                        {
                                            mArrowPanel.transform.localPosition = new Vector3(sprite.transform.parent.transform.localPosition.x + 70,
                                                                                              sprite.transform.parent.transform.localPosition.y + 30,
                                                                                              -10);

                                            mArrowPanel.SetActiveRecursively(true);
                                            mArrowPanel.GetComponentInChildren<UILabel>().text = "目标副本";
                                        }

                                        sprite.enabled = true;
                                    }
                                    else
                                    {
                                        sprite.enabled = false;
                                    }

                                    break;
                                case "IconBorad":
                                    if (mDungeonInfo.ContainsKey(dungeonID))
                                    {
                                    }
                                    break;
                                // Swaps the frame sprite and its offset according to dungeon size,
                                // using mBigPos or mSmallPos.
                                case "effect":
                                    if (mDungeonInfo.ContainsKey(dungeonID))
                                    {
                                        if (dungeon.mIsBigDungeon)
                                        {
                                            sprite.spriteName = "Mob_YXBoard";
                                            sprite.transform.localPosition = mBigPos;
                                            sprite.MakePixelPerfect();
                                        }
                                        else
                                        {
                                            sprite.spriteName = "boardeffect";
                                            sprite.transform.localPosition = mSmallPos;
                                            sprite.MakePixelPerfect();
                                        }
                                    }
                                    break;
                                // A listed dungeon's icon is named Icon_<id>_0 and gets a
                                // DungeonIcon component; OnGetChildrenMessage parses that name,
                                // and tag 0 means a click enters the dungeon. Unlisted dungeons
                                // show a lock.
                                case "Icon":
                                    if(mDungeonInfo.ContainsKey(dungeonID))
                                    {
                                        sprite.spriteName = "dungeonIcon";
                                        sprite.gameObject.name = "Icon_" + dungeonID + "_" + 0;
                                        DungeonIcon itemIcon = sprite.gameObject.AddComponent<DungeonIcon>();
                                        if (itemIcon)
                                        {
                                            itemIcon.icon = sprite;
                                            itemIcon.DungeonID = dungeonID;
                                            itemIcon.TableType = DungeonIcon.enTableType.ett_dungeon;
                                        }
                                    }
                                    else
                                    {
                                        sprite.spriteName = "lock";
                                        sprite.MakePixelPerfect();
                                    }
                                    break;
                                // Below level 18 the button's whole parent is hidden. Otherwise a
                                // true flag names it Button_<id>_1, and tag 1 opens the sweep
                                // window when clicked.
                                case "Button":
                                    if (GameClient.Instance.MyAccount.mLevel < 18)
                                    {
                                        sprite.transform.parent.gameObject.SetActiveRecursively(false);
                                    }

                                    if (mDungeonInfo.ContainsKey(dungeonID))
                                    {
                                        if (mDungeonInfo[dungeonID])
                                        {
                                            sprite.enabled = true;
                                            sprite.gameObject.name = "Button_" + dungeonID + "_" + 1;


                                            if (GameClient.Instance.MyAccount.mLevel >= 18 && //18级屏蔽新手指引
                                                dungeonID == UIManager.Instance.m_nDungeonTipNum)
                                            {
                                                // Here the arrow is placed relative to the button's
                                                // grandparent, 70 right and 50 down.
                                                mArrowPanel.transform.localPosition = new Vector3(sprite.transform.parent.transform.parent.transform.localPosition.x + 70,
                                                                                              sprite.transform.parent.transform.parent.transform.localPosition.y - 50,
                                                                                              -10);
                                                mArrowPanel.SetActiveRecursively(true);
                                                mArrowPanel.GetComponentInChildren<UILabel>().text = "扫荡副本";
                                            }
                                        }
                                        else
                                        {
                                            sprite.enabled = false;
                                        }
                                    }
                                    else
									{
                                        sprite.spriteName = "";
                                        sprite.enabled = false;
                                    }
                                    break;
                            }
                        }
                    }
                }
                }
            // Without a tip, the board opens on the last page; for example, maxPage 3 gives
            // mCurPage 2. The swipe script is reset to page 0 and moved by -mCurPage, and
            // OnPageChanged reads the index back with Mathf.Abs.
            mTotalPage = maxPage;
            if (!UIManager.Instance.m_bShowDungeonTip)
            {
                mCurPage = maxPage - 1;
            }
            mTauchScript.PageCount = mTotalPage;
			mTauchScript.UpdateCurSlot(0,0);
            mTauchScript.CurPage = 0;
            mTauchScript.SwitchToNextPage(-mCurPage, false);
            DisplayPage();
            }
        }
		
	}

	/// <summary>
	/// Hides the guide arrow on a press.
	/// </summary>
	private void OnTauchPressDown()
	{
		mArrowPanel.SetActiveRecursively(false);
	}

	/// <summary>
	/// Receives the swipe object after a page change, stores the page as a non-negative index and
	/// refreshes the title.
	/// </summary>
	public void OnPageChanged(GameObject childObj)
	{
        MobUITauch script = childObj.GetComponent<MobUITauch>();
		mCurPage = Mathf.Abs(script.CurPage);
		DisplayPage();
	}


	/// <summary>
	/// Reads the group of the current map whose ID is mCurPage+1, so page index 0 shows group 1's
	/// background title. The title stays empty if the map or the group is missing.
	/// </summary>
	void DisplayPage()
	{
        Dictionary<int, Dictionary<int, TDungeonGroup>> DCroups = DungeonGroupTable.Instance.mGroupsByMapID;
        dungeonTitle.text = string.Empty;
        if (DCroups.ContainsKey(GameClient.Instance.MyAccount.mMapID) &&
            DCroups[GameClient.Instance.MyAccount.mMapID].ContainsKey(mCurPage+1))
        {
            TDungeonGroup DCroup = DCroups[GameClient.Instance.MyAccount.mMapID][mCurPage+1];
            dungeonTitle.text = "[f5dbba]" + DCroup.mBackgroundTitleName + "[-]";
            dungeonTitle.enabled = true;
            dungeonTitle.MakePixelPerfect();
        }
	}
	/// <summary>
	/// Dispatches clicks by object name. Every click hides the guide arrow first.
	/// </summary>
	void OnGetChildrenMessage(GameObject obj)
	{
		mArrowPanel.SetActiveRecursively(false);
		switch(obj.name)
		{
			case "closeBtn":
			{
			    	UIManager.Instance.CloseUi(this.name);
			}
			break;
            case "addBtn":
                {
					if(UIManager.Instance.mCanBuyVitality)
					{
						UIManager.Instance.mCanBuyVitality = false;
	                    GameClient.Instance.useGoldMoney(UseGoldMoneyTarget.UGMT_BuyVitality,0,0);
					}
                }
                 break;
            default:
                {
                  // Names built by UpdateBoard look like Button_<id>_<tag> or Icon_<id>_<tag>, so
                  // splitting on '_' must give three parts. With no vitality left, an event is
                  // posted instead: the buy-vitality event with the gold cost if purchases remain,
                  // otherwise the no-purchases event.
                  if (obj.name.StartsWith("Button_")||obj.name.StartsWith("Icon_"))
                    {
                        string[] nums = obj.name.Split('_');
                      	if (nums.Length == 3)
                        {
                            if (GameClient.Instance.MyAccount.mVitality <= 0)
                            {
                                if (GameClient.Instance.MyAccount.mBuyVitalityNum > 0)
                                {
                                    GameClientAssist.Instance().PostEvent(GameClientAssist.BtnFlag.enu_vitality,GameClient.Instance.mGoldMoneyUsed);
                                }
                                else
                                {
                                    GameClientAssist.Instance().PostEvent(GameClientAssist.BtnFlag.enu_vitality_num, 0);
                                }
                               
                            }
                            else
                            {
                                // For example, Button_105_1 stores 105 as the last selected
                                // dungeon and opens the sweep window, while Icon_105_0 requests
                                // entry to dungeon 105. In both cases the board closes.
                                int DungeonId = int.Parse(nums[1]);
                                int tagId = int.Parse(nums[2]);
                                if (1 == tagId)
                                {
                                    UIManager.Instance.mLastSelDungeonId = DungeonId;
                                    UIManager.Instance.OpenUi("MobDungeonSao", true);
                                    UIManager.Instance.CloseUi(this.name);
                                }
                                else
                                {
                                    GameClient.Instance.MyDungeon.ApplyEnterDungeon(DungeonId);
                                }
                                UIManager.Instance.CloseUi(this.name);
                            }
                        }
                    }
                }
                break;
		}
	}

}
