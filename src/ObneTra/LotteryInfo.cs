/*
 * Reads a lottery result: an item index, a lottery id and a reward count, followed by that many
 * six-entry reward records. Each reward's two id entries become either a role id or an item type
 * and id, depending on the reward type. The first reward also forms a string key for the whole
 * lottery.
 */
using System.Collections.Generic;

namespace ObneTra
{
    public class LotteryRewardInfo
    {
        public string mName;
        public LotteryRewardType mType;
        public int mIndex;
        public int mNum;

        public int mItemType;
        public int mItemID;
        public int mRoleID;

        /// <summary>
        /// Always consumes six entries whatever the type, so id1 is read even for a role reward and
        /// then dropped.
        /// </summary>
        public LotteryRewardInfo(List<TextProtocolData> dataList, ref int offset)
        {
                mIndex = (int)dataList[offset].mValue;
                ++offset;

                mType = (LotteryRewardType)(int)dataList[offset].mValue;
                ++offset;

                mName = (string)dataList[offset].mValue;
                ++offset;

                mNum = (int)dataList[offset].mValue;
                ++offset;

                int id0 = 0;
                int id1 = 0;
                id0 = (int)dataList[offset].mValue;
                ++offset;

                id1 = (int)dataList[offset].mValue;
                ++offset;

                switch (mType)
                {
                    // -1 marks the fields that do not apply to this reward type.
                    case LotteryRewardType.LRT_Role:
                    {
                        mRoleID = id0;
						mItemType = -1;
						mItemID = -1;
                        break;
                    }

                    // Every non-role type is treated as an item: id0 becomes the item type and id1
                    // the item id.
                    default:
                    {
                        mRoleID = -1;
                        mItemType = id0;
                        mItemID = id1;
                        break;
                    }
                }
        }
    }

    public class LotteryInfo
    {
        public int mItemIndex;
        public int mLotteryID;

        public string mRewardID;
        public List<LotteryRewardInfo> mRewardInfo;

        /// <summary>
        /// Consumes 3 + 6 * num entries.
        /// </summary>
        public LotteryInfo(List<TextProtocolData> dataList, ref int offset)
        {
                mItemIndex = (int)dataList[offset].mValue;
                ++offset;

                mLotteryID = (int)dataList[offset].mValue;
                ++offset;

                int num = (int)dataList[offset].mValue;
                ++offset;

                mRewardInfo = new List<LotteryRewardInfo>();
                mRewardID = string.Empty;

                for (int i = 0; i < num; ++i)
                {
                    LotteryRewardInfo rewardInfo = new LotteryRewardInfo(dataList, ref offset);
                    mRewardInfo.Add(rewardInfo);

                    // With mLotteryID 12 and a first reward index of 3, mRewardID becomes "12_3";
                    // when num is 0 or less it stays empty.
                    if (i == 0)
                    {
                        mRewardID = string.Format("{0}_{1}", mLotteryID, rewardInfo.mIndex);
                    }
                }
        }
    }
}
