/*
 * Shows queued hint notices one at a time, each with text, a button caption and an icon, and acts
 * on the button when clicked. PostEvent picks the matching entry from TUINotice.Instance for a
 * reason, appends it with its parameter to the two static queues and opens the window. OpenWindow
 * and each click call ProcessNextNotice to show the head of the queue. The icon button can use or
 * equip the named items and open another window; both it and close drop the head from both queues
 * together.
 */
using System;
using System.Collections.Generic;
using ObneTra;
using UnityEngine;

public class MobNoticeUI : UiBase
{
    /// <summary>
    /// Where the next failed fight search starts, so failed fight hints rotate instead of repeating
    /// the first match.
    /// </summary>
    public static int FaildFightNoticeIndex = 0;

    public UILabel noticetxt;
    public UILabel btntxt;
    public DungeonIcon icon;
    UIAtlas uiatlas;

    /// <summary>
    /// Queue of pending hints; index 0 is the one on screen.
    /// </summary>
    public static List<ObneTra.TUINoticeInfo> matchinfoList = new List<TUINoticeInfo>();
    // Posted parameter for each queued hint, kept in step with matchinfoList.
    public static List<string> matchParamList = new List<string>();
    private static bool bFirst = true;

    void Awake()
    {
        // Binds the icon's sprite and keeps its atlas for hints that name only a sprite, then
        // applies the shared font to the child labels.
        icon.icon = this.icon.gameObject.GetComponent<UISprite>();
        uiatlas = this.icon.gameObject.GetComponent<UISprite>().atlas;
        mFont = ObneTra.UIManager.Instance.MyFont;
        // setFonts
        UILabel[] labels = gameObject.GetComponentsInChildren<UILabel>();
        foreach (UILabel n in labels)
        {
            n.font = mFont;
        }
    }
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public override void OpenWindow()
	{
		base.OpenWindow();
        
        ProcessNextNotice();
    }

    /// <summary>
    /// Collects item keys of the form type_id, taken from atlasname split by ';' for task state
    /// hints and from the icon's TableID otherwise. With autoUse 1, keys of type 13, such as 13_5,
    /// are used from the bag, and keys of other types are equipped to a role.
    /// </summary>
    private void OnClickBtn(TUINoticeInfo matchinfo)
    {
        List<string> itemlist = new List<string>();
        if (matchinfo.etype == TUINotice.enNoticeReason.enr_task_state)
        {
            string[] vals = matchinfo.noticeParam.atlasname.Split(new char[] { ';' });
            foreach (string s in vals)
            {
                itemlist.Add(s);
            }
        }
        else
        {
            itemlist.Add(icon.TableID);
        }

        if (matchinfo.noticeParam.autoUse== 1)
        {
            foreach (string s in itemlist)
            {
                string[] itids = s.Split(new char[] { '_' });
                int ittype = int.Parse(itids[0]);
                int itid = int.Parse(itids[1]);
                if (ittype == 13)
                {
                    FindItemToUse(ittype, itid);
                }
                else
                {
                    FindRoleToEquip(ittype, itid);
                }
            }
        }
    }

    
	/// <summary>
	/// Both buttons close the window and drop the head from both queues. Any click then shows the
	/// next hint, which reopens the window if one remains.
	/// </summary>
	public void OnGetChildrenMessage(GameObject obj)
	{
        switch (obj.name)
        {
            case "btnicon":
                {
                    ObneTra.UIManager.Instance.CloseUi(this.name);
                    // The head is read before removal so its open target is still known
                    // afterwards.
                    TUINoticeInfo matchinfo = matchinfoList[0];

                    OnClickBtn(matchinfo);
                    matchinfoList.RemoveAt(0);
                    matchParamList.RemoveAt(0);

                    if (matchinfo.noticeParam.openUiName != string.Empty)
                    {
                        // Opening another window is refused inside a dungeon unless IsEnemyAction
                        // is true.
                        if (GameClient.Instance.MyDungeon.IsDungeon && !GameClient.Instance.MyDungeon.IsEnemyAction())
                        {
                            MessageBoxManager.Instance.MessageLabel("副本中，请退出副本后再打开...");
                        }
                        else
                        {
                            // This window name is not opened directly; instead the click is passed
                            // to the dungeon point object, if one is found.
                            if (matchinfo.noticeParam.openUiName == "MobYXFBUI")
                            {
                                GameObject tmp = GameObject.Find("DungeonPointEx");
                                if (tmp != null)
                                {
                                    tmp.GetComponentInChildren<DungeonPointYX>().OnNGUIClick();
                                }
                            }
                            else
                            {
                                ObneTra.UIManager.Instance.OpenUi(matchinfo.noticeParam.openUiName, true);
                            }
                        }
                    }
                }
                break;
            case "close":
                {
                    ObneTra.UIManager.Instance.CloseUi(this.name);
                    matchinfoList.RemoveAt(0);
                    matchParamList.RemoveAt(0);
                }
                break;
        }
        ProcessNextNotice();
	}

    /// <summary>
    /// Returns the bag slot index of the first item with the given type and ID, or -1 when there is
    /// no bag, no item list or no match.
    /// </summary>
    int FindItemIndexInBag(int ittype, int itid)
    {
        if (ItemManager.Instance.MyBag == null || ItemManager.Instance.MyBag.mItems == null)
        {
            return -1;
        }
        int retItemIdx = -1;
        foreach (ObneTra.Item v in ItemManager.Instance.MyBag.mItems.Values)
        {
            if (v.mType == ittype && v.mID == itid)
            {
                retItemIdx = v.mItemIndex;
                break;
            }
            
        }
        return retItemIdx;
    }

    /// <summary>
    /// Equips the item to the first role, in mRoles order, that passes the job check and whose
    /// level is at least the item's level limit. Returns false when the item is not in the bag or
    /// no role fits.
    /// </summary>
    bool FindRoleToEquip(int ittype, int itid)
    {
        int compoId = FindItemIndexInBag(ittype, itid);
        if (compoId == -1)
        {
            return false;
        }

        TItem tIt = ItemTable.Instance.getItemInfo(ittype, itid);
        foreach (ObneTra.Role val in GameClient.Instance.MyPlayer.mRoles)
        {
            if(RoleJobLimitationChecker.check((RoleJob)val.mJob, tIt.mJobLimitation) &&
                tIt.mLevelLimitation <= val.mLevel)
            {
                GameClient.Instance.equipItem(compoId, val.mRoleIndex);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Uses the item if it is found in the bag; returns false otherwise.
    /// </summary>
    bool FindItemToUse(int ittype, int itid)
    {
        int compoId = FindItemIndexInBag(ittype, itid);
        if (compoId == -1)
        {
            return false;
        }
        GameClient.Instance.useItem(compoId);

        return true;
    }

    /// <summary>
    /// Shows the head of the queue and does nothing when the queue is empty.
    /// </summary>
    void ProcessNextNotice()
    {
        if (matchinfoList.Count == 0)
            return;

        TUINoticeInfo matchinfo = matchinfoList[0];

        ObneTra.Global.DebugLog(matchinfo.noticeParam.noticetxt);
        this.noticetxt.text = matchinfo.noticeParam.noticetxt;
        this.btntxt.text = matchinfo.noticeParam.btnName;
        // The icon comes from a table lookup for an any item hint, a level up without sprite and
        // atlas, or a task state without sprite. The table ID is the first ';' entry of atlasname
        // for task state, the posted parameter for any item, and atlasname otherwise.
        if (matchinfo.etype == TUINotice.enNoticeReason.enr_any_item ||
            (matchinfo.etype == TUINotice.enNoticeReason.enr_level_up &&
            matchinfo.noticeParam.spritename == string.Empty &&
            matchinfo.noticeParam.atlasname == string.Empty) ||
            (matchinfo.etype == TUINotice.enNoticeReason.enr_task_state
                    &&
                    (matchinfo.noticeParam.spritename == null || matchinfo.noticeParam.spritename == string.Empty)
            ))
        {
            icon.TableID = null; 
            if (matchinfo.etype == TUINotice.enNoticeReason.enr_task_state)
            {
                string[] vals = matchinfo.noticeParam.atlasname.Split(new char[]{';'});
                icon.TableID = vals[0];
            }
            else
            {
                icon.TableID = matchinfo.etype == TUINotice.enNoticeReason.enr_any_item ? matchParamList[0] : matchinfo.noticeParam.atlasname;
            }
            icon.TableType = DungeonIcon.enTableType.ett_item;
        }
        else if (matchinfo.noticeParam.atlasname == string.Empty)
        {
            icon.icon.atlas = this.uiatlas;
            icon.icon.spriteName = matchinfo.noticeParam.spritename;

            icon.icon.MakePixelPerfect();
        }
        else
        {
            icon.iconAtlasUrl = matchinfo.noticeParam.atlasname;
            icon.iconName = matchinfo.noticeParam.spritename;

            icon.TableType = DungeonIcon.enTableType.eet_url_name;
        }
        UIManager.Instance.OpenUiIfNotVisible(this.name);
    }
    
	/// <summary>
	/// Finds the configured hint for a reason: by rotation for failed fights, by exact level for
	/// level up, by task and state for task state, and by the type_id in param for any item. An
	/// unknown reason or no match posts nothing.
	/// </summary>
	public static void PostEvent(TUINotice.enNoticeReason etype, int taskidOrMyLvl,int TaskState, string param)
	{
		if(!TUINotice.Instance.notice.ContainsKey(etype))
		{
			return;
		}
        List<TUINoticeInfo> noticelist = TUINotice.Instance.notice[etype];
	    TUINoticeInfo noticeinfo = null;
		
		switch(etype)
		{
		 case TUINotice.enNoticeReason.enr_fight_failed:
		    {
                if (noticelist.Count == 0)
                    return;

                // Scans at most once around the list, starting at FaildFightNoticeIndex, for the
                // first entry whose taskIdOrLevel is not above the level, and the next search
                // starts just after it. With three entries, a start of 2 and level 8, if entry 2
                // needs 10 the scan wraps to entry 0; if that needs 1 it is chosen and the next
                // start is 1.
                int index = FaildFightNoticeIndex;
                do
                {
                    if (noticelist[index].taskIdOrLevel <= taskidOrMyLvl)
                    {
                        FaildFightNoticeIndex = (index + 1);
                        if (FaildFightNoticeIndex >= noticelist.Count)
                            FaildFightNoticeIndex = 0;

                        noticeinfo = (noticelist[index]);
                        break;
                    }

                    ++index;
                    if (index >= noticelist.Count)
                        index = 0;
                } while (index != FaildFightNoticeIndex);
		    }
		    break;
		 case TUINotice.enNoticeReason.enr_level_up:
				foreach(TUINoticeInfo val in noticelist)
				{
					if(val.taskIdOrLevel == taskidOrMyLvl)
					{ 
						noticeinfo = val;
						break;
					}
				}
			break;
		 case TUINotice.enNoticeReason.enr_task_state:
				foreach(TUINoticeInfo val in noticelist)
				{
					if(val.taskIdOrLevel == taskidOrMyLvl && val.taskstate == TaskState)
					{
						noticeinfo = val;
						break;
					}
				}
			break;
		 case TUINotice.enNoticeReason.enr_any_item:
				 // param must be type_id. An entry matches when taskIdOrLevel equals the type and
				 // taskstate is either -1, meaning any ID, or equal to the ID.
				 string[] itids = param.Split(new char[]{'_'});
                 int ittype = int.Parse(itids[0]);

                 int itid = int.Parse(itids[1]);

				foreach(TUINoticeInfo val in noticelist)
				{
                    if (val.taskIdOrLevel == ittype)
                    {
                        if (val.taskstate == -1 || val.taskstate == itid)
                        {
                            noticeinfo = val;
                            break;
                        }
                    }
				}
			break;
		}
		
		if(noticeinfo != null)
		{
            // autoUse 2 discards every pending hint and closes the window so that this hint is
            // shown alone.
            if (noticeinfo.noticeParam.autoUse == 2)
            {
                matchinfoList.Clear();
                matchParamList.Clear();
                ObneTra.UIManager.Instance.CloseUi("MobNoticeUI");
            }
			// Both lists grow together so that matchParamList[0] stays the parameter of the head
			// hint.
			matchinfoList.Add(noticeinfo);
			matchParamList.Add(param);
			ObneTra.UIManager.Instance.OpenUiIfNotVisible("MobNoticeUI");
		}
	}
}
