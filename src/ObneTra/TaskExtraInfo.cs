/*
 * Reads a task's full details: fixed text and reward fields, followed by a counted list of reward
 * items. TaskRewardItemInfo reads each item from the same buffer and offset.
 */
using System;
using System.Collections.Generic;

namespace ObneTra
{
    public class TaskExtraInfo
    {
        public int mTaskID;
        public string mDescription;
        public int mStartNpc;
        public int mEndNpc;
        public string mDetail;
        public int mRewardMoney;
        public int mRewardGoldMoney;
        public int mRewardVitality;
        public int mRewardCredit;
        public int mRewardSophisticate;
        public int mRewardExperience;

        public int mRewardItemNum;
        public List<TaskRewardItemInfo> mRewardItems;

        /// <summary>
        /// The fixed part is 550 bytes: an Int32 ID, a 256-byte description, two Int32 NPC IDs, a
        /// 256-byte detail, six Int32 rewards and an Int16 item count.
        /// </summary>
        public TaskExtraInfo(byte[] data, ref int offset)
        {
            mTaskID = BitConverter.ToInt32(data, offset);
            offset += 4;
            mDescription = System.Text.Encoding.UTF8.GetString(data, offset, 256).Replace("\0", string.Empty);
            offset += 256;
            mStartNpc = BitConverter.ToInt32(data, offset);
            offset += 4;
            mEndNpc = BitConverter.ToInt32(data, offset);
            offset += 4;
            mDetail = System.Text.Encoding.UTF8.GetString(data, offset, 256).Replace("\0", string.Empty);
            offset += 256;
            mRewardMoney = BitConverter.ToInt32(data, offset);
            offset += 4;
            mRewardGoldMoney = BitConverter.ToInt32(data, offset);
            offset += 4;
            mRewardVitality = BitConverter.ToInt32(data, offset);
            offset += 4;
            mRewardCredit = BitConverter.ToInt32(data, offset);
            offset += 4;
            mRewardSophisticate = BitConverter.ToInt32(data, offset);
            offset += 4;
            mRewardExperience = BitConverter.ToInt32(data, offset);
            offset += 4;
            // The Int16 count is sign-extended, so a negative value reads no items. Each item
            // takes 10 bytes, so two items make the record 570 bytes.
            mRewardItemNum = BitConverter.ToInt16(data, offset);
            offset += 2;
            mRewardItems = new List<TaskRewardItemInfo>();
            for (int i = 0; i < mRewardItemNum; ++i)
            {
                // Items must be read in order because each one advances offset for the next.
                mRewardItems.Add(new TaskRewardItemInfo(data, ref offset));
            }
        }
    }
}
