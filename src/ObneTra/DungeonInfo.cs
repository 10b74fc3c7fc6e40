/*
 * Reads one dungeon entry as a 4-byte ID and a 1-byte flag that is true only when the byte is 1.
 */
using System;

namespace ObneTra
{
    public class DungeonInfo
    {
        public int mDungeonID;
        public bool mOk;
        public DungeonInfo(byte[] data, ref int offset)
        {
            mDungeonID = BitConverter.ToInt32(data, offset);
            offset += 4;
            mOk = data[offset] == 1;
            offset += 1;
        }
    }
}
