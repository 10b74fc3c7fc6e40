/*
 * Shows a festival activity window with a paged list of entries and, for the selected entry, its
 * required props, its reward props and the remaining exchange count. Data comes in through the
 * public static fields. Update polls the two arrival flags, clears each one and rebuilds either
 * the entry list or the reward panel. OpenWindow clears the view and calls FestivalOpen.
 * DisplaySel builds the list and selects the first entry, which stores its description text and
 * calls FestivalRewardOpen; Display later draws both prop grids from the static lists. Clicking a
 * prop opens a read-only tip window.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ObneTra;

public class MobActiveUI : UiBase
{
    /// <summary>
    /// One festival entry. sEntryIconParam1 is the label shown in the list, and sEntryIconParam0
    /// equal to "1" hides the description panel. Start and end times are Unix seconds and are shown
    /// only for IDs above 300.
    /// </summary>
    public struct EntryInfo
    {
        public int  sEntryID;
        public string   sEntryDesc;
        public string   sEntryIconParam0;
        public string   sEntryIconParam1;
        public long sStartTime;
        public long sEndTime;
    }
     /// <summary>
     /// One prop line. For a condition, sAmount is what is held and sPropsCount is what is needed;
     /// for a reward, only sPropsCount is shown.
     /// </summary>
     public struct Props
     {
         public  int  sPropsType;
         public int   sPropsMainID;
         public  int  sPropsSubID;
         public int   sPropsCount;
         public int   sAmount;
     }

    public GameObject   mEntryTemplate;
    public UILabel   mTitleName;
    public UIGrid    mEntryGrid;
    public MobUITauch   mUITauch;
    public UIGrid   mConditionGrid;
    public UIGrid   mRewardGrid;
    public GameObject   mGoodsTemplate;
    public UILabel   mRemainNum;
    /// <summary>
    /// Entries in display order. Each child's name encodes its list position, so this list must not
    /// change between DisplaySel and a click.
    /// </summary>
    public static List<EntryInfo>   mEntryGather = new List<EntryInfo>();
    /// <summary>
    /// Requests a rebuild of the entry list; Update clears it before rebuilding.
    /// </summary>
    public static bool  mEntryDataArrive = false;
    public static  string   mFestivalName = string.Empty;
    /// <summary>
    /// Entry count, used only to work out pages of five entries each.
    /// </summary>
    public static int   mEntryNum = 0;
    public static int   mRewardContentNum;
    public static int   mRewardConditionNum;
    /// <summary>
    /// Remaining exchange count shown by Display.
    /// </summary>
    public static int   mEntryRemainNum;
    public static bool      mOpenRewardUI = false;
    public static List<Props>   mConditionProps = new List<Props>();
    public static List<Props>   mContentProps = new List<Props>();
    /// <summary>
    /// Requests a redraw of the reward panel from mConditionProps and mContentProps.
    /// </summary>
    public static bool      mRewardContextArrive = false;
    /// <summary>
    /// Entry ID of the current selection, sent by the acquire button; it is -1 until an entry is
    /// selected.
    /// </summary>
    public static int   mCurSelect = -1;
    public UIAtlas   mAtlas;
    public UILabel   mRemainInfo;
    public GameObject   mMoveObj;
    public GameObject   mShowObj;
    public GameObject   mSelObj;
    /// <summary>
    /// Description text built on selection and applied to mRemainInfo by Display.
    /// </summary>
    private string  selString = string.Empty;
    /// <summary>
    /// Set by a new selection so that Display moves mMoveObj back to the origin once.
    /// </summary>
    private bool bChange;
    /// <summary>
    /// When false, Display hides the description panel by moving mShowObj to movePos.
    /// </summary>
    private bool    bShow;
    /// <summary>
    /// Off-screen position used to hide mShowObj.
    /// </summary>
    private Vector3 movePos = new Vector3(2000, 0, 0);
    private static  Dictionary<string, int>   bo;

    /// <summary>
    /// Applies the shared UI font to every child label at load.
    /// </summary>
    void    Awake()
    {
        mFont = UIManager.Instance.MyFont;
        UILabel[]   hNGUILabelCom = transform.GetComponentsInChildren<UILabel>();
        foreach ( UILabel hUILabelCom in hNGUILabelCom)
        {
            hUILabelCom.font = mFont;
        }
    }

	// Use this for initialization
	void Start ()
    {
        
	}
    void    Update()
    {
        if (mEntryDataArrive)
        {
            mEntryDataArrive = false;

            // Ceiling division into pages of five: 12 entries give 2 with remainder 2, so 3 pages;
            // 10 entries give exactly 2 pages.
            int   num = (mEntryNum % 5) == 0 ? mEntryNum / 5 : mEntryNum / 5 + 1;
            mUITauch.PageCount = num;
            DisplaySel();
        }
        if (mRewardContextArrive)
        {
            mRewardContextArrive = false;
            Display();
        }
    }
    /// <summary>
    /// Rebuilds the entry list, naming each child "ID_index" so a click can find its entry, then
    /// selects the first child. With no entries, nothing is selected.
    /// </summary>
    void    DisplaySel()
    {
        mTitleName.text = mFestivalName;
        int     index = 0;
        mEntryGrid.ClearActivedChild();
        GameObject  temp = null;
        foreach (EntryInfo entry in mEntryGather)
        {
            GameObject  container = mEntryGrid.AddChildFromTemplate(mEntryTemplate, entry.sEntryID + "_" + index, true);
            if (temp == null)
            {
                temp = container;
            }
            DisplayEntry(container, entry);
            index++;
        }
        mEntryGrid.Reposition();
        if (temp != null)
        {
            // Acts as a click on the first entry's bgSel child, which loads that entry's rewards.
            OnGetChildrenMessage(temp.transform.FindChild("bgSel").gameObject);
        }
    }
    void    DisplayEntry(GameObject container, EntryInfo  entry)
    {
        container.transform.FindChild("desc").GetComponent<UILabel>().text = entry.sEntryIconParam1;
    }
    /// <summary>
    /// Treats time as seconds since 1970-01-01, shifts it by eight hours, and formats year, month,
    /// day and hour inside a color tag. For example, 0 gives 1970, 1, 1, 8.
    /// </summary>
    public static string    ConvertTime(long    time)
    {
        DateTime    date = DateTime.Parse("1970-01-01 00:00:00 ");
        date = date.AddSeconds(time + 8 * 60 * 60);

        return string.Format("[ffff00]{0}年{1}月{2}日{3}时[-]", date.Year, date.Month, date.Day, date.Hour);
    }

    /// <summary>
    /// Hides the templates and the selection before requesting festival data, so stale content is
    /// not shown while waiting.
    /// </summary>
    public override void OpenWindow()
    {
        base.OpenWindow ();
        Clear();
        GameClient.Instance.FestivalOpen();
    }

    void    OnGetChildrenMessage(GameObject obj)
    {
        switch (obj.name)
        {
            case "close":
                UIManager.Instance.CloseUi(this.name);
                return;
            case "bgSel":
                // The part after '_' in the entry name is the index set by DisplaySel and points
                // back into mEntryGather.
                string[]    str = obj.transform.parent.name.Split('_');
                int     index = int.Parse(str[1]);
                mOpenRewardUI = true;
                mCurSelect = mEntryGather[index].sEntryID;
                selString = string.Empty;
                // Entries with IDs above 300 put a start-to-end time range before their
                // description.
                if (mEntryGather[index].sEntryID > 300)
                {
                    selString += ConvertTime(mEntryGather[index].sStartTime) + "至" + ConvertTime(mEntryGather[index].sEndTime) + "\n";
                }
                // Turns literal backslash-n pairs in the description into real line breaks.
                selString += mEntryGather[index].sEntryDesc.Replace("\\n", "\n");
                if (!mSelObj.activeSelf)
                {
                    mSelObj.SetActive(true);
                }
                // Moves the highlight onto the clicked entry.
                mSelObj.transform.localPosition = obj.transform.parent.transform.localPosition;
                bChange = true;
                if (mEntryGather[index].sEntryIconParam0 == "1")
                {
                    bShow = false;
                }
                else
                {
                    bShow = true;
                }
                // Requests the reward data for this entry; Display later shows it together with
                // selString.
                GameClient.Instance.FestivalRewardOpen(mEntryGather[index].sEntryID);
                return;
            case "btn":
                // Claims the reward of the last selected entry, or passes -1 if no entry was
                // selected.
                GameClient.Instance.FestivalAcquire(mCurSelect);
                return;
            case "rect":
                // Prop children are named by index: 0 and up for rewards, -1 and down for
                // conditions. So -1 maps to condition 0 and -3 maps to condition 2.
                int index1 = int.Parse(obj.transform.parent.name);
                bool    bCanClick = false;
                int     type;
                int     sub;
                if (index1 >= 0)
                {
                    // Only obtainable and check-type props open a tip; clicking an attribute prop
                    // does nothing.
                    if (mContentProps[index1].sPropsType == (int)sItemInfo.ItemType.IT_OBTAINABLE || mContentProps[index1].sPropsType == (int)sItemInfo.ItemType.IT_CHECK)
                    {
                        bCanClick = true;
                    }
                    type = mContentProps[index1].sPropsMainID;
                    sub = mContentProps[index1].sPropsSubID;
                }
                else
                {
                    int num = -index1 - 1;
                    if (mConditionProps[num].sPropsType == (int)sItemInfo.ItemType.IT_OBTAINABLE || mConditionProps[num].sPropsType == (int)sItemInfo.ItemType.IT_CHECK)
                    {
                        bCanClick = true;
                    }
                    type = mConditionProps[num].sPropsMainID;
                    sub = mConditionProps[num].sPropsSubID;
                }
                if (bCanClick)
                {
                    UiBase  hUiBase = UIManager.Instance.getwindowui("MobTipsUI");
                    if (hUiBase != null)
                    {
                        MobTipsUI   hTipsUI = hUiBase as MobTipsUI;
                        // A title award opens a gift tip keyed by its type and fetches the gift
                        // info by sub ID. Any other prop opens an item tip keyed "main_sub".
                        hTipsUI.TipType = type == (int)FestivalAward.sAwardIDDef.AID_TITLE ? MobTipsUI.enToolTipType.enTT_Gift : MobTipsUI.enToolTipType.enTT_Item;
                        hTipsUI.TipId = type == (int)FestivalAward.sAwardIDDef.AID_TITLE ? type.ToString() : type.ToString() + "_" + sub.ToString();
                        hTipsUI.mBtnCallBack = null;
                        hTipsUI.mTipItemRoom = MobTipsUI.ItemRoom.IR_ONLY_SEE;
                        if (type == (int)FestivalAward.sAwardIDDef.AID_TITLE)
                        {
                            GameClient.Instance.getGiftInfo(sub);
                        }
                        UIManager.Instance.OpenUi("MobTipsUI", true);
                    }
                }
                break;
        }
        return;
    }
    /// <summary>
    /// Deactivates both templates so they never show as real children, hides the highlight, and
    /// moves the description panel off screen.
    /// </summary>
    void    Clear()
    {
        mEntryTemplate.SetActiveRecursively(false);
        mGoodsTemplate.SetActiveRecursively(false);
        mSelObj.SetActive(false);
        mShowObj.transform.localPosition = movePos;
        mRemainInfo.text = string.Empty;
    }
    /// <summary>
    /// Redraws both grids in place. Children are reused by name, and leftovers from a longer
    /// previous list are deleted.
    /// </summary>
    void    Display()
    {
        if (bChange)
        {
            mMoveObj.transform.localPosition = Vector3.zero;
            bChange = false;
        }
        int index = 0;
        foreach (Props props in mContentProps)
        {
            GameObject container = mRewardGrid.AddChildFromTemplate(mGoodsTemplate, index.ToString(), false);
            DisplayProps(container, props, false);
            index++;
        }
        // Deletes children named from the current count upward until a deletion fails. For
        // example, after 5 rewards and then 3, children 3 and 4 are removed.
        while (true)
        {
            if (!mRewardGrid.DelChildrenWithName(index.ToString()))
            {
                break;
            }
            index++;
        }
        mRewardGrid.Reposition();
        // Condition children use negative names starting at -1, so they never clash with reward
        // indices in the click handler.
        index = -1;
        Debug.Log("condition :" + mConditionProps.Count.ToString());
        foreach (Props props in mConditionProps)
        {
            GameObject container = mConditionGrid.AddChildFromTemplate(mGoodsTemplate, index.ToString(), false);
            DisplayProps(container, props, true);
            index--;
        }
        while (true)
        {
            if (!mConditionGrid.DelChildrenWithName(index.ToString()))
            {
                break;
            }
            index--;
        }
        mConditionGrid.Reposition();
        mRemainNum.text = "兑换剩余次数:[ffff00]" + mEntryRemainNum.ToString() + "[-]";
        mRemainInfo.text = selString;
        mShowObj.transform.localPosition = Vector3.zero;
        // Places the panel below the description text: a relativeSize.y of 7 gives y = -(7 - 5) *
        // 26 = -52.
        mShowObj.transform.localPosition = new Vector3(0, -(mRemainInfo.relativeSize.y - 5) * 26, 0);
        // A hidden selection overrides that position and moves the panel off screen.
        if (!bShow)
        {
            mShowObj.transform.localPosition = movePos;
        }
    }
    /// <summary>
    /// Fills one prop slot. With choice true it draws a condition as held/needed, using one color
    /// tag when needed exceeds held and another otherwise. With choice false it draws a reward
    /// count.
    /// </summary>
    void    DisplayProps(GameObject container, Props props, bool choice)
    {
        DungeonIcon equipIcon = container.transform.FindChild("icon").GetComponent<DungeonIcon>();
        // Adds a DungeonIcon if the icon child has none, so the item branch can set its table ID.
        if (equipIcon == null)
        {
            equipIcon = container.transform.FindChild("icon").gameObject.AddComponent<DungeonIcon>();
        }
        if (choice)
        {
            string  str1 = props.sPropsCount > props.sAmount ? "[ff0000]" : "[00ff00]";
            container.transform.FindChild("amount").GetComponent<UILabel>().text = str1 + props.sAmount.ToString() + "/" + props.sPropsCount.ToString() + "[-]";
        }
        else
        {
            string  sCount = props.sPropsCount.ToString();
            // Large counts are shown in units of ten thousand, truncated: 250000 becomes 25万,
            // 125000 becomes 12万, and 99999 stays as it is.
            if (props.sPropsCount >= 100000)
            {
                sCount = (props.sPropsCount / 10000).ToString() + "万";
            }
            container.transform.FindChild("amount").GetComponent<UILabel>().text = "数量:" + sCount;
        }
        UILabel     props_nameCom = container.transform.FindChild("props_name").GetComponent<UILabel>();
        UISprite color = container.transform.FindChild("color").GetComponent<UISprite>();
        if (props.sPropsType == (int)sItemInfo.ItemType.IT_OBTAINABLE)
        {
            TItem   itemTemp;
            // Every title award looks up item sub ID 1, not its own sub ID.
            if (props.sPropsMainID == (int)FestivalAward.sAwardIDDef.AID_TITLE)
            {
                itemTemp = ItemTable.Instance.getItemInfo((int)FestivalAward.sAwardIDDef.AID_TITLE, 1);
            }
            else
            {
                itemTemp = ItemTable.Instance.getItemInfo(props.sPropsMainID, props.sPropsSubID);
            }
            if (itemTemp != null)
            {
                props_nameCom.text = UIManager.Instance.mColorDict[itemTemp.mQuality] + itemTemp.mName + "[-]";
                UIManager.Instance.OnCreateIconBackgroundColor(color, props.sPropsMainID, props.sPropsSubID);
            }
            // Sets the quality background to z -10 and the item icon to -11, keeping a fixed depth
            // order between them.
            Vector3 pos = color.gameObject.transform.localPosition;
            pos.z = -10.0f;
            color.gameObject.transform.localPosition = pos;
        }
        else
        {
            // Non-item props are attributes. Their name and icon come from AttributeName indexed
            // by the type, with a fixed frame sprite from mAtlas.
            props_nameCom.text = AttributeName.g_AttributeName[props.sPropsType];
            container.transform.FindChild("color").GetComponent<UISprite>().spriteName = "Mob_Color2";
            container.transform.FindChild("color").GetComponent<UISprite>().atlas = mAtlas;
            container.transform.FindChild("color").GetComponent<UISprite>().depth = 4;
            container.transform.FindChild("color").GetComponent<UISprite>().MakePixelPerfect();
        }

        if (props.sPropsType != (int)sItemInfo.ItemType.IT_OBTAINABLE)
        {
            UISprite IconCom = container.transform.FindChild("icon").GetComponent<UISprite>();
            IconCom.atlas = mAtlas;
            IconCom.depth = 5;
            IconCom.color = Color.white;
            IconCom.spriteName = AttributeName.getAttributeIcon(props.sPropsType);
            IconCom.MakePixelPerfect();
        }
        else
        {
            // Stones use the stone-item table with an ID of main_sub_main; other items use the
            // item table with main_sub.
            if (props.sPropsMainID == (int)FestivalAward.sAwardIDDef.AID_STONE)
            {
                equipIcon.TableID = props.sPropsMainID.ToString() + "_" + props.sPropsSubID.ToString() + "_" + props.sPropsMainID.ToString();
                equipIcon.TableType = DungeonIcon.enTableType.ett_stoneitem;
            }
            else
            {
                equipIcon.TableID = props.sPropsMainID.ToString() + "_" + props.sPropsSubID.ToString();
                equipIcon.TableType = DungeonIcon.enTableType.ett_item;
            }
            Vector3 pos1 = equipIcon.gameObject.transform.localPosition;
            pos1.z = -11.0f;
            equipIcon.gameObject.transform.localPosition = pos1;
        }
    }
}
