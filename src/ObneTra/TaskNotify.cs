/*
 * Reads a task notice: an Int32 task ID, one op-code byte, an Int16 length, then that many UTF-8
 * message bytes.
 */
using System;

namespace ObneTra
{
    public class TaskNotify
    {
        public int mTaskID;
        public int mOpCode;
        public int mMessageLength;
        public string mMessage;

        public TaskNotify(byte[] data, ref int offset)
        {
            mTaskID = BitConverter.ToInt32(data, offset);
            offset += 4;
            mOpCode = data[offset];
            offset += 1;
            mMessageLength = BitConverter.ToInt16(data, offset);
            offset += 2;
            // A length of zero or less yields an empty message and leaves offset just after the
            // 7-byte header.
            if (mMessageLength > 0)
            {
                mMessage = System.Text.Encoding.UTF8.GetString(data, offset, mMessageLength);
                offset += mMessageLength;
            }
            else
            {
                mMessage = string.Empty;
            }
        }
    }
}
