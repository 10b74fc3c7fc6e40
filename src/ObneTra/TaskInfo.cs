/*
 * Holds one task the player has taken, built from given values or from a 75-byte record: an Int32
 * ID, an Int16 type, a 64-byte name, a completed byte and an Int32 end NPC.
 */
using System;

namespace ObneTra
{
    public class TaskInfo
    {
        public int mTaskID;
        public int mTaskType;
        public string mName;
        public bool mCompleted;
        public int mEndNpc;
        public TaskInfo(int taskid, int tasktype, string taskname, bool completed, int endnpc)
        {
            mTaskID = taskid;
            mTaskType = tasktype;
            mName = taskname;
            mCompleted = completed;
            mEndNpc = endnpc;
        }
        public TaskInfo(byte[] data, ref int offset)
        {
            mTaskID = BitConverter.ToInt32(data, offset);
            offset += 4;
            mTaskType = BitConverter.ToInt16(data, offset);
            offset += 2;
            mName = System.Text.Encoding.UTF8.GetString(data, offset, 64).Replace("\0", string.Empty);
            offset += 64;
            // Only a byte of exactly 1 counts as completed; 0 or any other value is false.
            mCompleted = data[offset] == 1;
            offset += 1;
            mEndNpc = BitConverter.ToInt32(data, offset);
            offset += 4;
        }
    }
}
