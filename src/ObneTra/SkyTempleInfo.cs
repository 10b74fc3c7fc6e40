/*
 * Reads sky temple state and rewards from the shared protocol entries. SkyTempleInfo takes a fixed
 * run of thirteen entries. SkyTempleGetReward and SkyTempleRewardInfo each read a few scalars and
 * a count, then that many items: the first as three-entry SkyTempleItem records, the second as
 * bare int ids. Every constructor moves the shared offset past what it read.
 */
using System.Collections.Generic;

namespace ObneTra
{
    public class SkyTempleInfo
    {
        public string mTopPlayerName;
        public int mTopPlayerLayer;
        public int mTopPlayerTemple;
        public int mCurLayer;
        public int mCurTemple;
        public int mMaxLayer;
        public int mMaxTemple;
        public int mMysterious;
        public int mIsMysterPass;
        public int mGoldMoneyTimes;
        public int mGoldMoney;
        public int mBagNumber;
        public bool mCanGetGift;

        /// <summary>
        /// Thirteen entries in declaration order: one string, eleven ints and a final flag.
        /// </summary>
        public SkyTempleInfo( List<TextProtocolData> dataList, ref int offset )
        {
            mTopPlayerName = ( string )dataList[ offset ].mValue;
            ++offset;

            mTopPlayerLayer = ( int )dataList[ offset ].mValue;
            ++offset;

            mTopPlayerTemple = ( int )dataList[ offset ].mValue;
            ++offset;

            mCurLayer = ( int )dataList[ offset ].mValue;
            ++offset;

            mCurTemple = ( int )dataList[ offset ].mValue;
            ++offset;

            mMaxLayer = ( int )dataList[ offset ].mValue;
            ++offset;

            mMaxTemple = ( int )dataList[ offset ].mValue;
            ++offset;

            mMysterious = ( int )dataList[ offset ].mValue;
            ++offset;

            mIsMysterPass = ( int )dataList[ offset ].mValue;
            ++offset;

            mGoldMoneyTimes = ( int )dataList[ offset ].mValue;
            ++offset;

            mGoldMoney = ( int )dataList[ offset ].mValue;
            ++offset;

            mBagNumber = ( int )dataList[ offset ].mValue;
            ++offset;

            // Only 1 maps to true; mIsMysterPass above is kept as the raw int instead.
            mCanGetGift = ( ( int )dataList[ offset ].mValue ) == 1 ? true : false;
            ++offset;
        }
    }

    public class SkyTempleItem
    {
        public int mItemType;
        public int mItemId;
        public int mItemNum;

        /// <summary>
        /// Three entries per item: type, id and count.
        /// </summary>
        public SkyTempleItem(List<TextProtocolData> dataList, ref int offset)
        {
            mItemType = (int)dataList[offset].mValue;
            ++offset;

            mItemId = (int)dataList[offset].mValue;
            ++offset;

            mItemNum = (int)dataList[offset].mValue;
            ++offset;
        }
    }

    public class SkyTempleGetReward
    {
        public int mSophisticate;
        public int mItemNum;
        public List<SkyTempleItem> mItems;

        /// <summary>
        /// Consumes 2 + 3 * mItemNum entries; mItemNum = 2 moves the offset by 8.
        /// </summary>
        public SkyTempleGetReward( List<TextProtocolData> dataList, ref int offset )
        {
            mSophisticate = (int)dataList[offset].mValue;
            ++offset;

            mItemNum = (int)dataList[offset].mValue;
            ++offset;

            mItems = new List<SkyTempleItem>();
            // A zero or negative mItemNum leaves mItems empty while mItemNum keeps the raw value.
            for (int i = 0; i < mItemNum; ++i)
            {
                SkyTempleItem item = new SkyTempleItem(dataList, ref offset);
                mItems.Add(item);
            }
        }
    }

    public class SkyTempleRewardInfo
    {
        public int mTempleLayer;
        public int mTemple;
        public int mSophisticate;
        public int mItemNum;
        public List<int> mItems;

        /// <summary>
        /// Consumes 4 + mItemNum entries, one id per item with no type or count; mItemNum = 2 moves
        /// the offset by 6.
        /// </summary>
        public SkyTempleRewardInfo( List<TextProtocolData> dataList, ref int offset )
        {
            mTempleLayer = (int)dataList[offset].mValue;
            ++offset;

            mTemple = (int)dataList[offset].mValue;
            ++offset;

            mSophisticate = (int)dataList[offset].mValue;
            ++offset;

            mItemNum = ( int )dataList[offset].mValue;
            ++offset;

            mItems = new List< int >();
            for (int i = 0; i < mItemNum; ++i )
            {
                int itemId = (int)dataList[offset].mValue;
                ++offset;

                mItems.Add(itemId);
            }
        }
    }
}
