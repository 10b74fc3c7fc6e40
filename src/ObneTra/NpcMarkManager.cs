/*
 * Places quest marker objects over dialog NPCs and keeps one marker visible per NPC. The
 * constructor starts four delayed prefab downloads, and each completion stores its prefab and
 * calls onMapLoaded. onMapLoaded rebuilds every marker only once onMapLoaded(true) has flagged the
 * map as loaded and all four prefabs are present, so the two events can arrive in either order.
 * Markers are tracked in three dictionaries that must stay consistent: mMarks for accepted tasks
 * and mCanAcceptMarks for available tasks, both keyed by task ID, and mNpcMarks, keyed by NPC ID
 * and then task ID. UpdateMark hides every marker and then shows the highest-priority one on each
 * NPC.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ObneTra
{
    public class NpcMarkManager
    {
        /// <summary>
        /// Accepted-task marker objects keyed by task ID; AddAcceptedMark fills it, and
        /// RemoveAcceptedMark and Clear empty it.
        /// </summary>
        public Dictionary<int, GameObject> mMarks;
        /// <summary>
        /// Can-accept marker objects keyed by task ID; AddMark fills it, and RemoveMark and Clear
        /// empty it.
        /// </summary>
        public Dictionary<int, GameObject> mCanAcceptMarks;
        /// <summary>
        /// For each NPC ID, the marker entries on that NPC keyed by task ID; UpdateMark reads this
        /// to choose the visible marker.
        /// </summary>
        public Dictionary<int, Dictionary<int, NpcMarkInfo>> mNpcMarks;

        public bool mNeedUpdate;

        public GameObject npcMarkRoot;
        public GameObject NpcMark0Prefab;
        public GameObject NpcMark1Prefab;
        public GameObject NpcMark2Prefab;
        public GameObject NpcMark3Prefab;

        /// <summary>
        /// Set only by onMapLoaded(true); no rebuild happens until it is true.
        /// </summary>
        public bool mapLoaded;

        public NpcMarkManager()
        {
            mMarks = new Dictionary<int, GameObject>();
            mCanAcceptMarks = new Dictionary<int, GameObject>();
            mNpcMarks = new Dictionary<int, Dictionary<int, NpcMarkInfo>>();
            mNeedUpdate = false;

            // GameObject.Find returns null when no active object of this name exists at
            // construction time, and the Add methods later parent markers under this object.
            npcMarkRoot = GameObject.Find("NpcMarkRoot");
            NpcMark0Prefab = null;
            NpcMark1Prefab = null;
            mapLoaded = false;

            // 下载图片
            DownLoadConfig.LoadDelayedRes(new sDownloadInfo
            {
                path = UnityNetWork.Instance.ResIPAddress + "defaultRes/NpcMark0.unity3D",
                name = "NpcMark0",
                type = eDownloadResType.T_GameObject,
                callback = new ProcessBarCallBack(onMarkDownloaded)
            });

            DownLoadConfig.LoadDelayedRes(new sDownloadInfo
            {
                path = UnityNetWork.Instance.ResIPAddress + "defaultRes/NpcMark1.unity3D",
                name = "NpcMark1",
                type = eDownloadResType.T_GameObject,
                callback = new ProcessBarCallBack(onMarkDownloaded)
            });

            DownLoadConfig.LoadDelayedRes(new sDownloadInfo
            {
                path = UnityNetWork.Instance.ResIPAddress + "defaultRes/NpcMark2.unity3D",
                name = "NpcMark2",
                type = eDownloadResType.T_GameObject,
                callback = new ProcessBarCallBack(onMarkDownloaded)
            });

            // All four downloads share onMarkDownloaded, which tells them apart by the name field.
            DownLoadConfig.LoadDelayedRes(new sDownloadInfo
            {
                path = UnityNetWork.Instance.ResIPAddress + "defaultRes/NpcMark3.unity3D",
                name = "NpcMark3",
                type = eDownloadResType.T_GameObject,
                callback = new ProcessBarCallBack(onMarkDownloaded)
            });
        }

        static private NpcMarkManager mInstance = null;

        /// <summary>
        /// UDispose clears this reference, so the next access builds a new manager and starts the
        /// four downloads again.
        /// </summary>
        static public NpcMarkManager Instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = new NpcMarkManager();
                }
                return mInstance;
            }
        }

        /// <summary>
        /// Empties the three dictionaries, drops the prefab references and clears the shared
        /// instance; unlike Clear, it calls GameObject.Destroy on nothing.
        /// </summary>
        public void UDispose()
        {
            mMarks.Clear();
            mCanAcceptMarks.Clear();
            mNpcMarks.Clear();
            npcMarkRoot = null;
            NpcMark0Prefab = null;
            NpcMark1Prefab = null;
            NpcMark2Prefab = null;
            NpcMark3Prefab = null;
            mInstance = null;
        }

        /// <summary>
        /// Stores the object in the prefab field that matches the name; an unknown name stores
        /// nothing but still reaches onMapLoaded. 'obj as GameObject' yields null for an object of
        /// another type, and a null prefab keeps the rebuild waiting.
        /// </summary>
        public void onMarkDownloaded(string name, UnityEngine.Object obj, eDownloadResType downloadType, byte byDownloadState)
        {
            switch (name)
            {
                case "NpcMark0":
                    NpcMark0Prefab = obj as GameObject;
                    break;
                case "NpcMark1":
                    NpcMark1Prefab = obj as GameObject;
                    break;
                case "NpcMark2":
                    NpcMark2Prefab = obj as GameObject;
                    break;
                case "NpcMark3":
                    NpcMark3Prefab = obj as GameObject;
                    break;
            }

            // Each finished download retries the rebuild, so once the map is loaded the last of
            // the four to arrive is the one that creates the markers.
            onMapLoaded();
        }

        private static Dictionary<string, int> bl;

        public void onMapLoaded()
        {
            onMapLoaded(false);
        }

        /// <summary>
        /// A false argument leaves mapLoaded unchanged, so download callbacks alone cannot start a
        /// rebuild. Once both conditions hold, every call discards all markers and recreates them
        /// from TasktraceMsg's current accepted and can-accept dictionaries.
        /// </summary>
        public void onMapLoaded(bool fromGameClient)
        {
            if (fromGameClient)
            {
                mapLoaded = true;
            }

            if (mapLoaded)
            {
                if (NpcMark0Prefab != null && NpcMark1Prefab != null
                    && NpcMark2Prefab != null && NpcMark3Prefab != null)
                {
                    // 清空已有的显示
                    Clear();

                    // 添加已接任务
                    Dictionary<int, TaskInfo> acceptedTaskDict = TasktraceMsg.Instance.mCurTaskDict;
                    // Accepted marks go in first; because every Add call runs UpdateMark, the
                    // visible marker per NPC is final only after both loops finish.
                    foreach (TaskInfo task in acceptedTaskDict.Values)
                    {
                        AddAcceptedMark(task);
                    }

                    // 添加可接任务
                    Dictionary<int, TaskCanAcceptInfo> canAcceptTaskDict = TasktraceMsg.Instance.mCanAcceptDict;
                    foreach (TaskCanAcceptInfo task in canAcceptTaskDict.Values)
                    {
                        AddMark(task);
                    }
                }
            }
        }

        // 每次切图时清空npc身上的标记
        public void Clear()
        {
            // Marker objects are destroyed before the dictionaries are emptied; entries in
            // mNpcMarks refer to these same objects, so they need no separate Destroy.
            foreach (GameObject go in mMarks.Values)
            {
                if (go != null)
                {
                    GameObject.Destroy(go);
                }
            }
            foreach (GameObject go in mCanAcceptMarks.Values)
            {
                if (go != null)
                {
                    GameObject.Destroy(go);
                }
            }

            mMarks.Clear();
            mCanAcceptMarks.Clear();
            mNpcMarks.Clear();
        }

        // 更新npc身上的标记
        public void UpdateMark()
        {
            // 一个npc身上可能具有不止一个标记，需要遍历
            foreach (Dictionary<int, NpcMarkInfo> listNpcMark in mNpcMarks.Values)
            {
                // 标记上存储的所有优先级中最高优先级的标记
                GameObject showGameObject = null;
                // 最高优先级
                int hp = 0;
                List<int> removedTaskIds = new List<int>();

                // 遍历并找出最高优先级的标记
                foreach (NpcMarkInfo info in listNpcMark.Values)
                {
                    // 要判空，标记可能被收起(调用了SetActiveRecursively)
                    if (info.mMarkObj != null)
                    {
                        // hp starts at 0 and the test is >=, so a priority-0 marker can still be
                        // picked, and among equal priorities the last one enumerated wins.
                        // Example: priorities 2, 5, 5 show the second 5.
                        int p = (int)info.mPriority;
                        // Every live marker is hidden first, so after this loop at most one marker
                        // on this NPC is active.
                        info.mMarkObj.SetActiveRecursively(false);
                        if (p >= hp)
                        {
                            showGameObject = info.mMarkObj;
                            hp = p;
                        }
                    }
                    else
                    {
                        // 除去被删除的标记
                        removedTaskIds.Add(info.mTaskID);
                    }
                }
                // Entries are removed after the inner loop because a Dictionary cannot be changed
                // while it is being enumerated. An NPC whose entries are all removed keeps an
                // empty dictionary.
                foreach (int removedTaskId in removedTaskIds)
                {
                    listNpcMark.Remove(removedTaskId);
                }

                // 显示出最高优先级的标记
                if (showGameObject != null)
                {
                    showGameObject.SetActiveRecursively(true);
                }
            }
        }

        public void RemoveMarkByObjName(string objName)
        {
            // object name 
            // NpcMark_0_3000_10002
            // NpcMark_1_3000_10002
            string[] strArray = objName.Split('_');
            // Names that do not split into exactly four parts are ignored, and a non-numeric part
            // makes int.Parse throw. The format is produced by AddMark and AddAcceptedMark.
            if (strArray.Length == 4)
            {
                // 标记状态：
                // 0: 可接 
                // 1：未完成或已完成的标记
                int taskState = int.Parse(strArray[1]);
                // 任务npc
                int taskNpc = int.Parse(strArray[2]);
                // 任务id
                int taskId = int.Parse(strArray[3]);

                // 该npc已经存在
                if (mNpcMarks.ContainsKey(taskNpc))
                {
                    // 从npc身上的各标记中找出相关标记
                    foreach (NpcMarkInfo info in mNpcMarks[taskNpc].Values)
                    {
                        if (info.mTaskID == taskId && info.mTaskState == taskState)
                        {
                            // The break leaves the loop right after Remove, so the changed
                            // dictionary is not enumerated further. Only the entry is removed
                            // here; the callers destroy the object.
                            mNpcMarks[taskNpc].Remove(info.mTaskID);
                            break;
                        }
                    }
                }
            }
        }

        // 根据任务id删除可接任务标记
        public void RemoveMark(int taskID)
        {
            // Unknown task IDs do nothing, and UpdateMark is not run for them.
            if (mCanAcceptMarks.ContainsKey(taskID))
            {
                GameObject go = mCanAcceptMarks[taskID];
                if (go != null)
                {
                    Global.DebugLog("remove mark" + taskID + ":" + go.name);
                    // The NPC entry is found through the object's name and removed before Destroy,
                    // so UpdateMark no longer counts it.
                    RemoveMarkByObjName(go.name);
                    GameObject.Destroy(go);
                }
                mCanAcceptMarks.Remove(taskID);

                // Re-runs the selection so that another marker on the same NPC can become visible.
                UpdateMark();
            }
        }

        // 根据任务id删除已接任务标记
        public void RemoveAcceptedMark(int taskID)
        {
            // Same steps as RemoveMark, applied to mMarks.
            if (mMarks.ContainsKey(taskID))
            {
                GameObject go = mMarks[taskID];
                if (go != null)
                {
                    RemoveMarkByObjName(go.name);
                    GameObject.Destroy(go);
                }
                mMarks.Remove(taskID);

                UpdateMark();
            }
        }

        // 为npc添加可接任务标记
        public void AddMark(TaskCanAcceptInfo task)
        {

            // NPC objects are looked up by name: the E_DialogNpc enum name followed by the start
            // NPC ID. Nothing is added when that NPC is not in the scene or when the task already
            // has a can-accept marker.
            string startNpcName = EActorType.E_DialogNpc.ToString() + task.mStartNpc.ToString();
            GameObject startNpcGameObject = GameObject.Find(startNpcName);
            if (startNpcGameObject != null && !mCanAcceptMarks.ContainsKey(task.mTaskID))
            {
                UnityEngine.Object markPrefab = null;
                // A level limitation of 0 or below picks prefab 2 with a yellow priority, and any
                // value above 0 picks prefab 0 with a gray priority. The check below uses the same
                // condition, so each prefab stays paired with its priority.
                if (task.mLevelLimitation <= 0)
                {
                    markPrefab = NpcMark2Prefab;
                }
                else
                {
                    markPrefab = NpcMark0Prefab;
                }

                GameObject go = GameObject.Instantiate(markPrefab as GameObject,
                                startNpcGameObject.transform.position, Quaternion.identity) as GameObject;
                if (go)
                {
                    //////////////////////////////////////////////////////////////////////////
                    // NpcMarkInfo: 0代表可接任务 1代表已接任务
                    //////////////////////////////////////////////////////////////////////////
                    NpcMarkInfo info = new NpcMarkInfo();
                    info.mMarkObj = go;
                    info.mTaskID = task.mTaskID;
                    info.mTaskState = 0;
                    // RemoveMarkByObjName parses this name, so both places must change together.
                    go.name = "NpcMark_0"
                        + "_" + task.mStartNpc.ToString()
                        + "_" + task.mTaskID.ToString();
                    if (task.mLevelLimitation <= 0)
                    {
                        info.mPriority = NpcMarkPriority.NMP_YellowMark0;
                    }
                    else
                    {
                        info.mPriority = NpcMarkPriority.NMP_GrayMark0;
                    }

                    mCanAcceptMarks[task.mTaskID] = go;

                    // 为了集中管理标记使其位于同一父物体下
                    go.transform.parent = npcMarkRoot.transform;

                    // 让标记脚本与目标对象关联
                    NpcMark markScript = go.AddComponent("NpcMark") as NpcMark;
                    markScript.target = startNpcGameObject;
                    markScript.targetName = startNpcName;

                    // 将标记保存
                    Dictionary<int, NpcMarkInfo> listNpcMark = null;
                    // 若该npc已含有标记则直接添加
                    if (mNpcMarks.ContainsKey(task.mStartNpc))
                    {
                        listNpcMark = mNpcMarks[task.mStartNpc];
                    }
                    // 否则创建新的
                    else
                    {
                        listNpcMark = new Dictionary<int, NpcMarkInfo>();
                        mNpcMarks[task.mStartNpc] = listNpcMark;
                    }
                    // 添加标记
                    listNpcMark[info.mTaskID] = info;

                    // The new marker is shown only if no other marker on this NPC outranks it.
                    UpdateMark();
                }
            }
        }

        // 为npc添加已接任务标记
        public void AddAcceptedMark(TaskInfo task)
        {

            // Uses the task's end NPC rather than its start NPC, and skips tasks already present
            // in mMarks.
            String endNpcName = EActorType.E_DialogNpc.ToString() + task.mEndNpc.ToString();
            GameObject endNpcGameObject = GameObject.Find(endNpcName);
            if (endNpcGameObject != null && !mMarks.ContainsKey(task.mTaskID))
            {
                // Completed tasks get prefab 3 with yellow priority 1, and unfinished ones get
                // prefab 1 with gray priority 1.
                UnityEngine.Object markPrefab = null;
                // 已完成的
                if (task.mCompleted)
                    markPrefab = NpcMark3Prefab;
                // 未完成的
                else
                    markPrefab = NpcMark1Prefab;

                GameObject go = GameObject.Instantiate(markPrefab as GameObject,
                                endNpcGameObject.transform.position, Quaternion.identity) as GameObject;
                if (go)
                {
                    //////////////////////////////////////////////////////////////////////////
                    // NpcMarkInfo: 0代表可接任务 1代表已接任务
                    //////////////////////////////////////////////////////////////////////////
                    NpcMarkInfo info = new NpcMarkInfo();
                    info.mMarkObj = go;
                    info.mTaskID = task.mTaskID;
                    info.mTaskState = 1;
                    go.name = "NpcMark_1"
                        + "_" + task.mEndNpc.ToString()
                        + "_" + task.mTaskID.ToString();
                    // 已完成
                    if (task.mCompleted)
                        info.mPriority = NpcMarkPriority.NMP_YellowMark1;
                    // 未完成
                    else
                        info.mPriority = NpcMarkPriority.NMP_GrayMark1;

                    mMarks[task.mTaskID] = go;

                    // 为了集中管理标记使其位于同一父物体下
                    go.transform.parent = npcMarkRoot.transform;

                    // 让标记脚本与目标对象关联
                    NpcMark markScript = go.AddComponent("NpcMark") as NpcMark;
                    markScript.target = endNpcGameObject;
                    markScript.targetName = endNpcName;

                    // 将标记保存
                    Dictionary<int, NpcMarkInfo> listNpcMark = null;
                    // 若该npc已含有标记则直接添加
                    if (mNpcMarks.ContainsKey(task.mEndNpc))
                    {
                        listNpcMark = mNpcMarks[task.mEndNpc];
                    }
                    // 否则创建新的
                    else
                    {
                        listNpcMark = new Dictionary<int, NpcMarkInfo>();
                        mNpcMarks[task.mEndNpc] = listNpcMark;
                    }
                    // 添加标记
                    listNpcMark[info.mTaskID] = info;

                    UpdateMark();
                }
            }
        }
    }
}
