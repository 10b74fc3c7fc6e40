// Stand-in for the network library's wire framing: each message is a 2-byte little-endian length followed by its bytes.
using System.IO;

namespace LhNetClient
{
    /// <summary>
    /// Reads and writes one framed message. Shared by the client connection and any stand-in
    /// server, so it uses nothing but System.IO.
    /// </summary>
    public static class NetFrame
    {
        public const int HeaderSize = 2;
        public const int MaxMessageLength = 65535;

        /// <summary>
        /// Writes the length prefix and the message in one call. Throws if the message is longer
        /// than MaxMessageLength.
        /// </summary>
        public static void Write(Stream stream, byte[] message)
        {
            if (message.Length > MaxMessageLength)
            {
                throw new IOException("Message too long: " + message.Length);
            }
            byte[] frame = new byte[HeaderSize + message.Length];
            frame[0] = (byte)(message.Length & 0xFF);
            frame[1] = (byte)(message.Length >> 8);
            System.Array.Copy(message, 0, frame, HeaderSize, message.Length);
            stream.Write(frame, 0, frame.Length);
            stream.Flush();
        }

        /// <summary>
        /// Returns the next whole message, or null when the stream ends cleanly before a new
        /// frame. A stream that ends inside a frame throws EndOfStreamException.
        /// </summary>
        public static byte[] Read(Stream stream)
        {
            byte[] header = new byte[HeaderSize];
            if (!ReadExactly(stream, header, true))
            {
                return null;
            }
            int length = header[0] | (header[1] << 8);
            byte[] message = new byte[length];
            ReadExactly(stream, message, false);
            return message;
        }

        private static bool ReadExactly(Stream stream, byte[] buffer, bool endAllowed)
        {
            int offset = 0;
            while (offset < buffer.Length)
            {
                int read = stream.Read(buffer, offset, buffer.Length - offset);
                if (read <= 0)
                {
                    if (offset == 0 && endAllowed)
                    {
                        return false;
                    }
                    throw new EndOfStreamException();
                }
                offset += read;
            }
            return true;
        }
    }
}
