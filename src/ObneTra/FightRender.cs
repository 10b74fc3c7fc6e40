/*
 * Builds and plays a fight replay from a server FightResult by turning its records into an ordered
 * queue of CAniPlay steps and running that queue one step at a time. StartPlay either starts at
 * once (a dungeon fight on the current dungeon map, or a boss fight) or caches the result and
 * hands a download list to SceneManager.StartLoadMap; ResourceReadyForPlay then arms a 40-call
 * countdown that Update turns into __StartPlay. __StartPlay resets the fight data, opens the tips
 * UI, and either lets the change-ban panel call realStartPlay through its ready event or calls it
 * directly. realStartPlay picks a fight camera, spawns the fighters into m_RoleObjDict, fills
 * m_AniPlayLst through AddVideoInfo, swaps cameras and enters ef_Fighting. Update plays the queue
 * head until it reports it is over, then releases and removes it. When the queue is empty, Update
 * either shows a result message box once or tears the fight down, restores the main camera and
 * fires the callbacks.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


namespace ObneTra
{
    /// <summary>
    /// A plain class with no base type, so Unity never calls its Update; the owner has to call
    /// Update every frame for the countdown and the queue to advance.
    /// </summary>
    public class FightRender
    {
        /// <summary>
        /// Set to Time.time by realStartPlay; Update waits until more than 0.5 seconds have passed
        /// since then before it touches the queue.
        /// </summary>
        public float m_fStartTime;
        /// <summary>
        /// Parent object for every blood bar, created once by InitFightRole and kept across fights;
        /// AddOneFighter parents each new bar under it.
        /// </summary>
        private GameObject m_BloodBars;
        /// <summary>
        /// Filled by AddFightTips when the tips UI opens; AddOneFighter hands it to every fighter's
        /// MobActorTipsShow, so the tips UI has to be opened before fighters are spawned.
        /// </summary>
        public InitMobFightTips m_MobFightTips;
        /// <summary>
        /// Chosen by StartPlay; it decides whether a result box is shown, how the enemy blood bars
        /// start in boss fights, and when the callback fires. Update resets it to T_None at
        /// teardown.
        /// </summary>
        public eFightType m_curFightType = eFightType.T_None;
        private Camera mMainCamera;
        /// <summary>
        /// Moves from ef_nothing to ef_Prepare in __StartPlay, to ef_Fighting in realStartPlay, and
        /// back to ef_nothing in Update once the queue is empty and no result box is pending.
        /// </summary>
        private enFightState m_FightState = enFightState.ef_nothing;
        /// <summary>
        /// The result being played. Every translation method reads role jobs, names and role counts
        /// from it, so it must be set (by InitFightData) before realStartPlay runs.
        /// </summary>
        private FightResult m_curActionResult;
        /// <summary>
        /// Holds a result only while a map is loading. When it is non-null, ResourceReadyForPlay
        /// arms the start countdown; it is cleared on a city map and when the fight ends through
        /// FightChange(false).
        /// </summary>
        private FightResult m_CacheActionResult;

        /// <summary>
        /// The last result passed to StartPlay; ProcessBoxCallBack replays it when the player picks
        /// the second button of the result box.
        /// </summary>
        public FightResult m_tmpActionResult;

        /// <summary>
        /// Camera slot layouts. ResourceReadyForPlay clears the list and adds at most one entry,
        /// for the first camera named ZCamera.
        /// </summary>
        private List<sFightPosInfo> m_lstFCameras = new List<sFightPosInfo>();
        private InitMobFightFont mFightFont;
        private InitMobChangeBan2 mChangeBan;
        /// <summary>
        /// Ordered playback queue. Every Add* helper appends one step, and Update consumes the list
        /// from index 0.
        /// </summary>
        private List<CAniPlay> m_AniPlayLst = new List<CAniPlay>();
        /// <summary>
        /// Keyed by the role's index in mRoles: source roles come first, then destination roles.
        /// FightRecordOneTarget.mSrcIndex and mDstIndex are looked up here, so every record index
        /// needs a spawned fighter.
        /// </summary>
        private Dictionary<int, sFightRoleInfo> m_RoleObjDict = new Dictionary<int, sFightRoleInfo>();
        /// <summary>
        /// Set by realStartPlay. GetPosition, GetRotation, the font helpers and the camera shake
        /// all read it, so queue building has to come after the camera has been chosen.
        /// </summary>
        private sFightPosInfo m_curFightPos;
        /// <summary>
        /// Receives the key "Fight" and true when a fight starts or false when it ends; see
        /// FightChange and the end of Update for when each call is made.
        /// </summary>
        private ProcessFightCallBack m_CallBack;

        public enum enFightState
        {
            ef_nothing = 0,
            ef_Prepare,
            ef_Fighting,
        };

        /// <summary>
        /// Init also clears the camera list and the playing state, so a new instance starts in
        /// ef_nothing with no fight camera.
        /// </summary>
        public FightRender()
        {
            Init();
        }

        /// <summary>
        /// Downloaded under "ui/" by LoadFightCommonRes; InitFightFont and InitChangeBan later read
        /// the first two from the local cache under the same "ui/" names.
        /// </summary>
        public static string[] m_uiResArray = { "MobFightFont2.unity3D", "MobChangeBan2.unity3D", "NpcDlg.unity3D" };

        /// <summary>
        /// Downloaded under "effect/"; AddOneFighter reads both back from the local cache, the
        /// first for the blood bar and the second for the morale aura.
        /// </summary>
        public static string[] m_effectResArray = { "BloodBar.unity3D", "Effects_03_37317.unity3D" };

        public Camera MainCamera
        {
            set
            {
                mMainCamera = value;
            }
            get
            {
                return mMainCamera;
            }
        }

        public enFightState FightState
        {
            get
            {
                return m_FightState;
            }
            set
            {
                m_FightState = value;
            }
        }

        /// <summary>
        /// Creates the damage-font object only once. If the prefab is not in the local cache,
        /// mFightFont stays null and the font steps queued later receive null.
        /// </summary>
        public void InitFightFont()
        {
            if (mFightFont == null)
            {
                string tmpResName = "MobFightFont2.unity3D";
                UnityEngine.Object tmpObject = (UnityEngine.Object)DownloadManager.Instance.GetLocalResource("ui/" + tmpResName);
                if (tmpObject != null)
                {
                    GameObject tmpInstObj = UnityEngine.Object.Instantiate(tmpObject) as GameObject;
                    if (tmpInstObj != null)
                    {
                        tmpInstObj.name = tmpResName;
                        // The component is added at runtime here, whereas InitChangeBan expects
                        // its prefab to carry InitMobChangeBan2 already.
                        mFightFont = tmpInstObj.AddComponent<InitMobFightFont>();
                    }
                }
            }
        }
        /// <summary>
        /// Destroys the whole instantiated object and clears the field, so the next InitFightFont
        /// builds a fresh one.
        /// </summary>
        public void DestoryFightFont()
        {
            if (mFightFont != null)
            {
                UnityEngine.Object.Destroy(mFightFont.gameObject);
                mFightFont = null;
            }
        }

        /// <summary>
        /// Builds the change-ban panel once and marks it DontDestroyOnLoad, so it stays alive
        /// across the map load that StartPlay may trigger.
        /// </summary>
        public void InitChangeBan()
        {
            if (mChangeBan == null)
            {
                UnityEngine.Object tmpObject = (UnityEngine.Object)DownloadManager.Instance.GetLocalResource("ui/MobChangeBan2.unity3D");
                if (tmpObject != null)
                {
                    GameObject tmpGameObject = UnityEngine.Object.Instantiate(tmpObject) as GameObject;
                    if (tmpGameObject != null)
                    {
                        UnityEngine.Object.DontDestroyOnLoad(tmpGameObject);
                        tmpGameObject.name = "MobChangeBan2";
                        // GetComponent only finds a component that the prefab itself already
                        // contains.
                        mChangeBan = tmpGameObject.GetComponent<InitMobChangeBan2>();
                        mChangeBan.Init();
                        // Because the panel is created only once, realStartPlay is subscribed only
                        // once. After __StartPlay calls RandomBan, the panel raising mReadyEvent
                        // is what continues the fight.
                        mChangeBan.mReadyEvent += realStartPlay;
                    }
                }
            }
        }

        /// <summary>
        /// After this, the next InitChangeBan creates a new panel and subscribes realStartPlay
        /// again.
        /// </summary>
        public void DestoryChangeBan()
        {
            if (mChangeBan != null)
            {
                UnityEngine.Object.Destroy(mChangeBan.gameObject);
                mChangeBan = null;
            }
        }

        /// <summary>
        /// Returns slot nPos (0 to 8) of one side, pushed 20 units along x: left slots move +20 and
        /// right slots move -20. For example, left slot 4 at (100, 50, 0) becomes (120, 50, 0). Any
        /// nPos outside 0 to 8 throws, because each array has nine entries.
        /// </summary>
        public Vector3 GetPosition(bool bLeft, int nPos)
        {
            if (bLeft)
            {
                Vector3 vOffset = new Vector3(20.0f, 0.0f, 0.0f);
                return m_curFightPos.vLeftPos[nPos] + vOffset;
            }
            else
            {
                Vector3 vOffset = new Vector3(-20.0f, 0.0f, 0.0f);
                return m_curFightPos.vRightPos[nPos] + vOffset;
            }
        }

        /// <summary>
        /// Only slot 0's rotation is used, so every fighter on a side gets the same facing whatever
        /// its slot.
        /// </summary>
        public Quaternion GetRotation(bool bLeft)
        {
            if (bLeft)
            {
                return m_curFightPos.vLeftRot[0];
            }
            else
            {
                return m_curFightPos.vRightRot[0];
            }
        }

        /// <summary>
        /// Resets the camera list, the state and the shown result. The queue, the role dictionary
        /// and the cached results are left as they are.
        /// </summary>
        public void Init()
        {
            mShowingFightResult = null;
            mMainCamera = null;
            m_FightState = enFightState.ef_nothing;
            m_curActionResult = null;
            m_lstFCameras.Clear();
        }

        public void ClearFightCamera()
        {
            m_lstFCameras.Clear();
        }

        /// <summary>
        /// Disables the camera and reads nine slots from children named "0" to "8" under its "left"
        /// and "right" children. A missing child makes FindChild return null, and the position read
        /// then throws.
        /// </summary>
        public void AddFightCamera(Camera cam)
        {
            cam.enabled = false;
            Transform tmpLeftPose = cam.transform.FindChild("left");
            Transform tmpRightPose = cam.transform.FindChild("right");

            sFightPosInfo info = new sFightPosInfo();
            info.cam = cam;
            info.vLeftPos = new Vector3[9];
            info.vLeftRot = new Quaternion[9];
            info.vRightPos = new Vector3[9];
            info.vRightRot = new Quaternion[9];
            // The nine slots are treated as a 3x3 grid with slot 4 at the centre left unchanged.
            // Slots 0 to 2 move up 20 and slots 6 to 8 move down 20. Slots 0, 3 and 6 move along
            // Vector3.left (-x) and slots 2, 5 and 8 along -Vector3.left (+x). For example, slot 0
            // at (0,0,0) becomes (-20,20,0) and slot 8 becomes (20,-20,0).
            int xOff = 20;

            for (int i = 0; i < 9; i++)
            {
                info.vLeftPos[i] = tmpLeftPose.FindChild(i.ToString()).position;
                info.vRightPos[i] = tmpRightPose.FindChild(i.ToString()).position;

                if (i == 0)
                {
                    info.vLeftPos[i] += (Vector3.up * xOff + Vector3.left * xOff);
                    info.vRightPos[i] += (Vector3.up * xOff + Vector3.left * xOff);
                }
                else if (i == 1)
                {
                    info.vLeftPos[i] += Vector3.up * xOff;
                    info.vRightPos[i] += Vector3.up * xOff;
                }
                else if (i == 2)
                {
                    info.vLeftPos[i] += Vector3.up * xOff + -Vector3.left * xOff;
                    info.vRightPos[i] += Vector3.up * xOff + -Vector3.left * xOff;
                }
                else if (i == 3)
                {
                    info.vLeftPos[i] += Vector3.left * xOff;
                    info.vRightPos[i] += Vector3.left * xOff;
                }
                else if (i == 5)
                {
                    info.vLeftPos[i] += -Vector3.left * xOff;
                    info.vRightPos[i] += -Vector3.left * xOff;
                }
                else if (i == 6)
                {
                    info.vLeftPos[i] += -Vector3.up * xOff + Vector3.left * xOff;
                    info.vRightPos[i] += -Vector3.up * xOff + Vector3.left * xOff;
                }
                else if (i == 7)
                {
                    info.vLeftPos[i] += -Vector3.up * xOff;
                    info.vRightPos[i] += -Vector3.up * xOff;
                }
                else if (i == 8)
                {
                    info.vLeftPos[i] += -Vector3.up * xOff + -Vector3.left * xOff;
                    info.vRightPos[i] += -Vector3.up * xOff + -Vector3.left * xOff;
                }

                // Rotations come straight from the children; the 20-unit spread only affects
                // positions.
                info.vLeftRot[i] = tmpLeftPose.FindChild(i.ToString()).rotation;
                info.vRightRot[i] = tmpRightPose.FindChild(i.ToString()).rotation;
            }

            m_lstFCameras.Add(info);
        }

        private void AddFightTips()
        {
            m_MobFightTips = UIManager.Instance.OpenUi("MobFightTips", true) as InitMobFightTips;
        }

        /// <summary>
        /// Continues the start, either from the change-ban ready event or directly from
        /// __StartPlay. The order matters: the camera is picked first because spawn positions read
        /// it, fighters are spawned before AddVideoInfo because queue building looks them up, and
        /// the camera swap comes after both.
        /// </summary>
        private void realStartPlay()
        {
            m_curFightPos = m_lstFCameras[UnityEngine.Random.Range(0, m_lstFCameras.Count - 1)];

            UIManager.Instance.CloseUi("MobFightTips");
            // Fills m_RoleObjDict with spawned fighters; the return value is not checked here.
            InitFightRole();

            AddVideoInfo();
            // Boss fights skip the result box, so once the queue drains Update goes straight to
            // teardown, where FightOver runs.
            if (m_curFightType == eFightType.T_BossFight)
            {
                MessageBoxManager.Instance.mShowFightResult = false;
            }
            else
            {
                MessageBoxManager.Instance.mShowFightResult = true;
            }
            // Clearing the shown flag lets Update show the result box exactly once for this fight.
            MessageBoxManager.Instance.mShowedFightResult = false;

            FightChange(true);

            SceneManager.Instance.SetBgLayer(m_curFightPos.cam);

            // The transition object under the main camera is moved under the fight camera and
            // given its field of view and depth, so the switch effect renders through the camera
            // that takes over.
            Transform tmpSceneswitchTrans = mMainCamera.transform.FindChild("sceneswitch");
            if (tmpSceneswitchTrans != null)
            {
                tmpSceneswitchTrans.parent = m_curFightPos.cam.transform;
                alphaFromTexture tmpAlphaFromTexture = tmpSceneswitchTrans.gameObject.GetComponent<alphaFromTexture>();
                Camera tmpCam = tmpSceneswitchTrans.gameObject.GetComponent<Camera>();
                tmpCam.fieldOfView = m_curFightPos.cam.fieldOfView;               
                tmpAlphaFromTexture.StartSwitch();
                tmpCam.depth = m_curFightPos.cam.depth;
            }

            // Entering ef_Fighting together with the start time begins the 0.5 second delay before
            // Update plays the first queued step.
            m_FightState = enFightState.ef_Fighting;
            m_fStartTime = Time.time;

            UIManager.Instance.OpenUi("MobFightClose", true);
        }

        /// <summary>
        /// Shared start path for StartPlay, the countdown in Update and the replay button. It
        /// replaces the current result, sets ef_Prepare and opens the tips UI before any fighter is
        /// spawned. Without a change-ban panel it continues synchronously.
        /// </summary>
        private void __StartPlay(FightResult actionResult)
        {
            InitChangeBan();

            InitFightData(actionResult);

            m_FightState = enFightState.ef_Prepare;
            AddFightTips();
            if (mChangeBan != null)
            {
                mChangeBan.RandomBan();
            }
            else
            {
                realStartPlay();
            }
        }

        /// <summary>
        /// Builds the download list in a fixed order: the UI prefabs, the effect prefabs, then
        /// FightEffectMag's base effects. Each path is ResIPAddress plus the folder plus the file
        /// name, the entry name is the bare file name, and no callback is set.
        /// </summary>
        public List<sDownloadInfo> LoadFightCommonRes()
        {
            List<sDownloadInfo> tmpRet = new List<sDownloadInfo>();

            sDownloadInfo info = new sDownloadInfo();

            foreach (string name in m_uiResArray)
            {
                info = new sDownloadInfo();
                info.path = UnityNetWork.Instance.ResIPAddress + "ui/" + name;
                info.name = name;
                info.type = eDownloadResType.T_GameObject;
                info.callback = null;
                tmpRet.Add(info);
            }

            foreach (string name in m_effectResArray)
            {
                info = new sDownloadInfo();
                info.path = UnityNetWork.Instance.ResIPAddress + "effect/" + name;
                info.name = name;
                info.type = eDownloadResType.T_GameObject;
                info.callback = null;
                tmpRet.Add(info);
            }

            List<sDownloadInfo> tmpList = FightEffectMag.Instance.InitBaseEffect();
            tmpRet.AddRange(tmpList);

            return tmpRet;
        }

        /// <summary>
        /// Public entry point. It hides the main UI's mGogo object, records the callback, the
        /// result and the fight type, then chooses between starting at once and loading a map
        /// first.
        /// </summary>
        public void StartPlay(FightResult actionResult, ProcessFightCallBack callback, int uMapID, eFightType fightType)
        {
            MobMainUi tmpMainUi = UIManager.Instance.getwindowui(UIManager.MAINUI_NAME) as MobMainUi;
            if (tmpMainUi != null && tmpMainUi.mGogo.active)
            {
                tmpMainUi.mGogo.SetActiveRecursively(false);
            }

            m_CallBack = callback;

            m_tmpActionResult = actionResult;
            // Cleared first so that a result left over from an earlier load cannot arm the
            // countdown for this fight.
            m_CacheActionResult = null;
            m_curFightType = fightType;



            // These two cases start without any map load or download; every other case goes
            // through SceneManager with a full resource list.
            if (fightType == eFightType.T_Dungeon && GameClient.Instance.MyDungeon.IsDungeon && uMapID == GameClient.Instance.MyDungeon.CurDungeonID)
            {
                __StartPlay(actionResult);
            }
            else if (fightType == eFightType.T_BossFight)
            {
                __StartPlay(actionResult);
            }
            else
            {
                // Cached so that ResourceReadyForPlay knows a fight is waiting once the map is
                // ready.
                m_CacheActionResult = actionResult;
                // 请求资源
                List<sDownloadInfo> tmpRet = new List<sDownloadInfo>();

                List<sDownloadInfo> tmpCommonList = LoadFightCommonRes();
                tmpRet.AddRange(tmpCommonList);

                List<sDownloadInfo> tmpRoleRes = GameClient.Instance.MyPlayer.InitRoles();
                tmpRet.AddRange(tmpRoleRes);

                // Keeps skill effect downloads to one request per skill ID per fight. Paths
                // gathered from different skills are not de-duplicated against each other.
                List<int> tmpSkillIDList = new List<int>();
                List<string> tmpStateRes = new List<string>();
                // 添加角色模型
                for (int i = 0; i < m_CacheActionResult.mRoles.Count; i++)
                {
                    FightRoleInfo role = m_CacheActionResult.mRoles[i];
                    // mRoles holds the source roles first. With mSrcRoleNum 3, indices 0 to 2 are
                    // the left side and 3 onward the right side.
                    bool bLeft = (i < m_CacheActionResult.mSrcRoleNum);

                    // A role whose mID is not in RoleTable adds neither a model nor skill effects
                    // to the download list.
                    if (RoleTable.Instance.mRoleInfo.ContainsKey(role.mID))
                    {
                        // 技能特效下载
                        int nSkillID = role.mSkillID;
                        // A skill ID of -1 means the role has no skill; OneTargetAttack uses the
                        // same value to mean a normal attack.
                        if (nSkillID != -1 && !tmpSkillIDList.Contains(nSkillID))
                        {
                            List<string> tmpList = FightEffectMag.Instance.InitSkill(role.mSkillID, (int)role.mJob);
                            foreach (string path in tmpList)
                            {
                                tmpStateRes.Add(path);
                            }

                            List<string> tmpStatePath = FightEffectMag.Instance.InitState(role.mSkillID);
                            if (tmpStatePath != null)
                            {
                                foreach (string path in tmpStatePath)
                                {
                                    tmpStateRes.Add(path);
                                }
                            }
                            tmpSkillIDList.Add(nSkillID);
                        }

                        // 如果是玩家本人的话，那么就需要特殊处理
                        string modelPath = RoleTable.Instance.mRoleInfo[role.mID].mModelUrl;
                        sDownloadInfo info = new sDownloadInfo();

                        // An mID of 0 marks a character whose model depends on equipment. The
                        // first item at mPosition 1 supplies the cloth ID, and
                        // changeClothIDToLevel, wrap ID, job and gender give the model path; with
                        // no such item the cloth ID stays 0. Other roles use the table's model
                        // URL.
                        if (role.mID == 0)
                        {
                            // MainPlayer
                            string modelResPath = String.Empty;

                            int clothID = 0;

                            List<FightEquipment> tmpEquipments = null;
                            // Each side's equipment list comes from the result, chosen by which
                            // side the role is on.
                            if (bLeft)
                            {
                                tmpEquipments = m_CacheActionResult.mSrcEquipments;
                            }
                            else
                            {
                                tmpEquipments = m_CacheActionResult.mDstEquipments;
                            }

                            foreach (FightEquipment tmpEquip in tmpEquipments)
                            {
                                if (tmpEquip.mPosition == 1)            // 黑暗铠甲（原衣服）
                                {
                                    clothID = tmpEquip.mID;
                                    break;
                                }
                            }

                            modelResPath = Global.getModelResPath(role.mWrapID, (int)role.mJob, role.mGender, GameClient.Instance.changeClothIDToLevel(clothID));

                            // An empty path means nothing is requested for this role's model.
                            if (modelResPath != String.Empty)
                            {
                                info.path = UnityNetWork.Instance.ResIPAddress + modelResPath;
                                Global.DebugLog("JJC MainRole modelUrl -->" + modelResPath);
                                info.name = modelResPath;
                                info.type = eDownloadResType.T_GameObject;
                                info.callback = new ProcessBarCallBack(ProcessDownLoaded);
                                tmpRet.Add(info);
                            }
                        }
                        else
                        {
                            info.path = UnityNetWork.Instance.ResIPAddress + modelPath;
                            info.name = modelPath;
                            info.type = eDownloadResType.T_GameObject;
                            info.callback = new ProcessBarCallBack(ProcessDownLoaded);
                            tmpRet.Add(info);
                        }
                    }
                }

                // Skill and state effect paths are added after all models, each with the same
                // download callback as the models.
                foreach (string path in tmpStateRes)
                {
                    sDownloadInfo info = new sDownloadInfo();
                    info.path = UnityNetWork.Instance.ResIPAddress + path; ;
                    info.name = path;
                    info.type = eDownloadResType.T_GameObject;
                    info.callback = new ProcessBarCallBack(ProcessDownLoaded);
                    tmpRet.Add(info);
                }

                // The map ID and the whole list go to the JJC map load; playback for this path
                // resumes through ResourceReadyForPlay.
                SceneManager.Instance.StartLoadMap(uMapID, eInitMapType.JJC, tmpRet);
            }
        }

        public void ProcessDownLoaded(string name, UnityEngine.Object obj, eDownloadResType type, byte byDownloadState)
        {
        }

        /// <summary>
        /// Called once a map is ready. It registers the first ZCamera and turns on the fight camera
        /// for a fight map or the main camera for a city map. On a fight map it builds the damage
        /// font and, if a result is cached, arms the start countdown. On a city map it drops the
        /// cached result.
        /// </summary>
        public void ResourceReadyForPlay(bool bCity)
        {
            ClearFightCamera();
            foreach (Camera cam in Camera.allCameras)
            {
                if (cam.name == "ZCamera")
                {
                    AddFightCamera(cam);
                    cam.enabled = !bCity;
                    break;
                }
            }
            // The (bool) cast uses UnityEngine.Object's implicit conversion, which is false for a
            // null or destroyed camera.
            mMainCamera = Camera.mainCamera;
            if ((bool)mMainCamera)
            {
                mMainCamera.enabled = bCity;
            }

            if (!bCity)
            {
                InitFightFont();
                if (m_CacheActionResult != null)
                {
                    // The count goes down by one on each Update call, and __StartPlay runs on the
                    // call that brings it to zero, 40 calls after this one.
                    m_nStartPlayCount = 40;
                }
            }
            else
            {
                m_CacheActionResult = null;
            }
        }
        /// <summary>
        /// A value of -1 means idle; Update only counts down while the value is above zero.
        /// </summary>
        int m_nStartPlayCount = -1;

        /// <summary>
        /// Drops the old queue and role entries only when an earlier result exists, then installs
        /// the new one. The fighters' GameObjects are not destroyed here.
        /// </summary>
        private void InitFightData(FightResult actionResult)
        {
            if (m_curActionResult != null)
            {
                m_RoleObjDict.Clear();
                m_AniPlayLst.Clear();
            }
            m_curActionResult = actionResult;

        }

        #region 播放动作接口部分

        /// <summary>
        /// Each Add* helper below builds one CAniPlay step and appends it to the queue; nothing
        /// plays until Update reaches it. This one picks the 3D or 2D move step from isGame3D.
        /// </summary>
        private void AddMoveElement(GameObject srcGameObject, Vector3 pos)
        {
            CAniPlay tmpCAP;

            if (GameClient.Instance.isGame3D)
            {
                tmpCAP = new CPlayMove();
            }
            else
            {
                tmpCAP = new CPlayMove2D();
            }

            tmpCAP.InitInfo(srcGameObject, pos);

            m_AniPlayLst.Add(tmpCAP);
        }

        /// <summary>
        /// Nothing is queued when the effect info is null or its attacker effect string is empty.
        /// </summary>
        private void AddBulletEffect(GameObject src, GameObject dst, EffectInfo eInfo, int nID)
        {
            if (eInfo == null || eInfo.m_strAEffect == String.Empty) return;
            CAniPlay tmpCAP = new CAddBulletEffect();
            tmpCAP.InitInfo(src, dst, eInfo, nID);
            m_AniPlayLst.Add(tmpCAP);
        }

        private void AddGroupEffect(Vector3 vec, string name)
        {
            CAniPlay tmpCAP = new CAddGroupEffect();
            tmpCAP.InitInfo(vec, name);
            m_AniPlayLst.Add(tmpCAP);
        }

        /// <summary>
        /// Overload that passes bSelf as true.
        /// </summary>
        private void AddAFightEffect(GameObject obj, EffectInfo eInfo, int nID, byte byType)
        {
            AddAFightEffect(obj, eInfo, nID, byType, true);
        }

        /// <summary>
        /// The fifth InitInfo argument is true here and false in AddDFightEffect; that flag is what
        /// separates the attacker effect from the defender effect on the shared CAddFightEffect
        /// step.
        /// </summary>
        private void AddAFightEffect(GameObject obj, EffectInfo eInfo, int nID, byte byType, bool bSelf)
        {
            if (eInfo == null || eInfo.m_strAEffect == String.Empty) return;
            CAniPlay tmpCAP = new CAddFightEffect();
            tmpCAP.InitInfo(obj, eInfo, nID, byType, true, bSelf);
            m_AniPlayLst.Add(tmpCAP);
        }

        /// <summary>
        /// Overload that passes bSelf as true.
        /// </summary>
        private void AddDFightEffect(GameObject obj, EffectInfo eInfo, int nID, byte byType)
        {
            AddDFightEffect(obj, eInfo, nID, byType, true);
        }

        /// <summary>
        /// The guard checks the defender effect string, m_strDEffect, instead of the attacker one.
        /// </summary>
        private void AddDFightEffect(GameObject obj, EffectInfo eInfo, int nID, byte byType, bool bSelf)
        {
            if (eInfo == null || eInfo.m_strDEffect == String.Empty) return;
            CAniPlay tmpCAP = new CAddFightEffect();
            tmpCAP.InitInfo(obj, eInfo, nID, byType, false, bSelf);
            m_AniPlayLst.Add(tmpCAP);
        }

        /// <summary>
        /// In 3D mode this queues nothing. In 2D it queues one step covering every listed target at
        /// the given body position, with a fixed 4.0f argument.
        /// </summary>
        private void AddSomeDEffect(List<GameObject> obj, eDEffectPos pos, int nID, byte byType)
        {
            CAniPlay tmpCAP = new CAddSomeFightEffect();
            if (GameClient.Instance.isGame3D) return;
            tmpCAP.InitInfo(obj, pos, nID, 4.0f, byType);
            m_AniPlayLst.Add(tmpCAP);
        }

        /// <summary>
        /// Uses mFightFont and the current fight camera, so it relies on InitFightFont and
        /// realStartPlay having run.
        /// </summary>
        private void AddCriticalAniElement(GameObject obj, int val)
        {
            CAniPlay tmpCAP = new CCAddCriticalFont();
            tmpCAP.InitInfo(mFightFont, m_curFightPos.cam, obj, val);
            m_AniPlayLst.Add(tmpCAP);
        }

        private void AddSkillAniElement(GameObject obj, int nID)
        {
            CAniPlay tmpCAP = new CAddSkillFont();
            tmpCAP.InitInfo(mFightFont, m_curFightPos.cam, obj, nID);
            m_AniPlayLst.Add(tmpCAP);
        }

        private void AddDodgeAniElement(GameObject obj, byte type)
        {
            CAniPlay tmpCAP = new CCDodgeAni();
            tmpCAP.InitInfo(obj, type);
            m_AniPlayLst.Add(tmpCAP);
        }

        private void AddRoleRun(GameObject srcGameObject, Vector3 target)
        {
            CAniPlay tmpCAP = new CCAddRoleRun();
            tmpCAP.InitInfo(srcGameObject, target);
            m_AniPlayLst.Add(tmpCAP);
        }

        private void AddRoleRun(GameObject srcGameObject, GameObject dtsGameObject)
        {
            CAniPlay tmpCAP = new CCAddRoleRun();
            tmpCAP.InitInfo(srcGameObject, dtsGameObject);
            m_AniPlayLst.Add(tmpCAP);
        }

        private void AddWaitTime(float fTime)
        {
        }

        /// <summary>
        /// Overload that passes a dam of 0.
        /// </summary>
        private void AddDamAniElement(GameObject obj, byte byType, int curLife)
        {
            AddDamAniElement(obj, byType, curLife, 0);
        }

        /// <summary>
        /// A negative dam queues nothing. Otherwise the hit animation is queued first, followed by
        /// a blood bar step that sets the bar to curLife.
        /// </summary>
        private void AddDamAniElement(GameObject obj, byte byType, int curLife, int dam)
        {
            if (dam < 0) return;

            AddPlayAniElement(obj, "dam", byType);

            CAniPlay tmpCAP = new CChangeBloodBar();
            tmpCAP.InitInfo(obj, curLife);
            m_AniPlayLst.Add(tmpCAP);

        }

        /// <summary>
        /// In 3D, byType chooses the third InitInfo value: 0 gives -1, 1 gives 0, and any other
        /// value gives SpeedConvert(0.5f) for "attack", SpeedConvert(0.15f) for "dam" and 0 for
        /// other names. For example, AddDamAniElement with type 2 yields SpeedConvert(0.15f), while
        /// type 1 yields 0. The 2D step ignores byType.
        /// </summary>
        private void AddPlayAniElement(GameObject srcGameObject, string aniName, byte byType)
        {
            if (GameClient.Instance.isGame3D)
            {
                CAniPlay tmpCAP = new CAddRoleAni();
                float tmpNum = 0.0f;

                if (byType == 0)
                {
                    tmpNum = -1.0f;
                }
                else if (byType == 1)
                {
                    tmpNum = 0.0f;
                }
                else
                {
                    switch (aniName)
                    {
                        case "attack":
                            tmpNum = GameClient.Instance.SpeedConvert(0.5f);
                            break;
                        case "dam":
                            tmpNum = GameClient.Instance.SpeedConvert(0.15f);
                            break;
                    }
                }
                tmpCAP.InitInfo(srcGameObject, aniName, tmpNum, 1.0f);
                m_AniPlayLst.Add(tmpCAP);
            }
            else
            {
                CAniPlay tmpCAP = new CAddRoleAni2D();
                tmpCAP.InitInfo(srcGameObject, aniName);
                m_AniPlayLst.Add(tmpCAP);
            }
        }

        /// <summary>
        /// Shakes whichever fight camera realStartPlay picked.
        /// </summary>
        private void AddCamerShake()
        {
            CAniPlay tmpCAP = new CCameraShake();
            tmpCAP.InitInfo(m_curFightPos.cam);
            m_AniPlayLst.Add(tmpCAP);
        }

        private void ParryAttack(FightRecordOneTarget frOt, GameObject srcGameObject, GameObject dstGameObject)
        {
            ParryAttack(frOt, srcGameObject, dstGameObject, false);
        }

        /// <summary>
        /// Queues the defender's counterattack on the attacker, chosen by the defender's job.
        /// bSrcNear is true only when the attacker has already run up to the defender, so the
        /// counter is struck in place; otherwise a melee defender runs over and back through
        /// NearParry. A job not listed queues nothing.
        /// </summary>
        private void ParryAttack(FightRecordOneTarget frOt, GameObject srcGameObject, GameObject dstGameObject, bool bSrcNear)
        {
            switch (m_curActionResult.mRoles[frOt.mDstIndex].mJob)
            {
                case RoleJob.RJ_Frigate:                            // 驱逐   - 影
                case RoleJob.RJ_Assault:                            // 突击   - 魔
                    if (bSrcNear)
                    {
                        BaseNearParry(frOt, srcGameObject, dstGameObject);
                    }
                    else
                    {
                        NearParry(frOt, srcGameObject, dstGameObject);
                    }
                    break;
                case RoleJob.RJ_Sniper:                            // 狙魔枪手
                    FarParry(frOt, srcGameObject, dstGameObject);
                    break;
                case RoleJob.RJ_Ghost:                              // 幽魂
                case RoleJob.RJ_Oracle:                             // 神学士
                    FarMagicParry(frOt, srcGameObject, dstGameObject);
                    break;
            }

            AddWaitTime(0.2f);
        }

        // 普通攻击反击
        private void BaseNearParry(FightRecordOneTarget frOt, GameObject srcGameObject, GameObject dstGameObject)
        {
            // Roles are reversed from a normal hit: the effects and attack animation play on
            // dstGameObject, while damage, mParryDamage and mSrcLife apply to srcGameObject. A
            // critical parry shows the critical font, and any other parry shows a parry number
            // through AddFightFont with bBlock true.
            EffectInfo eInfo = FightEffectMag.Instance.GetBaseEffectInfo(eAttackType.Near);
            AddAFightEffect(dstGameObject, eInfo, -1, (byte)1);
            AddPlayAniElement(dstGameObject, "attack", 2);
            if (frOt.mIsParryCritical)
            {
                AddCriticalAniElement(srcGameObject, frOt.mParryDamage);
            }
            AddDFightEffect(srcGameObject, eInfo, -1, (byte)1);
            AddDamAniElement(srcGameObject, 2, frOt.mSrcLife);
            if (!frOt.mIsParryCritical)
            {
                AddFightFont(srcGameObject, frOt, GameClient.Instance.SpeedConvert(0.5f), true);
            }
            if (frOt.mSrcLife <= 0)
            {
                AddDeathAni(srcGameObject);
            }
        }

        // 近战反击
        private void NearParry(FightRecordOneTarget frOt, GameObject srcGameObject, GameObject dstGameObject)
        {
            // The defender's position is read while the queue is being built, not during playback,
            // so the final move returns it to where it stood when the fight started.
            Vector3 orgPos = m_RoleObjDict[frOt.mDstIndex].obj.transform.position;
            AddRoleRun(dstGameObject, srcGameObject);
            EffectInfo eInfo = FightEffectMag.Instance.GetBaseEffectInfo(eAttackType.Near);
            AddAFightEffect(dstGameObject, eInfo, -1, (byte)1);
            AddPlayAniElement(dstGameObject, "attack", 2);
            if (frOt.mIsParryCritical)
            {
                AddCriticalAniElement(srcGameObject, frOt.mParryDamage);
            }
            AddDFightEffect(srcGameObject, eInfo, -1, (byte)1);
            AddDamAniElement(srcGameObject, 2, frOt.mSrcLife);
            if (!frOt.mIsParryCritical)
            {
                AddFightFont(srcGameObject, frOt, GameClient.Instance.SpeedConvert(0.5f), true);
            }
            if (frOt.mSrcLife <= 0)
            {
                AddDeathAni(srcGameObject);
            }
            AddMoveElement(dstGameObject, orgPos);
        }

        // 远程物理攻击
        private void FarParry(FightRecordOneTarget frOt, GameObject srcGameObject, GameObject dstGameObject)
        {
            // The bullet flies from the defender to the attacker; there is no movement.
            EffectInfo eInfo = FightEffectMag.Instance.GetBaseEffectInfo(eAttackType.Far_phy);

            AddPlayAniElement(dstGameObject, "attack", 2);
            AddBulletEffect(dstGameObject, srcGameObject, eInfo, -1);

            if (frOt.mIsParryCritical)
            {
                AddCriticalAniElement(srcGameObject, frOt.mParryDamage);
            }
            AddDFightEffect(srcGameObject, eInfo, -1, (byte)1);
            AddDamAniElement(srcGameObject, 2, frOt.mSrcLife);
            if (!frOt.mIsParryCritical)
            {
                AddFightFont(srcGameObject, frOt, GameClient.Instance.SpeedConvert(0.5f), true);
            }
            if (frOt.mSrcLife <= 0)
            {
                AddDeathAni(srcGameObject);
            }
        }

        // 远程魔法攻击
        private void FarMagicParry(FightRecordOneTarget frOt, GameObject srcGameObject, GameObject dstGameObject)
        {
            // The attacker effect is placed on the original attacker with byType 2 and bSelf
            // false, the same way BaseFarMagicAttack places it on its target.
            EffectInfo eInfo = FightEffectMag.Instance.GetBaseEffectInfo(eAttackType.Far_magic);

            AddPlayAniElement(dstGameObject, "attack", 2);
            AddAFightEffect(srcGameObject, eInfo, -1, (byte)2, false);

            if (frOt.mIsParryCritical)
            {
                AddCriticalAniElement(srcGameObject, frOt.mParryDamage);
            }
            AddDFightEffect(srcGameObject, eInfo, -1, (byte)1);
            AddDamAniElement(srcGameObject, 2, frOt.mSrcLife);
            if (!frOt.mIsParryCritical)
            {
                AddFightFont(srcGameObject, frOt, GameClient.Instance.SpeedConvert(0.5f), true);
            }
            if (frOt.mSrcLife <= 0)
            {
                AddDeathAni(srcGameObject);
            }
        }

        /// <summary>
        /// Queues one floating number on tag using the fight font and camera; fTime and type pass
        /// straight through to the step.
        /// </summary>
        private void AddPopoFont(GameObject tag, int val, float fTime, ePopoType type)
        {
            CAniPlay tmpCAP = new CAddFightFont();
            tmpCAP.InitInfo(mFightFont, m_curFightPos.cam, tag, val, fTime, type);
            m_AniPlayLst.Add(tmpCAP);
        }

        /// <summary>
        /// Queues the death step for obj; the translation methods queue it after that target's
        /// damage and number.
        /// </summary>
        private void AddDeathAni(GameObject obj)
        {
            CAniPlay tmpCAP = new CDeathAni();
            tmpCAP.InitInfo(obj);
            m_AniPlayLst.Add(tmpCAP);
        }

        /// <summary>
        /// A zero amount queues nothing. A positive amount shows a base number and a negative one
        /// an add number, with the value passed unchanged; for example, -30 gives an add number of
        /// -30.
        /// </summary>
        private void AddStateFightFont(GameObject tag, int nDamage)
        {
            ePopoType type;

            // 未造成伤害
            if (nDamage == 0)
            {
                return;
            }
            else
            {
                if (nDamage > 0)
                {
                    type = ePopoType.base_popo;
                }
                else
                {
                    type = ePopoType.add_popo;
                }
            }

            AddPopoFont(tag, nDamage, GameClient.Instance.SpeedConvert(0.5f), type);

        }

        private void AddFightFont(GameObject tag, FightRecordOneTarget frOt, float fTime)
        {
            AddFightFont(tag, frOt, fTime, false);
        }

        /// <summary>
        /// bBlock chooses between the parry amount and the hit amount. A critical hit or parry
        /// returns early because the critical font already shows that value. A hit of exactly 0
        /// becomes a dodge number even when mIsDodge is false; otherwise a block comes first, then
        /// positive damage gives a base number and negative an add number. For example, mDamage 120
        /// without a block gives a base number of 120.
        /// </summary>
        private void AddFightFont(GameObject tag, FightRecordOneTarget frOt, float fTime, bool bBlock)
        {
            if (bBlock)
            {
                if (frOt.mIsParryCritical)
                {
                    return;
                }

                AddPopoFont(tag, frOt.mParryDamage, fTime, ePopoType.parry_popo);
            }
            else
            {
                if (frOt.mIsCritical)
                {
                    return;
                }

                ePopoType type;
                int iDamage = frOt.mDamage;

                if (frOt.mDamage == 0)
                {
                    type = ePopoType.dodge_popo;
                }
                else
                {
                    if (frOt.mIsBlock)
                    {
                        type = ePopoType.block_popo;
                    }
                    else if (iDamage > 0)
                    {
                        type = ePopoType.base_popo;
                    }
                    else
                    {
                        type = ePopoType.add_popo;
                    }
                }

                AddPopoFont(tag, iDamage, fTime, type);
            }
        }

        // 远程魔法攻击
        private void BaseFarMagicAttack(GameObject srcGameObject, GameObject dstGameObject, FightRecordOneTarget frOt, EffectInfo eInfo, int nID)
        {
            // An nID of 0 or more marks a skill: it shows the skill name and adds a camera shake
            // on a landed hit, while -1 is a normal attack. Death and parry exclude each other, so
            // a target killed by the hit never counters. Morale updates for both sides are queued
            // last.
            if (nID >= 0)
            {
                AddSkillAniElement(srcGameObject, nID);
            }
            AddPlayAniElement(srcGameObject, "attack", 2);
            AddAFightEffect(dstGameObject, eInfo, nID, (byte)2, false);
            if (frOt.mIsCritical)
            {
                AddCriticalAniElement(dstGameObject, frOt.mDamage);
            }
            if (!frOt.mIsDodge)
            {
                if (nID >= 0)
                {
                    AddCamerShake();
                }
                AddDFightEffect(dstGameObject, eInfo, nID, (byte)1);
                AddDamAniElement(dstGameObject, 1, frOt.mDstLife);
            }
            else
            {
                AddDodgeAniElement(dstGameObject, 2);
            }
            if (!frOt.mIsCritical)
            {
                AddFightFont(dstGameObject, frOt, GameClient.Instance.SpeedConvert(0.5f));
            }
            if (frOt.mDstLife <= 0)
            {
                AddDeathAni(dstGameObject);
            }
            else
            {
                if (frOt.mIsParry)
                {
                    ParryAttack(frOt, srcGameObject, dstGameObject);
                }
            }
            SetNuqiEffect(srcGameObject, dstGameObject, frOt);
            AddWaitTime(0.2f);
        }

        // 远程物理攻击
        private void BaseFarAttack(GameObject srcGameObject, GameObject dstGameObject, FightRecordOneTarget frOt, EffectInfo eInfo, int nID)
        {
            if (nID >= 0)
            {
                AddSkillAniElement(srcGameObject, nID);
            }
            AddPlayAniElement(srcGameObject, "attack", 2);
            AddBulletEffect(srcGameObject, dstGameObject, eInfo, nID);
            if (frOt.mIsCritical)
            {
                AddCriticalAniElement(dstGameObject, frOt.mDamage);
            }
            if (!frOt.mIsDodge)
            {
                if (nID >= 0)
                {
                    AddCamerShake();
                }
                AddDFightEffect(dstGameObject, eInfo, nID, (byte)1);
                AddDamAniElement(dstGameObject, 1, frOt.mDstLife);
            }
            else
            {
                // Unlike the melee and magic versions, the ranged physical attack still plays the
                // defender effect on a dodge, before the dodge animation.
                AddDFightEffect(dstGameObject, eInfo, nID, (byte)1);
                AddDodgeAniElement(dstGameObject, 2);
            }
            if (!frOt.mIsCritical)
            {
                AddFightFont(dstGameObject, frOt, GameClient.Instance.SpeedConvert(0.5f));
            }
            if (frOt.mDstLife <= 0)
            {
                AddDeathAni(dstGameObject);
            }
            else
            {
                if (frOt.mIsParry)
                {
                    ParryAttack(frOt, srcGameObject, dstGameObject);
                }
            }
            SetNuqiEffect(srcGameObject, dstGameObject, frOt);
            AddWaitTime(0.2f);
        }

        // 近战攻击
        private void BaseNearAttack(GameObject srcGameObject, GameObject dstGameObject, FightRecordOneTarget frOt, EffectInfo eInfo, int nID)
        {
            // The attacker's home position is taken at build time. The attacker runs in, and the
            // move back is queued after any parry steps, so a counterattack plays while the
            // attacker still stands next to the target.
            Vector3 orgPos = m_RoleObjDict[frOt.mSrcIndex].obj.transform.position;
            if (nID >= 0)
            {
                AddSkillAniElement(srcGameObject, nID);
            }
            AddRoleRun(srcGameObject, dstGameObject);
            AddAFightEffect(srcGameObject, eInfo, nID, (byte)1);
            AddPlayAniElement(srcGameObject, "attack", 2);
            if (frOt.mIsCritical)
            {
                AddCriticalAniElement(dstGameObject, frOt.mDamage);
            }
            if (!frOt.mIsDodge)
            {
                if (nID >= 0)
                {
                    AddCamerShake();
                }
                AddDFightEffect(dstGameObject, eInfo, nID, (byte)1);
                AddDamAniElement(dstGameObject, 1, frOt.mDstLife);                
            }
            else
            {
                AddDodgeAniElement(dstGameObject, 2);
            }
            if (!frOt.mIsCritical)
            {
                AddFightFont(dstGameObject, frOt, GameClient.Instance.SpeedConvert(0.5f));
            }
            if (frOt.mDstLife <= 0)
            {
                AddDeathAni(dstGameObject);
            }
            else
            {
                if (frOt.mIsParry)
                {                    
                    // True because the attacker is already adjacent, so a melee defender strikes
                    // without running.
                    ParryAttack(frOt, srcGameObject, dstGameObject, true);
                }
            }
            AddMoveElement(srcGameObject, orgPos);
            SetNuqiEffect(srcGameObject, dstGameObject, frOt);
            AddWaitTime(0.2f);
        }

        // 技能近战组合攻击
        private void SkillNearGroupAttack(GameObject srcGameObject, List<FightRecordOneTarget> mRecords, EffectInfo eInfo, int nID)
        {
            // The first switch moves the attacker according to the skill's defender effect
            // position; Foot, Chest and Head skills stay in place. orgPos is kept for the move
            // back after the hits.
            Vector3 orgPos = srcGameObject.transform.position;
            switch (eInfo.m_eDEffectPos)
            {
                case eDEffectPos.Team_Mid:
                    // Team_Mid runs to a point halfway along x between both centre slots, at the
                    // right centre's y and the attacker's z, nudged by 0.5 along z. For example,
                    // left centre x 120 and right centre x 500 give (120-500)/2+500 = 310. The
                    // nudge is -0.5 when the right centre is higher than the attacker, +0.5 when
                    // it is lower, and 0 when level.
                    Vector3 rightMid = GetPosition(false, 4);
                    Vector3 leftMid = GetPosition(true, 4);
                    float yOffset = 0.0f;
                    if (rightMid.y > srcGameObject.transform.position.y)
                    {
                        yOffset = -0.5f;
                    }
                    else if (rightMid.y < srcGameObject.transform.position.y)
                    {
                        yOffset = 0.5f;
                    }

                    Vector3 vMid = new Vector3((leftMid.x - rightMid.x) / 2 + rightMid.x, rightMid.y, srcGameObject.transform.position.z + yOffset);
                    AddRoleRun(srcGameObject, vMid);
                    break;
                case eDEffectPos.Horizontal:
                    GameObject workObject = null;
                    // Horizontal runs to one of the targets: the one with the smallest x for a
                    // left-side attacker, or the largest x for a right-side attacker.
                    ActorFighter atorFighter = GameClient.Instance.GetFighterInterface(srcGameObject);
                    foreach (FightRecordOneTarget frOt in mRecords)
                    {
                        if (workObject == null)
                        {
                            workObject = m_RoleObjDict[frOt.mDstIndex].obj;
                        }
                        else
                        {
                            GameObject tmpObject = m_RoleObjDict[frOt.mDstIndex].obj;
                            if (atorFighter.IsLeft())
                            {
                                if (workObject.transform.position.x > tmpObject.transform.position.x)
                                {
                                    workObject = tmpObject;
                                }
                            }
                            else
                            {
                                if (workObject.transform.position.x < tmpObject.transform.position.x)
                                {
                                    workObject = tmpObject;
                                }
                            }
                        }
                    }
                    AddRoleRun(srcGameObject, workObject);
                    break;
                case eDEffectPos.Vertical:
                    // Vertical uses the right centre slot's y for the destination and the same z
                    // nudge rule as Team_Mid.
                    Vector3 tmpVer3 = GetPosition(false, 4);
                    float yOffset2 = 0.0f;
                    if (tmpVer3.y > srcGameObject.transform.position.y)
                    {
                        yOffset2 = -0.5f;
                    }
                    else if (tmpVer3.y < srcGameObject.transform.position.y)
                    {
                        yOffset2 = 0.5f;
                    }
                    ActorFighter srcActor = GameClient.Instance.GetFighterInterface(srcGameObject);
                    ActorFighter dstActor = GameClient.Instance.GetFighterInterface(m_RoleObjDict[mRecords[0].mDstIndex].obj);
                    int dis = 0;
                    if (srcActor != null && dstActor != null)
                    {
                        // The stop distance is the attacker's attack distance plus the first
                        // target's damage distance. The point is then moved toward the target's
                        // own side: +x when the target is on the left, -x otherwise. For example,
                        // a right-side target at x 400 with a distance of 60 gives x 340.
                        dis = srcActor.GetActInfo().mAttackDis + dstActor.GetActInfo().mDamDis;
                    }
                    Vector3 dstPos = new Vector3(m_RoleObjDict[mRecords[0].mDstIndex].obj.transform.position.x, tmpVer3.y, srcGameObject.transform.position.z + yOffset2);
                    dstPos += Vector3.right * (dstActor.IsLeft() ? 1 : -1) * dis;
                    
                    AddRoleRun(srcGameObject, dstPos);
                    break;
            }

            // The skill name is taken from the first record; all records of a group attack are
            // drawn with that one name.
            AddSkillAniElement(srcGameObject, mRecords[0].mSkillID);
            AddAFightEffect(srcGameObject, eInfo, nID, (byte)1);
            AddPlayAniElement(srcGameObject, "attack", 2);
            AddCamerShake();

            List<GameObject> dstGameObjects = new List<GameObject>();
            foreach (FightRecordOneTarget frOt in mRecords)
            {
                dstGameObjects.Add(m_RoleObjDict[frOt.mDstIndex].obj);
            }

            // Row, column and team skills play one group effect at the centre slot of the side
            // opposite the attacker instead of per-target defender effects. Foot, Chest and Head
            // skills queue the multi-target effect (2D only) plus a defender effect on each target
            // that did not dodge.
            switch (eInfo.m_eDEffectPos)
            {
                case eDEffectPos.Team_Mid:
                case eDEffectPos.Horizontal:
                case eDEffectPos.Vertical:
                    ActorFighter atorFighter = GameClient.Instance.GetFighterInterface(srcGameObject);
                    Vector3 tVec = GetPosition(!atorFighter.IsLeft(), 4);
                    AddGroupEffect(new Vector3(tVec.x, tVec.y, srcGameObject.transform.position.z), eInfo.m_strDEffect);
                    foreach (FightRecordOneTarget frOt in mRecords)
                    {
                        if (frOt.mIsCritical)
                        {
                            AddCriticalAniElement(m_RoleObjDict[frOt.mDstIndex].obj, frOt.mDamage);
                        }
                        if (!frOt.mIsDodge)
                        {
                            AddDamAniElement(m_RoleObjDict[frOt.mDstIndex].obj, 1, frOt.mDstLife);                            
                        }
                        else
                        {
                            AddDodgeAniElement(m_RoleObjDict[frOt.mDstIndex].obj, 2);
                        }
                    }
                    break;
                case eDEffectPos.Foot:
                case eDEffectPos.Chest:
                case eDEffectPos.Head:
                    AddSomeDEffect(dstGameObjects, eInfo.m_eDEffectPos, nID, (byte)1);
                    foreach (FightRecordOneTarget frOt in mRecords)
                    {
                        if (frOt.mIsCritical)
                        {
                            AddCriticalAniElement(m_RoleObjDict[frOt.mDstIndex].obj, frOt.mDamage);
                        }
                        if (!frOt.mIsDodge)
                        {
                            AddDFightEffect(m_RoleObjDict[frOt.mDstIndex].obj, eInfo, nID, (byte)1);
                            AddDamAniElement(m_RoleObjDict[frOt.mDstIndex].obj, 1, frOt.mDstLife);
                        }
                        else
                        {
                            AddDodgeAniElement(m_RoleObjDict[frOt.mDstIndex].obj, 2);
                        }
                    }
                    break;
            }
            // All numbers are queued after every target's hit step and with zero time, so they
            // follow the whole group's hits instead of each hit.
            foreach (FightRecordOneTarget frOt in mRecords)
            {
                if (!frOt.mIsCritical)
                {
                    AddFightFont(m_RoleObjDict[frOt.mDstIndex].obj, frOt, 0.0f);
                }
            }

            // Deaths and morale changes are queued per target after all the numbers.
            foreach (FightRecordOneTarget frOt in mRecords)
            {
                if (frOt.mDstLife <= 0)
                {
                    AddDeathAni(m_RoleObjDict[frOt.mDstIndex].obj);
                }
                SetNuqiEffect(srcGameObject, m_RoleObjDict[frOt.mDstIndex].obj, frOt);
            }

            // The attacker's move home comes before any counterattack, so parries are queued with
            // bSrcNear false and melee defenders run to the attacker's home position.
            AddMoveElement(srcGameObject, orgPos);
            AddWaitTime(0.2f);
            foreach (FightRecordOneTarget frOt in mRecords)
            {
                if (frOt.mIsParry)
                {
                    ParryAttack(frOt, srcGameObject, m_RoleObjDict[frOt.mDstIndex].obj);
                }
            }
        }

        /// <summary>
        /// The same as SkillNearGroupAttack without the approach run or the return move.
        /// OneTargetAttack sends sniper group skills and every Ghost or Oracle skill here.
        /// </summary>
        private void SkillFarMagieGroupAttack(GameObject srcGameObject, List<FightRecordOneTarget> mRecords, EffectInfo eInfo, int nID)
        {
            AddSkillAniElement(srcGameObject, mRecords[0].mSkillID);

            AddAFightEffect(srcGameObject, eInfo, nID, (byte)1);
            AddPlayAniElement(srcGameObject, "attack", 2);
            AddCamerShake();

            List<GameObject> dstGameObjects = new List<GameObject>();
            foreach (FightRecordOneTarget frOt in mRecords)
            {
                dstGameObjects.Add(m_RoleObjDict[frOt.mDstIndex].obj);
            }

            switch (eInfo.m_eDEffectPos)
            {
                case eDEffectPos.Team_Mid:
                case eDEffectPos.Horizontal:
                case eDEffectPos.Vertical:
                    ActorFighter atorFighter = GameClient.Instance.GetFighterInterface(srcGameObject);
                    Vector3 tVec = GetPosition(!atorFighter.IsLeft(), 4);                    
                    AddGroupEffect(new Vector3(tVec.x, tVec.y, srcGameObject.transform.position.z), eInfo.m_strDEffect);
                    foreach (FightRecordOneTarget frOt in mRecords)
                    {
                        if (frOt.mIsCritical)
                        {
                            AddCriticalAniElement(m_RoleObjDict[frOt.mDstIndex].obj, frOt.mDamage);
                        }
                        if (!frOt.mIsDodge)
                        {
                            AddDamAniElement(m_RoleObjDict[frOt.mDstIndex].obj, 1, frOt.mDstLife);
                        }
                        else
                        {
                            AddDodgeAniElement(m_RoleObjDict[frOt.mDstIndex].obj, 2);
                        }
                    }
                    break;
                case eDEffectPos.Foot:
                case eDEffectPos.Chest:
                case eDEffectPos.Head:
                    AddSomeDEffect(dstGameObjects, eInfo.m_eDEffectPos, nID, (byte)1);
                    foreach (FightRecordOneTarget frOt in mRecords)
                    {
                        if (frOt.mIsCritical)
                        {
                            AddCriticalAniElement(m_RoleObjDict[frOt.mDstIndex].obj, frOt.mDamage);
                        }
                        if (!frOt.mIsDodge)
                        {
                            AddDFightEffect(m_RoleObjDict[frOt.mDstIndex].obj, eInfo, nID, (byte)1);
                            AddDamAniElement(m_RoleObjDict[frOt.mDstIndex].obj, 1, frOt.mDstLife);
                        }
                        else
                        {
                            AddDodgeAniElement(m_RoleObjDict[frOt.mDstIndex].obj, 2);
                        }
                    }
                    break;
            }
            foreach (FightRecordOneTarget frOt in mRecords)
            {
                if (!frOt.mIsCritical)
                {
                    AddFightFont(m_RoleObjDict[frOt.mDstIndex].obj, frOt, 0.0f);
                }
            }

            foreach (FightRecordOneTarget frOt in mRecords)
            {
                if (frOt.mDstLife <= 0)
                {
                    AddDeathAni(m_RoleObjDict[frOt.mDstIndex].obj);
                }
                SetNuqiEffect(srcGameObject, m_RoleObjDict[frOt.mDstIndex].obj, frOt);
            }

            AddWaitTime(0.2f);
            foreach (FightRecordOneTarget frOt in mRecords)
            {
                if (frOt.mIsParry)
                {
                    ParryAttack(frOt, srcGameObject, m_RoleObjDict[frOt.mDstIndex].obj);
                }
            }
        }
        // 连击优化的远程魔法攻击
        private void MagicComboAttack(GameObject srcGameObject, GameObject dstGameObject, FightRecordOneTarget frOt, EffectInfo eInfo, bool bIsOne, int nID)
        {
            // Combo hit for a magic attacker. Unlike BaseFarMagicAttack, it shows no skill name
            // and no camera shake, because MulTargetAttack shows the name once for the whole
            // combo.
            AddPlayAniElement(srcGameObject, "attack", 2);
            AddAFightEffect(dstGameObject, eInfo, nID, (byte)2, false);
            if (frOt.mIsCritical)
            {
                AddCriticalAniElement(dstGameObject, frOt.mDamage);
            }
            if (!frOt.mIsDodge)
            {
                AddDFightEffect(dstGameObject, eInfo, nID, (byte)1);
                AddDamAniElement(dstGameObject, 1, frOt.mDstLife);
            }
            else
            {
                AddDodgeAniElement(dstGameObject, 2);
            }
            if (!frOt.mIsCritical)
            {
                AddFightFont(dstGameObject, frOt, GameClient.Instance.SpeedConvert(0.5f));
            }
            if (frOt.mDstLife <= 0)
            {
                AddDeathAni(dstGameObject);
            }
            else
            {
                if (frOt.mIsParry)
                {
                    ParryAttack(frOt, srcGameObject, dstGameObject);
                }
            }
            SetNuqiEffect(srcGameObject, dstGameObject, frOt);
            AddWaitTime(0.2f);
        }

        // 连击优化的远程物理攻击
        private void FarphyComboAttack(GameObject srcGameObject, GameObject dstGameObject, FightRecordOneTarget frOt, EffectInfo eInfo, bool bIsOne, int nID)
        {
            // Combo hit for a ranged physical attacker; like BaseFarAttack, it plays the defender
            // effect on a dodge too, but without skill name or shake.
            AddPlayAniElement(srcGameObject, "attack", 2);
            AddBulletEffect(srcGameObject, dstGameObject, eInfo, nID);
            if (frOt.mIsCritical)
            {
                AddCriticalAniElement(dstGameObject, frOt.mDamage);
            }
            if (!frOt.mIsDodge)
            {
                AddDFightEffect(dstGameObject, eInfo, nID, (byte)1);
                AddDamAniElement(dstGameObject, 1, frOt.mDstLife);
            }
            else
            {
                AddDFightEffect(dstGameObject, eInfo, nID, (byte)1);
                AddDodgeAniElement(dstGameObject, 2);
            }
            if (!frOt.mIsCritical)
            {
                AddFightFont(dstGameObject, frOt, GameClient.Instance.SpeedConvert(0.5f));
            }
            if (frOt.mDstLife <= 0)
            {
                AddDeathAni(dstGameObject);
            }
            else
            {
                if (frOt.mIsParry)
                {
                    ParryAttack(frOt, srcGameObject, dstGameObject);
                }
            }
            SetNuqiEffect(srcGameObject, dstGameObject, frOt);
            AddWaitTime(0.2f);
        }

        // 攻击优化的近战攻击
        private void NearComboAttack(GameObject srcGameObject, GameObject dstGameObject, FightRecordOneTarget frOt, EffectInfo eInfo, bool bIsOne, int nID)
        {

            // bIsOne is true when this hit strikes the same target as the previous one, so the
            // attacker skips the run. No return move is queued here; MulTargetAttack adds a single
            // one after the whole combo.
            if (!bIsOne)
            {
                AddRoleRun(srcGameObject, dstGameObject);
            }
            AddAFightEffect(srcGameObject, eInfo, nID, (byte)1);
            AddPlayAniElement(srcGameObject, "attack", 2);
            if (frOt.mIsCritical)
            {
                AddCriticalAniElement(dstGameObject, frOt.mDamage);
            }
            if (!frOt.mIsDodge)
            {
                AddDFightEffect(dstGameObject, eInfo, frOt.mSkillID, (byte)1);
                AddDamAniElement(dstGameObject, 2, frOt.mDstLife);
            }
            else
            {
                AddDodgeAniElement(dstGameObject, 2);
            }
            if (!frOt.mIsCritical)
            {
                AddFightFont(dstGameObject, frOt, GameClient.Instance.SpeedConvert(0.5f));
            }
            if (frOt.mDstLife <= 0)
            {
                AddDeathAni(dstGameObject);
            }
            else
            {
                if (frOt.mIsParry)
                {
                    NearParry(frOt, srcGameObject, dstGameObject);
                }
            }
            SetNuqiEffect(srcGameObject, dstGameObject, frOt);
            AddWaitTime(0.2f);
        }
        #endregion

        #region 服务器数据翻译
        /// <summary>
        /// True for row, column and team skills, or whenever the record has more than one target.
        /// For example, a Foot skill with one target is a single attack, while the same skill with
        /// three targets is a group attack.
        /// </summary>
        private bool IsGroupAttack(eDEffectPos pos, FightRecord fr)
        {
            if (pos == eDEffectPos.Team_Mid || pos == eDEffectPos.Horizontal || pos == eDEffectPos.Vertical || fr.mRecordNum > 1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only the first target record decides the attacker, the skill and the path. A skill ID of
        /// -1 uses the job's base effect. For a skill, a missing effect info returns without
        /// queuing anything. Melee and sniper skills split into single and group attacks, while
        /// Ghost and Oracle skills always take the group path.
        /// </summary>
        private void OneTargetAttack(FightRecord fr)
        {
            // 添加播放项
            if (fr.mRecordNum > 0)
            {
                FightRecordOneTarget frOt = fr.mRecords[0];

                // 普通攻击逻辑
                if (frOt.mSkillID == -1)
                {
                    GameObject srcGameObject = m_RoleObjDict[frOt.mSrcIndex].obj;
                    GameObject dstGameObject = m_RoleObjDict[frOt.mDstIndex].obj;
                    switch (m_curActionResult.mRoles[frOt.mSrcIndex].mJob)
                    {
                        case RoleJob.RJ_Frigate:                            // 驱逐   - 影
                        case RoleJob.RJ_Assault:                            // 突击   - 魔
                            EffectInfo eInfo = FightEffectMag.Instance.GetBaseEffectInfo(eAttackType.Near);
                            BaseNearAttack(srcGameObject, dstGameObject, frOt, eInfo, -1);

                            break;
                        case RoleJob.RJ_Sniper:                             // 狙魔枪手
                            EffectInfo eInfo2 = FightEffectMag.Instance.GetBaseEffectInfo(eAttackType.Far_phy);
                            BaseFarAttack(srcGameObject, dstGameObject, frOt, eInfo2, -1);
                            break;
                        case RoleJob.RJ_Ghost:                              // 幽魂
                        case RoleJob.RJ_Oracle:                             // 神学士
                            EffectInfo eInfo3 = FightEffectMag.Instance.GetBaseEffectInfo(eAttackType.Far_magic);
                            BaseFarMagicAttack(srcGameObject, dstGameObject, frOt, eInfo3, -1);
                            break;
                    }
                }
                else
                {
                    GameObject srcGameObject = m_RoleObjDict[frOt.mSrcIndex].obj;

                    switch (m_curActionResult.mRoles[frOt.mSrcIndex].mJob)
                    {
                        case RoleJob.RJ_Frigate:                            // 驱逐   - 影
                        case RoleJob.RJ_Assault:                            // 突击   - 魔
                            EffectInfo eInfo = FightEffectMag.Instance.GetEffectInfo(frOt.mSkillID, eAttackType.Near);
                            if (eInfo == null) return;
                            if (IsGroupAttack(eInfo.m_eDEffectPos, fr))
                            {
                                SkillNearGroupAttack(srcGameObject, fr.mRecords, eInfo, frOt.mSkillID);
                            }
                            else
                            {
                                BaseNearAttack(srcGameObject, m_RoleObjDict[frOt.mDstIndex].obj, frOt, eInfo, frOt.mSkillID);
                            }
                            break;
                        case RoleJob.RJ_Sniper:                             // 狙魔枪手
                            EffectInfo eInfo2 = FightEffectMag.Instance.GetEffectInfo(frOt.mSkillID, eAttackType.Far_phy);
                            if (eInfo2 == null) return;
                            if (IsGroupAttack(eInfo2.m_eDEffectPos, fr))
                            {
                                SkillFarMagieGroupAttack(srcGameObject, fr.mRecords, eInfo2, frOt.mSkillID);
                            }
                            else
                            {
                                BaseFarAttack(srcGameObject, m_RoleObjDict[frOt.mDstIndex].obj, frOt, eInfo2, frOt.mSkillID);
                            }
                            break;
                        case RoleJob.RJ_Ghost:                              // 幽魂
                        case RoleJob.RJ_Oracle:                             // 神学士
                            EffectInfo eInfo3 = FightEffectMag.Instance.GetEffectInfo(frOt.mSkillID, eAttackType.Far_magic);
                            if (eInfo3 == null) return;
                            SkillFarMagieGroupAttack(srcGameObject, fr.mRecords, eInfo3, frOt.mSkillID);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Plays a combo: one attacker and several FightRecords in order. The attacker's home
        /// position and object come from the first target record. The skill name is shown once,
        /// then each record queues its before-states, its first target's hit and its after-states.
        /// Melee attackers return home once at the end.
        /// </summary>
        private void MulTargetAttack(FightAttackRecord ar)
        {
            FightRecord fr = ar.mFightRecord[0];
            Global.DebugLog("MulTargetAttack --> " + fr.mRecordNum);

            // 添加播放项
            if (fr.mRecordNum > 0)
            {
                FightRecordOneTarget frOt = ar.mFightRecord[0].mRecords[0];
                Vector3 orgPos = m_RoleObjDict[frOt.mSrcIndex].obj.transform.position;
                GameObject workObject = m_RoleObjDict[frOt.mSrcIndex].obj;
                int iIndex = -1;

                // 播放技能名
                AddSkillAniElement(workObject, frOt.mSkillID);
                foreach (FightRecord frCom in ar.mFightRecord)
                {
                    // 播放技能前改变状态
                    if (frCom.mStateInfoBeforeSkillNum > 0)
                    {
                        OneSkillState(frCom.mStateInfoBeforeSkill);
                    }

                    if (frCom.mRecordNum > 0)
                    {
                        bool bIsOne = false;
                        frOt = frCom.mRecords[0];
                        // iIndex starts at -1, which never matches a role index, so the attacker
                        // always runs in for the first hit.
                        if (iIndex == frOt.mDstIndex)
                        {
                            bIsOne = true;
                        }
                        GameObject dstGameObject = m_RoleObjDict[frOt.mDstIndex].obj;
                        switch (m_curActionResult.mRoles[frOt.mSrcIndex].mJob)
                        {
                            case RoleJob.RJ_Frigate:                            // 驱逐   - 影
                            case RoleJob.RJ_Assault:                            // 突击   - 魔
                                EffectInfo eInfo = FightEffectMag.Instance.GetEffectInfo(frOt.mSkillID, eAttackType.Near);
                                NearComboAttack(workObject, dstGameObject, frOt, eInfo, bIsOne, frOt.mSkillID);
                                break;
                            case RoleJob.RJ_Sniper:                             // 狙魔枪手
                                EffectInfo eInfo2 = FightEffectMag.Instance.GetEffectInfo(frOt.mSkillID, eAttackType.Far_phy);
                                FarphyComboAttack(workObject, dstGameObject, frOt, eInfo2, bIsOne, frOt.mSkillID);
                                break;
                            case RoleJob.RJ_Ghost:                              // 幽魂
                            case RoleJob.RJ_Oracle:                             // 神学士
                                EffectInfo eInfo3 = FightEffectMag.Instance.GetEffectInfo(frOt.mSkillID, eAttackType.Far_magic);
                                MagicComboAttack(workObject, dstGameObject, frOt, eInfo3, bIsOne, frOt.mSkillID);
                                break;
                        }
                        // Remembers this target so the next record can tell whether the attacker
                        // is already standing there.
                        iIndex = frOt.mDstIndex;
                    }
                    // 播放技能后改变状态
                    if (frCom.mStateInfoNum > 0)
                    {
                        OneSkillState(frCom.mStateInfo);
                    }
                }


                // frOt is now the last record that had targets, so the return move depends on that
                // record's attacker job.
                switch (m_curActionResult.mRoles[frOt.mSrcIndex].mJob)
                {
                    case RoleJob.RJ_Frigate:                            // 驱逐   - 影
                    case RoleJob.RJ_Assault:                            // 突击   - 魔
                        AddMoveElement(workObject, orgPos);
                        break;
                }
            }
        }

        /// <summary>
        /// Queues a skill state change with the state ID and status as given; the step itself
        /// decides what the status means.
        /// </summary>
        private void ChangeState(GameObject obj, int nID, int nStatus)
        {
            CAniPlay tmpCAP = new CChangeSkillState();
            tmpCAP.InitInfo(obj, nID, nStatus);
            m_AniPlayLst.Add(tmpCAP);
        }

        /// <summary>
        /// A positive amount queues the hit animation and a blood bar update, then the number, then
        /// a second blood bar step. A negative amount queues only the number and the blood bar
        /// step. For example, -50 with life 300 shows an add number of -50 and sets the bar to 300.
        /// A life of 0 or less adds a death step even when the amount is 0.
        /// </summary>
        private void StateDamage(GameObject obj, int nDamage, int mCurLife)
        {
            if (nDamage != 0)
            {
                if (nDamage > 0)
                {
                    AddDamAniElement(obj, 2, mCurLife);
                }
                AddStateFightFont(obj, nDamage);

                CAniPlay tmpCAP = new CChangeBloodBar();
                tmpCAP.InitInfo(obj, mCurLife);
                m_AniPlayLst.Add(tmpCAP);
            }
            // 死亡效果
            if (mCurLife <= 0)
            {
                AddDeathAni(obj);
            }
        }

        /// <summary>
        /// Each state entry queues its state change before its damage, on the entry's own target.
        /// </summary>
        private void OneSkillState(List<FightRecordStateInfo> mStateInfoBeforeSkill)
        {
            foreach (FightRecordStateInfo frsi in mStateInfoBeforeSkill)
            {
                GameObject dstGameObject = m_RoleObjDict[frsi.mTargetIndex].obj;
                ChangeState(dstGameObject, frsi.mStateID, frsi.mStatus);
                StateDamage(dstGameObject, frsi.mDamage, frsi.mCurLife);
            }
        }

        /// <summary>
        /// Turns the whole result into queue steps in record order. An attack count of 1 plays each
        /// FightRecord on its own, wrapped by its before-states and after-states; a count above 1
        /// becomes a combo; a count of 0 or less queues nothing.
        /// </summary>
        private void AddVideoInfo()
        {
            foreach (FightAttackRecord ar in m_curActionResult.mFightRecord)
            {
                if (ar.mAttackNum == 1)
                {
                    foreach (FightRecord fr in ar.mFightRecord)
                    {
                        // The state lists are iterated directly without checking their count
                        // fields, so an empty list simply adds nothing.
                        OneSkillState(fr.mStateInfoBeforeSkill);
                        OneTargetAttack(fr);
                        OneSkillState(fr.mStateInfo);
                    }
                }
                else if (ar.mAttackNum > 1)
                {
                    MulTargetAttack(ar);
                }
            }
        }

        /// <summary>
        /// Spawns one fighter and registers everything the queue steps need: the dictionary entry,
        /// the tips, the facing, the blood bar and the morale aura. It returns false when the model
        /// is not in the local cache or when AddActor returns null.
        /// </summary>
        private bool AddOneFighter(FightResult fightResult, FightRoleInfo role, int index, bool left)
        {
            string modelPath = string.Empty;
            string name = string.Empty;
            // An mID of 0 resolves its model from equipment, as StartPlay does, and takes its name
            // from the current result's source or destination name by side. Other roles use
            // GameClient's model URL and name lookups.
            if (role.mID == 0)
            {
                int clothIndex = 0;
                List<FightEquipment> tmpEquipments = null;
                if (left)
                {
                    tmpEquipments = fightResult.mSrcEquipments;
                }
                else
                {
                    tmpEquipments = fightResult.mDstEquipments;
                }

                foreach (FightEquipment tmpEquip in tmpEquipments)
                {
                    if (tmpEquip.mPosition == 1)            // 黑暗铠甲（原衣服）
                    {
                        clothIndex = tmpEquip.mID;
                        break;
                    }
                }

                modelPath = Global.getModelResPath(role.mWrapID, (int)role.mJob, role.mGender, GameClient.Instance.changeClothIDToLevel(clothIndex));
                if (left)
                {
                    name = m_curActionResult.mSrcName;
                }
                else
                {
                    name = m_curActionResult.mDstName;
                }
            }
            else
            {
                modelPath = GameClient.Instance.getModelUrlByRoleID(role.mID);
                name = GameClient.Instance.getRoleNameByRoleID(role.mID);
            }
            GameObject tmpObject = DownloadManager.Instance.GetLocalResource(modelPath) as GameObject;
            if (tmpObject != null)
            {
                Vector3 pos = GetPosition(left, role.mPosition);
                Vector2 vec = Vector2.zero;
                // The actor's 2D coordinate is built from the slot's x and z in 3D mode, or from
                // its x and y in 2D mode.
                if (GameClient.Instance.isGame3D)
                {
                    vec.x = pos.x;
                    vec.y = pos.z;
                }
                else
                {
                    vec.x = pos.x;
                    vec.y = pos.y;
                }
                GameObject tmpGameObject = GameClient.Instance.AddActor(index, name, vec, EActorType.E_DungeonFighter, tmpObject);
                if (tmpGameObject != null)
                {
                    ActorFighter aFighter = GameClient.Instance.GetFighterInterface(tmpGameObject);
                    aFighter.SetIsLeft(left);

                    // An existing entry for this index is replaced by the new fighter.
                    if (m_RoleObjDict.ContainsKey(index))
                    {
                        m_RoleObjDict.Remove(index);
                    }

                    // 为角色设置位置
                    Vector3 pos2 = tmpGameObject.transform.position;
                    if (GameClient.Instance.isGame3D)
                    {
                        pos2.x = pos.x;
                        pos2.y = pos.z;
                    }
                    else
                    {
                        pos2.x = pos.x;
                        pos2.y = pos.y;
                        // In 2D the depth is TileLayerZ plus the slot's z minus the fight camera's
                        // z. For example, TileLayerZ 10, slot z 0 and camera z -100 give 110.
                        pos2.z = SceneManager.Instance.TileLayerZ + pos.z - (m_curFightPos.cam.gameObject.transform.position.z);
                    }
                    tmpGameObject.transform.position = pos2;

                    // 注册角色列表
                    sFightRoleInfo tmpInfo = new sFightRoleInfo();
                    tmpInfo.obj = tmpGameObject;
                    tmpInfo.nLife = role.mLife;
                    m_RoleObjDict[index] = tmpInfo;

                    // 注册提示TIPS
                    sTipInfo tFight = new sTipInfo();
                    tFight.mLevel = role.mLevel;
                    tFight.mJob = role.mJob;
                    // The tip's maximum morale is fixed at 100, and both current and maximum HP
                    // start at the role's mLife.
                    tFight.mMaxMp = 100;
                    tFight.mMaxHp = role.mLife;
                    tFight.mMp = role.mMorale;
                    tFight.mHp = role.mLife;

                    tFight.mSkillName = SkillEffectTable.Instance.GetSkillName(role.mSkillID);
                    tFight.mSkillInfo = SkillEffectTable.Instance.GetSkillDes(role.mSkillID);

                    tFight.mName = name;
                    MobActorTipsShow tmpTips = tmpGameObject.AddComponent<MobActorTipsShow>();
                    tmpTips.Init(tFight, m_MobFightTips, left, role.mPosition);

                    // 设置角色朝向
                    tmpGameObject.transform.localRotation = GetRotation(left);
                    // 2D actors receive their facing and render camera through SendMessage,
                    // because their sprites draw through the fight camera rather than the main
                    // one.
                    if (!GameClient.Instance.isGame3D)
                    {
                        bool tmpAct = left;
                        tmpGameObject.SendMessage("ChangeDirection", tmpAct);
                        tmpGameObject.SendMessage("ChangeRenderCamera", m_curFightPos.cam);
                    }

                    // 添加角色血条

                    UnityEngine.Object bloodBarObj = (UnityEngine.Object)DownloadManager.Instance.GetLocalResource("effect/BloodBar.unity3D");
                    UnityEngine.Object bloodBarObj2 = (UnityEngine.Object)DownloadManager.Instance.GetLocalResource("effect/Effects_03_37317.unity3D");
                    if (bloodBarObj != null)
                    {
                        GameObject instObj = UnityEngine.Object.Instantiate(bloodBarObj) as GameObject;
                        MoveBloodBar tmpMbr = instObj.AddComponent<MoveBloodBar>();
                        tmpMbr.SetNpcObj(tmpGameObject, m_curFightPos.cam);
                        instObj.transform.parent = m_BloodBars.transform;
                        instObj.name = "BloodBar_" + index.ToString();
                        ChangeBloodBar tmpCBB = instObj.AddComponent<ChangeBloodBar>();

                        // 特殊逻辑
                        if (m_curFightType == eFightType.T_BossFight && !left)
                        {
                            int iBeginLife = GameClient.Instance.m_curBossFight.BossHp;
                            tmpCBB.InitEx(role.mLife, iBeginLife);
                        }
                        else
                        {
                            if (role.mBeginLife > 0)
                            {
                                tmpCBB.InitEx(role.mLife, role.mBeginLife);
                            }
                            else
                            {
                                tmpCBB.Init(role.mLife);
                            }
                        }
                        // SaveBloodBar keeps a link from the fighter to its bar object.
                        tmpGameObject.AddComponent<SaveBloodBar>().BloodBar = instObj;
                    }

                    // 角色怒气光环特效

                    if (bloodBarObj2 != null)
                    {
                        // The aura appears only at 100 morale or more. It is parented to the
                        // fighter slightly behind it on local z, and its animation loops at 1.5 /
                        // SpeedConvert(1.0f); for example, if SpeedConvert(1.0f) returned 0.5 the
                        // speed would be 3.
                        if (role.mMorale >= 100)
                        {
                            GameObject showEffect = UnityEngine.Object.Instantiate(bloodBarObj2) as GameObject;
                            exSprite tmpEx = showEffect.GetComponentInChildren<exSprite>();
                            if (tmpEx != null)
                            {
                                tmpEx.renderCamera = m_curFightPos.cam;
                            }
                            showEffect.name = "nuqi";
                            showEffect.transform.parent = tmpGameObject.transform;
                            showEffect.transform.localPosition = new Vector3(0.0f, 0.0f, 0.01f);
                            exSpriteAnimation tmpAni = showEffect.GetComponentInChildren<exSpriteAnimation>();
                            if (tmpAni != null)
                            {
                                tmpAni.GetCurrentAnimation().speed = 1.5f / GameClient.Instance.SpeedConvert(1.0f);
                                tmpAni.GetCurrentAnimation().wrapMode = WrapMode.Loop;
                            }
                        }
                    }
                    return true;
                }
            }
            else
            {
                Global.DebugLog("GetLocalResource Error!" + modelPath);
                return false;
            }
            // Reached when the model was found but AddActor returned null.
            return false;
        }

        /// <summary>
        /// Queues the morale values reported for both sides of a hit, skipping whichever object is
        /// null.
        /// </summary>
        private void SetNuqiEffect(GameObject srcGameObject, GameObject dstGameObject, FightRecordOneTarget frOt)
        {
            if (srcGameObject != null)
            {
                CAniPlay tmpCAP1 = new CChangeNuqi();
                tmpCAP1.InitInfo(srcGameObject, frOt.mSrcMorale);
                m_AniPlayLst.Add(tmpCAP1);
            }
            if (dstGameObject != null)
            {
                CAniPlay tmpCAP2 = new CChangeNuqi();
                tmpCAP2.InitInfo(dstGameObject, frOt.mDstMorale);
                m_AniPlayLst.Add(tmpCAP2);
            }
        }

        /// <summary>
        /// Spawns the source roles, then the destination roles, with one running index so
        /// dictionary keys match positions in mRoles. It stops at the first failure and returns
        /// false, leaving later roles unspawned.
        /// </summary>
        private bool InitFightRole()
        {
            // 创建血条父节点
            if (m_BloodBars == null)
            {
                m_BloodBars = new GameObject();
                m_BloodBars.name = "BloodBars";
            }

            int index = 0;
            for (int i = 0; i < m_curActionResult.mSrcRoleNum; i++)
            {
                FightRoleInfo role = m_curActionResult.mRoles[index];

                if (!AddOneFighter(m_curActionResult, role, index, true))
                {
                    return false;
                }

                index++;

            }
            for (int i = 0; i < m_curActionResult.mDstRoleNum; i++)
            {
                FightRoleInfo role = m_curActionResult.mRoles[index];

                if (!AddOneFighter(m_curActionResult, role, index, false))
                {
                    return false;
                }
                index++;
            }
            return true;
        }
        #endregion

        /// <summary>
        /// Does nothing until a fight camera is registered. The callback fires when a fight starts,
        /// and when it ends only for types other than T_Show; Update fires it for T_Show after
        /// teardown. Role names are hidden, the cameras and music are swapped, and layer 2 is
        /// removed from the fight camera's culling mask.
        /// </summary>
        private void FightChange(bool bIsFight)
        {
            if (m_lstFCameras.Count > 0)
            {
                if (m_CallBack != null)
                {
                    if (bIsFight || m_curFightType != eFightType.T_Show)
                    {
                        m_CallBack("Fight", bIsFight);
                    }
                }

                if (bIsFight)
                {
                    UIManager.Instance.mIsShowRoleName = false;
                }
                else
                {
                    UIManager.Instance.mIsShowRoleName = true;
                }
                // Leaving a fight drops any cached result, so a later ResourceReadyForPlay cannot
                // restart it.
                if (m_CacheActionResult != null && !bIsFight)
                {
                    m_CacheActionResult = null;
                }


                mMainCamera.enabled = !bIsFight;
                m_curFightPos.cam.enabled = bIsFight;
                MusicManager.Instance.ChangeToBattleMusic(bIsFight);

                m_curFightPos.cam.orthographicSize = Global.orthographicSize;
                m_curFightPos.cam.cullingMask &= ~(1 << 2);

                int iScreenHeight = (int)Global.oldscreenHeight;

                // The fight camera's y is kept at or above half the stored screen height; for
                // example, a height of 640 lifts any y below 320 up to 320.
                int iHeight = iScreenHeight / 2;
                Vector3 camPos = m_curFightPos.cam.gameObject.transform.position;

                if (camPos.y < iHeight)
                {
                    camPos.y = iHeight;
                }

                m_curFightPos.cam.gameObject.transform.position = camPos;



                SetScreenObjCamera(bIsFight);
            }
        }

        /// <summary>
        /// Points every exSprite found under the "Layers" object at the fight camera during a
        /// fight, or back at the main camera afterwards. When there is no "Layers" object, nothing
        /// changes.
        /// </summary>
        private void SetScreenObjCamera(bool bIsFight)
        {
            GameObject objLayers = GameObject.Find("Layers");
            if (objLayers == null)
            {
                return;
            }

            exSprite tmpSprite = null;
            foreach (Transform iter in objLayers.GetComponentsInChildren<Transform>())
            {
                tmpSprite = iter.GetComponentInChildren<exSprite>();
                if (tmpSprite != null)
                {
                    if (bIsFight)
                    {
                        tmpSprite.renderCamera = CurFightCamera;
                    }
                    else
                    {
                        tmpSprite.renderCamera = mMainCamera;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the camera of the current slot layout; it has a value only after realStartPlay
        /// has picked one.
        /// </summary>
        public Camera CurFightCamera
        {
            get
            {
                return m_curFightPos.cam;
            }
        }

        /// <summary>
        /// Supplies the message text for T_Show fights. Init resets it to null, and an empty or
        /// missing message means no box is shown.
        /// </summary>
        public ShowFightResult mShowingFightResult;

        /// <summary>
        /// The OK button clears mShowFightResult so the next Update takes the teardown branch. The
        /// other button restarts the fight from m_tmpActionResult through __StartPlay, and
        /// realStartPlay then resets the shown flag.
        /// </summary>
        private void ProcessBoxCallBack(bool isOk, bool isSelect)
        {
            if (isOk)
            {
                MessageBoxManager.Instance.mShowFightResult = false;
            }
            else
            {
                __StartPlay(m_tmpActionResult);
            }
        }

        /// <summary>
        /// Destroys and respawns every fighter of the current result, then queues the whole replay
        /// again. Steps already in the queue are kept, so the new steps follow them.
        /// </summary>
        public void AgainPlayFight()
        {
            UIManager.Instance.OpenUi("MobFightClose", true);
            for (int i = 0; i < m_curActionResult.mDstRoleNum + m_curActionResult.mSrcRoleNum; i++)
            {
                // The loop covers every role; indices below mSrcRoleNum belong to the left side.
                FightRoleInfo role = m_curActionResult.mRoles[i];

                bool left = false;
                if (i < m_curActionResult.mSrcRoleNum)
                {
                    left = true;
                }

                if (m_RoleObjDict.ContainsKey(i))
                {
                    GameObject tmpRoleObject = m_RoleObjDict[i].obj;
                    if (tmpRoleObject != null)
                    {
                        UnityEngine.Object.Destroy(tmpRoleObject);

                    }
                    m_RoleObjDict.Remove(i);
                }
                AddOneFighter(m_curActionResult, role, i, left);
            }

            AddVideoInfo();
        }

        /// <summary>
        /// When set, the next finished step makes Update clear the queue and respawn only the
        /// winning side.
        /// </summary>
        public bool bClear = false;
        /// <summary>
        /// Runs the start countdown, then, once 0.5 seconds into ef_Fighting, advances the queue. A
        /// step gets Start on its first call and Update on later calls until it reports it is over;
        /// it is released and removed on a following call.
        /// </summary>
        public void Update()
        {
            if (m_nStartPlayCount > 0)
            {
                m_nStartPlayCount--;
                if (m_nStartPlayCount <= 0)
                {
                    __StartPlay(m_CacheActionResult);
                }
            }

            if (m_FightState == enFightState.ef_Fighting && Time.time - m_fStartTime > 0.5f)
            {
                if (m_AniPlayLst.Count > 0)
                {
                    if (!m_AniPlayLst[0].m_bIsPlayOver)
                    {
                        if (m_AniPlayLst[0].m_bIsStart)
                        {
                            m_AniPlayLst[0].Update();
                        }
                        else
                        {
                            m_AniPlayLst[0].Start();
                        }
                    }
                    else
                    {
                        //增加可以重播的功能
                        if (bClear)
                        {
                            // The finished step is released and the whole queue is emptied, so the
                            // fight ends on the next call unless steps are added again.
                            m_AniPlayLst[0].Release();
                            m_AniPlayLst.Clear();

                            //添加重播资源
                            bClear = false;

                            for (int i = 0; i < m_curActionResult.mDstRoleNum + m_curActionResult.mSrcRoleNum; i++)
                            {
                                FightRoleInfo role = m_curActionResult.mRoles[i];

                                bool left = false;
                                if (i < m_curActionResult.mSrcRoleNum)
                                {
                                    left = true;
                                }

                                if (m_RoleObjDict.ContainsKey(i))
                                {
                                    GameObject tmpRoleObject = m_RoleObjDict[i].obj;
                                    if (tmpRoleObject != null)
                                    {
                                        UnityEngine.Object.Destroy(tmpRoleObject);
                                    }
                                    m_RoleObjDict.Remove(i);
                                }
                                // Losers are not respawned: when the source side won, right-side
                                // roles are skipped, and when it lost, left-side roles are
                                // skipped.
                                if (m_curActionResult.mIsSrcWin && left == false)
                                {
                                    continue;
                                }
                                else if (m_curActionResult.mIsSrcWin == false && left == true)
                                {
                                    continue;
                                }
                                AddOneFighter(m_curActionResult, role, i, left);
                            }
                        }
                        else
                        {
                            m_AniPlayLst[0].Release();
                            m_AniPlayLst.RemoveAt(0);
                        }
                    }
                }
                else
                {
                    // 查看是否是竞技场，查看战斗是否胜利
                    if (MessageBoxManager.Instance.mShowFightResult)
                    {
                        if (!MessageBoxManager.Instance.mShowedFightResult)
                        {
                            UIManager.Instance.CloseUi("MobFightClose");
                            MessageBoxManager.Instance.mShowedFightResult = true;
                            if (MessageBoxManager.Instance.mIsArenaFightState)
                            {
                                sMessageBoxInfo info = new sMessageBoxInfo();
                                // The arena message text depends only on whether the source side
                                // won.
                                if (m_curActionResult.mIsSrcWin)
                                {
                                    info.text = "你战胜了对手！获得10点声望。";
                                }
                                else
                                {
                                    info.text = "你不幸落败，请再接再厉。仅获得5点声望。";
                                }

                                info.type = MessageBoxType.MB_BothWithoutSel;
                                info.anotherBtnText = "重播";
                                info.callback = new ProcessBoxCallBack(ProcessBoxCallBack);
                                MessageBoxManager.Instance.MessageBox(info);
                            }
                            else if (m_curFightType == eFightType.T_Show)
                            {
                                string showMessage = string.Empty;
                                if (mShowingFightResult != null)
                                {
                                    showMessage = mShowingFightResult.mMessage;
                                }

                                sMessageBoxInfo info = new sMessageBoxInfo();
                                if (showMessage != string.Empty)
                                {
                                    info.text = showMessage;
                                    info.type = MessageBoxType.MB_BothWithoutSel;
                                    info.anotherBtnText = "重播";
                                    info.callback = new ProcessBoxCallBack(ProcessBoxCallBack);
                                    MessageBoxManager.Instance.MessageBox(info);

                                }
                            }
                            else if (MessageBoxManager.Instance.mIsSkyTempleFightState)
                            {
                                sMessageBoxInfo info = new sMessageBoxInfo();
                                if (m_curActionResult.mIsSrcWin)
                                {
                                    info.text = "你获胜了！";
                                }
                                else
                                {
                                    info.text = "你不幸落败，请再接再厉。";
                                }

                                info.type = MessageBoxType.MB_OkWithoutSel;
                                info.callback = new ProcessBoxCallBack(ProcessBoxCallBack);
                                MessageBoxManager.Instance.MessageBox(info);
                            }
                            else
                            {
                                UIManager.Instance.OpenUi("MobDungeonOver", true);
                            }
                        }
                    }
                    else
                    {
                        // Teardown order: leave ef_Fighting, remove the fighters, restore the main
                        // camera through FightChange(false), close the fight UIs, reload the
                        // dungeon, empty the queue, report a boss fight's outcome, and finally
                        // fire the callback for show fights.
                        m_FightState = enFightState.ef_nothing;

                        // 退出状态处理
                        GameClient.Instance.RemoveAllFighters();
                        FightChange(false);
                        // 角色名称重设功能
                        if (GameClient.Instance.PlayerObject != null)
                        {
                            GameClient.Instance.PlayerObject.SendMessage("UpdateEx");
                        }
                        UIManager.Instance.CloseUi("MobFightTips");

                        UIManager.Instance.CloseUi("MobFightClose");

                        GameClient.Instance.ReloadDungonNM();

                        m_AniPlayLst.Clear();

                        // BOSS战处理回调
                        if (m_curFightType == eFightType.T_BossFight)
                        {
                            // The boss fight is told whether the source side won and given the
                            // main camera that FightChange has just re-enabled.
                            GameClient.Instance.m_curBossFight.FightOver(m_curActionResult.mIsSrcWin, mMainCamera);
                        }

                        // The check has to happen before m_curFightType is reset to T_None,
                        // because it depends on the type being T_Show.
                        bool bNeedCallBack = false;
                        // 两个回调竟然有顺序
                        if (m_CallBack != null && m_curFightType == eFightType.T_Show)
                        {
                            bNeedCallBack = true;
                        }

                        m_curFightType = eFightType.T_None;

                        if (bNeedCallBack)
                        {
                            m_CallBack("Fight", false);
                        }
                    }
                }
            }
        }
    }
}
