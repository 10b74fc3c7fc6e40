/*
 * Reads one arena fight record from a fixed 200-byte binary layout and formats it as a message
 * written from the player's side.
 */
using System;

namespace ObneTra
{     
    public class ArenaFightRecord
    {
        public string mUrl;
        public string mOtherName;
        public bool mIsAttack;
        public bool mIsWin;
        public int mTime;
        public int mRank;
        /// <summary>
        /// The layout is a 128-byte URL, a 64-byte name, an attack flag byte, a win flag byte, an
        /// Int32 time and an Int16 rank. Text fields are UTF-8 with NUL padding removed, and offset
        /// moves past all 200 bytes to the next record.
        /// </summary>
        public ArenaFightRecord(byte[] data, ref int offset)
        {
            mUrl = System.Text.Encoding.UTF8.GetString(data, offset, 128).Replace("\0", string.Empty);
            offset += 128;
            mOtherName = System.Text.Encoding.UTF8.GetString(data, offset, 64).Replace("\0", string.Empty);
            offset += 64;
            mIsAttack = data[offset] == 1;
            offset += 1;
            mIsWin = data[offset] == 1;
            offset += 1;
            mTime = BitConverter.ToInt32(data, offset);
            offset += 4;
            mRank = BitConverter.ToInt16(data, offset);
            offset += 2;
        }

        public override string ToString()
        {
            if (mIsAttack)
            {
                // A rank of -1 means the rank did not change. Otherwise the rank is zero-based, so
                // mRank 4 prints as rank 5.
                return "您挑战 " + mOtherName + " ，" + (mIsWin ? "成功！" + (mRank == -1 ? "排名不变" : "排名升至" + (mRank + 1).ToString()) : "失败！排名不变");
            }
            else
            {
                return mOtherName + " 挑战您，" + (mIsWin ? "成功！" + (mRank == -1 ? "排名不变" : "排名降至" + (mRank + 1).ToString()) : "失败！排名不变");
            }
        }
    }
}
