/*
 * Reads one map player entry from a 151-byte block: an index, two 64-byte names, three single-byte
 * fields, a wrap ID, a float position and an equipment hull ID.
 */
using System;
using System.Text;

namespace ObneTra
{
    public class MapPlayerInfo
    {
        public int mIndex;
        public string mName;
        public string mFamilyName;
        public int mStatus;
        public int mJob;
        public int mGender;
        public int mWrapId;
        public float mMapX;
        public float mMapY;
        public int mEquipHullID;
        public MapPlayerInfo(byte[] data, ref int offset)
        {
            mIndex = BitConverter.ToInt32(data, offset);
            offset += 4;
            mName = Encoding.UTF8.GetString(data, offset, 64);
            offset += 64;
            // The text is cut at the first NUL, so everything from the padding onward is dropped.
            // This differs from Replace, which would keep bytes that follow an inner NUL.
            mName = mName.Remove(mName.IndexOf('\0'));
            mFamilyName = Encoding.UTF8.GetString(data, offset, 64);
            offset += 64;
            mFamilyName = mFamilyName.Remove(mFamilyName.IndexOf('\0'));
            mStatus = data[offset];
            offset += 1;
            mJob = data[offset];
            offset += 1;
            mGender = data[offset];
            offset += 1;

            mWrapId = BitConverter.ToInt32(data, offset);
            offset += 4;
            // Coordinates are 4-byte floats read in the host byte order that BitConverter uses.
            mMapX = BitConverter.ToSingle(data, offset);
            offset += 4;
            mMapY = BitConverter.ToSingle(data, offset);
            offset += 4;
            mEquipHullID = BitConverter.ToInt32(data, offset);
            offset += 4;
        }
    }
}
