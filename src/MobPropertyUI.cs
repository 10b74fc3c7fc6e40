/*
 * Shows a paged card view of the player's roles: one card per role in a single row, plus a shared
 * panel of eighteen stat labels for the current page. OpenWindow clears ms_infoArrived, sorts the
 * roles and requests their detail info. The next Update that sees the flag true rebuilds the cards
 * once and jumps to the page chosen in the MobRoleUI window. The absolute value of the MobUITauch
 * page picks the role whose stats fill the panel.
 */
using UnityEngine;
using System.Collections.Generic;
using ObneTra;

public class MobPropertyUI : UiBase {
    /// <summary>
    /// Update polls this each frame; a true value triggers one UpdateGridData rebuild and is then
    /// cleared. OpenWindow clears it before requesting data, so a flag left over from an earlier
    /// opening cannot rebuild early.
    /// </summary>
    public static bool ms_infoArrived = false;

    public GameObject mPropertyTemplate;
    public GameObject mConcreteTemplate;
    public UIGrid mConcreteGrid;
    public UIGrid mPrepertyGrid;
    public UILabel mTitle;
    public UILabel mLife;
    private Player mPlayer;
    private MobRoleUI mAssist;
    private int mID;
    /// <summary>
    /// Filled once by InitData with eighteen labels in row order; OnPageChanged writes indices 0 to
    /// 17, so the row count and those assignments must stay in step.
    /// </summary>
    private List<UILabel> mPropertyList = new List<UILabel>();
    private int Page;
    private MobUITauch mTouch;
    /// <summary>
    /// Keyed by job names read from LoadData in AddElement; a role with ID 0 whose job name is not
    /// one of these keys makes the lookup throw KeyNotFoundException.
    /// </summary>
    private Dictionary<string, string> mJobIntroduce = new Dictionary<string,string>();

    void Awake()
    {
        mFont = UIManager.Instance.MyFont;

        UILabel[] arr = gameObject.GetComponentsInChildren<UILabel>();
        foreach (UILabel l in arr)
        {
            l.font = mFont;
        }

        mTitle.text = "属性";
        mTitle.MakePixelPerfect();
        mLife.MakePixelPerfect();

        // 职业简介
        mJobIntroduce["战士"] = "拥有努曼诺尔血统的人类战士，使用双手巨剑作为武器，体格健壮，攻高血厚。";
        mJobIntroduce["游侠"] = "来自北方幽暗密林中的游侠，使用弓箭作为武器，爆发力强，暴击高闪避高。";
        mJobIntroduce["巫师"] = "他们来自海外，是中土大陆上最睿智的种族，使用魔杖作为武器，群体攻击力强。";        

        InitData();
    }

    public override void OpenWindow ()
	{
		base.OpenWindow ();
        
        ms_infoArrived = false;
        
        mPropertyTemplate.SetActiveRecursively(false);
        mConcreteTemplate.SetActiveRecursively(false);

        mPlayer = GameClient.Instance.MyPlayer;

        GameClient.Instance.sortPlayerRoles();

        // One page per role; a maxPerLine equal to the role count lays every card on one line for
        // the pager to scroll.
        mTouch.mPageCount = mPlayer.mRoleNum;

        mConcreteGrid.maxPerLine = mPlayer.mRoles.Count;

        GetRoleInfoFromServer();
    }

    private void GetRoleInfoFromServer()
    {
        // Only roles among the first mRoleNum with a nonzero ID are requested here; role 0 is then
        // requested regardless of its ID, so mRoles must hold at least one entry.
        for (int i = 0; i != mPlayer.mRoleNum; ++i)
        {
            if (mPlayer.mRoles[i].mRoleID != 0)
            {
                GameClient.Instance.getRoleDetailInfo(mPlayer.mRoles[i].mRoleIndex, true);
            }
        }
        GameClient.Instance.getRoleDetailInfo(mPlayer.mRoles[0].mRoleIndex, true);
    }

    private void AddElement(int pos)
    {
        string job = LoadData.Instance.m_sShipTypeName[mPlayer.mRoles[pos].mJob];
        mID = mPlayer.mRoles[pos].mRoleID;


        // The card is named by its position, which UpdateGridData relies on when it deletes
        // leftover cards by name.
        GameObject go = mConcreteGrid.AddChildFromTemplate(mConcreteTemplate, pos.ToString(), false);
        go.transform.FindChild("job").GetComponent<UILabel>().text = "职业:" + job;
        go.transform.FindChild("job").GetComponent<UILabel>().MakePixelPerfect();

        go.transform.FindChild("0values").transform.FindChild("value0").GetComponent<UILabel>().text = "力量：[ffd130]" + mPlayer.mRoles[pos].mCommand.ToString();
        go.transform.FindChild("1values").transform.FindChild("value1").GetComponent<UILabel>().text = "绝技：[ffd130]" + mPlayer.mRoles[pos].mBlood.ToString();
        go.transform.FindChild("2values").transform.FindChild("value2").GetComponent<UILabel>().text = "智力：[ffd130]" + mPlayer.mRoles[pos].mWise.ToString();
      
        // The head object may already carry a DungeonIcon, so one is added only when missing.
        DungeonIcon icon = go.transform.FindChild("head").GetComponent<DungeonIcon>();
        if (icon == null)
        {
            icon = go.transform.FindChild("head").gameObject.AddComponent<DungeonIcon>();
        }
        icon.TableID = mID.ToString();
        icon.DungeonID = mID;
        icon.TableType = DungeonIcon.enTableType.ett_formationheadicon;

		if( mID != 0 )
		{
			// Descriptions store line breaks as a backslash followed by n; Replace turns them into
			// real newlines.
			go.transform.FindChild("content").GetComponent<UILabel>().text = RoleTable.Instance.mRoleInfo[mID].mRoleDesc.Replace("\\n", "\n");
			go.transform.FindChild("content").GetComponent<UILabel>().MakePixelPerfect();

			go.transform.FindChild("name").GetComponent<UILabel>().text = RoleTable.Instance.mRoleInfo[mID].mName;
			go.transform.FindChild("name").GetComponent<UILabel>().MakePixelPerfect();
		}
        else
        {
            go.transform.FindChild("content").GetComponent<UILabel>().text = mJobIntroduce[job].Replace("\\n", "\n");
            go.transform.FindChild("content").GetComponent<UILabel>().MakePixelPerfect();

            go.transform.FindChild("name").GetComponent<UILabel>().text = mPlayer.mName;
            go.transform.FindChild("name").GetComponent<UILabel>().MakePixelPerfect();
        }
    }
    private void InitData()
    {
        mPlayer = GameClient.Instance.MyPlayer;
        mTouch = GameObject.Find("Roles").GetComponent<MobUITauch>();

        mAssist = UIManager.Instance.getwindowui("MobRoleUI") as MobRoleUI;

        for (int i = 0; i != 18; ++i )
        {
            GameObject go = mPrepertyGrid.AddChildFromTemplate(mPropertyTemplate, i.ToString(), true);
            mPropertyList.Add(go.transform.FindChild("content").GetComponent<UILabel>());
        }
    }
    void Start()
    {

    }
    private void UpdateGridData()
    {
        int i = 0;
        for (i = 0; i != mPlayer.mRoleNum; ++i)
        {
            AddElement(i);
        }

        // Deletes cards named mRoleNum, mRoleNum+1 and so on until a name is missing, which
        // removes cards from an earlier rebuild that had more roles. Example: with 4 old cards and
        // 3 roles, cards 0 to 2 are refilled, card 3 is deleted, deleting card 4 fails and the
        // loop stops.
        while (true)
        {
            if (mConcreteGrid.DelChildrenWithName(i.ToString()) == false)
            {
                break;
            }
            ++i;
        }

        mConcreteGrid.Reposition();

        if (mAssist != null && mTouch != null)
        {
            // Moving forward makes page numbers negative (NextPage sends -1), so resetting to 0
            // and stepping by -mCurRolePage lands on the role selected in MobRoleUI.
            mTouch.CurPage = 0;
            mTouch.SwitchToNextPage(-mAssist.mCurRolePage, false);
        }
    }
    private void OnPageChanged()
    {
        // Abs turns the negative page number into a role index: CurPage -2 shows mRoles[2].
        Page = Mathf.Abs(mTouch.CurPage);
        
        mLife.text = "生命值:[ffd130]" + mPlayer.mRoles[Page].mLife;
        mPropertyList[0].text = "普通攻击:[ffd130]" + mPlayer.mRoles[Page].mAttackPsy.ToString();
        mPropertyList[1].text = "普通防御:[ffd130]" + mPlayer.mRoles[Page].mDefensePsy.ToString();
        mPropertyList[2].text = "绝技攻击:[ffd130]" + mPlayer.mRoles[Page].mAttackSki.ToString();
        mPropertyList[3].text = "绝技防御:[ffd130]" + mPlayer.mRoles[Page].mDefenseSki.ToString();
        mPropertyList[4].text = "魔法攻击:[ffd130]" + mPlayer.mRoles[Page].mAttackMag.ToString();
        mPropertyList[5].text = "魔法防御:[ffd130]" + mPlayer.mRoles[Page].mDefenseMag.ToString();
        mPropertyList[6].text = "伤害提升:[ffd130]" + getAttriStringByPercent(mPlayer.mRoles[Page].mDamageUp);
        mPropertyList[7].text = "免伤:[ffd130]" + getAttriStringByPercent(mPlayer.mRoles[Page].mDurable);
        mPropertyList[8].text = "命中:[ffd130]" + getAttriStringByPercent(mPlayer.mRoles[Page].mHitRate);
        mPropertyList[9].text = "闪避:[ffd130]" + getAttriStringByPercent(mPlayer.mRoles[Page].mDodge);
        mPropertyList[10].text = "破击:[ffd130]" + getAttriStringByPercent(mPlayer.mRoles[Page].mStormRate);
        mPropertyList[11].text = "格挡:[ffd130]" + getAttriStringByPercent(mPlayer.mRoles[Page].mParry);
        mPropertyList[12].text = "暴击:[ffd130]" + getAttriStringByPercent(mPlayer.mRoles[Page].mCritical);
        mPropertyList[13].text = "韧性:[ffd130]" + getAttriStringByPercent(mPlayer.mRoles[Page].mRobustRate);
        mPropertyList[14].text = "暴击效果:[ffd130]" + getAttriStringByPercent(mPlayer.mRoles[Page].mCriticalEffect);
        mPropertyList[15].text = "破甲:[ffd130]" + getAttriStringByPercent(mPlayer.mRoles[Page].mAntiDefenseRate);
        mPropertyList[16].text = "必杀:[ffd130]" + getAttriStringByPercent(mPlayer.mRoles[Page].mKillRate);
        mPropertyList[17].text = "初始气势:[ffd130]" + mPlayer.mRoles[Page].mMorale.ToString();
    }

    private string getAttriStringByPercent(int nNum)
    {
        // Integer division by 100 drops the fraction: 1550 gives 15% and 99 gives 0%. Zero or
        // negative values return 0% directly.
        if (nNum <= 0)
            return "0%";

        return (nNum / 100).ToString() + "%";
    }

    void Update()
    {
        if (ms_infoArrived == true)
        {
            UpdateGridData();
            ms_infoArrived = false;
        }
    }
    void OnGetChildrenMessage(GameObject obj)
    {
        switch (obj.name)
        {
            // NextPage steps by -1 and PrePage by +1, matching the negative page numbering used
            // elsewhere in this class.
            case "NextPage":
                mTouch.SwitchToNextPage(-1, true);
                break;
            case "PrePage":
                mTouch.SwitchToNextPage(1, true);
                break;
            case "close":
                UIManager.Instance.CloseUi("MobPropertyUI");
                break;

        }
    }

}
