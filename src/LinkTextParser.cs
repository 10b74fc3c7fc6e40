/*
 * Splits link text of the form {type:value} into a link type and a value and acts on it: npc and
 * dungeon links move the player to an NPC or a dungeon entrance, while openshop and openui links
 * open windows. When the target is on another map, the link is saved in two static fields, the
 * world map is opened, and a ui_opened callback starts the move to that map. A caller then starts
 * a countdown with SetDelayCounter, Update counts it down, and OnMapLoaded replays the saved link
 * if the player is now on the target map. All state is static and shared, so only one pending link
 * is kept at a time.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using ObneTra;
using System.Collections.Generic;

public class LinkTextParser
{
    /// <summary>
    /// Calls to Update left before OnMapLoaded runs; zero means no countdown is pending.
    /// </summary>
    public static int m_DelayCounter;

    public LinkTextParser()
    {

    }

    /// <summary>
    /// Pending link saved when its target is on another map; the shown code only ever stores "Npc",
    /// "Dungeon" or an empty string here.
    /// </summary>
    public static string m_oldlinktype = string.Empty;
    public static string m_oldsvalue = string.Empty;

    public bool Parse(string org, ref string linktype, ref string svalue)
    {
        // re1 takes the non-whitespace run after "{" up to its last colon and re2 takes the word
        // characters after a colon, so "{npc:1024}" gives linktype "npc" and svalue "1024";
        // without a match both come back empty, and the method still returns true.
        Regex re1 = new System.Text.RegularExpressions.Regex(
        @"((?<=\{)\S+(?=:))");
        Regex re2 = new System.Text.RegularExpressions.Regex(
         @"((?<=:)\w+)");

        Match mc1 = re1.Match(org);
        Match mc2 = re2.Match(org);
        linktype = mc1.Value.ToString();
        svalue = mc2.Value.ToString();
        return true;
    }

    // 根据副本ID找到对应的地图ID
    public static int GetMapIDFromDungeonID(int dungeonID)
    {
        // Scans every map's dungeon list in turn and returns the first map that lists the id, or
        // -1 if no map does.
        foreach (int mapID in MapTable.Instance.mMaps.Keys)
        {
            TMap map = MapTable.Instance.mMaps[mapID];
            foreach (int id in map.mDungeons)
            {
                if(dungeonID == id)
                {
                    return mapID;
                }
            }
        }
        return -1;
    }

	public static void ProcessLinkEvent(string linktype, string svalue)
	{
		// Matching ignores case, so the "Npc" and "Dungeon" values that OnMapLoaded replays land
		// in the same cases as links written in lower case.
		switch(linktype.ToLower())
		{
        case "npc":   // 自动寻找npc
            {
                GameClient.Instance.ShowAutoFindWay();
                // int.Parse throws on a non-numeric value, and the indexer throws if the NPC has
                // no entry; element 0 of the record is used as the map id.
                int npcID = int.Parse(svalue);
                List<float> dataRecord = MapTable.Instance.mFindNpcInMaps[npcID];
                int mapID = (int)dataRecord[0];
                if (GameClient.Instance.MyAccount.mMapID == mapID)
                {
                    // The NPC is on the current map, so its object is found by name and its Actor
                    // is sent OnNGUIClick as if it had been clicked.
                    GameObject obj = GameObject.Find("E_DialogNpc" + npcID.ToString());
                    if (obj != null)
                    {
                        Actor actor = obj.GetComponentInChildren<Actor>();
                        if (actor != null)
                        {
                            actor.SendMessage("OnNGUIClick");
                        }
                    }
                }
                else
                {
                    m_oldlinktype = "Npc";
                    m_oldsvalue = svalue;
                    // The callback is registered before the world map is opened, so it is already
                    // in place if opening the window raises the event.
                    GuidProcesser.instance.WaitingGuidEvent(GuidProcesser.GuidEventType.ui_opened, CallBackWorldMapOpened);
                    UIManager.Instance.OpenUi("MobWorldMap", true);
                }
                UIManager.Instance.m_bSceneWhirl = true;
            }
			break;
        case "openshop":
            {
                if (!UIManager.Instance.isVisible("MobShopUI"))
				{
                    GameClient.Instance.openShop(1);
				}
            }
            break;
        case "openui":
            {
                // This window is not opened by name; the DungeonPointEx object is clicked instead.
                if (svalue == "MobYXFBUI")
                {
                    GameObject obj = GameObject.Find("DungeonPointEx");
                    if (obj != null)
                    {
                        DungeonPointYX point = obj.GetComponentInChildren<DungeonPointYX>();
                        point.OnNGUIClick();
                    }
                }
                else if (svalue.IndexOf(',') != -1)
                {
                    string[] names = svalue.Split(new char[] { ',' });
                    foreach(string name in names)
                    {
                        if (!UIManager.Instance.isVisible(name))
                        {
                            GameClientAssist.OpenUIByName(name);
                        }
                    }
                }
                else 
                {
                    if (!UIManager.Instance.isVisible(svalue))
                    {
                        GameClientAssist.OpenUIByName(svalue);
                    }
                }
                UIManager.Instance.m_bSceneWhirl = true;
            }
            break;
        case "dungeon":  // jump to dungeon
            {
                int dungeonID = int.Parse(svalue);
                // An unknown dungeon gives -1, which takes the world-map branch, and
                // CallBackWorldMapOpened then skips the move because of its -1 check.
                int mapID = GetMapIDFromDungeonID(dungeonID);
                Global.DebugLog(dungeonID + "::" + mapID);
                if (GameClient.Instance.MyAccount.mMapID == mapID)
                {
                    GameClient.Instance.ShowAutoFindWay();
                    GameObject obj = GameObject.Find("DungeonPoint");
                    if (obj != null)
                    {
                        UIManager.Instance.m_bShowDungeonTip = true;
                        // The tip number is the dungeon id itself.
                        UIManager.Instance.m_nDungeonTipNum = int.Parse(svalue);
                        DungeonPoint point = obj.GetComponentInChildren<DungeonPoint>();
                        point.OnNGUIClick();
                    }
                }
                else
                {
                    m_oldlinktype = "Dungeon";
                    m_oldsvalue = svalue;
                    GuidProcesser.instance.WaitingGuidEvent(GuidProcesser.GuidEventType.ui_opened, CallBackWorldMapOpened);
                    UIManager.Instance.OpenUi("MobWorldMap", true);
                }
                UIManager.Instance.m_bSceneWhirl = true;
            }
            break;
        default:
			break;
		}
	}

    public static void CallBackWorldMapOpened(string eParam, GameObject sender)
    {
        if (eParam == "MobWorldMap")
        {
            // Unregisters at once so the callback runs only once for this link, while events from
            // other windows pass the name check without doing anything.
            GuidProcesser.instance.GuidEventProcessed(GuidProcesser.GuidEventType.ui_opened, CallBackWorldMapOpened);
            // The stored link type is always "Npc" or "Dungeon", whatever the case of the link
            // as it was passed in, so npc and dungeon links are resumed here and in OnMapLoaded.
            if (m_oldlinktype == "Npc")
            {
                if (UIManager.Instance.isVisible("MobWorldMap"))
                {
                    InitMobWorldMap initUI = UIManager.Instance.getwindowui("MobWorldMap") as InitMobWorldMap;
                    if (initUI != null)
                    {
                        // Only the map move happens here; the NPC is reached later, when
                        // OnMapLoaded replays the saved link.
                        int npcID = int.Parse(m_oldsvalue);
                        List<float> dataRecord = MapTable.Instance.mFindNpcInMaps[npcID];
                        int mapID = (int)dataRecord[0];
                        // jump to map and find npc
                        initUI.AutoMoveToMap(mapID);
                    }
                }
            }
            if (m_oldlinktype == "Dungeon")
            {
                if (UIManager.Instance.isVisible("MobWorldMap"))
                {
                    InitMobWorldMap initUI = UIManager.Instance.getwindowui("MobWorldMap") as InitMobWorldMap;
                    if (initUI != null)
                    {
                        int dungeonID = int.Parse(m_oldsvalue);
                        int mapID = GetMapIDFromDungeonID(dungeonID);
                        if (mapID != -1)
                        {
                            // jump to map
                            initUI.AutoMoveToMap(mapID);
                        }
                    }
                }
            }
        }
    }

    public static void Update()
    {
        // After SetDelayCounter(3), the third call brings the counter to 0 and runs OnMapLoaded
        // once; further calls do nothing until a new countdown is set.
        if (m_DelayCounter > 0)
        {
            m_DelayCounter--;
            if (m_DelayCounter == 0)
            {
                OnMapLoaded();
            }
        }
    }

    public static void SetDelayCounter(int nCounter)
    {
        // A value of 0 cancels a pending countdown, and a negative value never triggers it.
        m_DelayCounter = nCounter;
    }

    public static void OnMapLoaded()
    {
        Global.DebugLog("LinkTextParser    OnMapLoaded!");
        // The replay with "Npc" now takes the same-map branch, so it does not save the link again;
        // the fields are cleared either way, so a link whose target map was not reached is
        // dropped.
        if (m_oldlinktype == "Npc")
        {
            int npcID = int.Parse(m_oldsvalue);
            List<float> dataRecord = MapTable.Instance.mFindNpcInMaps[npcID];
            int mapID = (int)dataRecord[0];
            if (GameClient.Instance.MyAccount.mMapID == mapID)
            {
                ProcessLinkEvent(m_oldlinktype, m_oldsvalue);
            }
            m_oldlinktype = string.Empty;
            m_oldsvalue = string.Empty;
        }
        else if (m_oldlinktype == "Dungeon")
        {
            int dungeonID = int.Parse(m_oldsvalue);
            int mapID = GetMapIDFromDungeonID(dungeonID);
            if (GameClient.Instance.MyAccount.mMapID == mapID)
            {
                ProcessLinkEvent(m_oldlinktype, m_oldsvalue);
            }
            m_oldlinktype = string.Empty;
            m_oldsvalue = string.Empty;
        }
    }
}
