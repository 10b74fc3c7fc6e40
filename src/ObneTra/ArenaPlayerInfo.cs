/*
 * Reads one arena opponent entry from a 74-byte binary block and formats a one-line summary with
 * name, rank and level.
 */
using System;

namespace ObneTra
{     
    public class ArenaPlayerInfo
    {
        public string mName;
        public int mLevel;
        public int mRank;
        public int mIndex;        
        public RoleJob mJob;
        public int mGender;
        /// <summary>
        /// Level and rank are Int16 values widened to int. Job and gender are single bytes, and the
        /// job byte is cast straight to RoleJob.
        /// </summary>
        public ArenaPlayerInfo(byte[] data, ref int offset)
        {
            mName = System.Text.Encoding.UTF8.GetString(data, offset, 64).Replace("\0", string.Empty);
            offset += 64;
            mLevel = BitConverter.ToInt16(data, offset);
            offset += 2;
            mRank = BitConverter.ToInt16(data, offset);
            offset += 2;
            mIndex = BitConverter.ToInt32(data, offset);
            offset += 4;

            mJob = (RoleJob)data[offset];
            offset += 1;
            mGender = data[offset];
            offset += 1;
        }

        public override string ToString()
        {
            // Rank is stored zero-based, so mRank 0 displays as 1.
            return mName + " - 排名：" + (mRank + 1).ToString() + " - 等级：" + mLevel.ToString();
        }
    }
}
