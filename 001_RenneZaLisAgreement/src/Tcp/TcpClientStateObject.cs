/*
 * Holds the socket and receive buffer for one TCP receive loop; each construction also overwrites
 * the shared static BufferSize with its own size.
 */
using System.Net.Sockets;

namespace RenneZa.Lis.Agreement.Tcp
{
    public class TcpClientStateObject
    {
        public Socket WorkSocket;
        public static int BufferSize = 1024;
        public byte[] buffer ;
        public TcpClientStateObject(int bufferSize)
        {
            buffer = new byte[BufferSize];
            TcpClientStateObject.BufferSize = bufferSize;
            buffer = new byte[bufferSize];
        }
    }
}
