/*
 * Reads one arena reward tier as six consecutive Int32 values (24 bytes): rank, credit, money,
 * item type, item ID and item count. It advances the shared offset past them.
 */
using System;

namespace ObneTra
{
    public class ArenaRewardInfo
    {
        public int mRank;
        public int mRewardCredit;
        public int mRewardMoney;
        public ItemType mRewardItemType;
        public int mRewardItemID;
        public int mRewardItemNum;

        public ArenaRewardInfo(byte[] data, ref int offset)
        {
            mRank = BitConverter.ToInt32(data, offset);
            offset += 4;
            mRewardCredit = BitConverter.ToInt32(data, offset);
            offset += 4;
            mRewardMoney = BitConverter.ToInt32(data, offset);
            offset += 4;
            // The item type is read as a full Int32 and cast to ItemType, so a value with no named
            // member is kept as its number.
            mRewardItemType = (ItemType)BitConverter.ToInt32(data, offset);
            offset += 4;
            mRewardItemID = BitConverter.ToInt32(data, offset);
            offset += 4;
            mRewardItemNum = BitConverter.ToInt32(data, offset);
            offset += 4;
        }
    }
}
