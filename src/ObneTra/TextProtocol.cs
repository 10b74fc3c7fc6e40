/*
 * Builds an outgoing message in a fixed 524288-byte buffer, and defines the entry type that the
 * list-based parsers read. TextProtocol writes a leading byte of 2 and the name as a
 * length-prefixed UTF-8 string, then one tagged value per push call. mOffset always marks the end
 * of the written data.
 */
using System;
using System.Text;

namespace ObneTra
{
    public class TextProtocolData
    {
        public TextProtocolDataType mType;
        /// <summary>
        /// The parsers cast mValue straight to int or string without checking mType.
        /// </summary>
        public object mValue;
    }

	public class TextProtocol
	{
		public byte[] mData;
        public int mOffset;


		public TextProtocol( string name )
		{
			// Nothing grows the buffer, so writing past its end throws; only the first mOffset
			// bytes hold message data and the rest stays zero.
			mData = new byte[524288];
            mOffset = 0;

			mData[mOffset] = 2;
			++mOffset;

			// convert to buf
			byte[] convert = System.Text.Encoding.UTF8.GetBytes( name );

			// length
			Array.Copy( BitConverter.GetBytes( convert.Length ), 0, mData, mOffset, 4  );
			mOffset += 4;;			

            // string data
            Array.Copy( convert, 0, mData, mOffset, convert.Length );
            mOffset += convert.Length;
		}

        /// <summary>
        /// Each push writes a one-byte type tag and then the payload. An int or float takes 5
        /// bytes, and a string takes 5 plus its UTF-8 byte length, so push("ab") takes 7.
        /// </summary>
        public void push( int value )
        {
            mData[mOffset] = (byte)TextProtocolDataType.TPDT_INT;
            ++mOffset;

            Array.Copy( BitConverter.GetBytes( value ), 0, mData, mOffset, 4 );
            mOffset += 4;
        }

        public void push( float value )
        {
            mData[mOffset] = (byte)TextProtocolDataType.TPDT_FLOAT;
            ++mOffset;

            Array.Copy( BitConverter.GetBytes( value ), 0, mData, mOffset, 4 );
            mOffset += 4;
        }

        public void push( string value )
        {
            mData[mOffset] = (byte)TextProtocolDataType.TPDT_STRING;
            ++mOffset;

            // convert to buf
			byte[] convert = System.Text.Encoding.UTF8.GetBytes( value );

			// length
			Array.Copy( BitConverter.GetBytes( convert.Length ), 0, mData, mOffset, 4  );
			mOffset += 4;;			

            // string data
            Array.Copy( convert, 0, mData, mOffset, convert.Length );
            mOffset += convert.Length;
        }
	}
}
