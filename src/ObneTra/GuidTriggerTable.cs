using System;
using System.Collections.Generic;

namespace ObneTra
{
    /// <summary>
    /// Newbie guides read from the "guidtrigger" table. One row is one step; rows with the same
    /// guide ID form one guide, run in step order. Columns: 0 GuidID, 1 Step, 2 Level, 3 TaskID,
    /// 4 TaskState, 5 Event (a GuidProcesser.GuidEventType name), 6 Param (the event parameter the
    /// step waits for; empty matches any), 7 Target (path of the object to point at, looked up
    /// under the event's sender first; empty shows no pointer), 8 Lock (1 locks the scene while
    /// the pointer is shown), 9 Text (tip shown with the pointer, optional).
    /// Columns 2-4 are the trigger and are read from the guide's first row: a TaskID of 0 or less
    /// starts the guide when the role reaches Level; otherwise it starts when task TaskID reaches
    /// TaskState (0 accepted, 1 completed, 2 handed in) at Level or above.
    /// </summary>
    public class GuidTriggerTable
    {
        public class TGuidStep
        {
            public int mStep;
            public GuidProcesser.GuidEventType mEvent;
            public string mParam;
            public string mTarget;
            public bool mLock;
            public string mText;
        }

        public class TGuid
        {
            public int mID;
            public int mLevel;
            public int mTaskID;
            public int mTaskState;
            public List<TGuidStep> mSteps = new List<TGuidStep>();
        }

        public Dictionary<int, TGuid> mGuids = new Dictionary<int, TGuid>();

        static GuidTriggerTable m_self = null;
        public static GuidTriggerTable Instance
        {
            get
            {
                if (m_self == null)
                {
                    m_self = new GuidTriggerTable();
                }
                return m_self;
            }
        }

        public bool loadTable(string szText)
        {
            string[] lines = szText.Replace("\r", string.Empty).Replace("\"", string.Empty).Split('\n');

            bool bFirst = true;
            foreach (string szLine in lines)
            {
                if (bFirst)
                {
                    bFirst = false;
                    continue;
                }
                string[] blocks = szLine.Split('\t');
                if (blocks.Length < 9)
                {
                    continue;
                }
                TGuidStep step = new TGuidStep();
                int nID = ParseInt(blocks[0]);
                step.mStep = ParseInt(blocks[1]);
                try
                {
                    step.mEvent = (GuidProcesser.GuidEventType)Enum.Parse(typeof(GuidProcesser.GuidEventType), blocks[5]);
                }
                catch (ArgumentException)
                {
                    Global.DebugLogError("guidtrigger: unknown event " + blocks[5] + " in guide " + nID);
                    continue;
                }
                step.mParam = blocks[6];
                step.mTarget = blocks[7];
                step.mLock = blocks[8] == "1";
                step.mText = blocks.Length > 9 ? blocks[9] : string.Empty;

                TGuid guid;
                if (!mGuids.TryGetValue(nID, out guid))
                {
                    guid = new TGuid();
                    guid.mID = nID;
                    guid.mLevel = ParseInt(blocks[2]);
                    guid.mTaskID = ParseInt(blocks[3]);
                    guid.mTaskState = ParseInt(blocks[4]);
                    mGuids[nID] = guid;
                }
                guid.mSteps.Add(step);
            }
            foreach (TGuid guid in mGuids.Values)
            {
                guid.mSteps.Sort((a, b) => a.mStep.CompareTo(b.mStep));
            }
            return true;
        }

        /// <summary>
        /// Guides started by a level-up (taskId -1) or by a task reaching a state.
        /// </summary>
        public List<TGuid> GetTriggered(int level, int taskId, int state)
        {
            List<TGuid> list = new List<TGuid>();
            foreach (TGuid guid in mGuids.Values)
            {
                if (taskId == -1)
                {
                    if (guid.mTaskID <= 0 && guid.mLevel == level)
                    {
                        list.Add(guid);
                    }
                }
                else if (guid.mTaskID == taskId && guid.mTaskState == state && level >= guid.mLevel)
                {
                    list.Add(guid);
                }
            }
            list.Sort((a, b) => a.mID.CompareTo(b.mID));
            return list;
        }

        static int ParseInt(string szValue)
        {
            return szValue == string.Empty ? 0 : int.Parse(szValue);
        }
    }
}
