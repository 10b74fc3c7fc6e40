/*
 * Reads one in-app purchase product: a 1-byte payment system, an Int32 ID length, the Int32 gold
 * amount and price, then that many UTF-8 bytes of product ID.
 */
using System;
using System.Text;
using UnityEngine;

namespace ObneTra
{
    public class IAPProductInfo
    {
        public IAPSystemType mIAPSystemType;
        public int mPrice;
        public int mGoldMoney;
        public string mProductID;
        public IAPProductInfo(byte[] data, ref int offset)
        {
            mIAPSystemType = (IAPSystemType)data[offset];
            offset += 1;
            // The length is read before the two amounts but used after them. A length of 10 makes
            // the record 1 + 4 + 4 + 4 + 10 = 23 bytes.
            int productIDLength = BitConverter.ToInt32(data, offset);
            offset += 4;
            mGoldMoney = BitConverter.ToInt32(data, offset);
            offset += 4;
            mPrice = BitConverter.ToInt32(data, offset);
            offset += 4;
            mProductID = Encoding.UTF8.GetString(data, offset, productIDLength);
            offset += productIDLength;
        }
        public override string ToString()
        {
            return mProductID;
        }
    }
}
