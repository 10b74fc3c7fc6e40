/*
 * Decodes one stone-bearing item from bytes: a 32-bit item index, a one-byte element count and a
 * one-byte slot count, followed by that many EquipmentSlotInfo records, each advancing the shared
 * offset.
 */
using System;
using System.Collections.Generic;

namespace ObneTra
{
    public class EquipStoneInfo
    {
        public int mItemIndex;
        public int mElementNum;

        public List<EquipmentSlotInfo> mSlots;

        public EquipStoneInfo( byte[] data, ref int offset )
        {
            // item index
            mItemIndex = BitConverter.ToInt32( data, offset );
            offset += sizeof( int );

            // element number
            mElementNum = data[ offset ];
            offset += sizeof( byte );

			// equipment slot number
			int equipmentSlotNum = data[ offset ];
			offset += sizeof( byte );
			
			// equipment slot
			mSlots = new List<EquipmentSlotInfo>();
			
			for( int j = 0; j < equipmentSlotNum; ++j )
			{
				mSlots.Add( new EquipmentSlotInfo( data, ref offset ) );
			}
        }
    }
}
