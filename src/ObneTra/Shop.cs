/*
 * Reads a shop: an Int32 shop ID, a one-byte commodity count (so at most 255), then that many
 * 25-byte commodities. Three commodities take 5 + 75 = 80 bytes.
 */
using System;
using System.Collections.Generic;

namespace ObneTra
{
    public class Shop
    {
        public int mShopID;
        public int mCommodityNum;
        public List<ShopCommodity> mCommodities;

        public Shop(byte[] data, ref int offset)
        {
            mShopID = BitConverter.ToInt32(data, offset);
            offset += 4;
            mCommodityNum = data[offset];
            offset += 1;
            mCommodities = new List<ShopCommodity>();
            for (int i = 0; i < mCommodityNum; ++i)
            {
                mCommodities.Add(new ShopCommodity(data, ref offset));
            }
        }
    }
}
