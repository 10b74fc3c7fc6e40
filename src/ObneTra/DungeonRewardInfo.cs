/*
 * Decodes a dungeon reward from raw bytes: five 32-bit fields and a drop count, then that many
 * 8-byte drop records. Integers are read with BitConverter in the platform's byte order, and the
 * shared offset is moved past everything read so the caller can keep parsing.
 */
using System;
using System.Collections.Generic;

namespace ObneTra
{
    public class DungeonDropItem
    {
        public ItemType mType;
        public int mID;

        public DungeonDropItem( byte[] data, ref int offset )
        {
            mType = ( ItemType )BitConverter.ToInt32( data, offset );
            offset += sizeof( int );

            mID = BitConverter.ToInt32( data, offset );
            offset += sizeof( int );
        }
    }

    public class DungeonRewardInfo
    {
        public int mDungeonID;

        public int mMoney;
        public int mSophisticate;
        public int mExperience;

		public int mCredit;

        public List<DungeonDropItem> mDrops;

        /// <summary>
        /// With num = 3 the reward uses 24 header bytes plus 3 * 8, so the offset moves by 48; the
        /// count itself is not stored, and only mDrops.Count reflects it.
        /// </summary>
        public DungeonRewardInfo( byte[] data, ref int offset )
        {
            // dungeon id
            mDungeonID = BitConverter.ToInt32( data, offset );
            offset += sizeof( int );

            mMoney = BitConverter.ToInt32( data, offset );
            offset += sizeof( int );

            mSophisticate = BitConverter.ToInt32( data, offset );
            offset += sizeof( int );

            mExperience = BitConverter.ToInt32( data, offset );
            offset += sizeof( int );

            // credit
			mCredit = BitConverter.ToInt32( data, offset );
            offset += sizeof( int );

            // dropitem number
            int num = BitConverter.ToInt32( data, offset );
            offset += sizeof( int );

            // drop items
            mDrops = new List<DungeonDropItem>();
            for( int i = 0; i < num; ++i )
            {
                mDrops.Add( new DungeonDropItem( data, ref offset ) );
            }
        }
    }
}
