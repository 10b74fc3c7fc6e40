/*
 * Describes a task the player can accept, built either from given values or from a 76-byte binary
 * record.
 */
using System;

namespace ObneTra
{
    public class TaskCanAcceptInfo
    {
        public int mTaskID;
        public int mTaskType;
        public string mName;
        public int mLevelLimitation;
        public int mStartNpc;
        public TaskCanAcceptInfo(int taskid, int tasktype, string name, int limit, int startnpc)
        {
            mTaskID = taskid;
            mTaskType = tasktype;
            mName = name;
            mLevelLimitation = limit;
            mStartNpc = startnpc;
        }
        /// <summary>
        /// The layout is an Int32 task ID, an Int16 type, a 64-byte NUL-padded UTF-8 name, an Int16
        /// level limit and an Int32 start NPC, so 4 + 2 + 64 + 2 + 4 = 76 bytes.
        /// </summary>
        public TaskCanAcceptInfo(byte[] data, ref int offset)
        {
            mTaskID = BitConverter.ToInt32(data, offset);
            offset += 4;
            mTaskType = BitConverter.ToInt16(data, offset);
            offset += 2;
            mName = System.Text.Encoding.UTF8.GetString(data, offset, 64).Replace("\0", string.Empty);
            offset += 64;
            mLevelLimitation = BitConverter.ToInt16(data, offset);
            offset += 2;
            mStartNpc = BitConverter.ToInt32(data, offset);
            offset += 4;
        }
    }
}
