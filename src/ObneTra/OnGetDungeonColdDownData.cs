/*
 * Reads two 32-bit integers, a cooldown and a point value, from the byte buffer and advances the
 * offset by 8.
 */
using System;

namespace ObneTra
{
    public class OnGetDungeonColdDownData
    {
        public int colddown;
        public int point;

        //根據包內容封裝包數據
        public OnGetDungeonColdDownData(byte[] data, ref int offset)
        {
            colddown = BitConverter.ToInt32( data, offset );
            offset += sizeof( int );

            // Offset is advanced past the second value.
            point = BitConverter.ToInt32(data, offset);
            offset += sizeof( int );
        }
    }
}
