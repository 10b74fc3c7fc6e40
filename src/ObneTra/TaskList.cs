/*
 * Reads a task list whose first byte picks the entry kind: 0 fills mTaskInfo and 1 fills
 * mTaskCanAcceptInfo. The other list stays empty.
 */
using System.Collections.Generic;

namespace ObneTra
{
    public class TaskList
    {
        public int mTaskListType;
        public int mTaskNum;
        public List<TaskInfo> mTaskInfo;
        public List<TaskCanAcceptInfo> mTaskCanAcceptInfo;

        public TaskList(byte[] data, ref int offset)
        {
            mTaskListType = data[offset];
            offset += 1;
            mTaskNum = System.BitConverter.ToInt16(data, offset);
            offset += 2;
            mTaskInfo = new List<TaskInfo>();
            mTaskCanAcceptInfo = new List<TaskCanAcceptInfo>();
            // Any other type reads no entries, so offset moves only the 3 header bytes. A type 1
            // list with 2 entries takes 3 + 2 × 76 = 155 bytes.
            switch (mTaskListType)
            {
                case 0:
                    for (int i = 0; i < mTaskNum; ++i)
                    {
                        mTaskInfo.Add(new TaskInfo(data, ref offset));
                    }
                    break;
                case 1:
                    for (int i = 0; i < mTaskNum; ++i)
                    {
                        mTaskCanAcceptInfo.Add(new TaskCanAcceptInfo(data, ref offset));
                    }
                    break;
            }
        }
    }
}
