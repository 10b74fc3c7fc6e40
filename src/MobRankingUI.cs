/*
 * Shows leaderboards, with range tabs (total, this week, last week) and rank-type buttons under
 * them. A press marks the chosen tab and button through DoPress, rewrites the column header and
 * requests that ranking from GameClient. DisplayTopSystem fills the grid with one formatted row
 * per entry plus the player's own row, then resets paging. Awake also builds a numbered list of
 * elite dungeons by following their predecessor links, and FormatTopString uses it to turn
 * elite-dungeon progress values into names.
 */
using UnityEngine;
using ObneTra;
using System.Collections.Generic;

public class MobRankingUI : UiBase
{
    public GameObject mElement;
    public UIGrid mGrid;
    public MobUITauch mTauch;

    public UILabel mTopTitleLabel;
    public UILabel mSelRankLabel;

    public GameObject mTotalRoot;
    public GameObject mCurWeekRoot;
    public GameObject mLastWeekRoot;

    public GameObject mTotalRangeObj;
    public GameObject mTotalDefaultRankObj;
    public GameObject mCurweekDefaultRankObj;
    public GameObject mLastweekDefaultRankObj;

    private GameObject mCurRangeObj = null;
    private GameObject mCurRankObj = null;
    public GameObject mUpArrow;
    public GameObject mDownArrow;
    private UISprite mUpArrowSpr;
    private UISprite mDownArrowSpr;

    /// <summary>
    /// Color tags for the first three rows by list position; later rows use white.
    /// </summary>
    string[] mColorList = new string[3];

	/// <summary>
	/// Maps elite-dungeon progress numbers, starting at 1, to display names; read by
	/// FormatTopString.
	/// </summary>
	private Dictionary<int, string> mYXFBNameDict = new Dictionary<int, string>();	

    void Awake()
    {
        mFont = UIManager.Instance.MyFont;

        UILabel[] arr = gameObject.GetComponentsInChildren<UILabel>();
        foreach (UILabel l in arr)
        {
            l.font = mFont;
        }

        mTauch.mSendMsgObj = this.gameObject;

        // The spacing lines the three headers up over the padded row columns; OnGetChildrenMessage
        // rebuilds the same prefix with a different third header.
        mTopTitleLabel.text = "名次                      玩家姓名                           角色等级";

        mColorList[0] = "[FF7200]";
        mColorList[1] = "[9d51e5]";
        mColorList[2] = "[16d8e1]";

        mUpArrowSpr = mUpArrow.GetComponent<UISprite>();
        mDownArrowSpr = mDownArrow.GetComponent<UISprite>();

        // Hides the object two levels above the total range tab, not the tab itself.
        mTotalRangeObj.transform.parent.transform.parent.gameObject.SetActive(false);

		if( mYXFBNameDict.Count <= 0 )
		{			
			// Stays 0 if no elite dungeon qualifies; the lookups below then use key 0.
			int startid = 0;
			foreach( int dunid in DungeonTable.Instance.mDungeons.Keys )
			{
				TDungeon pDun = DungeonTable.Instance.mDungeons[dunid];
				if( pDun.mIsHeroDungeon )
				{
					// startid is the first elite dungeon in key order that has no elite predecessor.
					bool hasElitePre = false;
					foreach( int predunid in pDun.mPreDungeon )
					{
						if( DungeonTable.Instance.mDungeons.ContainsKey(predunid) && DungeonTable.Instance.mDungeons[predunid].mIsHeroDungeon )
						{
							hasElitePre = true;
							break;
						}
					}
					if( hasElitePre )
						continue;
					startid = dunid;
					break;
				}
			}
		
			// Entry 1 is the start dungeon, labeled with its group's background title, minus the
			// 精英副本 text, followed by the dungeon name in parentheses.
			int groupid = DungeonTable.Instance.mDungeons[startid].mDungeonGroupID;
			string backgTitleName = DungeonGroupTable.Instance.mGroups[groupid].mBackgroundTitleName;
			// 精英副本1 (村庄外)
			backgTitleName = backgTitleName.Replace("精英副本", string.Empty);
			int index = 1;
			mYXFBNameDict[index] = backgTitleName + "(" + DungeonTable.Instance.mDungeons[startid].mName + ")";
			int nextid = startid;
			// Walks the chain one successor at a time, numbering entries 2, 3 and so on until
			// FindNextYXDungeon returns -1. Example: if B lists A as a predecessor and C lists B,
			// the entries are 1 for A, 2 for B and 3 for C.
			while(true)
			{
				nextid = FindNextYXDungeon(nextid);
				if( nextid > 0 )
				{
					++index;
					groupid = DungeonTable.Instance.mDungeons[nextid].mDungeonGroupID;
					backgTitleName = DungeonGroupTable.Instance.mGroups[groupid].mBackgroundTitleName;
					backgTitleName = backgTitleName.Replace("精英副本", string.Empty);
					mYXFBNameDict[index] = backgTitleName + "(" + DungeonTable.Instance.mDungeons[nextid].mName + ")";
				}
				else
					break;
			}
		}
    }

    /// <summary>
    /// Returns the first elite dungeon in key iteration order whose predecessor list contains
    /// predunid, provided predunid exists and is elite. It returns -1 when none matches. When
    /// several dungeons follow the same one, only the first found is used.
    /// </summary>
    private int FindNextYXDungeon(int predunid)
    {
        foreach( int dunid in DungeonTable.Instance.mDungeons.Keys )
        {
			TDungeon pDun = DungeonTable.Instance.mDungeons[dunid];
			if( pDun.mIsHeroDungeon )
			{
				foreach( int predungid in pDun.mPreDungeon )
				{
					if( predungid == predunid && DungeonTable.Instance.mDungeons.ContainsKey(predungid) && DungeonTable.Instance.mDungeons[predungid].mIsHeroDungeon )
						return dunid;
				}
			}
        }
        return -1;
    }

    /// <summary>
    /// Keeps at most one range tab and one rank button selected, marked by disabling their clicks;
    /// the previous selection is re-enabled first. A null or unchanged RangeObj leaves the range
    /// selection as it is. RankObj must not be null when it differs from the current one.
    /// </summary>
    public void DoPress(GameObject RangeObj, GameObject RankObj, string tag)
    {
        if (mCurRangeObj != RangeObj)
        {
            if (RangeObj != null)
            {
                if (mCurRangeObj != null)
                    mCurRangeObj.GetComponent<MobUIClickButton>().clickEnabled = true;
                mCurRangeObj = RangeObj;
                mCurRangeObj.GetComponent<MobUIClickButton>().clickEnabled = false;
            }
        }


        if (mCurRankObj != RankObj)
        {
            if (mCurRankObj != null)
                mCurRankObj.GetComponent<MobUIClickButton>().clickEnabled = true;

            mCurRankObj = RankObj;
            mCurRankObj.GetComponent<MobUIClickButton>().clickEnabled = false;
        }
    }

    public override void OpenWindow()
    {
        base.OpenWindow();

        mElement.SetActiveRecursively(false);

        // Opens on the total-level ranking: its rank button is selected, the other two roots are
        // hidden and the data is requested. No range tab is selected because RangeObj is null.
        DoPress(null, mTotalDefaultRankObj, "total");
        mCurWeekRoot.SetActiveRecursively(false);
        mLastWeekRoot.SetActiveRecursively(false);
        mTotalRoot.SetActiveRecursively(true);
        GameClient.Instance.getTopSystemData(TopType.TT_TotalExperience, 0, 50);
    }

    public override void CloseWindow()
    {
        // Re-enables both selected buttons and forgets them, so the next opening starts with
        // nothing disabled.
        if (mCurRangeObj != null)
        {
            mCurRangeObj.GetComponent<MobUIClickButton>().clickEnabled = true;
        }
        if (mCurRankObj != null)
        {
            mCurRankObj.GetComponent<MobUIClickButton>().clickEnabled = true;
        }
        mCurRangeObj = null;
        mCurRankObj = null;
        base.CloseWindow();
    }

    public void OnGetChildrenMessage(GameObject childObj)
    {
        if (childObj == null)
            return;

        // Names with no case below keep type TT_Count and the generic header, and the request at
        // the end still runs with them.
        TopType type = TopType.TT_Count;
        string strName = "关键数值";
        switch (childObj.name)
        {
            case "closeBtn":
                UIManager.Instance.CloseUi(this.name);
                break;
            case "btn_total":
                type = TopType.TT_TotalExperience;
                strName = "角色等级";
                DoPress(childObj, mTotalDefaultRankObj, "total");
                break;
            case "btn_curweek":
                type = TopType.TT_CurrentCredit;
                strName = "本周声望获取";
                DoPress(childObj, mCurweekDefaultRankObj, "curweek");
                break;
            case "btn_lastweek":
                type = TopType.TT_LastCredit;
                strName = "上周声望获取";
                DoPress(childObj, mLastweekDefaultRankObj, "lastweek");
                break;
            // Rank buttons pass the current range tab back in, so only the rank selection changes.
            case "btn_total_lvl":
                type = TopType.TT_TotalExperience;
                strName = "角色等级";
                DoPress(mCurRangeObj, childObj, string.Empty);
                break;
            case "btn_total_credit":
                type = TopType.TT_TotalCredit;
                strName = "总的声望";
                DoPress(mCurRangeObj, childObj, string.Empty);
                break;
            case "btn_total_yx":
                type = TopType.TT_HeroDungeon;
                strName = "精英副本进度";
                DoPress(mCurRangeObj, childObj, string.Empty);
                break;
            case "btn_total_jjc":
                type = TopType.TT_ArenaRank;
                strName = "竞技场名次";
                DoPress(mCurRangeObj, childObj, string.Empty);
                break;
            case "btn_total_stone":
                type = TopType.TT_SkyTemple;
                strName = "九戒之王进度";
                DoPress(mCurRangeObj, childObj, string.Empty);
                break;
            case "btn_total_family":
                type = TopType.TT_TotalFamilyExperience;
                strName = "军团经验";
                DoPress(mCurRangeObj, childObj, string.Empty);
                break;            
            case "btn_total_vip":
                type = TopType.TT_TotalVip;
                strName = "VIP等级";
                DoPress(mCurRangeObj, childObj, string.Empty);
                break;
            case "btn_curweek_credit":
                type = TopType.TT_CurrentCredit;
                strName = "本周声望获取";
                DoPress(mCurRangeObj, childObj, string.Empty);
                break;
            case "btn_curweek_exp":
                type = TopType.TT_CurrentExperience;
                strName = "本周经验获取";
                DoPress(mCurRangeObj, childObj, string.Empty);
                break;
            case "btn_curweek_money":
                type = TopType.TT_CurrentMoney;
                strName = "本周金币获取";
                DoPress(mCurRangeObj, childObj, string.Empty);
                break;
            case "btn_curweek_gold":
                type = TopType.TT_CurrentGoldMoneyUsage;
                strName = "本周钻石消耗";
                DoPress(mCurRangeObj, childObj, string.Empty);
                break;
            case "btn_curweek_familyboss":
                type = TopType.TT_CurrentFamilyBoss;
                strName = "击杀次数";
                DoPress(mCurRangeObj, childObj, string.Empty);
                break;
            case "btn_lastweek_credit":
                type = TopType.TT_LastCredit;
                strName = "上周声望获取";
                DoPress(mCurRangeObj, childObj, string.Empty);
                break;
            case "btn_lastweek_exp":
                type = TopType.TT_LastExperience;
                strName = "上周经验获取";
                DoPress(mCurRangeObj, childObj, string.Empty);
                break;
            case "btn_lastweek_money":
                type = TopType.TT_LastMoney;
                strName = "上周金币获取";
                DoPress(mCurRangeObj, childObj, string.Empty);
                break;
            case "btn_lastweek_gold":
                type = TopType.TT_LastGoldMoneyUsage;
                strName = "上周钻石消耗";
                DoPress(mCurRangeObj, childObj, string.Empty);
                break;
            case "btn_lastweek_familyboss":
                type = TopType.TT_LastFamilyBoss;
                strName = "击杀次数";
                DoPress(mCurRangeObj, childObj, string.Empty);
                break;
        }

        mTopTitleLabel.text = "名次                      玩家姓名                           " + strName;
        if (childObj.name == "btn_total_family")
        {
            mTopTitleLabel.text = mTopTitleLabel.text.Replace("玩家姓名", "军团名称");
        }
        // Every press uses the same 0 and 50 arguments as OpenWindow.
        GameClient.Instance.getTopSystemData(type, 0, 50);
    }

    private string FormatTopString(string sName, int nValue, int nRank, int nLastRank, TopType eTopType, string color)
    {
        string nameString = string.Empty;
        // nRank is zero-based. Ranks 0 to 8 show as 01 to 09 (the char '0' joined to the number),
        // ranks 9 to 49 as 10 to 50, and 50 or more as the unlisted text. Example: nRank 4 gives
        // 05.
        if (nRank < 9)
        {
            nameString = '0' + (nRank + 1).ToString();
        }
        else if (nRank >= 50)
        {
            nameString = "未上榜";
        }
        else
        {
            nameString = (nRank + 1).ToString();
        }

        string destString = color;
        destString += FamilyMemberInfo.PadLeftRight(nameString, 35);
        string playerName = string.Empty;

        destString += FamilyMemberInfo.PadLeftRight(sName, 370);
        // The last two digits become the percent part and the rest the level: 4237 shows
        // 42级(+37%). A two-digit value gives an empty level, and a one-digit value makes Substring
        // throw ArgumentOutOfRangeException.
        if (eTopType == TopType.TT_TotalExperience)
        {
            string tempString = nValue.ToString();
            string zhengshu = tempString.Substring(0, tempString.Length - 2);
            string xiaoshu = tempString.Substring(tempString.Length - 2);
            string datatext = " " + zhengshu + "级(+" + xiaoshu + "%)";
            destString += FamilyMemberInfo.PadLeftRight(datatext, 120);
        }
        else if (eTopType == TopType.TT_TotalFamilyExperience)
        {
            // Same split as the level column, with a narrower pad width.
            string tempString = nValue.ToString();
            string zhengshu = tempString.Substring(0, tempString.Length - 2);
            string xiaoshu = tempString.Substring(tempString.Length - 2);
            string datatext = " " + zhengshu + "级(+" + xiaoshu + "%)";
            destString += FamilyMemberInfo.PadLeftRight(datatext, 100);
        }
        else if (eTopType == TopType.TT_HeroDungeon)
        {
			string backgroundTitleName = string.Empty;
			// nValue is a progress number from mYXFBNameDict; numbers not in it give an empty
			// column.
			if( mYXFBNameDict.ContainsKey(nValue) )
				backgroundTitleName = mYXFBNameDict[nValue];
			
			destString += FamilyMemberInfo.PadLeftRight(backgroundTitleName, 60);
        }
        else if (eTopType == TopType.TT_SkyTemple)
        {
            // Hundreds give the abyss number, and the remainder plus one gives the floor: 305
            // shows abyss 3, floor 6.
            string ceng = (nValue / 100).ToString();
            string shen = (nValue % 100 + 1).ToString();
            string value = "第" + ceng + "深渊/第" + shen + "层";
            destString += FamilyMemberInfo.PadLeftRight(value, 130);
        }
        else if (eTopType == TopType.TT_ArenaRank)
        {
            // The arena column shows the list position rather than nValue.
            destString += FamilyMemberInfo.PadLeftRight((nRank + 1).ToString(), 100);
        }
        else
        {
            destString += FamilyMemberInfo.PadLeftRight(nValue.ToString(), 100);
        }
        
        
        // Closes the color tag that opens the string.
        destString += "[-]";

        return destString;
    }

    public void DisplayTopSystem(TopSystemType eSystemType, TopType eTopType)
    {
        // Old rows are always cleared, so a ranking that has not arrived leaves an empty grid with
        // count 0.
        mGrid.ClearActivedChild();
        int count = 0;

        if (GameClient.Instance.TopSystems.ContainsKey(eSystemType) && GameClient.Instance.TopSystems[eSystemType].ContainsKey(eTopType))
        {
            TopSystemData rank = GameClient.Instance.TopSystems[eSystemType][eTopType];

            // A self rank of -1 means the player is not on this list; otherwise the player's own
            // row is formatted like the list rows, with its own color tag.
            if (rank.mSelfData.mRank == -1)
                mSelRankLabel.text = "[15f158]              您尚未进入该榜单![-]";
            else
                mSelRankLabel.text = FormatTopString(rank.mSelfData.mName, rank.mSelfData.mValue, rank.mSelfData.mRank, rank.mSelfData.mLastRank, eTopType, "[15f158]");

            count = rank.mTopData.Count;

            int i = 0;

            // i counts rows in list order, so the first three entries get mColorList colors
            // regardless of their mRank.
            foreach (TopSystemSingleData single in rank.mTopData)
            {
                GameObject inst = mGrid.AddChildFromTemplate(mElement, null, true);

                UILabel[] arr = inst.GetComponentsInChildren<UILabel>();
                foreach (UILabel l in arr)
                {
                    if (l.name == "dataString")
                    {
                        string color = "[FFFFFF]";
                        if (i < 3)
                            color = mColorList[i];
                        l.text = FormatTopString(single.mName, single.mValue, single.mRank, single.mLastRank, eTopType, color);
                    }
                }
                ++i;
            }
        }

        mGrid.Reposition();
        // Ten rows per page, rounded up: 23 entries give 3 pages and 0 entries give 0. Switching
        // by 0 after the reset refreshes the view at the first page.
        mTauch.PageCount = (count + 9) / 10; //保证小数满一页
        mTauch.CurPage = 0;
        mTauch.SwitchToNextPage(0, false);
    }

    public void OnPageChanged(GameObject obj)
    {
        // The up arrow hides on the first page, and the down arrow shows only while a later page
        // exists. With 3 pages: page 0 shows down only, page 1 shows both and page 2 shows up
        // only. With 0 or 1 pages, neither shows.
        int i = Mathf.Abs(mTauch.CurPage);
        if (i <= 0)
        {
            mUpArrowSpr.enabled = false;
            mUpArrowSpr.gameObject.active = false;
            if (mTauch.PageCount > 1)
            {
                mDownArrowSpr.enabled = true;
                mDownArrowSpr.gameObject.active = true;
            }
            else
            {
                mDownArrowSpr.enabled = false;
                mDownArrowSpr.gameObject.active = false;
            }
        }
        else
        {
            mUpArrowSpr.enabled = true;
            mUpArrowSpr.gameObject.active = true;
            if (i < mTauch.PageCount - 1)
            {
                mDownArrowSpr.enabled = true;
                mDownArrowSpr.gameObject.active = true;
            }
            else
            {
                mDownArrowSpr.enabled = false;
                mDownArrowSpr.gameObject.active = false;
            }
        }
    }
}
