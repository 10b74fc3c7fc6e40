/*
 * Reads one buy-back item as four Int32 values (item type, ID, count and price), 16 bytes in all,
 * and moves the shared offset past them.
 */
using System;

namespace ObneTra
{
    public class RepurchaseItem
    {
        public int mItemType;
        public int mItemID;
        public int mItemNum;
        public int mPrice;
        public RepurchaseItem(byte[] data, ref int offset)
        {
            mItemType = BitConverter.ToInt32(data, offset);
            offset += 4;
            mItemID = BitConverter.ToInt32(data, offset);
            offset += 4;
            mItemNum = BitConverter.ToInt32(data, offset);
            offset += 4;
            mPrice = BitConverter.ToInt32(data, offset);
            offset += 4;
        }
    }
}
