/*
 * Decodes stone recasting costs from eight consecutive 32-bit integers, 32 bytes in all, in
 * declaration order, and advances the offset past them.
 */
using System;

namespace ObneTra
{
    public class StoneRecastingInfo
    {
        public int mStoneIndex; 

        public int mMoney;

        /// <summary>
        /// This pair and the mLockE pair below are each read back to back as gold cost, then VIP
        /// level.
        /// </summary>
        public int mLockMAGoldMoney;
        public int mLockMAVipLevel;

        public int mLockEGoldMoney;
        public int mLockEVipLevel;

        public int mFreeNumber;
        public int mGoldMoney;

        public StoneRecastingInfo( byte[] data, ref int offset )
        {
            // stone index
            mStoneIndex = BitConverter.ToInt32( data, offset );
            offset += sizeof( int );

            mMoney = BitConverter.ToInt32( data, offset );
            offset += sizeof( int );

            mLockMAGoldMoney = BitConverter.ToInt32( data, offset );
            offset += sizeof( int );

            mLockMAVipLevel = BitConverter.ToInt32( data, offset );
            offset += sizeof( int );

            mLockEGoldMoney = BitConverter.ToInt32( data, offset );
            offset += sizeof( int );

            mLockEVipLevel = BitConverter.ToInt32( data, offset );
            offset += sizeof( int );


            mFreeNumber = BitConverter.ToInt32( data, offset );
            offset += sizeof( int );

            mGoldMoney = BitConverter.ToInt32( data, offset );
            offset += sizeof( int );
        }
    }
}
