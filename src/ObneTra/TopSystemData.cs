/*
 * Decodes a ranking page from bytes: a 12-byte header with type, system type, start index and row
 * count, then the caller's own row, then the listed rows.
 */
using System;
using System.Text;
using System.Collections.Generic;

namespace ObneTra
{
    public class TopSystemSingleData
    {
        public int mRank;
        public int mLastRank;
        public int mValue;
		public string mName;

        /// <summary>
        /// Each row is 72 bytes: two 16-bit ranks, a 32-bit value and a fixed 64-byte name field.
        /// </summary>
        public TopSystemSingleData( byte[] data, ref int offset )
        {
			mRank = BitConverter.ToInt16( data, offset );
            offset += sizeof( short );
			
			mLastRank = BitConverter.ToInt16( data, offset );
            offset += sizeof( short );
			
			mValue = BitConverter.ToInt32( data, offset );
			offset += sizeof( int );
			
			// All 64 bytes are decoded and every NUL character is removed, not only the trailing
			// padding.
			mName = System.Text.Encoding.UTF8.GetString( data, offset, 64 ).Replace("\0", string.Empty);
            offset += 64;
        }
    }

    public class TopSystemData
    {
        public TopType mType;
        public TopSystemType mSystemType;
        public int mStartIndex;
        public TopSystemSingleData mSelfData;
        public List< TopSystemSingleData > mTopData;

        public TopSystemData( byte[] data, ref int offset )
        {
            mType = ( TopType )BitConverter.ToInt16( data, offset );
			offset += sizeof( short );

            mSystemType = ( TopSystemType )BitConverter.ToInt16( data, offset );
			offset += sizeof( short );
			
			mStartIndex = BitConverter.ToInt32( data, offset );
            offset += sizeof( int );
			
			int num = BitConverter.ToInt32( data, offset );
			offset += sizeof( int );
			
			// The self row is always read, even when num is 0; with num = 10 the page spans 12 +
			// 11 * 72 = 804 bytes.
			mSelfData = new TopSystemSingleData( data, ref offset );
			
            mTopData = new List< TopSystemSingleData >();
            for( int i = 0; i < num; ++i )
            {
                mTopData.Add( new TopSystemSingleData( data, ref offset ) );
            }
        }
    }
}
