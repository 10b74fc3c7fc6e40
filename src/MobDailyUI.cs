/*
 * Three NGUI windows and one row component for the daily-activity screens. MobDailyHelpUI builds
 * two grids from a DailyAwardInfo: the upper grid lists daily tasks with progress and a go button
 * that leads to another window or action, and the lower grid lists rewards unlocked by activity
 * points, whose claim button sends a request through GameClient. PostIfHasDailyAward is static: it
 * caches the info and, when a reward can be claimed, opens the help window with ms_getFromServer
 * cleared so that OpenWindow draws the cached info instead of requesting it again. MobDailyUI is a
 * selector of eight entries: clicking ObjN highlights and describes entry N, enterBtn runs
 * PressEnter to apply that entry's level gate and open its window, and the shortcut buttons skip
 * the selection. MobDailyActionUI finds its rows by the child names "0" and "4", sends two
 * requests when it opens, and has public methods that fill those rows with times.
 */
using UnityEngine;
using ObneTra;
using System.Collections.Generic;

/// <summary>
/// Window of daily tasks and activity rewards. Grid rows are named by their index, and click
/// handlers parse that name back to an index, so OnDailyInfo and OnGetChildrenMessage rely on the
/// same naming.
/// </summary>
public class MobDailyHelpUI : UiBase
{
    public UILabel mTodayPower;//今日活跃度:[ff8000]xx
    public UIGrid mGridUp;
    public UIGrid mGridDown;
    public GameObject templateTodo;
    public GameObject templateReward;
    /// <summary>
    /// Last info passed to PostIfHasDailyAward. OpenWindow draws it only when ms_getFromServer is
    /// false.
    /// </summary>
    public static DailyAwardInfo ms_info;
    /// <summary>
    /// Both bars cover 100 activity points each. FillSpr1 holds points 0–100 and FillSpr2 holds the
    /// points above 100, as split in OnDailyInfo.
    /// </summary>
    public UIFilledSprite FillSpr1;
    public UIFilledSprite FillSpr2;
    MobUITauch mUpTauch;

    /// <summary>
    /// True means OpenWindow requests fresh info. PostIfHasDailyAward clears it for a single open,
    /// and OpenWindow sets it back to true each time.
    /// </summary>
    public static bool ms_getFromServer=true;
    /// <summary>
    /// Gives every child label found at Awake the shared UI font. Unity's GetComponentsInChildren
    /// without an argument skips inactive children.
    /// </summary>
    void Awake()
    {
        mFont = UIManager.Instance.MyFont;
        UILabel[] labels = this.gameObject.GetComponentsInChildren<UILabel>();
        for( int i = 0; i < labels.Length; i++ )
        {
            labels[i].font = mFont;
        }
        // Keeps the touch area named PanelUp so that OnDailyInfo can set its page count.
        MobUITauch[] taouches = this.gameObject.GetComponentsInChildren<MobUITauch>();
        foreach( MobUITauch touch in taouches )
        {
            if( touch.name == "PanelUp" )
                mUpTauch = touch;
        }
    }
    public override void OpenWindow()
    {
        base.OpenWindow();

        // The templates stay hidden so they never appear as rows themselves; OnDailyInfo builds
        // the visible rows from them.
        templateTodo.SetActiveRecursively( false );
        templateReward.SetActiveRecursively( false );
        // On the cached path the stored info is drawn at once; otherwise only a request goes to
        // GameClient and nothing is drawn here.
        if( ms_getFromServer )
        {
            GameClient.Instance.getDailyAwardInfo();
        }
        else
        {
            OnDailyInfo( ms_info );
        }
        ms_getFromServer = true;

    }
    /// <summary>
    /// Children report clicks here and are told apart by their GameObject name.
    /// </summary>
    public void OnGetChildrenMessage( GameObject obj )
    {
        switch( obj.name )
        {
            case "closeBtn":
                UIManager.Instance.CloseUi( this.name );
                break;
            case "btngo":
                UIManager.Instance.CloseUi( this.name );
                // The button's grandparent is a row that OnDailyInfo named loop.ToString(), so row
                // "3" gives index 3 into g_dailyopenui. The window is already closed before the
                // target is chosen.
                int nindex = int.Parse( obj.transform.parent.parent.name );
                // Four targets are actions rather than windows to open by name; any other
                // non-empty entry is opened with OpenUi.
                if( DailyAwardInfo.g_dailyopenui[nindex] == "MobXiuXingUI" )
                {
                    GameClient.Instance.practice();
                }
                else if( DailyAwardInfo.g_dailyopenui[nindex] == "MobMagicShopUI" )
                {
                    // CanOpen returning 1 opens the shop at once; -1 requests it and sets
                    // msOpenOnProtocol; any other value opens nothing.
                    int nOpen = MobMagicShopUI.CanOpen();
                    if( nOpen == 1 )
                    {
                        UIManager.Instance.OpenUi( "MobMagicShopUI", true );
                    }
                    else if( nOpen == -1 )
                    {
                        MobMagicShopUI.OpenMagicShop();
                        MobMagicShopUI.msOpenOnProtocol = true;
                    }
                }
                else if( DailyAwardInfo.g_dailyopenui[nindex] == "MobYXFBUI" )
                {
                    // Finds the scene object by name and clicks its DungeonPointYX component; when
                    // the object is absent nothing happens.
                    GameObject dp = GameObject.Find( "DungeonPointEx" );
                    if( dp != null )
                        dp.GetComponentInChildren<DungeonPointYX>().OnNGUIClick();
                }
                else if( DailyAwardInfo.g_dailyopenui[nindex] == "MobDungeonBoardUI" )
                {
                    GameObject dp = GameObject.Find( "DungeonPoint" );
                    if( dp != null )
                        dp.GetComponentInChildren<DungeonPoint>().OnNGUIClick();
                }
                else
                {
                    UIManager.Instance.OpenUi( DailyAwardInfo.g_dailyopenui[nindex], true );
                }
                break;
            case "btnreward":
                // The reward rows in the lower grid use the same index naming, so the parsed
                // number is the reward index sent to the server.
                int nRewardIndex = int.Parse( obj.transform.parent.parent.name );
                GameClient.Instance.getDailyAward( nRewardIndex );
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Puts row `index` of the lower grid into the claimed state that OnDailyInfo gives to claimed
    /// rewards: button disabled and tween off. The row must exist, so OnDailyInfo has to have built
    /// the grid first.
    /// </summary>
    public void OnGetDailyAwardSuc( int index )
    {
        GameObject grid = mGridDown.transform.FindChild( index.ToString() ).gameObject;
        GameObject btngrid = grid.transform.FindChild( "3btnReward" ).gameObject;
        btngrid.transform.FindChild( "btnreward" ).gameObject.GetComponent<MobUIClickButton>().clickEnabled = false;
        btngrid.transform.FindChild( "back" ).GetComponent<TweenColor>().enabled = false;
    }

    /// <summary>
    /// Stops at the first reward that is unclaimed and whose requirement is met. Example: mActivity
    /// 60, g_rewardRequire {30,60,90}, mAwardGet {true,false,false} gives index 1, so the window
    /// opens from cache. When no reward qualifies, only ms_info changes.
    /// </summary>
    public static void PostIfHasDailyAward( DailyAwardInfo info )
    {
        ms_info = info;
        for( int i = 0; i < info.mAwardGet.Length; ++i )
        {
            if( !info.mAwardGet[i] )
            {
                if( info.mActivity >= DailyAwardInfo.g_rewardRequire[i] )
                {
                    ms_getFromServer = false;
                    UIManager.Instance.OpenUiIfNotVisible( "MobDailyHelpUI" );
                    break;
                }
            }
        }
    }

    public void OnPageChanged( GameObject obj )
    {
    }
    
    public void OnDailyInfo( DailyAwardInfo info )
    {
        // Shows today's activity value after the fixed prefix and color tag.
        mTodayPower.text = "今日活跃度:[ff8000]" + info.mActivity.ToString();
        // Splits the value over the two bars. 150 gives FillSpr1 1 and FillSpr2 0.5; 40 gives 0.4
        // and 0.
        if( info.mActivity > 100 )
        {
            FillSpr1.fillAmount = 1;
            FillSpr2.fillAmount = (info.mActivity - 100.0f)/100.0f;
        }
        else
        {
            FillSpr1.fillAmount = info.mActivity / 100.0f;
            FillSpr2.fillAmount = 0;
        }
        // Task count comes from mCurValue. mMaxValue and every static daily table are read at the
        // same indices.
        int nCount = info.mCurValue.Length;

        int loop = 0;

        // Clears the old rows first so that repeated calls rebuild the grid instead of adding to
        // it.
        mGridUp.ClearActivedChild();
        for( loop = 0; loop < nCount; loop++ )
        {
            GameObject gridtodo = mGridUp.AddChildFromTemplate( templateTodo, loop.ToString(), true );
            gridtodo.transform.FindChild( "2count" ).GetComponent<UILabel>().text = (info.mCurValue[loop].ToString()) + "/" + (info.mMaxValue[loop]).ToString();
            // When the player's level is below the task's level, the name is drawn grey with the
            // level needed and the go button is disabled, but it still gets its sprite.
            if( GameClient.Instance.MyAccount.mLevel < DailyAwardInfo.g_dailyLevelRequire[loop] )
            {
                gridtodo.transform.FindChild( "1name" ).GetComponent<UILabel>().text = "[707070]" + DailyAwardInfo.g_dailyname[loop] + "  \n" + DailyAwardInfo.g_dailyLevelRequire[loop].ToString() + "级开启  ";
                GameObject labelbtn = gridtodo.transform.FindChild( "3labelbtn" ).gameObject;
                labelbtn.transform.FindChild( "btngo" ).GetComponent<MobUIClickButton>().clickEnabled=false;
                gridtodo.transform.FindChild( "3labelbtn" ).FindChild( "btngo" ).GetComponent<UISprite>().spriteName = DailyAwardInfo.g_dailySprName[loop];
            }
            else
            {
                // An unlocked task shows its name and, on a new colored line, the activity points
                // it gives.
                gridtodo.transform.FindChild( "1name" ).GetComponent<UILabel>().text = DailyAwardInfo.g_dailyname[loop] + "  \n[15f158]+" + DailyAwardInfo.g_dailyActionNumber[loop];
                // A task with an empty window entry has no go button, so the whole button row is
                // hidden. Otherwise the button is disabled once progress reaches the maximum, e.g.
                // 3/3.
                if( DailyAwardInfo.g_dailyopenui[loop] != string.Empty )
                {
                    gridtodo.transform.FindChild( "3labelbtn" ).FindChild( "btngo" ).GetComponent<UISprite>().spriteName = DailyAwardInfo.g_dailySprName[loop];
                    if( info.mCurValue[loop] >= info.mMaxValue[loop] )
                    {
                        gridtodo.transform.FindChild( "3labelbtn" ).FindChild( "btngo" ).GetComponent<MobUIClickButton>().clickEnabled = false;
                    }
                }
                else
                {
                    gridtodo.transform.FindChild( "3labelbtn" ).gameObject.SetActiveRecursively( false );
                }
            }
        }


        mGridDown.ClearActivedChild();
        for( loop = 0; loop < info.mAwardGet.Length; loop++ )
        {
            GameObject gridreward = mGridDown.AddChildFromTemplate( templateReward, loop.ToString(), true );
            GameObject btnetc = gridreward.transform.FindChild( "3btnReward" ).gameObject;
            btnetc.transform.FindChild( "btnreward" ).GetComponent<UISprite>().spriteName = DailyAwardInfo.g_rewardSprName[loop];
            btnetc.transform.FindChild( "btnreward" ).GetComponent<UISprite>().MakePixelPerfect();
            // A reward has three states. Claimed: button disabled, tween off. Reachable: tween on
            // and button left clickable. Locked below the requirement: button disabled, tween off.
            if( info.mAwardGet[loop] == true )
            {
                btnetc.transform.FindChild( "btnreward" ).gameObject.GetComponent<MobUIClickButton>().clickEnabled = false;
                btnetc.transform.FindChild( "back" ).GetComponent<TweenColor>().enabled = false;
            }
            else
            {
                if( info.mActivity >= DailyAwardInfo.g_rewardRequire[loop] )
                {
                    btnetc.transform.FindChild( "back" ).GetComponent<TweenColor>().enabled = true;
                }
                else
                {
                    btnetc.transform.FindChild( "btnreward" ).GetComponent<MobUIClickButton>().clickEnabled = false;
                    btnetc.transform.FindChild( "back" ).GetComponent<TweenColor>().enabled = false;
                }
            }
            // Each reward row shows the activity it needs and its reward text from the static
            // tables.
            gridreward.transform.FindChild( "2txtRequire" ).GetComponent<UILabel>().text = DailyAwardInfo.g_rewardRequire[loop].ToString() + "活跃度";
            gridreward.transform.FindChild( "btntxt" ).GetComponent<UILabel>().text = DailyAwardInfo.g_rewardvalue[loop];
        }
        // Both grids are laid out again after their rows are added.
        mGridDown.Reposition();
        mGridUp.Reposition();
        // The upper touch area always gets three pages, whatever the task count.
        mUpTauch.mPageCount = 3;
    }
}

/// <summary>
/// Selector for eight daily entries. selCount records which one is chosen, and PressEnter acts on
/// it.
/// </summary>
public class MobDailyUI : UiBase
{
    public GameObject[] selObj;
    public UISprite selSpr;
    public UILabel showInfo;
    public UILabel showGet;
    /// <summary>
    /// One description per entry, read by the index of the ObjN child and of selObj.
    /// </summary>
    private string[] selInfo = new string[8]{
        "跟随着佛罗多和山姆的脚步，踏入充满传奇色彩的中土世界，击败邪恶的魔君，拯救濒临灭亡的人类。",
        "每日登录送好礼,累积登录天数越多奖励越丰厚。",
        "每天上线完成规定的事件可以增加活跃度,领取奖励。",
        "挑战强大的精英怪，获得装备合成图纸和各种珍惜的道具。",
        "这里堆满了地精们的宝藏，无穷无尽，应有尽有，每天0、4、8、12、16、20点准时刷新。",
        "探索神秘的领域，寻找价值连城的财宝，每日跑环任务等着你。",
        "架上马车，带好伙伴，一起出发运送珍宝，道路崎岖坎坷，小心森林深处的哥布林和强盗……",
        "挑战成为戒灵的九位人类国王，赢得珍贵的星石奖励，击败巫王安格玛，把黑暗势力赶出中土大陆。"
    };
    private Color32 mOutLineColor = new Color32( 1, 74, 125, 255 );
    /// <summary>
    /// -1 means nothing is selected; 0–7 are the entries.
    /// </summary>
    private int selCount = -1;

	void Awake()
	{
		mFont = UIManager.Instance.MyFont;
		UILabel[] labels = this.gameObject.GetComponentsInChildren<UILabel>();
		for( int i = 0; i < labels.Length; i++ )
		{
			labels[i].font = mFont;
		}
	}
	
	/// <summary>
	/// DisplayWindow first resets selCount to -1, so that the later Obj2 message passes its
	/// selCount check and entry 2 opens selected.
	/// </summary>
	public override void OpenWindow()
    {
        base.OpenWindow();
        DisplayWindow();
        this.OnGetChildrenMessage( selObj[2].transform.FindChild( "Obj2" ).gameObject );
    }

    public void ResetBtns() { }
    /// <summary>
    /// Removes the label's effect and writes the name after a color tag.
    /// </summary>
    public void SetLabelNoEffect( UILabel label, string name)
    {
        label.effectStyle = UILabel.Effect.None;
        label.text = "[f3390d]" + name;
    }

    public void DisplayDesc() { }

    public void UpdateHitBossLabel() { }

    /// <summary>
    /// Clears the selection: the highlight sprite is hidden and the description emptied; showGet
    /// keeps its text.
    /// </summary>
    public void DisplayWindow()
    {
        selCount = -1;
        selSpr.enabled = false;
        showInfo.text = string.Empty;
    }

    /// <summary>
    /// Does nothing when selCount is -1. Otherwise the player's level is checked against the
    /// selected entry's gate: below it, a message is shown and the window stays open; at or above
    /// it, the entry's window opens.
    /// </summary>
    public void PressEnter()
    {
        if (selCount == 0)
        {
            if (GameClient.Instance.MyAccount.mLevel < 5)
            {
                MessageBoxManager.Instance.MessageLabel("等级不足5级");
                return;
            }
            else
            {
                UIManager.Instance.CloseUi(this.name);
                UIManager.Instance.OpenUi("MobTargetSystemUI", true);
            }

        }
        else if (selCount == 1)
        {
            if (GameClient.Instance.MyAccount.mLevel < 10)
            {
                MessageBoxManager.Instance.MessageLabel("等级不足10级");
                return;
            }
            else
            {
                UIManager.Instance.CloseUi(this.name);
                UIManager.Instance.OpenUi("MobGiftUI", true);
            }
        }
        else if (selCount == 2)
        {
            if (GameClient.Instance.MyAccount.mLevel < 15)
            {
                MessageBoxManager.Instance.MessageLabel("等级不足15级");
                return;
            }
            else
            {
                UIManager.Instance.CloseUi(this.name);
                UIManager.Instance.OpenUi("MobDailyHelpUI", true);
            }
        }
        else if (selCount == 3)
        {
            if (GameClient.Instance.MyAccount.mLevel < 25)
            {
                MessageBoxManager.Instance.MessageLabel("等级不足25级");
                return;
            }
            else
            {
                UIManager.Instance.CloseUi(this.name);
                UIManager.Instance.OpenUi("MobNineTaskUI", true);
            }
        }
        else if (selCount == 4)
        {
            // CanOpen is queried before the level check. The selector closes once the level check
            // passes, whatever CanOpen returned.
            int CanOpen = MobMagicShopUI.CanOpen();
            if (GameClient.Instance.MyAccount.mLevel < 30)
            {
                MessageBoxManager.Instance.MessageLabel("等级不足30级");
                return;
            }
            else
            {
                if (CanOpen == 1)
                {
                    UIManager.Instance.OpenUi("MobMagicShopUI", true);
                }
                else if (CanOpen == -1)
                {
                    MobMagicShopUI.OpenMagicShop();
                    MobMagicShopUI.msOpenOnProtocol = true;
                }
                UIManager.Instance.CloseUi(this.name);
            }

        }
        else if (selCount == 5)
        {
            if (GameClient.Instance.MyAccount.mLevel < 25)
            {
                MessageBoxManager.Instance.MessageLabel("等级不足25级");
                return;
            }
            else
            {
                UIManager.Instance.OpenUi("MobNineTaskUI", true);
                UIManager.Instance.CloseUi(this.name);
            }

        }
        else if (selCount == 6)
        {
            if (GameClient.Instance.MyAccount.mLevel < 42)
            {
                MessageBoxManager.Instance.MessageLabel("等级不足42级");
                return;
            }
            else
            {
                UIManager.Instance.CloseUi(this.name);
                UIManager.Instance.OpenUi("MobBuddhistUI", true);
            }
        }
        else if (selCount == 7)
        {
            if (GameClient.Instance.MyAccount.mLevel < 45)
            {
                MessageBoxManager.Instance.MessageLabel("等级不足45级");
                return;
            }
            else
            {
                UIManager.Instance.CloseUi(this.name);
                UIManager.Instance.OpenUi("MobSkyTempleUI", true);
            }

        }
    }

    /// <summary>
    /// Returns at once on a null object; unknown names also return without a change.
    /// </summary>
    public void OnGetChildrenMessage(GameObject obj)
    {
        if (obj == null)
        {
            return;
        }
        switch (obj.name)
        {
            case "closeBtn":
                UIManager.Instance.CloseUi(this.name);
                break;
            // Each ObjN case does the same steps: it runs only if N is not already selected, moves
            // the highlight to selObj[N], shows selInfo[N] and sets the reward text for that
            // entry, which is empty for entries 0 and 1.
            case "Obj0":
                if (selCount != 0 )
                {
                    selCount = 0;
                    selSpr.enabled = true;
                    selSpr.gameObject.transform.localPosition = selObj[0].transform.localPosition;
                    showInfo.text = selInfo[0];
                    showGet.text = string.Empty;
                }
                break;
            case "Obj1":
                if (selCount != 1)
                {
                    selCount = 1;
                    selSpr.enabled = true;
                    selSpr.gameObject.transform.localPosition = selObj[1].transform.localPosition;
                    showInfo.text = selInfo[1];
                    showGet.text = string.Empty;
                }
                break;
            case "Obj2":
                if (selCount != 2)
                {
                    selCount = 2;
                    selSpr.enabled = true;
                    selSpr.gameObject.transform.localPosition = selObj[2].transform.localPosition;
                    showInfo.text = selInfo[2];
                    showGet.text = "体力、金币、声望、功勋、钻石";
                }
                break;
            case "Obj3":
                if (selCount != 3)
                {
                    selCount = 3;
                    selSpr.enabled = true;
                    selSpr.gameObject.transform.localPosition = selObj[3].transform.localPosition;
                    showInfo.text = selInfo[3];
                    showGet.text = "金币、神秘奖励";
                }
                break;
            case "Obj4":
                if (selCount != 4)
                {
                    selCount = 4;
                    selSpr.enabled = true;
                    selSpr.gameObject.transform.localPosition = selObj[4].transform.localPosition;
                    showInfo.text = selInfo[4];
                    showGet.text = "奇珍异宝 无奇不有";
                }
                break;
            case "Obj5":
                if (selCount != 5)
                {
                    selCount = 5;
                    selSpr.enabled = true;
                    selSpr.gameObject.transform.localPosition = selObj[5].transform.localPosition;
                    showInfo.text = selInfo[5];
                    showGet.text = "金币、神秘奖励";
                }
                break;
            case "Obj6":
                if (selCount != 6)
                {
                    selCount = 6;
                    selSpr.enabled = true;
                    selSpr.gameObject.transform.localPosition = selObj[6].transform.localPosition;
                    showInfo.text = selInfo[6];
                    showGet.text = "金币、声望";
                }
                break;
            case "Obj7":
                if (selCount != 7)
                {
                    selCount = 7;
                    selSpr.enabled = true;
                    selSpr.gameObject.transform.localPosition = selObj[7].transform.localPosition;
                    showInfo.text = selInfo[7];
                    showGet.text = "功勋、星石";
                }
                break;
            case "enterBtn":
                PressEnter();
                break;
            // Shortcut buttons skip the selection. Below their level they return silently, except
            // extra0Btn, which shows a message.
            case "arenaBtn":
                if (GameClient.Instance.MyAccount.mLevel < 45)
                {
                    return;
                }
                UIManager.Instance.CloseUi(this.name);
                UIManager.Instance.OpenUi("MobSkyTempleUI", true);
                break;
            case "herodungeonBtn":
                if (GameClient.Instance.MyAccount.mLevel < 22)
                {
                    return;
                }
                UIManager.Instance.CloseUi(this.name);
                UIManager.Instance.OpenUi("MobYXFBUI", true);
                break;
            case "targetsystemBtn":
                if (GameClient.Instance.MyAccount.mLevel < 5)
                {
                    return;
                }
                UIManager.Instance.CloseUi(this.name);
                UIManager.Instance.OpenUi("MobTargetSystemUI", true);
                break;
            case "logingiftBtn":
                if (GameClient.Instance.MyAccount.mLevel < 10)
                {
                    return;
                }
                UIManager.Instance.CloseUi(this.name);
                UIManager.Instance.OpenUi("MobGiftUI", true);
                break;
            case "activegiftBtn":
                if (GameClient.Instance.MyAccount.mLevel < 15)
                {
                    return;
                }
                UIManager.Instance.CloseUi(this.name);
                UIManager.Instance.OpenUi("MobDailyHelpUI", true);
                break;
            case "defendbossBtn":
                if (GameClient.Instance.MyAccount.mLevel < 25)
                {
                    return;
                }
                UIManager.Instance.OpenUi("MobNineTaskUI", true);
                UIManager.Instance.CloseUi(this.name);
                break;
            case "extra0Btn":
                if (GameClient.Instance.MyAccount.mLevel < 42)
                {
                    MessageBoxManager.Instance.MessageLabel("等级不足42级，无法贸易");
                    return;
                }
                UIManager.Instance.CloseUi(this.name);
                UIManager.Instance.OpenUi("MobBuddhistUI", true);
                break;
            case "extra1Btn":
                // Same shop logic as PressEnter's entry 4: the level is checked after CanOpen, and
                // the selector closes whether or not the shop opens.
                int CanOpen = MobMagicShopUI.CanOpen();
                if (GameClient.Instance.MyAccount.mLevel < 30)
                {
                    return;
                }
                if (CanOpen == 1)
                {
                    UIManager.Instance.OpenUi("MobMagicShopUI", true);
                }
                else if (CanOpen == -1)
                {
                    MobMagicShopUI.OpenMagicShop();
                    MobMagicShopUI.msOpenOnProtocol = true;
                }
                UIManager.Instance.CloseUi(this.name);
                break;
            default:
                return;
        }
    }
};

/// <summary>
/// Holds the labels, button root and image of one row in MobDailyActionUI's grid, so rows can be
/// filled by child name.
/// </summary>
public class MobDailyActionElement : MonoBehaviour
{
    public UILabel mNameLabel;
    public UILabel mDescLabel;
    public GameObject mBtns;
    public UILabel mBtnName;
    public UISprite mImg;
}
/// <summary>
/// Activity-times window whose rows "0" and "4" are filled after the requests made in OpenWindow.
/// </summary>
public class MobDailyActionUI : UiBase
{
    public MobUITauch mTauch;
    public UIGrid mGrid;
    void Awake()
    {
        mFont = UIManager.Instance.MyFont;
        UILabel[] labels = this.gameObject.GetComponentsInChildren<UILabel>();
        for (int i = 0; i < labels.Length; i++)
        {
            labels[i].font = mFont;
        }
    }

    public override void OpenWindow()
    {
        base.OpenWindow();
        // Both requests are sent before DisplayUI; this window fills only the fixed texts itself.
        GameClient.Instance.ShowBossFightTime();
        GameClient.Instance.checkHeroesFight();
        DisplayUI();
    }
    public override void CloseWindow()
    {
        base.CloseWindow();
    }

    /// <summary>
    /// Names the heroes fight's row; the times come with the replies to the two requests.
    /// </summary>
    public void DisplayUI()
    {
        MobDailyActionElement heroes = mGrid.transform.FindChild( "4" ).GetComponent<MobDailyActionElement>();
        heroes.mNameLabel.text = "王者之战";
        heroes.mBtnName.text = "报名";
    }

    /// <summary>
    /// Writes the sign-up time and fight length into row "4". The D2 format pads to two digits, so
    /// 9, 5, 2 gives "09:05" and 2 hours.
    /// </summary>
    public void OpenHeroesFight( int roomNum, int signUpHour, int signUpMin, int fightHours )
    {
        MobDailyActionElement heroes = mGrid.transform.FindChild( "4" ).GetComponent<MobDailyActionElement>();
        heroes.mDescLabel.text = string.Format( "{0:D2}:{1:D2}开始报名，战斗{2}小时", signUpHour, signUpMin, fightHours );
    }

    /// <summary>
    /// The boss activities come sorted by start time; row "0" shows each one's name and times.
    /// </summary>
    public void UpdateDefendBossLabel( List<BossActInfo> lists )
    {
        // The description is cleared and then gets one line per entry, so an empty list leaves it
        // blank and the name unchanged. The name label ends up showing the last entry's name.
        MobDailyActionElement boss = mGrid.transform.FindChild( "0" ).GetComponent<MobDailyActionElement>();
        boss.mDescLabel.text = string.Empty;
        foreach( BossActInfo info in lists )
        {
            boss.mNameLabel.text = info.szActName;
            boss.mDescLabel.text += string.Format( "{0:D2}:{1:D2}-{2:D2}:{3:D2}\n", info.nBeginHour, info.nBeginMin, info.nEndHour, info.nEndMin );
        }
    }

    /// <summary>
    /// Only closeBtn and actionBtn are handled. The button's grandparent is the row, and only row
    /// "4" sends a join request.
    /// </summary>
    private void OnGetChildrenMessage( GameObject childobj )
    {
        string name = childobj.name;
        if( name == "closeBtn" )
        {
            UIManager.Instance.CloseUi( this.name );
        }
        if( name == "actionBtn" )
        {
            GameObject parentobj = childobj.transform.parent.parent.gameObject;
            if( parentobj.name == "4" )
            {
                GameClient.Instance.joinHeroesFight();
            }
        }
    }
}
