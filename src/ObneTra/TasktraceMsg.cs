/*
 * Keeps the client's task state in a lazily created singleton, using four dictionaries keyed by
 * task ID: traced tasks with their messages, tasks that can be accepted, current task details and
 * extra task info. Update methods merge incoming data into these. On an add notice, UpdateTraceDic
 * moves an ID from the can-accept set to the traced set. On a delete notice, it removes the ID
 * from the traced, current and extra sets, then alerts the attached trace UI. CurOneKeyTaskId and
 * CurOneKeyTaskMessage choose one task by the same priority order and leave that choice in
 * mCurmintaskid as a side effect.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ObneTra
{
    ///任务信息处理类，单实例

	public class TasktraceMsg
	{

		private static TasktraceMsg m_self = null;
        public Dictionary<int, TaskNotify> mTraceDic = new Dictionary<int, TaskNotify>();
        public Dictionary<int, TaskCanAcceptInfo> mCanAcceptDict = new Dictionary<int, TaskCanAcceptInfo>();
        public Dictionary<int, TaskInfo> mCurTaskDict = new Dictionary<int, TaskInfo>();
        public Dictionary<int, TaskExtraInfo> mTaskExtraInfoDict = new Dictionary<int, TaskExtraInfo>();
        public NGUILayout tasktraceLayout;
        public int mCurSelTaskId = -1;
        public bool mbAcceptChange = false;
        public bool mbUIHide = false;
        //当前任务的最小ID
        public int mCurmintaskid = 0;
        //当前任务界面中选中的任务ID
        public int mCurTaskUiSelTaskid = 0;
        //当前任务鼠标是通过任务界面进行操作的
        public bool mChangeTaskIdByTaskUI = false;

        public InitTaskTraceUi mTasktraceui = null;

        /// <summary>
        /// Builds the instance on first access and returns the same one until Clear drops it.
        /// </summary>
        static public TasktraceMsg Instance
		{
			get
			{
				if (m_self == null)
				{
                    m_self = new TasktraceMsg();
                }
				return m_self;
			}
		}

		public void InitTraceLayout(GameObject panel, Rect winRect)
		{
            tasktraceLayout = new NGUILayout(panel, winRect);
        }
        /// <summary>
        /// Empties the dictionaries of this instance and then drops the singleton, so the next
        /// Instance access builds a fresh object. A reference kept elsewhere still points to the
        /// old, now empty, object.
        /// </summary>
        public void Clear()
        {
            mTraceDic.Clear();
            mCanAcceptDict.Clear();
            mCurTaskDict.Clear();
            mTaskExtraInfoDict.Clear();
            m_self = null;
        }
        /// <summary>
        /// Merges each listed task into mCurTaskDict. Tasks missing from the list are not removed.
        /// </summary>
        public void UpdateCurTaskDict(TaskList taskList)
        {
            if (mCurTaskDict == null)
                mCurTaskDict = new Dictionary<int, TaskInfo>();
            Global.DebugLog("taskList.mTaskInfo:: " + taskList.mTaskInfo.Count);
            foreach (TaskInfo info in taskList.mTaskInfo)
            {
                Global.DebugLog(info.mTaskID + " :: " + info.mName);
                UpdateOneCurTaskDict(info);
               
            }
        }

        /// <summary>
        /// Stores or overwrites the task. mCurmintaskid moves to this task when it is unset, no
        /// longer present, or belongs to a task with a lower mTaskType. Example: if the tracked
        /// task has type 1 and a type 2 task arrives, the type 2 task becomes mCurmintaskid.
        /// </summary>
        public void UpdateOneCurTaskDict(TaskInfo info)
        {
            Global.DebugLog("UpdateOneCurTaskDict -->" + info.mTaskID);
            mCurTaskDict[info.mTaskID] = info;            
            if (0 == mCurmintaskid || !mCurTaskDict.ContainsKey(mCurmintaskid)
                || (mCurTaskDict[mCurmintaskid].mTaskType < info.mTaskType))
            {
                mCurmintaskid = info.mTaskID;
            }
            
        }

        public int CurOneKeyTaskId
        {
          

            // Picks one task ID in this order: the UI-selected ID if it is traced or can be
            // accepted; the lowest-ID current type 1 task, if traced; the lowest-ID type 1 task
            // the account level allows; the lowest-ID current task with type above 1, if traced;
            // the lowest-ID such acceptable task the level allows; then a type 1 task above the
            // account level. Returns -1 when nothing matches.
            get
            {
               
                mCurmintaskid = 0;

                // A selected ID of 0 matches only when one of the dictionaries has a key of 0.
                if (mTraceDic.ContainsKey(mCurTaskUiSelTaskid))
                {
                    mCurmintaskid = mCurTaskUiSelTaskid;
                    return mCurmintaskid;
                }
                //可接任务
                else if (mCanAcceptDict.ContainsKey(mCurTaskUiSelTaskid))
                {
                    mCurmintaskid = mCurTaskUiSelTaskid;
                    return mCurmintaskid;
                }

                //1、主线任务
                foreach (TaskInfo taskinfo in mCurTaskDict.Values)
                {
                    if (taskinfo.mTaskType == 1)
                    {
                        if (mCurmintaskid == 0 || taskinfo.mTaskID < mCurmintaskid)
                        {
                            mCurmintaskid = taskinfo.mTaskID;
                        }
                    }
                }
                // A type 1 task that is not in mTraceDic is dropped with a warning, and the search
                // falls through to acceptable tasks.
                if (mCurmintaskid != 0)
                {
                    if (mTraceDic.ContainsKey(mCurmintaskid))
                    {
                       return mCurmintaskid;
                    }
                    else
                    {
                        Global.DebugLogWarning("mCurmintaskid -->" + mCurmintaskid);
                        mCurmintaskid = 0;
                    }
                }

                //2、可接任务
                if (mCurmintaskid == 0)
                {
                    // Example: acceptable type 1 tasks 210 (limit 5) and 205 (limit 30) at account
                    // level 10 give 210, because 205 fails the level test.
                    foreach (TaskCanAcceptInfo info in mCanAcceptDict.Values)
                    {
                        if ((info.mTaskType == 1) &&
                            (GameClient.Instance.MyAccount.mLevel >= info.mLevelLimitation))
                        {
                            if (mCurmintaskid == 0 || info.mTaskID < mCurmintaskid)
                            {
                                mCurmintaskid = info.mTaskID;
                            }                            
                        }
                    }

                    if (mCurmintaskid != 0)
                    {
                        return mCurmintaskid;
                    }
                }
               
                //3、其他已接任务
                if (mCurmintaskid == 0)
                {
                    foreach (TaskInfo taskinfo in mCurTaskDict.Values)
                    {
                        if (taskinfo.mTaskType > 1)
                        {
                            if (mCurmintaskid == 0 || taskinfo.mTaskID < mCurmintaskid)
                            {
                                mCurmintaskid = taskinfo.mTaskID;
                            }
                        }
                    }
                }

                if (mCurmintaskid != 0)
                {
                    if (mTraceDic.ContainsKey(mCurmintaskid))
                    {
                        return mCurmintaskid;
                    }
                    else
                    {
                        Global.DebugLogWarning("mCurmintaskid -->" + mCurmintaskid);
                        mCurmintaskid = 0;
                    }
                }

                //4、其他可接任务
                if (mCurmintaskid == 0)
                {
                    foreach (TaskCanAcceptInfo info in mCanAcceptDict.Values)
                    {
                        if ((info.mTaskType > 1) && 
                            (GameClient.Instance.MyAccount.mLevel >= info.mLevelLimitation))
                        {
                            if (mCurmintaskid == 0 || info.mTaskID < mCurmintaskid)
                            {
                                mCurmintaskid = info.mTaskID;
                            }                            
                            
                        }
                    }

                    if (mCurmintaskid != 0)
                    {
                        return mCurmintaskid;
                    }
                }

                //5、主线任务受等级限制

                if (mCurmintaskid == 0)
                {
                    // Takes the first qualifying entry in dictionary enumeration order, not the
                    // lowest ID.
                    foreach (TaskCanAcceptInfo info in mCanAcceptDict.Values)
                    {                        
                        if ((info.mTaskType == 1) &&
                            (GameClient.Instance.MyAccount.mLevel < info.mLevelLimitation))
                        {
                            mCurmintaskid = info.mTaskID;   
                            break;
                        }
                    }


                }

                if (mCurmintaskid != 0)
                {
                    return mCurmintaskid;
                }
                return -1;
            }
        }

        public string CurOneKeyTaskMessage
        {
            // Uses the same priority order as CurOneKeyTaskId. A traced pick returns its notify
            // message, an acceptable pick returns "{Npc:<start NPC>}", and nothing found returns
            // null.
            get
            {

                mCurmintaskid = 0;
                if (mTraceDic.ContainsKey(mCurTaskUiSelTaskid))
                {
                    mCurmintaskid = mCurTaskUiSelTaskid;
                    return mTraceDic[mCurmintaskid].mMessage;
                }
                //可接任务
                else if (mCanAcceptDict.ContainsKey(mCurTaskUiSelTaskid))
                {
                    mCurmintaskid = mCurTaskUiSelTaskid;
                    return "{Npc:" + mCanAcceptDict[mCurmintaskid].mStartNpc.ToString() + "}";
                }

                //1、主线任务
                foreach (TaskInfo taskinfo in mCurTaskDict.Values)
                {
                    if (taskinfo.mTaskType == 1)
                    {
                        if (mCurmintaskid == 0 || taskinfo.mTaskID < mCurmintaskid)
                        {
                            mCurmintaskid = taskinfo.mTaskID;
                        }
                    }
                }
                if (mCurmintaskid != 0)
                {
                    if (mTraceDic.ContainsKey(mCurmintaskid))
                    {
                        return mTraceDic[mCurmintaskid].mMessage;
                    }
                    else
                    {
                        Global.DebugLogWarning("mCurmintaskid -->" + mCurmintaskid);
                        mCurmintaskid = 0;
                    }
                }

                //2、可接任务
                if (mCurmintaskid == 0)
                {
                    foreach (TaskCanAcceptInfo info in mCanAcceptDict.Values)
                    {
                        if ((info.mTaskType == 1) && 
                            (GameClient.Instance.MyAccount.mLevel >= info.mLevelLimitation))
                        {
                            if (mCurmintaskid == 0 || info.mTaskID < mCurmintaskid)
                            {
                                mCurmintaskid = info.mTaskID;
                            }


                        }
                    }

                    if (mCurmintaskid != 0)
                    {
                        return "{Npc:" + mCanAcceptDict[mCurmintaskid].mStartNpc.ToString() + "}";
                    }
                }

                //3、其他已接任务
                if (mCurmintaskid == 0)
                {
                    foreach (TaskInfo taskinfo in mCurTaskDict.Values)
                    {
                        if (taskinfo.mTaskType > 1)
                        {
                            if (mCurmintaskid == 0 || taskinfo.mTaskID < mCurmintaskid)
                            {
                                mCurmintaskid = taskinfo.mTaskID;
                            }
                        }
                    }
                }

                if (mCurmintaskid != 0)
                {

                    if (mTraceDic.ContainsKey(mCurmintaskid))
                    {
                        return mTraceDic[mCurmintaskid].mMessage;
                    }
                    else
                    {
                        Global.DebugLogWarning("mCurmintaskid -->" + mCurmintaskid);
                        mCurmintaskid = 0;
                    }
                }

                //4、其他可接任务
                if (mCurmintaskid == 0)
                {
                    foreach (TaskCanAcceptInfo info in mCanAcceptDict.Values)
                    {
                        if ((info.mTaskType > 1) &&
                            (GameClient.Instance.MyAccount.mLevel >= info.mLevelLimitation))
                        {
                            if (mCurmintaskid == 0 || info.mTaskID < mCurmintaskid)
                            {
                                mCurmintaskid = info.mTaskID;
                            }

                        }
                    }

                    if (mCurmintaskid != 0)
                    {
                        return "{Npc:" + mCanAcceptDict[mCurmintaskid].mStartNpc.ToString() + "}";
                    }
                }

                //5、主线任务受等级限制

                if (mCurmintaskid == 0)
                {
                    foreach (TaskCanAcceptInfo info in mCanAcceptDict.Values)
                    {
                        if ((info.mTaskType == 1) && 
                            (GameClient.Instance.MyAccount.mLevel < info.mLevelLimitation))
                        {
                            mCurmintaskid = info.mTaskID;
                            break;
                        }
                    }
                }

                if (mCurmintaskid != 0)
                {
                    // UpadteCanAccpetTraceDict set mStartNpc to -1 for entries that arrived with a
                    // positive level limit, so such a pick yields "{Npc:-1}".
                    return "{Npc:" + mCanAcceptDict[mCurmintaskid].mStartNpc.ToString() + "}";
                }
                return null;
            }
        }
        /// <summary>
        /// Keeps only the first info received per task ID. Later ones are ignored until a delete
        /// notice removes the entry.
        /// </summary>
        public void UpdateTaskExtraInfo(TaskExtraInfo info)
        {
            if (mTaskExtraInfoDict == null)
                mTaskExtraInfoDict = new Dictionary<int, TaskExtraInfo>();
            if (!mTaskExtraInfoDict.ContainsKey(info.mTaskID))
                mTaskExtraInfoDict[info.mTaskID] = info;
        }
        
        /// <summary>
        /// Merges the list into mCanAcceptDict without removing absent IDs, then lets the trace UI
        /// switch to an acceptable task.
        /// </summary>
        public void UpadteCanAccpetTraceDict(TaskList taskList)
        {
            
            if (mCanAcceptDict == null)
                mCanAcceptDict = new Dictionary<int, TaskCanAcceptInfo>();
            Global.DebugLog("taskList.mTaskCanAcceptInfo:: " + taskList.mTaskCanAcceptInfo.Count + " :: " + taskList.mTaskNum);

            foreach (TaskCanAcceptInfo info in taskList.mTaskCanAcceptInfo)
            {
                Global.DebugLog(info.mTaskID + " :: " + info.mName);
                // This changes the incoming object itself: entries with a positive level limit
                // lose their start NPC, which shows up later in CurOneKeyTaskMessage.
                if (info.mLevelLimitation > 0)
                {
                    info.mStartNpc = -1;
                }
                mCanAcceptDict[info.mTaskID] = info;
            }
            

            if (mTasktraceui != null)
            {
                mTasktraceui.AutoChangeToCanAccTask();
            }
            
        }

        /// <summary>
        /// Stores or overwrites a single entry without alerting the trace UI.
        /// </summary>
        public void UpdateOneCanAcceptDict(TaskCanAcceptInfo info)
        {
            mCanAcceptDict[info.mTaskID] = info;
        }

        /// <summary>
        /// Clears the selected task and removes the ID from the traced and current sets only;
        /// can-accept and extra info entries stay. mCurmintaskid is reset when it pointed at this
        /// task.
        /// </summary>
        public void OnCancelTask(int taskId)
        {
            Instance.mCurSelTaskId = -1;
            if (mTraceDic.ContainsKey(taskId))
            {
                mTraceDic.Remove(taskId);
            }

            if (mCurTaskDict.ContainsKey(taskId))
            {
                mCurTaskDict.Remove(taskId);
            }
            if (mCurmintaskid == taskId)
            {
                mCurmintaskid = 0;
            }
            
        }
        public void UpdateTraceDic(TaskNotify taskNotify)
        {
            if (mTraceDic == null)
                mTraceDic = new Dictionary<int, TaskNotify>();
            if (mCanAcceptDict == null)
                mCanAcceptDict = new Dictionary<int, TaskCanAcceptInfo>();
            if (mCurTaskDict == null)
                mCurTaskDict = new Dictionary<int, TaskInfo>();
            if (mTaskExtraInfoDict == null)
                mTaskExtraInfoDict = new Dictionary<int, TaskExtraInfo>();

            // An add notice both inserts and overwrites, so a repeated add for one ID keeps the
            // newest notice. Other opcodes leave the dictionaries unchanged.
            switch (taskNotify.mOpCode)
            {
                case TaskOpType.TASK_OP_ADD://添加
                    if (mCanAcceptDict.ContainsKey(taskNotify.mTaskID))
                    {
                        mCanAcceptDict.Remove(taskNotify.mTaskID);
                    }
                    mTraceDic[taskNotify.mTaskID] = taskNotify;
                    // mbAcceptChange is set here but not cleared in this class.
                    mbAcceptChange = true;
                    if (mTasktraceui != null)
                    {
                        mTasktraceui.CheckUpdate();
                    }
                    break;
                case TaskOpType.TASK_OP_DEL:///删除
                    if (mTraceDic.ContainsKey(taskNotify.mTaskID))
                    {
                        mTraceDic.Remove(taskNotify.mTaskID);
                    }
                    if (mCurTaskDict.ContainsKey(taskNotify.mTaskID))
                    {
                        mCurTaskDict.Remove(taskNotify.mTaskID);
                    }
                    if (mTaskExtraInfoDict.ContainsKey(taskNotify.mTaskID))
                    {
                        mTaskExtraInfoDict.Remove(taskNotify.mTaskID);
                    }
                    mbAcceptChange = true;

                    if (mTasktraceui != null)
                    {
                        mTasktraceui.CheckUpdate();
                    }
                    break;
            }

                // Runs after every notice, including opcodes the switch ignores.
                if (mTasktraceui != null)
                {
                    mTasktraceui.AutoChangeToCanAccTask();
                }
            
        }

    }
}
