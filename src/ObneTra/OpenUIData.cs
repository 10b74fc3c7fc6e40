/*
 * Holds a single id byte taken from the buffer at the given offset.
 */
namespace ObneTra
{
    public class OpenUIData
    {
        public byte mId;

        public OpenUIData( byte[] data, ref int offset )
        {
            mId = data[ offset ];
        }
    }
}
