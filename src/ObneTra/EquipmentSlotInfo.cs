/*
 * Decodes an equipment slot record from bytes along with its socketed stones. The record opens
 * with a fixed 23-byte header whose last three fields are counts. All three counts are read before
 * any of the sections they describe, and the sections then follow in order: magic attributes,
 * extra magic attributes, stones. Each section uses fixed-size entries, so the total length
 * follows from the counts.
 */
using System;
using System.Collections.Generic;

namespace ObneTra
{
    public class EquipmentSlotStoneInfo
    {
        public int mItemIndex;
        public int mItemType;
        public int mItemID;

        /// <summary>
        /// Three ints, so each stone takes 12 bytes.
        /// </summary>
        public EquipmentSlotStoneInfo( byte[] data, ref int offset )
        {
            mItemIndex = BitConverter.ToInt32( data, offset );
            offset += sizeof( int );

            mItemType = BitConverter.ToInt32( data, offset );
            offset += sizeof( int );

            mItemID = BitConverter.ToInt32( data, offset );
            offset += sizeof( int );
        }
    }

    public class EquipmentSlotInfo
    {
        public EquipmentSlotType mEquipmentSlotType;
        public int mEquipmentSlotIndex;

        public int mItemType;
        public int mItemID;
        public int mItemIndex;

        public List<EquipmentSlotStoneInfo> mStones;

        public Dictionary< int, int > mAddMagicAttributes;
        public Dictionary< int, int > mExtraMagicAttributes;

        /// <summary>
        /// With 2 magic attributes, 1 extra attribute and 1 stone, the record spans 23 + 2 * 6 + 6
        /// + 12 = 53 bytes.
        /// </summary>
        public EquipmentSlotInfo( byte[] data, ref int offset )
        {
            // equipment slot info
            mEquipmentSlotType = ( EquipmentSlotType )data[ offset ];
            offset += sizeof( byte );

            mEquipmentSlotIndex = BitConverter.ToInt32( data, offset );
            offset += sizeof( int );

            mItemType = BitConverter.ToInt32( data, offset );
            offset += sizeof( int );

            mItemID = BitConverter.ToInt32( data, offset );
            offset += sizeof( int );

            mItemIndex = BitConverter.ToInt32( data, offset );
            offset += sizeof( int );

            mStones = new List<EquipmentSlotStoneInfo>();

            int magicAttributeCount = BitConverter.ToUInt16( data, offset );
            offset += sizeof( short );

            int extraMagicAttributeCount = BitConverter.ToUInt16( data, offset );
            offset += sizeof( short );

            // Read as signed 16-bit, while the two attribute counts are unsigned; a negative value
            // skips the stone loop.
            int stoneCount = BitConverter.ToInt16( data, offset );
            offset += sizeof( short );

            mAddMagicAttributes = new Dictionary< int, int >();

            for( int i = 0; i < magicAttributeCount; ++i )
            {
                int a = BitConverter.ToUInt16( data, offset );
                offset += sizeof( short );

                int b = BitConverter.ToInt32( data, offset );
                offset += sizeof( int );


                // Indexer assignment overwrites, so a repeated key keeps the last value and the
                // dictionary can hold fewer entries than the count.
                mAddMagicAttributes[ a ] = b;
            }


            mExtraMagicAttributes = new Dictionary< int, int >();

            for( int i = 0; i < extraMagicAttributeCount; ++i )
            {
                int a = BitConverter.ToUInt16( data, offset );
                offset += sizeof( short );

                int b = BitConverter.ToInt32( data, offset );
                offset += sizeof( int );


                mExtraMagicAttributes[ a ] = b;
            }

			for(int i = 0; i < stoneCount; ++i) {
                mStones.Add( new EquipmentSlotStoneInfo( data, ref offset ) );
            }
        }
    }
}
