/*
 * Reads one attribute change in 10 bytes: an Int16 attribute code cast to ModifiedAttributeType,
 * then two Int32 values held as mValue and mAbsValue.
 */
using System;

namespace ObneTra
{
    public class NotifyModified
    {
        public ModifiedAttributeType mModitiedAttribute;
        public int mValue;
        public int mAbsValue;
        public NotifyModified(byte[] data, ref int offset)
        {
            mModitiedAttribute = (ModifiedAttributeType)BitConverter.ToInt16(data, offset);
            offset += 2;
            mValue = BitConverter.ToInt32(data, offset);
            offset += 4;
            mAbsValue = BitConverter.ToInt32(data, offset);
            offset += 4;
        }
    }
}
