/*
 * Builds the lists of config and atlas bundles to fetch from the resource server, and sends each
 * finished download to where it is kept. LoadDataFromServer turns the path lists filled in the
 * constructor into download descriptors whose callback is ProcessDownLoaded.
 * LoadSingleDataFromServer queues and starts one download itself. ProcessDownLoaded passes text
 * assets to the NoDestory component and stores atlases in a name-keyed dictionary that
 * GetAtlasByName reads. One shared instance is created lazily through Instance, and UDispose
 * empties it and drops it so the next access builds a new one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ObneTra
{
public class LoadData
{
    public List<string> m_sCfgList;

    public List<string> m_sAtlasList;

    public List<string> m_sFightList;

    public Dictionary<int, string> m_sShipTypeName;

    public Dictionary<string, UIAtlas> m_dicItemAtlas; 

    NoDestory mObjNoDestory;

    public LoadData()
    {
        // The scene must contain a GameObject named "NoDestory" with a NoDestory component; if
        // Find returns null, the GetComponent call throws.
        mObjNoDestory = GameObject.Find("NoDestory").GetComponent<NoDestory>();

        m_sCfgList = new List<string>();

        // Each entry's file name without ".unity3D" becomes both the download name and the asset
        // name looked up inside the bundle, so "settings/items/itemarmor.unity3D" must hold a
        // TextAsset named "itemarmor".
        m_sCfgList.Add("settings/roles/rolenormal.unity3D");
        m_sCfgList.Add("settings/items/itemarmor.unity3D");
        m_sCfgList.Add("settings/items/itembloodimmortality.unity3D");
        m_sCfgList.Add("settings/items/itemcommandimmortality.unity3D");
        m_sCfgList.Add("settings/items/itemconsumable.unity3D");
        m_sCfgList.Add("settings/items/itemdestiny.unity3D");
        m_sCfgList.Add("settings/items/itemhull.unity3D");
        m_sCfgList.Add("settings/items/itemkeel.unity3D");
        m_sCfgList.Add("settings/items/itemsailpaddle.unity3D");
        m_sCfgList.Add("settings/items/itemstatue.unity3D");
        m_sCfgList.Add("settings/items/itemweapon.unity3D");
        m_sCfgList.Add("settings/items/itemwiseimmortality.unity3D");
        m_sCfgList.Add("settings/items/itemcombine.unity3D");
        m_sCfgList.Add("settings/items/itemmaterial.unity3D");
        m_sCfgList.Add("settings/items/itemgift.unity3D");
        m_sCfgList.Add("settings/items/itemstone.unity3D");
        m_sCfgList.Add("settings/items/itemlottery.unity3D");
        m_sCfgList.Add("settings/formations.unity3D");
        m_sCfgList.Add("settings/formationupgrade.unity3D");
        m_sCfgList.Add("settings/talknpc.unity3D");
        m_sCfgList.Add("settings/enemies.unity3D");        
        m_sCfgList.Add("settings/maps.unity3D");
        m_sCfgList.Add("settings/dungeons.unity3D");
        m_sCfgList.Add("settings/dungeongroup.unity3D");
        m_sCfgList.Add("settings/passiveskills.unity3D");
        m_sCfgList.Add("settings/guidestep.unity3D");
        m_sCfgList.Add("settings/namepart0.unity3D");
        m_sCfgList.Add("settings/namepart1.unity3D");
        m_sCfgList.Add("settings/juqing.unity3D");
        m_sCfgList.Add("settings/objects.unity3D");
        m_sCfgList.Add("settings/state_c.unity3D");
        m_sCfgList.Add("settings/vipdesc.unity3D");
        m_sCfgList.Add("settings/task/heroesfight/fightsoulstate.unity3D");
        m_sCfgList.Add("settings/skytempleenemy.unity3D");
        m_sCfgList.Add("settings/uinotice.unity3D");
        m_sCfgList.Add("settings/lowdownload.unity3D");
        m_sCfgList.Add("settings/loadingtips.unity3D");
        m_sCfgList.Add("settings/skills_c.unity3D");
        m_sCfgList.Add("settings/guidtrigger.unity3D");
        m_sCfgList.Add("settings/npcdlgtxt.unity3D");



        m_sAtlasList = new List<string>();
        m_dicItemAtlas = new Dictionary<string, UIAtlas>();
        // Atlas bundles are stored under the loaded GameObject's own name, not the name taken from
        // the path.
        m_sAtlasList.Add("atlas/item.unity3D");
        m_sAtlasList.Add("atlas/item1.unity3D");
        m_sAtlasList.Add("atlas/headicon.unity3D");
        m_sAtlasList.Add("atlas/techiconatlas.unity3D");
        m_sAtlasList.Add("newerguid/guid.unity3D");
    }

    /// <summary>
    /// Shared instance, created and initialised only by the Instance getter and cleared by
    /// UDispose.
    /// </summary>
    static LoadData m_self = null;

   

    //加载规定序列数据
    public void LoadSingleDataFromServer(string szDataPath,string szName,eDownloadResType nType)
    {
        sDownloadInfo lIable = new sDownloadInfo();
        // The relative path is joined to ResIPAddress with no separator added, so one of the two
        // must supply it.
        lIable.path = UnityNetWork.Instance.ResIPAddress + szDataPath;
        lIable.name = szName;
        lIable.type = nType;
        lIable.callback = new ProcessBarCallBack(ProcessDownLoaded);
        DownloadManager.Instance.AddDownObjToLst(lIable, true, DownLoadConfig.Default_Size);
        // Unlike LoadDataFromServer, this queues the download and starts it at once.
        DownloadManager.Instance.StartDownload();
    }	

    /// <summary>
    /// Only builds descriptors; nothing is queued or started here, so the caller must hand the list
    /// to the download manager.
    /// </summary>
    public List<sDownloadInfo> LoadDataFromServer()
    {
        List<sDownloadInfo> lstDownInfo = new List<sDownloadInfo>();
        foreach (string szData in m_sCfgList)
        {
            sDownloadInfo lIable = new sDownloadInfo();
            lIable.path = UnityNetWork.Instance.ResIPAddress + szData;
            string[] sArr = szData.Split('/');
            // The last path segment is kept and every case-sensitive ".unity3D" is removed, e.g.
            // "atlas/item1.unity3D" gives "item1".
            string sName = sArr[sArr.Length - 1].Replace(".unity3D", string.Empty);
            lIable.name = sName;
            // Marking config bundles as text makes ProcessDownLoaded read them as AssetBundles
            // holding a TextAsset.
            lIable.type = eDownloadResType.T_TextAsset;
            lIable.callback = new ProcessBarCallBack(ProcessDownLoaded);
            lstDownInfo.Add(lIable);
        }
        foreach (string szAtlas in m_sAtlasList)
        {
            sDownloadInfo lIable = new sDownloadInfo();
            lIable.path = UnityNetWork.Instance.ResIPAddress + szAtlas;
            string[] sArr = szAtlas.Split('/');
            string sName = sArr[sArr.Length - 1].Replace(".unity3D", string.Empty);
            lIable.name = sName;
            // Marking atlases as GameObjects makes ProcessDownLoaded pull a UIAtlas component from
            // them.
            lIable.type = eDownloadResType.T_GameObject;
            lIable.callback = new ProcessBarCallBack(ProcessDownLoaded);
            lstDownInfo.Add(lIable);
        }
        return lstDownInfo;
    }

    public void ProcessDownLoaded(string name, UnityEngine.Object obj,eDownloadResType type,byte byDownloadState)
    {
        // A failed download is logged and nothing is stored, so later lookups for that name find
        // nothing.
        if (obj == null)
        {
            Global.DebugLog("ProcessDownLoaded Error in :" + name);
            return;
        }
        Global.DebugLog("ProcessDownLoaded ................. :" + name);
        if (type == eDownloadResType.T_TextAsset)
        {
            AssetBundle lIable = obj as AssetBundle;
            // The TextAsset inside the bundle must have the same name as the download; its text is
            // passed on keyed by that name.
            TextAsset lText = lIable.Load(name, typeof(TextAsset)) as TextAsset;
            mObjNoDestory.LoadIable(name, lText.ToString());
        }else if (type == eDownloadResType.T_GameObject)
        {
            GameObject go = obj as GameObject;
            // A later atlas with the same GameObject name replaces the earlier entry.
            m_dicItemAtlas[go.name] = go.GetComponent<UIAtlas>();
            switch (name)
            {
                // Only this atlas sets a flag on UIManager; other atlases are just stored.
                case "techiconatlas":
                    UIManager.Instance.mbTechIconAtlas = true;
                    break;
            }
        }
    }


    public static LoadData Instance
    {
        get
        {
            if (m_self == null)
            {
                m_self = new LoadData();
                // Init runs only here, so the class-name map exists only on instances created
                // through Instance.
                m_self.Init();
            }
            return m_self;
        }
    }

    public void UDispose()
    {
        m_sCfgList.Clear();
        m_sAtlasList.Clear();
        m_sShipTypeName.Clear();
        m_dicItemAtlas.Clear();
        // The next Instance access builds a fresh object with refilled lists, but references still
        // held to this one see empty collections.
        m_self = null;
    }

    public UIAtlas GetAtlasByName(string szAtlasName)
    {
        if (m_dicItemAtlas.ContainsKey(szAtlasName))
        {
            return m_dicItemAtlas[szAtlasName];
        }
        // Returns null both for unknown names and for atlases that have not finished downloading.
        return null;
    }


    private void Init()
    {
        m_sShipTypeName = new Dictionary<int, string>();
        // Keys 0 to 5 map to display strings; flag bits in GetRoleLimitName use a separate
        // mapping.
        m_sShipTypeName[0] = "未知";
        m_sShipTypeName[1] = "骑士";
        m_sShipTypeName[2] = "战士";
        m_sShipTypeName[3] = "游侠";
        m_sShipTypeName[4] = "巫师";
        m_sShipTypeName[5] = "牧师";
    }

    public string GetRoleLimitName(int nlimit)
    {
        string result = string.Empty;
        // Bits are tested in the order 0x1, 0x2, 0x4, 0x10, 0x8, and output follows that order;
        // other bits are ignored. Each match adds a name and a space, then a newline ends the
        // string, so 0x0003 gives two names each followed by a space and then "\n", and 0 gives
        // just "\n".
        if ((nlimit & 0x0001) != 0)
        {
            result += "骑士 ";
        }
        if ((nlimit & 0x0002) != 0)
        {
            result += "战士 ";
        }
        if ((nlimit & 0x0004) != 0)
        {
            result += "游侠 ";
        }
        if ((nlimit & 0x0010) != 0)
        {
            result += "巫师 ";
        }
        if ((nlimit & 0x0008) != 0)
        {
            result += "牧师 ";
        }
        result += "\n";
        return result;
    }
    }
}
