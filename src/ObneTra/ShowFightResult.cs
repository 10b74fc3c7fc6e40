/*
 * Decodes a fight-result screen request: a map id and three byte lengths, then three UTF-8 strings
 * of those lengths, then a nested FightResult read from the same offset.
 */
using System;

namespace ObneTra
{
    public class ShowFightResult
    {
        public int mMapID;
        public string mMessage;
        public string mCallback;
        public string mCallbackParam;
        public FightResult mFightResult;

        /// <summary>
        /// Lengths are byte counts, not characters. With lengths 5, 0 and 3 the strings occupy 8
        /// bytes and FightResult starts 24 bytes after the start, and a zero length gives an empty
        /// string.
        /// </summary>
        public ShowFightResult( byte[] data, ref int offset )
        {
            // map id
            mMapID = BitConverter.ToInt32( data, offset );
            offset += sizeof( int );

            // message
            int messageLen = BitConverter.ToInt32( data, offset );
            offset += sizeof( int );

            // callback
            int callbackLen = BitConverter.ToInt32( data, offset );
            offset += sizeof( int );

            // callback param
            int paramLen = BitConverter.ToInt32( data, offset );
            offset += sizeof( int );

            mMessage = System.Text.Encoding.UTF8.GetString( data, offset, messageLen );
            offset += messageLen;

            mCallback = System.Text.Encoding.UTF8.GetString( data, offset, callbackLen );
            offset += callbackLen;

            mCallbackParam = System.Text.Encoding.UTF8.GetString( data, offset, paramLen );
            offset += paramLen;

            // fight result
            mFightResult = new FightResult( data, ref offset );
        }
    }
}
