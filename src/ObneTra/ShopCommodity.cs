/*
 * Reads one shop commodity in 25 bytes: six Int32 fields around a single price-type byte.
 */
using System;

namespace ObneTra
{
    public class ShopCommodity
    {
        public int mItemType;
        public int mItemID;
        public int mPrice;
        public CommodityPriceType mType;
        public int mNeedItemType;
        public int mNeedItemID;
        public int mNum;

        /// <summary>
        /// Field order matters: type, ID and price come first, then the one-byte
        /// CommodityPriceType, then the needed item's type and ID and a count. Because of that
        /// single byte, every field after it starts one byte off a 4-byte boundary.
        /// </summary>
        public ShopCommodity(byte[] data, ref int offset)
        {
            mItemType = BitConverter.ToInt32(data, offset);
            offset += 4;
            mItemID = BitConverter.ToInt32(data, offset);
            offset += 4;
            mPrice = BitConverter.ToInt32(data, offset);
            offset += 4;
            mType = (CommodityPriceType)data[offset];
            offset += 1;
            mNeedItemType = BitConverter.ToInt32(data, offset);
            offset += 4;
            mNeedItemID = BitConverter.ToInt32(data, offset);
            offset += 4;
            mNum = BitConverter.ToInt32(data, offset);
            offset += 4;
        }
    }
}
