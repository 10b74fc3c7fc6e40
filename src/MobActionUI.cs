/*
 * Builds the VIP benefits window as a pageable grid with one entry per VIP level from 1 to 12,
 * filled from the server's VIP board data and the client's description and item tables. Opening
 * the window renders it at once when the board data is cached, and otherwise only asks the server
 * for it. DisplayVipLevel is the render path: it fills the progress widgets, destroys earlier
 * entries, rebuilds them in setInfo, and then pages the panel. Child widgets report clicks through
 * OnGetChildrenMessage, which closes the window or switches to a recharge screen.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;
using ObneTra;

public class MobActionUI : UiBase
{
    /// <summary>
    /// Template that setInfo clones for each VIP level; the template itself is hidden before
    /// cloning.
    /// </summary>
    public GameObject mVipPrefab;
    public MobUITauch mTauchPanel;
    public UIGrid mGrid;
    public UILabel mVipNowLabel;
    public UILabel mExpLabel;
    public UIFilledSprite mExpSlider;

    private bool mIsOpenFirst =false;
    /// <summary>
    /// Holds every clone made by setInfo so clearAll can destroy them before the next rebuild.
    /// </summary>
    ArrayList ObjList = new ArrayList();

    /// <summary>
    /// NGUI rich text: [rrggbb] starts a colour and [-] ends it.
    /// </summary>
    private string text0 = "[ffd130]充值到特定VIP等级，还能获得VIP专属礼包[-][cd1926]（礼包可叠加）[-]：[-]\n" +
                "[ffd130]VIP1：[-][cd1926]只需要充值10钻石即可立刻升级到VIP1[-]，额外获得400钻石和VIP经验，50万金币，10万功勋，碎雪配方，疾风配方，珈蓝配方。\n" +
                "[ffd130]VIP2：[-][cd1926]只需充值100钻石，获得vip1叠加奖励，即可升级到VIP2[-]，额外获得50钻石，100万金币，2000声望，雷霆万钧，只手遮天，无为通虚。\n" +
                "[ffd130]VIP3：[-]额外获得100钻石，120万金币，5000声望，逆命战天，幽天星精10个。\n" +
                "[ffd130]VIP4：[-]额外获得200钻石，150万金币，10000声望，不灭金身，幽天星精20个。\n" +
                "[ffd130]VIP5：[-]额外获得500钻石，180万金币，15000声望，九天仙曲图纸，仙曲指环图纸，无妄灵5个。\n" +
                "[ffd130]VIP6：[-]额外获得1000钻石，200万金币，20000声望，武破虚空，朱天星核10个\n" +
                "[ffd130]VIP7：[-]额外获得2000钻石，300万金币，30000声望，龙飞九五，羽化登仙，朱天星核20个。\n" +
                "[ffd130]VIP8：[-]额外获得5000钻石，400万金币，40000声望，众仙之怒2个，朱天星核25个。\n" +
                "[ffd130]VIP9：[-]额外获得10000钻石，500万金币，50000声望。\n" +
                "[ffd130]VIP10：[-]额外送20000钻石，600万金币，60000声望。\n" +
                "[ffd130]VIP11：[-]额外送50000钻石，800万金币，80000声望。\n" +
                "[ffd130]VIP12：[-]额外送100000钻石，1000万金币，100000声望。";
    private string text1 = "[ffd130]单次充值固定金额，还能额外获得单充礼包：[-]\n" +
                "单次充值[ff7f32]1000钻石[-]以上：额外获得100钻石，50万金币，幽天星精6个\n" +
                "单次充值[ff7f32]2000钻石[-]以上：额外获得200钻石，100万金币，幽天星精8个\n" +
                "单次充值[ff7f32]5000钻石[-]以上：额外获得500钻石，150万金币，朱天星核6个\n" +
                "单次充值[ff7f32]10000钻石[-]以上：额外获得1000钻石，200万金币，朱天星核8个\n" +
                "单次充值[ff7f32]20000钻石[-]以上：额外获得2000钻石，300万金币，朱天星核10个";
    /// <summary>
    /// Twelve entries, one per VIP level from VIP1 to VIP12 in order.
    /// </summary>
    private string[] texts = new string[]{
        "第一次只需充值10钻石，即可瞬间成为VIP1。\n\n同时赠送：\n\n额外400钻石\n额外400VIP经验\n500000金币\n100000功勋",
        "获得VIP1礼包赠送400VIP经验后，只需再充90钻石，即累积充值100钻石，即可瞬间成为VIP2。\n\n同时赠送：\n\n额外50钻石\n1000000金币\n2000声望",
        "充值成为VIP3之后，可以获得：\n\n额外100钻石\n1200000金币\n5000声望",
        "充值成为VIP4之后，可以获得：\n\n额外200钻石\n1500000金币\n10000声望",
        "充值成为VIP5之后，可以获得：\n\n额外500钻石\n1800000金币\n15000声望",
        "充值成为VIP6之后，可以获得：\n\n额外1000钻石\n2000000金币\n20000声望",
        "充值成为VIP7之后，可以获得：\n\n额外2000钻石\n3000000金币\n30000声望",
        "充值成为VIP8之后，可以获得：\n\n额外5000钻石\n4000000金币\n40000声望",
        "充值成为VIP9之后，可以获得：\n\n额外10000钻石\n5000000金币\n50000声望",
        "充值成为VIP10之后，可以获得：\n\n额外20000钻石\n6000000金币\n60000声望" ,
        "充值成为VIP11之后，可以获得：\n\n额外50000钻石\n8000000金币\n80000声望",
        "充值成为VIP12之后，可以获得：\n\n额外100000钻石\n10000000金币\n100000声望"
    };
    /// <summary>
    /// Five entries that line up index for index with singletitles and with the five rows of
    /// singlepiclist1.
    /// </summary>
    private string[] singletexts = new string[]{
        "单次充值1000钻石以上，还能获得：\n\n额外100钻石\n500000金币",
        "单次充值2000钻石以上，还能获得：\n\n额外200钻石\n1000000金币",
        "单次充值5000钻石以上，还能获得：\n\n额外500钻石\n1500000金币",
        "单次充值10000钻石以上，还能获得：\n\n额外1000钻石\n2000000金币",
        "单次充值20000钻石以上，还能获得：\n\n额外2000钻石\n3000000金币"
    };
    private string[] singletitles = new string[]{
        "1000钻石","2000钻石","5000钻石","10000钻石","20000钻石"
    };
    /// <summary>
    /// Flat triples of type, id and count that InitStruct reads three values at a time; the -1 rows
    /// are copied like any other row.
    /// </summary>
    int[] vippiclist1 ={
        //item:
        11,102021,1, 
        11,103021,1,
        11,104021,1,
        7, 30101, 1,
        7, 30201, 1,
        7, 30301, 1,
        7, 40701, 1,
        7, 31001, 10,
        -1, -1, -1,
        7, 40901, 1,
        7, 31001, 20,
        -1, -1, -1,
        11,151041,1,
        11,141041,1,
        12, 304101, 5,
        7, 40201, 1,
        7, 41001, 10,
        -1, -1, -1,
        7, 40101, 1,
        7, 40301, 1,
        7, 41001, 20,
        7, 40801, 2,
        7, 41001, 25,
        -1, -1, -1
    };
    int[] singlepiclist1 ={
        7, 31001, 6,
        7, 31001, 8,
        7, 41001, 6,
        7, 41001, 8,
        7, 41001, 10
    };

    public struct iteminfo
    {
        public int nType;
        public int nId;
        public int nNum;
    }

    List<iteminfo> vippiclist = new List<iteminfo>();
    List<iteminfo> singlepiclist = new List<iteminfo>();
	// Use this for initialization
	void Awake ()
    {
        mFont = ObneTra.UIManager.Instance.MyFont;
		// Without the includeInactive flag this returns only active labels, so labels on clones
		// made later by setInfo are not restyled here.
		UILabel[] lLables = this.gameObject.GetComponentsInChildren<UILabel> ();
		foreach (UILabel label in lLables) 
		{
			label.font =mFont;
		}
        InitStruct();

	}

    /// <summary>
    /// Unpacks each flat array into iteminfo records, taking indices i, i+1 and i+2 per step; the
    /// lengths must be multiples of three or i+2 runs past the end.
    /// </summary>
    void InitStruct()
    {
        for (int i = 0; i < vippiclist1.Length; i+=3) 
        {
            iteminfo info = new iteminfo();
            info.nType= vippiclist1[i];
            info.nId= vippiclist1[i+1];
            info.nNum= vippiclist1[i+2];
            vippiclist.Add(info);
        }
        for (int i = 0; i < singlepiclist1.Length; i+=3) 
        {
            iteminfo info = new iteminfo();
            info.nType= singlepiclist1[i];
            info.nId= singlepiclist1[i+1];
            info.nNum= singlepiclist1[i+2];
            singlepiclist.Add(info);
        }
    }

    public override void OpenWindow()
    {
        base.OpenWindow();
        // Uses the cached board data when it is present; otherwise it only sends the request, and
        // nothing is drawn here.
        if (UIManager.Instance.mVipBoardInfo != null)
        {
            DisplayWindow(true, 0);
        }
        else
        {
            GameClient.Instance.getServerInfo(ServerInfoType.SIT_Vip);
        }
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
    }

    void setInfo()
    {
        // Instantiate copies the active state, so clones start hidden and each is switched on
        // after it has been parented.
        mVipPrefab.SetActiveRecursively(false);
        
        // Builds levels 1 through 12, which is twelve entries, matching PageCount below.
        for (int i = 1; i < 13; i++)
        {
            GameObject obj = Instantiate(mVipPrefab) as GameObject;
            ObneTra.UIManager.SetParentNoPositionScale(obj.transform,mGrid.transform);
            obj.SetActiveRecursively(true);
            obj.name = (i).ToString();
            ObjList.Add(obj);
            VipInfo info = null;
            if(i!=0)
            {
                // mVips is zero based, so VIP1 reads mVips[0]; the description table below is
                // indexed by the level itself.
                info = UIManager.Instance.mVipBoardInfo.mVips[i-1];
            }
            
            UILabel[] lLables = obj.GetComponentsInChildren<UILabel>();
            foreach (UILabel label in lLables)
            {
                if (label.name == "ruledesc")
                {
                    UITextList tList = label.gameObject.transform.parent.gameObject.GetComponent<UITextList>();
                    tList.Add("[FFFF00]VIP" + i + "特权[-]");
                    // Each semicolon-separated segment of the level's description becomes its own
                    // line in the text list under the VIP header.
                    string[] descs = VipDescTable.Instance.mVipDescs[i].Split(new char[] { ';' });
                    foreach (var d in descs)
                    {
                        tList.Add(d);
                    }
                }
                else if(label.name=="infoLabel")
                {
                    if(i==0)
                    {
                        label.text = "首充礼包\n充值任意额度即可获得大礼包\n礼包包含：\n2000钻石\n1000000金币\n100000功勋";
                    }
                    else
                    {
                        label.text = "[FFFF00]VIP"+i+"礼包[-]\n" + info.mDescription;
                    }
                }
                else if (label.name.Contains("itemname"))
                {
                    // The number after "itemname" selects the reward slot, so "itemname2" shows
                    // mItems[2]. A suffix that is not an integer, including an empty one, makes
                    // int.Parse throw.
                    int idx = int.Parse(label.name.Replace("itemname", string.Empty));
                    GameObject theObj = label.gameObject.transform.parent.gameObject;
                    if (i == 0)
                    {
                        if (idx == 0)
                        {
                            theObj.SetActive(true);
                            label.text = "锁甲戒指\n1个";
                          
							UISprite[] lSprites = theObj.GetComponentsInChildren<UISprite> ();
                            foreach (UISprite sp in lSprites)
                            {
                                if (sp.name == "color")
                                {
                                    sp.spriteName = "Mob_Color3";
                                }
                                else if (sp.name == "pic")
                                {
                                    DungeonIcon icontip = sp.GetComponent<DungeonIcon>();
                                    icontip.icon = sp;
                                    icontip.TableID = "4_1021020_4";
                                    icontip.TableType = DungeonIcon.enTableType.ett_item;
                                }
                            }
                        }
                        else
                        {
                            theObj.SetActive(false);
                        }
                    }
                    else
                    {
                        // Slots past the end of this level's item list are hidden, so a level with
                        // two items shows only itemname0 and itemname1.
                        if (info.mItems.Count > idx)
                        {
                            int type = (int)info.mItems[idx].mType;
                            int id = info.mItems[idx].mID;
                            int num = info.mItems[idx].mNum;
                            TItem itemObj = ItemTable.Instance.getItemInfo(type, id);
                            if (itemObj != null)
                            {
                                theObj.SetActive(true);
                            }
                            else
                            {
                                theObj.SetActive(false);
                                // Skips the label text and sprite setup for items that the local
                                // item table cannot resolve.
                                continue;
                            }
                            label.text = itemObj.mName + "\n" + num.ToString() + "个";

                            UISprite[] lSprites = theObj.GetComponentsInChildren<UISprite>();
                            foreach (UISprite sp in lSprites)
                            {
                                if (sp.name == "color")
                                {
                                    // The frame sprite is chosen by quality; quality 3 gives
                                    // "Mob_Color3".
                                    sp.spriteName = "Mob_Color"+itemObj.mQuality.ToString();
                                    sp.MakePixelPerfect();
                                }
                                else if (sp.name == "pic")
                                {
                                    DungeonIcon icontip = sp.GetComponent<DungeonIcon>();
                                    icontip.icon = sp;
                                    // The id has the form type_id_type, so item type 7 with id
                                    // 30101 gives "7_30101_7".
                                    icontip.TableID = itemObj.mType.ToString()+"_"+itemObj.mID.ToString() + "_" + itemObj.mType.ToString();
                                    icontip.TableType = DungeonIcon.enTableType.ett_item;
                                }
                            }
                        }
                        else
                        {
                            theObj.SetActive(false);
                        }
                    }
                }
              
                
            }
        }
        // Lays out the newly parented clones; it runs once, after all twelve are added.
        mGrid.Reposition();
        mTauchPanel.PageCount = 12;
    }

    /// <summary>
    /// DestroyImmediate removes the clones in the same frame, so the rebuild that follows does not
    /// lay them out beside the new ones.
    /// </summary>
    void clearAll()
    {
        foreach (GameObject obj in ObjList)
        {
            DestroyImmediate(obj);
        }
        ObjList.Clear();
    }
    public void DisplayVipLevel(int num)
    {
        mVipNowLabel.text = "您当前的级别是VIP" + num;
        // Shows purchased against required amount, for example 50/100.
        mExpLabel.text = ObneTra.GameClient.Instance.MyAccount.mGoldMoneyPurchased.ToString() + "/" + ObneTra.GameClient.Instance.MyAccount.mGoldMoneyNeedPurchased.ToString();
        // Multiplying by 1.0f forces float division, so 50 of 100 fills to 0.5 rather than integer
        // 0. A required value of zero gives infinity or NaN instead of throwing.
        mExpSlider.fillAmount = ObneTra.GameClient.Instance.MyAccount.mGoldMoneyPurchased*1.0f / ObneTra.GameClient.Instance.MyAccount.mGoldMoneyNeedPurchased;
        
        // Clearing must come first, or every call would add another twelve entries to the grid.
        clearAll();
        setInfo();

        // Pages by 12 first, then by 1 minus the level; for VIP3 the second call passes -2.
        mTauchPanel.SwitchToNextPage(12, false);
        mTauchPanel.SwitchToNextPage(-num+1 , false);
    }



    /// <summary>
    /// Both arguments are ignored; the level always comes from the client account.
    /// </summary>
    public void DisplayWindow(bool isFirst, int page)
    {
        DisplayVipLevel(ObneTra.GameClient.Instance.MyAccount.mVipLevel);
    }

    /// <summary>
    /// Dispatches on the clicked child's name; names other than these two do nothing.
    /// </summary>
    public void OnGetChildrenMessage(GameObject childObj)
    {
        if (childObj.name == "closeBtn")
        {
            ObneTra.UIManager.Instance.CloseUi(this.name);
        }
        else if (childObj.name == "chongzhi")
        {
            // This window closes before the recharge screen opens. The App Store account type
            // selects "Mob0APPRecharge" and every other type selects "MobIapUI".
            ObneTra.UIManager.Instance.CloseUi(this.name);
            if (GameClient.Instance.AccountType == AccountType.AT_AppStore)
                UIManager.Instance.OpenUi("Mob0APPRecharge", false);
            else
                UIManager.Instance.OpenUi("MobIapUI", false);
        }
    }
}
