/*
 * Singleton that switches maps. StartLoadMap chooses the scene and its music for the requested map
 * type, then DownloadLevel tears down the current scene through ReleaseCurScene and gives the
 * resources plus the scene bundle to DownLoadConfig. ProcessDownLoadedLevel starts an additive
 * async level load when the scene entry comes back. LoadedScene does the post-load work: it
 * rebuilds parallax layer data with SetMapLayers, ends the scene-change screen and starts dungeon
 * or city play. m_nCurMapID and m_eInitMapType are shared by the duplicate-load guard,
 * IsCurPlayerInCity and LoadedScene, and m_MapName ties a loaded level to the "<name>_info" object
 * that ReleaseCurScene later destroys.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace ObneTra

{
    public class SceneManager
    {
        public Dictionary<string, GameObject> m_dictPrefab = new Dictionary<string, GameObject>();    // 资源类的MAP
        public Dictionary<string, string> m_dictMapResFile = new Dictionary<string, string>();        // 场景文件列表
        private string m_strLevelName = string.Empty;
        private string m_strLevelInfoName = string.Empty;
        /// <summary>
        /// Holds local URLs of the extra resources from the last DownloadLevel call. It is cleared
        /// and refilled on every call, and the scene bundle itself is not added.
        /// </summary>
        public List<string> m_lstCurMapRes = new List<string>(); // 当前ＭＡＰ加载过的资源
        public const int m_nMaxSceneNum = 2000000000;

        // 变化的变量
        private int m_nCurMapID;                  // 当前ＭＡＰ的ＩＤ
        private eInitMapType m_eInitMapType;
        private int m_nLoadMapCounter = 1;
        private NoDestory mNoDestory;
        /// <summary>
        /// Set by ProcessDownLoadedLevel to the async additive load it starts. It is replaced on
        /// each new scene.
        /// </summary>
        public AsyncOperation m_LoadLevelRequest;
        //keep te map's name for DestroyObject use.
        private string m_MapName = string.Empty;

        private List<LayerInfo> mLayers;
        private bool m_bAndroidFirst = true;
        public Camera mMainCamera;
        private LayerInfo mMainLayer;
        private float mTileLayerZ;

        public bool mCanReConnecting = true;

        /// <summary>
        /// Private Constructor
        /// </summary>
        private SceneManager()
        {
            mLayers = new List<LayerInfo>();
            // Runs on the first read of Instance, so an object named "NoDestory" with that
            // component must already be in the scene at that moment.
            mNoDestory = GameObject.Find("NoDestory").GetComponent<NoDestory>();
        }
        //add more res to m_strResNameArray if needed.
        public static string[] m_strResNameArray = new string[] { "InitMapInfo", "FightInfo", "Blood", "Flame", "Ice" };
        private static SceneManager m_Instance = null;

        public List<LayerInfo> Layers
        {
            get
            {
                return mLayers;
            }
        }

        public LayerInfo MainLayer
        {
            get
            {
                return mMainLayer;
            }
        }

        public float TileLayerZ
        {
            get
            {
                return mTileLayerZ;
            }
        }

        public static SceneManager Instance
        {
            get
            {
                // Created lazily on first access, and the same instance is returned from then on.
                if (m_Instance == null) m_Instance = new SceneManager();
                return m_Instance;
            }
        }

        private bool m_bIsInitScene = false;

        public bool IsInitScene
        {
            set
            {
                m_bIsInitScene = value;
            }
            get
            {
                return m_bIsInitScene;
            }
        }

        public int CurMapID
        {
            get
            {
                return m_nCurMapID;
            }
            set
            {
                m_nCurMapID = value;
            }
        }

        public eInitMapType InitMapType
        {
            get
            {
                return m_eInitMapType;
            }
            set
            {
                m_eInitMapType = value;
            }
        }

        public void InitResGameObject()
        {
            // Each name is loaded from "Scene/<name>" under Resources and kept across level loads.
            // If Add throws, for example on a second call when the key already exists, the catch
            // skips that entry and keeps the existing one.
            foreach (var resName in m_strResNameArray)
            {
                GameObject prefab = null;
                prefab = Resources.Load("Scene/" + resName, typeof(GameObject)) as GameObject;
                try
                {
                    GameObject.DontDestroyOnLoad(prefab);
                    m_dictPrefab.Add(resName, prefab);
                }
                catch { }
            }
        }
        private void DownloadLevel(string name, List<sDownloadInfo> reslist)
        {
            // The old scene is torn down before the new download is queued, so its objects and
            // cached resources are gone before the new ones arrive.
            ReleaseCurScene();
            m_lstCurMapRes.Clear();
            if (reslist != null)
            {
                foreach (var kv in reslist)
                {
                    string strLocalURL = DownloadManager.Instance.GetLocalUrlFromUrl(kv.path);
                    m_lstCurMapRes.Add(strLocalURL);
                }
            }

            // The caller's entries come first and the scene bundle is appended last.
            List<sDownloadInfo> list = new List<sDownloadInfo>();
            if (reslist != null)
            {
                list.AddRange(reslist);
            }

            sDownloadInfo info = new sDownloadInfo();
            info.path = UnityNetWork.Instance.ResIPAddress + "map/" + name;
            // The ".unity3D" suffix is stripped, so "town.unity3D" becomes "town". That stripped
            // name is the one the callback receives for the level load.
            info.name = name.Replace(".unity3D", string.Empty);
            info.type = eDownloadResType.T_Scene;
            // Only the scene entry carries this callback. The other resources are fetched without
            // it.
            info.callback = ProcessDownLoadedLevel;
            list.Add(info);
            DownLoadConfig.LoadMapResource(list);
        }

        public void ProcessDownLoadedLevel(string name, UnityEngine.Object obj, eDownloadResType type, byte byDownloadState)
        {
            // Callbacks for non-scene downloads are ignored, so only the scene entry starts a
            // level load.
            if (type != eDownloadResType.T_Scene)
                return;

            // Loads additively, so objects that already exist stay until ReleaseCurScene destroys
            // them by name.
            m_LoadLevelRequest = Application.LoadLevelAdditiveAsync(name);
            m_MapName = name;
        }

        public bool IsValidMapID(int nMapID)
        {
            // The complement of IsSpecialMap. 10001 and 10002 are the two IDs rejected here.
            return (nMapID != 10001) && (nMapID != 10002);
        }

        public bool IsCurPlayerInCity()
        {
            // City maps count only for IDs 1 to 99. StartLoadMap also gives City maps with IDs of
            // 100 or more the dungeon music.
            if (m_eInitMapType == eInitMapType.City && m_nCurMapID > 0 && m_nCurMapID < 100)
                return true;
            return false;
        }

        /// <summary>
        /// Clears game-side actors and then destroys scene objects looked up by fixed names.
        /// Destroy takes effect at the end of the frame, so the finds above see the old objects.
        /// </summary>
        public void ReleaseCurScene()
        {
            GameClient.Instance.RemoveAllPlayers();
            GameClient.Instance.RemoveAllObjects();
            GameClient.Instance.RemoveAllFighters();
            GameObject objLayers = GameObject.Find("Layers");
            GameObject objLayer_Info = GameObject.Find("Layer_Info");
            GameObject objLayer_Tiles = GameObject.Find("Layer_Tiles");
            GameObject point = GameObject.Find("DungeonPoint");
            GameObject pointEx = GameObject.Find("DungeonPointEx");
            GameObject Music = GameObject.Find("Music");

            GameObject ZCamera = GameObject.Find("ZCamera");
            GameObject MainCamera = GameObject.Find("Main Camera");
            GameObject bloodbar = GameObject.Find("BloodBars");

            GameObject InitGame = GameObject.Find("InitGame");
            GameObject MobStartGame = GameObject.Find("MobStartGame");

            // Finds the info object of the previously loaded level through the name stored by
            // ProcessDownLoadedLevel. Before any load, m_MapName is empty and the name searched is
            // "_info".
            GameObject Info = GameObject.Find(m_MapName + "_info");

            if (objLayers != null)
                GameObject.Destroy(objLayers.gameObject);
            if (objLayer_Info != null)
                GameObject.Destroy(objLayer_Info.gameObject);
            if (objLayer_Tiles != null)
                GameObject.Destroy(objLayer_Tiles.gameObject);
            // Besides the object found by the name "Main Camera", whatever camera Camera.main
            // returns is destroyed too.
            if (Camera.main != null)
                GameObject.Destroy(Camera.main.gameObject);
            if (point != null)
                GameObject.Destroy(point.gameObject);
            if (pointEx != null)
                GameObject.Destroy(pointEx.gameObject);
            if (Info != null)
                GameObject.Destroy(Info.gameObject);
            if (ZCamera != null)
                GameObject.Destroy(ZCamera.gameObject);
            if (MainCamera != null)
                GameObject.Destroy(MainCamera.gameObject);
            if (bloodbar != null)
                GameObject.Destroy(bloodbar.gameObject);

            if (Music != null)
            {
                // GetComponentsInChildren also returns the root's own Transform, so the name check
                // keeps the "Music" object and removes only its children.
                Transform[] children = Music.GetComponentsInChildren<Transform>();
                foreach (var child in children)
                {
                    if (child.gameObject.name != "Music")
                        GameObject.Destroy(child.gameObject);
                }
            }

            if (null != InitGame)
            {
                // During a reconnect in the mbNewReConnect mode, InitGame is kept alive.
                if (!Global.mbNewReConnect)
                {
                    GameObject.Destroy(InitGame);
                }
            }
            if (null != MobStartGame)
            {
                // MobStartGame is removed only after the game resources are flagged as loaded.
                // LoadedScene sets that flag for non-zero maps.
                if (DownloadManager.Instance.m_bLoadingGameResOK)
                {
                    GameObject.Destroy(MobStartGame);
                }
            }
            bool clearMusic = true;
            DownloadManager.Instance.ClearResource(clearMusic);
            DungeonIcon.UnLoadAsset();
            UiBase ui = UIManager.Instance.getwindowui(UIManager.MAINUI_NAME);
            if (ui != null)
            {
                (ui as MobMainUi).TaskInfoChanged();
            }
        }

        /// <summary>
        /// Defaults to queuing the map request.
        /// </summary>
        public void StartLoadMap(int nMapID, eInitMapType type, List<sDownloadInfo> reslist)
        {
            StartLoadMap(nMapID, type, reslist, true);
        }

        public void StartLoadMap(int nMapID, eInitMapType type, List<sDownloadInfo> reslist, bool bAddQueue)
        {
            // Asking again for the map that is already current, with the same type, is rejected.
            // JJC requests and calls with bAddQueue false skip this check and can reload the same
            // map.
            if (type == m_eInitMapType && m_nCurMapID == nMapID && type != eInitMapType.JJC && bAddQueue)
            {
                Global.DebugLogWarning("StartLoadMap Invalid! nMapID=" + nMapID);
                return;
            }

            // Launch requests and unqueued calls bypass the map queue. Others append the ID unless
            // it equals the last queued one.
            if (type != eInitMapType.Launch && bAddQueue)
            {
                List<MapQueueInfo> mapQueue = GameClient.Instance.mMapQueue;

                if (mapQueue.Count > 0)
                {
                    if (mapQueue[mapQueue.Count - 1].mMapId != nMapID)
                    {
                        mapQueue.Add(new MapQueueInfo(nMapID, new List<MapPlayerInfo>()));
                    }
                }
                else mapQueue.Add(new MapQueueInfo(nMapID, new List<MapPlayerInfo>()));

                // With more than one queued entry, an earlier load is still pending, so this call
                // only queues. For example, a queue of [5] that receives 7 becomes [5, 7] and
                // returns without loading.
                if (mapQueue.Count > 1)
                {
                    return;
                }
            }

            MobNoticeUI.matchinfoList.Clear();
            MobNoticeUI.matchParamList.Clear();
            UIManager.Instance.CloseUi("MobNoticeUI");
            MobMainUi mainUi = UIManager.Instance.getwindowui(UIManager.MAINUI_NAME) as MobMainUi;
            if (mainUi != null && mainUi.mGogo.active)
            {
                mainUi.mGogo.SetActiveRecursively(false);
            }
            // Special IDs 10001 and 10002 skip the scene-change screen here. LoadedScene ends it
            // for them with RealEndScene instead.
            if (IsValidMapID(nMapID))
            {
                ChangeSceneMgr.Instance.StartNewScene("MapID:" + nMapID);
            }
            m_eInitMapType = type;
            switch (m_eInitMapType)
            {
                case eInitMapType.CreatRole:
                    {
                        m_strLevelName = "lh_SelRoleScene";
                        m_strLevelInfoName = string.Empty;
                        UIManager.Instance.HideAllOpenedUi();
                        UIManager.Instance.OpenUi(UIManager.CreateRole_Name, true);
                        // CreatRole sets a level name but starts no download.
                        ChangeSceneMgr.Instance.StartNewScene("Create....");
                    }
                    break;

                case eInitMapType.City:
                    {
                        // An ID missing from the table returns here, before m_nCurMapID is
                        // updated, so the current ID stays the same.
                        if (!MapTable.Instance.mMaps.ContainsKey(nMapID)) return;

                        m_strLevelName = MapTable.Instance.mMaps[nMapID].mSceneUrl;
                        m_strLevelInfoName = MapTable.Instance.mMaps[nMapID].mSceneInfoUrl;
                        if (reslist == null)
                            reslist = new List<sDownloadInfo>();
                        List<sDownloadInfo> list = null;
                        // Maps under 100 are towns. Their fight banners and fight fonts are
                        // destroyed, and the town music is used.
                        if (nMapID >= 100)
                        {
                            list = MusicManager.Instance.GetMusicRes(MusicType.MusicType_Dungeon);
                        }
                        else
                        {
                            GameClient.Instance.MyDungeon.m_FightRender.DestoryChangeBan();
                            GameClient.Instance.MyDungeon.m_FightRender.DestoryFightFont();
                            list = MusicManager.Instance.GetMusicRes(MusicType.MusicType_City);
                        }
                        // Music entries go to the front of the list. The caller's own list object
                        // receives them when it is not null.
                        reslist.InsertRange(0, list);
                        DownloadLevel(m_strLevelName, reslist);
                    }
                    break;
                case eInitMapType.Dungeon:
                    {
                        if (!DungeonTable.Instance.mDungeons.ContainsKey(nMapID)) return;

                        m_strLevelName = DungeonTable.Instance.mDungeons[nMapID].mSceneUrl;
                        m_strLevelInfoName = DungeonTable.Instance.mDungeons[nMapID].mSceneInfoUrl;
                        if (reslist == null)
                            reslist = new List<sDownloadInfo>();
                        List<sDownloadInfo> list = MusicManager.Instance.GetMusicRes(MusicType.MusicType_Dungeon);
                        reslist.InsertRange(0, list);
                        DownloadLevel(m_strLevelName, reslist);
                    }
                    break;
                case eInitMapType.JJC:
                    {
                        if (!DungeonTable.Instance.mDungeons.ContainsKey(nMapID)) return;

                        m_strLevelName = DungeonTable.Instance.mDungeons[nMapID].mSceneUrl;
                        m_strLevelInfoName = DungeonTable.Instance.mDungeons[nMapID].mSceneInfoUrl;
                        if (reslist == null)
                            reslist = new List<sDownloadInfo>();
                        List<sDownloadInfo> list = MusicManager.Instance.GetMusicRes(MusicType.MusicType_Battle);
                        reslist.InsertRange(0, list);
                        DownloadLevel(m_strLevelName, reslist);
                    }
                    break;
            }
            // Reached for every type except a failed table lookup, including Launch and CreatRole.
            m_nCurMapID = nMapID;
        }

        /// <summary>
        ///  特殊场景 登陆界面，建立角色界面，和将其删除之前的初始化界面
        /// </summary>
        /// <param name="nCurMapID"></param>
        /// <returns></returns>
        private bool IsSpecialMap(int nCurMapID)
        {
            if (nCurMapID == 10001 || nCurMapID == 10002)
                return true;
            return false;
        }

        public void SetMapLayers()
        {
            // Layer data is rebuilt from scratch. mMainLayer stays null unless a valid "TileLayer"
            // marker is found below.
            mLayers.Clear();
            mMainLayer = null;
            GameObject layers = GameObject.Find("Layers");
            GameObject layer_info = GameObject.Find("Layer_Info");
            int mainLayerIndex = -1;
            if (layers != null && layer_info != null)
            {
                Transform[] children = layer_info.GetComponentsInChildren<Transform>();
                foreach (var child in children)
                {
                    // Child names encode layer data. "Layer_2_1024_768" gives index 2, width 1024
                    // and height 768. "TileLayer_1" selects the main layer. int.Parse throws on a
                    // part that is not a number.
                    string[] datas = child.name.Split('_');
                    if (datas.Length <= 0) continue;
                    switch (datas[0])
                    {
                        case "Layer":
                            if (datas.Length == 4)
                            {
                                LayerInfo info = new LayerInfo();
                                info.mIndex = int.Parse(datas[1]);
                                info.mWidth = int.Parse(datas[2]);
                                info.mHeight = int.Parse(datas[3]);
                                // The parsed index locates the matching object under "Layers".
                                // Entries without a matching object are dropped.
                                info.mLayer = GameObject.Find("Layers/Layer_" + info.mIndex.ToString());
                                if (info.mIndex == 0 && info.mLayer != null)
                                {
                                    // Only the index-0 background layer is scaled by
                                    // Global.LayerZoom.
                                    info.mLayer.transform.localScale *= Global.LayerZoom;
                                }
                                if (info.mLayer != null)
                                    mLayers.Add(info);
                            }
                            break;
                        case "TileLayer":
                            mainLayerIndex = int.Parse(datas[1]);
                            break;
                    }
                }
                // The TileLayer number is a position in mLayers (the order in which layers were
                // added), not a parsed mIndex.
                if (mainLayerIndex >= 0 && mainLayerIndex < mLayers.Count)
                {
                    mMainLayer = mLayers[mainLayerIndex];
                    foreach (var layer in mLayers)
                    {
                        // Speed scales are measured relative to the main layer. A layer as wide as
                        // the main one gets 0, and the vertical scale is doubled.
                        layer.mHSpeedScale = -(layer.mWidth / mMainLayer.mWidth - 1.0f);
                        layer.mVSpeedScale = -(layer.mHeight / mMainLayer.mHeight - 1.0f) * 2.0f;
                    }

                    // Each layer index is spaced 100 units apart in depth. Main index 2 gives 2 *
                    // -100 - 40 = -240.
                    mTileLayerZ = mainLayerIndex * -100.0f - 40;
                }
            }
        }

        /// <summary>
        /// Relies on Layers having been filled by SetMapLayers. Entries in Layers always have a
        /// non-null mLayer.
        /// </summary>
        public void SetBgLayer(Camera cam)
        {
            float fWidth = Global.screenWidth / 2f;
            float fHeight = Global.screenHeight / 2f;
            foreach (var layer in Layers)
            {
                if (layer.mIndex == 0)
                {
                    // Starts half a screen below and left of the camera and keeps the layer's own
                    // depth.
                    Vector3 vPos = cam.transform.position - new Vector3(fWidth, fHeight, 0);
                    vPos.z = layer.mLayer.transform.position.z;
                    exSprite but = layer.mLayer.GetComponentInChildren<exSprite>();
                    if (but != null)
                    {
                        vPos.x -= but.width / 2.0f;
                        // Shifts left by half the sprite width and down by half its height less
                        // 150. A height of 400 lowers y by 50.
                        vPos.y -= but.height / 2.0f - 150;
                    }
                    layer.mLayer.transform.position = vPos;
                    // Only the first layer with index 0 is positioned.
                    break;
                }
            }
        }

        public void LoadedScene()
        {
            if (Application.loadedLevel == 3) return;

            // Reconnecting is re-enabled before the early returns below, so it happens even when
            // the rest is skipped.
            mCanReConnecting = true;
            if (!Global.mbNewReConnect && Global.isReconnected) return;

            // For the login and role-creation maps, the scene-change screen is closed and no
            // further setup is done.
            if (IsSpecialMap(m_nCurMapID))
            {
                ChangeSceneMgr.Instance.RealEndScene();
                return;
            }
            // Map ID 0 leaves the game-resource flag and MobStartGame untouched.
            if (m_nCurMapID != 0)
            {
                DownloadManager.Instance.m_bLoadingGameResOK = true;
                GameObject MobStartGame = GameObject.Find("MobStartGame");
                if (null != MobStartGame)
                {
                    GameObject.Destroy(MobStartGame);
                }
            }

            GameObject MainCamera = GameObject.Find("Main Camera");
            if (null != MainCamera)
            {
                mMainCamera = MainCamera.GetComponent<Camera>();
            }
            else
            {
                mMainCamera = null;
            }
            if (mMainCamera != null)
            {
                Global.DebugLogWarning("snp3r mMainCamera position:" + mMainCamera.transform.position);
            }

            // Layer data is rebuilt before the scene-change screen ends and before play starts, so
            // later users of Layers see the new map.
            SetMapLayers();
            ChangeSceneMgr.Instance.EndNewScene();

            if (GameClient.Instance.MyDungeon.IsDungeon)
            {
                GameClient.Instance.MyDungeon.ResOverStartDungeon();
            }
            else
            {
                bool isCityMap = false;

                if (m_eInitMapType == eInitMapType.City)
                {
                    isCityMap = true;
                    BossFight fight = GameClient.Instance.m_curBossFight;
                    if (null != fight)
                    {
                        fight.LoadMapOver();
                    }
                }
                GameClient.Instance.MyDungeon.m_FightRender.ResourceReadyForPlay(isCityMap);
            }
            UIManager.Instance.OpenUi(UIManager.MAINUI_NAME, true);

            GameClient.Instance.onMapLoaded();

            LinkTextParser.SetDelayCounter(20);
            // Resources are unloaded on the first call (once mNoDestory exists) and then every
            // sixth call. The counter resets to 0 and is incremented to 1, reaches 6 after five
            // more loads, and unloads again.
            if (m_nLoadMapCounter % 10 == 6 || m_bAndroidFirst)
            {
                if (mNoDestory != null)
                {
                    mNoDestory.UnLoadResource();
                    m_bAndroidFirst = false;
                }
                m_nLoadMapCounter = 0;
            }
            m_nLoadMapCounter++;
            GuidProcesser.instance.PostEvent(GuidProcesser.GuidEventType.map_entered, string.Empty, null);
        }

        /// <summary>
        /// 供Login界面在显示mask前调用，以释放mask显示前被预加载的场景相关的资源
        /// </summary>
        public void UnLoadResource()
        {
            // Unlike the periodic unload in LoadedScene, this calls mNoDestory without a null
            // check.
            mNoDestory.UnLoadResource();
        }

    }
}
