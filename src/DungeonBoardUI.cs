/*
 * Shows the dungeons of the player's current map as buttons, with one page per dungeon group ID.
 * OpenWindow asks GameClient for the dungeon list of the account's map. OnGetDungeonList takes the
 * DungeonInfo entries and rebuilds the sorted page list from the map and dungeon tables.
 * UpdateBoard then destroys and recreates the buttons for the page at mCurPage. Each button, icon
 * and button sprite gets a name that encodes its dungeon ID, and OnGetChildrenMessage parses those
 * names to either open RaidUI or apply to enter the dungeon. When UIManager asks for a tip, the
 * board turns to that dungeon's page and plays a back-and-forth animation beside its button.
 */
using UnityEngine;
using System.Collections.Generic;
using ObneTra;
using System;

public class DungeonBoardUI : UiBase {

    public GameObject buttonPrefab;
    public GameObject buttons;
    public GameObject dungeonBG;
    public GameObject dungeonTitle;
    
    public GameObject leftPage;
    public GameObject rightPage;
    public GameObject page;
    public UISprite tip;

    //获取地下城列表时使用
    Dictionary<int, bool> mDungeonInfo;
    /// <summary>
    /// Distinct dungeon group IDs of the current map's dungeons, sorted ascending; each one is a
    /// page, and mCurPage indexes into this list.
    /// </summary>
    List<int> mDungeonPages;

    /// <summary>
    /// Index into mDungeonPages, not a group ID; the player sees it as one-based.
    /// </summary>
    int mCurPage = 0;

    /// <summary>
    /// Atlases received by onBGAtlasDownloaded, keyed by download name; an atlas is kept here even
    /// when it is no longer the wanted one.
    /// </summary>
    Dictionary<string, UIAtlas> mBackgroundAtlas;

    Dictionary<string, UIAtlas> mBackgroundTitleAtlas;

    /// <summary>
    /// Atlas and sprite names currently wanted for the background and title; the download callbacks
    /// compare against these, so a download that arrives late is still applied if it is the one
    /// wanted.
    /// </summary>
    string mCurBackgroundAtlas;
    string mCurBackgroundName;
    string mCurBackgroundTitleAtlas;
    string mCurBackgroundTitleName;
    Animation mAnim;

    void Awake()
    {
        mDungeonInfo = new Dictionary<int, bool>();
        mDungeonPages = new List<int>();

        mBackgroundAtlas = new Dictionary<string, UIAtlas>();
        mBackgroundTitleAtlas = new Dictionary<string, UIAtlas>();

        mCurBackgroundAtlas = string.Empty;
        mCurBackgroundName = string.Empty;

        mCurBackgroundTitleName = string.Empty;

        // Awake needs the tip sprite to carry an Animation component; the animation plays only
        // when StartTipAnim calls Play, and swings back and forth until it is stopped.
        mAnim = tip.gameObject.GetComponent<Animation>();
        mAnim.playAutomatically = false;
        mAnim.wrapMode = WrapMode.PingPong;

        // The tip starts hidden and stopped.
        EndTipAnim();
        page.GetComponent<UILabel>().font = UIManager.Instance.MyFont;


    }

    public void StartTipAnim()
    {
        // A tip number of -1 means there is no dungeon to point at.
        if (UIManager.Instance.m_nDungeonTipNum != -1)
        {
            UIPanel[] p = buttons.GetComponentsInChildren<UIPanel>();

            // Matched against the names UpdateBoard gives each button instance; if several match,
            // the last one wins, and if none does, the position stays at the origin.
            string name = "Dungeon_" + UIManager.Instance.m_nDungeonTipNum;
            Vector3 po = new Vector3(0,0,0);
            foreach (UIPanel c in p)
            {
                Global.DebugLog(c.name);
                if(c.name == name)
                {
                    po = c.transform.localPosition;
                }
            }
            // Places the tip's parent up and to the right of the button; for example, a button at
            // (100, -50) puts it at (180, -10, -3).
            tip.transform.parent.transform.localPosition = new Vector3(po.x+80, po.y+40,-3);
            tip.enabled = true;
            mAnim.Play();
        }
    }

    public void EndTipAnim()
    {
        tip.enabled = false;
        mAnim.Stop();
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Caches the atlas under its name whether or not it is still wanted; obj is expected to be a
    /// GameObject carrying a UIAtlas.
    /// </summary>
    public void onBGAtlasDownloaded(string name, UnityEngine.Object obj, eDownloadResType downloadType, byte byDownloadState)
    {
        mBackgroundAtlas[name] = (obj as GameObject).GetComponent<UIAtlas>();

        //有可能下载比请求慢..所以需要更新
        if (name == mCurBackgroundAtlas)
        {
            // Without a background object, the atlas stays only in the cache.
            if (dungeonBG == null)
            {
                return;
            }

            UISprite mySprite2 = dungeonBG.GetComponentInChildren<UISprite>();
            if ( mySprite2!=null )
            {
                mySprite2.atlas = mBackgroundAtlas[name];
                mySprite2.spriteName = mCurBackgroundName;
            }
        }
    }

    public void onBGTitleAtlasDownloaded(string name, UnityEngine.Object obj, eDownloadResType downloadType, byte byDownloadState)
    {
        // Same pattern as onBGAtlasDownloaded, applied to the title sprite, which MakePixelPerfect
        // also resizes to its image.
        mBackgroundTitleAtlas[name] = (obj as GameObject).GetComponent<UIAtlas>();

        //有可能下载比请求慢..所以需要更新
        if (name == mCurBackgroundTitleAtlas)
        {
            UISprite mySprite2 = dungeonTitle.GetComponentInChildren<UISprite>();
            if ( mySprite2!=null )
            {
                mySprite2.atlas = mBackgroundTitleAtlas[name];
                mySprite2.spriteName = mCurBackgroundTitleName;

                mySprite2.MakePixelPerfect();
            }
        }
    }

    public override void OpenWindow()
    {
        base.OpenWindow();
        // With no account nothing is requested, and the board keeps whatever it showed before.
        GameClient.Instance.StopShowAutoFindWay();
        Account a = GameClient.Instance.MyAccount;

        if (a != null)
        {
            GameClient.Instance.getDungeonList(a.mMapID);
        }
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        // Closing hides and stops the tip; it comes back only through StartTipAnim.
        EndTipAnim();
    }

    public void OnGetDungeonList(DungeonInfo[] info)
    {
        // Both collections are rebuilt from scratch, so entries from an earlier map or list do not
        // survive.
        mDungeonInfo.Clear();
        mDungeonPages.Clear();

        //先添上可显示页
        Account a = GameClient.Instance.MyAccount;
        if (a != null)
        {
            int nId = a.mMapID;
            Dictionary<int, TMap> dMap = MapTable.Instance.mMaps;
            if (dMap.ContainsKey(nId))
            {
                Dictionary<int, TDungeon> dDungeon = DungeonTable.Instance.mDungeons;
                Dictionary<int, int> dPage = new Dictionary<int, int>();
                // Pages come only from this map's dungeons. dPage only serves to skip duplicate
                // group IDs.
                foreach ( int id in dMap[nId].mDungeons )
                {
                    // Dungeon IDs that the map lists but DungeonTable lacks add no page.
                    if (!dDungeon.ContainsKey( id ))
                        continue;
                    int nPage = dDungeon[id].mDungeonGroupID;
                    if (!dPage.ContainsKey( nPage ))
                    {
                        dPage[nPage] = 1;
                        mDungeonPages.Add( nPage );
                    }
                }
            }
        }

        //再添上可挑战副本
        foreach (DungeonInfo di in info)
        {
            // A key's presence marks the dungeon as listed in info, and its mOk value chooses
            // between the raid and challenge buttons in UpdateBoard; a repeated ID keeps its last
            // value.
            mDungeonInfo[di.mDungeonID] = di.mOk;
        }
        // Sorting makes page order follow group ID: groups met in the order 3, 1, 2 give pages [1,
        // 2, 3].
        mDungeonPages.Sort();
        // mCurPage is kept from earlier use unless it is not a valid index for the new page list.
        if (mCurPage < 0 || mCurPage >= mDungeonPages.Count)
            mCurPage = 0;
        // Draws first with the kept or reset page; the tip branch below may move the page and draw
        // again.
        UpdateBoard();


        if (UIManager.Instance.m_bShowDungeonTip)
        {
            if (UIManager.Instance.m_nDungeonTipNum != -1)
            {
                Dictionary<int, TDungeon> dDungeon = DungeonTable.Instance.mDungeons;

                // Searches every table entry for the tip dungeon and moves to its group's page; if
                // that group is not among this map's pages, mCurPage stays where it was. For
                // example, pages [1, 2, 3] and a tip dungeon in group 3 give mCurPage 2, shown as
                // 3 / 3.
                foreach (TDungeon t in dDungeon.Values)
                {
                    if (UIManager.Instance.m_nDungeonTipNum == t.mID)
                    {
                        for (int i = 0; i < mDungeonPages.Count; i++)
                        {
                             if(mDungeonPages[i] == t.mDungeonGroupID)
                             {
                                 mCurPage = i;
                                 break;
                             }
                        }
                    }
                }
                
               
                
            }
            // Redrawn before StartTipAnim so the tip is placed against the buttons of the chosen
            // page.
            UpdateBoard();
            StartTipAnim();

            // The flag is cleared so the tip is set up once per request, not on every later list.
            UIManager.Instance.m_bShowDungeonTip = false;
        }

    }

    void ChangeBackground(int dungeonGroupID)
    {
    }
    void UpdateBoard()
    {
        Account a = GameClient.Instance.MyAccount;

        if (a != null)
        {
            // With no pages (a map without dungeons) the old buttons are still cleared and none are built.
            int dungeonGroupID = mDungeonPages.Count > 0 ? mDungeonPages[mCurPage] : -1;
            // One-based display: mCurPage 0 of 3 pages reads 1 / 3, and the label is hidden when
            // there are no pages.
            page.GetComponentInChildren<UILabel>().text = (mCurPage + 1).ToString() + " / " + (mDungeonPages.Count).ToString();
            page.GetComponentInChildren<UILabel>().enabled = mDungeonPages.Count > 0;

            ChangeBackground(dungeonGroupID);

            // GetComponentsInChildren includes the container's own Transform, which is why the
            // loop skips it; every descendant is destroyed.
            Transform[] transArray = buttons.GetComponentsInChildren<Transform>();
            foreach (Transform trans in transArray)
            {
                if (trans.gameObject != buttons)
                {
                    Destroy(trans.gameObject);
                }
            }

            int mapId = a.mMapID;
            Dictionary<int, TMap> dMap = MapTable.Instance.mMaps;
            if (dMap.ContainsKey(mapId))
            {
                TMap map = dMap[mapId];
                Dictionary<int, TDungeon> dDungeon = DungeonTable.Instance.mDungeons;
                // Walks the map's dungeon list in its own order and builds a button only for
                // dungeons whose group is the current page.
                foreach (int id in map.mDungeons)
                {
                    if (dDungeon.ContainsKey(id))
                    {
                        TDungeon d = dDungeon[id];
                        if (d.mDungeonGroupID == dungeonGroupID)
                        {
                            //因为每一次都会重新创建一个按钮，目前暂时没有用到Id的需求
                            int x = d.mIconX;
                            int y = d.mIconY;
                            Vector3 v = new Vector3(x, y, 0);
                            GameObject go = Instantiate(buttonPrefab, v, Quaternion.identity) as GameObject;
                            Transform goTransform = go.transform;
                            // After reparenting, the local position and scale are set again so the
                            // table's icon coordinates are taken relative to the container.
                            goTransform.parent = buttons.transform;
                            goTransform.localScale = new Vector3(1, 1, 1);
                            goTransform.localPosition = v;
                            go.layer = 8;
                            // StartTipAnim finds buttons by this Dungeon_ name.
                            go.name = "Dungeon_" + id;

                            UILabel ul = go.GetComponentInChildren<UILabel>();
                            if (ul != null)
                            {
                                ul.font = UIManager.Instance.MyFont;
                                ul.effectStyle = UILabel.Effect.None;
                                ul.transform.localScale = new Vector3(12, 12, 1);
                                // Wraps the name in colour markup so it is drawn black, then
                                // closes the colour.
                                ul.text = "[000000]"+d.mName+"[-]";
                                ul.MakePixelPerfect();
                            }

                            UIClickButton[] uicbtemp = go.GetComponentsInChildren<UIClickButton>();
                            foreach (UIClickButton uicb in uicbtemp)
                            {
                                // Each click component on the button is pointed at this board; the
                                // Icon_ and Button_ names set below are what OnGetChildrenMessage
                                // parses.
                                uicb.mSendMessageObj = this.gameObject;
                            }

                            UISprite[] us2temp = go.GetComponentsInChildren<UISprite>();

                            for(var iii=0;iii<us2temp.Length;iii++)
                            {
                                UISprite us = us2temp[iii];
                                switch (us.name)
                                {
                                    case "Icon":
                                        // A listed dungeon gets the dungeon icon, a name whose
                                        // last field 0 sends clicks to ApplyEnterDungeon, and a
                                        // DungeonIcon holding its ID; only the ID is set, which
                                        // does not call UpdateSprite. An unlisted dungeon shows
                                        // the mark sprite and keeps the name Icon, so clicks on it
                                        // are ignored.
                                        if (mDungeonInfo.ContainsKey(id))
                                        {
                                            
                                            us.spriteName = "dungeonIcon";
                                            us.gameObject.name = "Icon_" + id + "_" + 0;

                                            DungeonIcon dungeonIcon = us.gameObject.AddComponent<DungeonIcon>();
                                            if (dungeonIcon as DungeonIcon)
                                            {
                                                dungeonIcon.icon = us;
                                                dungeonIcon.DungeonID = id;
                                            }
                                        }
                                        else
                                            us.spriteName = "mark";
                                        //点击查看图标..详细信息..
                                        break;
                                    case "Button":
                                        // For a listed dungeon, mOk true gives the raid button
                                        // named Button_<id>_1, which opens RaidUI, and false gives
                                        // the challenge button with last field 0. An unlisted
                                        // dungeon gets an empty sprite name and keeps the name
                                        // Button, which OnGetChildrenMessage ignores.
                                        if (mDungeonInfo.ContainsKey(id))
                                        {
                                            if (mDungeonInfo[id])
                                            {
                                                us.spriteName = "raidsBtn";
                                                us.gameObject.name = "Button_" + id + "_" + 1;
                                            }
                                            else
                                            {
                                                us.spriteName = "challengeBtn";
                                                us.gameObject.name = "Button_" + id + "_" + 0;
                                            }
                                        }
                                        else
                                            us.spriteName = string.Empty;
                                        //点击进行组队挑战
                                        break;
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Handles clicks by the name of the object passed in.
    /// </summary>
    void OnGetChildrenMessage(GameObject obj)
    {
        switch (obj.name)
        {
            case "CloseBtn":
                UIManager.Instance.CloseUi("DungeonBoardUI");
                break;
            case "LeftPage":
                // Clamped at the first page; the tip is stopped only when the page really changed,
                // but the board is redrawn either way.
                mCurPage--;
                if (mCurPage < 0)
                    mCurPage = 0;
                else
                    EndTipAnim();
                UpdateBoard();
                break;
            case "RightPage":
                mCurPage++;
                // Clamped at the last page. With an empty list this gives -1, and UpdateBoard then
                // builds nothing.
                if (mCurPage >= mDungeonPages.Count)
                {
                    mCurPage = mDungeonPages.Count - 1;
                }
                else
                    EndTipAnim();
                UpdateBoard();
                break;
            default:
                // Names must split into exactly three parts. For example, Button_1203_1 gives
                // dungeon 1203 with last field 1, so RaidUI opens for it, while Icon_1203_0
                // applies to enter dungeon 1203. The board closes in both cases.
                if (obj.name.StartsWith("Button_") || obj.name.StartsWith("Icon_"))
                {
                    string[] names = obj.name.Split('_');
                    if (names.Length == 3)
                    {
                        int dungeonId = int.Parse(names[1]);
                        int raidId = int.Parse(names[2]);
                        if (raidId == 1)
                        {
                            UIManager.Instance.mLastSelDungeonId = dungeonId;
                            UIManager.Instance.OpenUi("RaidUI", true);
                        }
                        else
                            GameClient.Instance.MyDungeon.ApplyEnterDungeon(dungeonId);

                        UIManager.Instance.CloseUi("DungeonBoardUI");
                    }
                }

                break;
        }
    }
}
