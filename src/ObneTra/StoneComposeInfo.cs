/*
 * Decodes stone composition terms from a 29-byte record read in the platform's byte order: a flag
 * byte, two ints, two floats, two more ints, two flag bytes and two one-byte enum values.
 */
using System;

namespace ObneTra
{
    public class StoneComposeInfo
    {
        public bool mCanCompose;
        public int mLowLevel;
        public int mHighLevel;
        public float mLowPercent;
        public float mHighPercent;
        public int mNeedMoney;
		public int mStoneNum;
        public bool mRandomMagicAttribute;
        public bool mRandomElement;
        public MagicAttribute mBaseMagicAttribute;
        public ItemElementType mBaseElement;

        public StoneComposeInfo( byte[] data, ref int offset )
        {
            // Flags count as true only for the byte value 1; any other byte gives false.
            mCanCompose = data[ offset ] == 1;
            offset += sizeof( byte );

            mLowLevel = BitConverter.ToInt32( data, offset );
            offset += sizeof( int );

            mHighLevel = BitConverter.ToInt32( data, offset );
            offset += sizeof( int );

            mLowPercent = BitConverter.ToSingle( data, offset );
            offset += sizeof( float );

            mHighPercent = BitConverter.ToSingle( data, offset );
            offset += sizeof( float );

            mNeedMoney = BitConverter.ToInt32( data, offset );
            offset += sizeof( int );

			mStoneNum = BitConverter.ToInt32( data, offset );
			offset += sizeof( int );
			
            mRandomMagicAttribute = data[ offset ] == 1;
            offset += sizeof( byte );

            mRandomElement = data[ offset ] == 1;
            offset += sizeof( byte );

            // Each enum comes from a single byte, so only values 0 to 255 can arrive, whether or
            // not they name a member.
            mBaseMagicAttribute = ( MagicAttribute )data[ offset ];
            offset += sizeof( byte );

            mBaseElement = ( ItemElementType )data[ offset ];
            offset += sizeof( byte );
        }
    }
}
