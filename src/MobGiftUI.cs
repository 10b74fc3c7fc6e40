/*
 * Shows the daily login reward window and lets the player claim each day's gift. On open it either
 * asks GameClient for fresh award info or, once after OpenIfHasAward, renders the info that method
 * cached in the static ms_info. OnDailyLoginAwardInfo clones templateGift into up to seven
 * entries, each named after its day number. A "btnget" click sends that day number to GameClient.
 * OnGetAwardSuc later finds the entry by the same name and greys it out.
 */
using UnityEngine;
using ObneTra;

public class MobGiftUI : UiBase {
    public  UIGrid     mGridUp;
    public  GameObject templateGift;
    public  UILabel    loginDays;
    /// <summary>
    /// Indexed by display position i in OnDailyLoginAwardInfo, so its seven entries match the
    /// loop's cap of seven.
    /// </summary>
    private string[]   sprname = {"logingift1","logingift2","logingift3","logingift2","logingift1","logingift1","logingift4"};
    
    /// <summary>
    /// Filled only by OpenIfHasAward and read by OpenWindow on the cached path.
    /// </summary>
    public static DailyLoginAwardInfo   ms_info;
    /// <summary>
    /// When false, the next OpenWindow renders ms_info instead of asking the server.
    /// </summary>
    public static bool ms_getFromServer = true;

    void Start () {
    }
    
    // Update is called once per frame
    void Update () {
    }

    void Awake()
    {
        mFont = UIManager.Instance.MyFont;
        
        UILabel[] labels = gameObject.GetComponentsInChildren<UILabel>();
        foreach (UILabel label in labels)
        {
            label.font = mFont;
            if( label.name == "label")
            {
                label.text = "连续登录天数越多,奖励越丰厚";
            }
        }
    }

    public override void OpenWindow()
    {
        base.OpenWindow();
        // The template stays hidden so only its clones from AddChildFromTemplate appear as gift
        // entries.
        templateGift.SetActiveRecursively(false);
        if(ms_getFromServer)
        {
            GameClient.Instance.getDailyLoginAwardInfo();
        }
        else
        {
            OnDailyLoginAwardInfo(ms_info);
        }
        // Reset after every open, so a cached open happens at most once per OpenIfHasAward call.
        ms_getFromServer = true;
    }
    
    void OnGetChildrenMessage(GameObject obj)
    {
        switch (obj.name)
        {
            case "closeBtn":
            {
                UIManager.Instance.CloseUi(name);
                break;
            }

            case "opendailyhelp":
            {
                // Below level 15 the click does nothing and the window stays open.
                if(GameClient.Instance.MyAccount.mLevel >= 15)
                {
                    UIManager.Instance.CloseUi(name);
                    UIManager.Instance.OpenUi("MobDailyHelpUI",true);
                }
                break;
            }

            case "btnTarget":
            {
                UIManager.Instance.CloseUi(name);
                UIManager.Instance.OpenUi("MobTargetSystemUI",true);
                break;
            }

            case "btnget":
            {
                int day = int.Parse(obj.transform.parent.parent.name);
                GameClient.Instance.getDailyLoginAward(day);
                break;
            }
        }
    }

    // the result of GameClient.Instance.getDailyLoginAward(day)
    public void OnGetAwardSuc(int days)
    {
        // The entry is found by the day-number name; if no entry has that name, nothing changes.
        Transform giftTrans = mGridUp.transform.FindChild(days.ToString());
        if(giftTrans != null)
        {
            GameObject giftobj = giftTrans.gameObject;
            GameObject btnParent = giftobj.transform.FindChild("btn").gameObject;
            GameObject btngetParent = btnParent.transform.FindChild("btnget").gameObject;
            // Same greyed, disabled look that OnDailyLoginAwardInfo gives to already claimed days.
            btngetParent.GetComponent<MobUIClickButton>().clickEnabled = false;
            btngetParent.GetComponent<UISprite>().spriteName = "buttongray";
            btngetParent.GetComponent<UISprite>().color = Color.white;
            btnParent.transform.FindChild("daytxt").GetComponent<UILabel>().text = "[d8d8d8]已领取[-]";                
        }
    }

    public static void OpenIfHasAward(DailyLoginAwardInfo info)
    {
        // Opens the window for the first claimable, unclaimed day only, then stops; if no day
        // qualifies, nothing opens.
        for(int i=0;i<info.mLoginInfo.Count;i++)
        {
            if(info.mLoginInfo[i].mCanGetAward && !info.mLoginInfo[i].mIsGotAward)
            {
                // Both the flag and ms_info are set before the window opens, so OpenWindow takes
                // the cached path with this info even if it runs during OpenUiIfNotVisible.
                ms_getFromServer = false;
                ms_info = info;
                UIManager.Instance.OpenUiIfNotVisible("MobGiftUI");
                break;
            }
        }
    }

    //  dailyloginawardinfo data
    public void OnDailyLoginAwardInfo(DailyLoginAwardInfo info)
    {
        loginDays.text = "已连续登录" + info.mDays.ToString() + "天";

        // Clears earlier entries so a repeated open does not stack duplicates.
        mGridUp.ClearActivedChild();
        for(int i=0;i<info.mLoginInfo.Count && i<7;i++)
        {
            
            // The child is named with mDay, which OnGetChildrenMessage and OnGetAwardSuc use to
            // find it. The visible day caption below uses the position i+1 instead.
            GameObject giftobj = mGridUp.AddChildFromTemplate(templateGift,info.mLoginInfo[i].mDay.ToString(),true); 
            giftobj.transform.FindChild("day").GetComponent<UILabel>().text = "第" + ((int)(i+1)).ToString() + "天";
            // Positions 2 and 6, the third and seventh entries, keep the reward text's own
            // colours; the others are wrapped in a white colour tag.
            if(i==2 || i==6)
            {
                // g_rewardvalue is indexed by the day number, not by display position.
                giftobj.transform.FindChild("desc").GetComponent<UILabel>().text = DailyLoginAwardInfo.g_rewardvalue[(int)info.mLoginInfo[i].mDay];
            }
            else
            {
                giftobj.transform.FindChild("desc").GetComponent<UILabel>().text = "[FFFFFF]"+DailyLoginAwardInfo.g_rewardvalue[(int)info.mLoginInfo[i].mDay]+"[-]";
            }

            GameObject btnParent = giftobj.transform.FindChild("btn").gameObject;
            // Three states: claimed entries are greyed and disabled, and unclaimable ones are
            // greyed with a different caption. Claimable entries keep the template's button
            // untouched, so it stays clickable.
            if(info.mLoginInfo[i].mIsGotAward)
            {
                GameObject btngetParent = btnParent.transform.FindChild("btnget").gameObject;
                btngetParent.GetComponent<MobUIClickButton>().clickEnabled = false;
                btngetParent.GetComponent<UISprite>().spriteName = "buttongray";
                btngetParent.GetComponent<UISprite>().color = Color.white;
                btnParent.transform.FindChild("daytxt").GetComponent<UILabel>().text = "[d8d8d8]已领取[-]";
            }
            else if(!info.mLoginInfo[i].mCanGetAward)
            {
                GameObject btngetParent = btnParent.transform.FindChild("btnget").gameObject;
                btngetParent.GetComponent<MobUIClickButton>().clickEnabled = false;
                btngetParent.GetComponent<UISprite>().spriteName = "buttongray";
                btngetParent.GetComponent<UISprite>().color = Color.white;
                btnParent.transform.FindChild("daytxt").GetComponent<UILabel>().text = "[14df52]未领取[-]";
            }
            
            UISprite iconspr = giftobj.transform.FindChild("icon").GetComponent<UISprite>();
            iconspr.spriteName = sprname[i];
            iconspr.MakePixelPerfect();
           
        }      
        // Lays out the newly added children in the grid.
        mGridUp.Reposition();
    }
}
