/*
 * Reads one task reward item in 10 bytes: an Int32 type, an Int32 ID and an Int16 count widened to
 * int.
 */
using System;

namespace ObneTra
{
    public class TaskRewardItemInfo
    {
        public int mItemType;
        public int mItemID;
        public int mItemNum;
        public TaskRewardItemInfo(byte[] data, ref int offset)
        {
            mItemType = BitConverter.ToInt32(data, offset);
            offset += 4;
            mItemID = BitConverter.ToInt32(data, offset);
            offset += 4;
            mItemNum = BitConverter.ToInt16(data, offset);
            offset += 2;
        }
    }
}
