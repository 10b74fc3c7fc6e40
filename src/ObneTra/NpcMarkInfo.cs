/*
 * Holds a mark GameObject with its priority and task link; a new instance has no object, an
 * unknown priority, and -1 for task id and state.
 */
using UnityEngine;

namespace ObneTra
{
    public class NpcMarkInfo
    {
        public GameObject mMarkObj;
        public NpcMarkPriority mPriority;
        public int mTaskID;
        public int mTaskState;

        public NpcMarkInfo()
        {
            mMarkObj = null;
            mPriority = NpcMarkPriority.NMP_Unknown;
            mTaskID = -1;
            mTaskState = -1;
        }
    }
}
