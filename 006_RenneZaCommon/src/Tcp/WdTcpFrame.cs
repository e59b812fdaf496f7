using System;
using System.IO;

namespace RenneZa.Common.Tcp
{
    /// <summary>
    /// Framing shared by WdTcpClientUtil and WdTcpServerUtil: each message goes on the wire as a
    /// 4-byte big-endian length followed by that many bytes of content.
    /// </summary>
    internal static class WdTcpFrame
    {
        public static void Write(Stream stream, byte[] content)
        {
            byte[] frame = new byte[4 + content.Length];
            frame[0] = (byte)(content.Length >> 24);
            frame[1] = (byte)(content.Length >> 16);
            frame[2] = (byte)(content.Length >> 8);
            frame[3] = (byte)content.Length;
            Buffer.BlockCopy(content, 0, frame, 4, content.Length);
            stream.Write(frame, 0, frame.Length);
            stream.Flush();
        }

        /// <summary>
        /// Reads one whole message; null when the peer closed the connection before a new one began.
        /// </summary>
        public static byte[] Read(Stream stream, int maxLength)
        {
            byte[] header = new byte[4];
            int got = ReadFully(stream, header);
            if (got == 0)
            {
                return null;
            }
            if (got < header.Length)
            {
                throw new EndOfStreamException("Connection closed inside a message header.");
            }
            int length = (header[0] << 24) | (header[1] << 16) | (header[2] << 8) | header[3];
            if (length < 0 || length > maxLength)
            {
                throw new InvalidDataException("Message length " + length + " is outside 0.." + maxLength + ".");
            }
            byte[] content = new byte[length];
            if (ReadFully(stream, content) < length)
            {
                throw new EndOfStreamException("Connection closed inside a message.");
            }
            return content;
        }

        private static int ReadFully(Stream stream, byte[] buffer)
        {
            int offset = 0;
            while (offset < buffer.Length)
            {
                int n = stream.Read(buffer, offset, buffer.Length - offset);
                if (n <= 0)
                {
                    break;
                }
                offset += n;
            }
            return offset;
        }
    }
}
