using System;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace RenneZa.Common.Tcp
{
    /// <summary>
    /// TCP 客户端: connects to a WdTcp peer and exchanges length-framed text messages (see WdTcpFrame).
    /// </summary>
    public class WdTcpClientUtil
    {
        private readonly string _ip;
        private readonly int _port;
        private readonly object _sendLock = new object();
        private TcpClient _client;
        private NetworkStream _stream;

        public WdTcpClientUtil(string ip, int port)
        {
            _ip = ip;
            _port = port;
        }

        /// <summary>
        /// Encoding of the text sent by Send/SendSync and of the messages received.
        /// </summary>
        public string EncodingName { get; set; } = "UTF-8";

        /// <summary>
        /// True while connected; false before Start, after Stop or once the peer has closed.
        /// </summary>
        public bool ConnectResult { get; private set; }

        /// <summary>
        /// Called on the receiving thread with each message when started with doAsync.
        /// </summary>
        public Action<string> ReadReceivedAction { get; set; }

        /// <summary>
        /// Connects (throws when the peer can't be reached). With doAsync, incoming messages are
        /// read on a background thread and handed to ReadReceivedAction; without it, SendSync
        /// reads each reply itself.
        /// </summary>
        public void Start(bool doAsync = true)
        {
            Stop();
            TcpClient client = new TcpClient();
            try
            {
                client.Connect(_ip, _port);
            }
            catch
            {
                client.Close();
                throw;
            }
            NetworkStream stream = client.GetStream();
            _client = client;
            _stream = stream;
            ConnectResult = true;
            if (doAsync)
            {
                new Thread(() => ReceiveLoop(client, stream)) { IsBackground = true }.Start();
            }
        }

        public void Stop()
        {
            ConnectResult = false;
            TcpClient client = _client;
            _client = null;
            _stream = null;
            client?.Close();
        }

        /// <summary>
        /// Sends a command with its argument text, as "command:message".
        /// </summary>
        public void Send(string message, string command)
        {
            Write(GetEncoding(EncodingName).GetBytes(command + ":" + message));
        }

        /// <summary>
        /// Sends a text message in the given encoding.
        /// </summary>
        public void SendString(string message, string encodingName)
        {
            Write(GetEncoding(encodingName).GetBytes(message));
        }

        /// <summary>
        /// Sends a message and waits for the peer's reply; null when the peer closes without one.
        /// </summary>
        public string SendSync(string message)
        {
            Encoding encoding = GetEncoding(EncodingName);
            lock (_sendLock)
            {
                NetworkStream stream = GetStream();
                WdTcpFrame.Write(stream, encoding.GetBytes(message));
                byte[] reply = WdTcpFrame.Read(stream, int.MaxValue);
                return reply == null ? null : encoding.GetString(reply);
            }
        }

        private void Write(byte[] content)
        {
            lock (_sendLock)
            {
                WdTcpFrame.Write(GetStream(), content);
            }
        }

        private NetworkStream GetStream()
        {
            NetworkStream stream = _stream;
            if (stream == null)
            {
                throw new InvalidOperationException("Not connected to " + _ip + ":" + _port + ".");
            }
            return stream;
        }

        private void ReceiveLoop(TcpClient client, NetworkStream stream)
        {
            try
            {
                byte[] message;
                while ((message = WdTcpFrame.Read(stream, int.MaxValue)) != null)
                {
                    ReadReceivedAction?.Invoke(GetEncoding(EncodingName).GetString(message));
                }
            }
            catch (Exception)
            {
                // Closed by Stop or by the peer: the connection is over either way.
            }
            finally
            {
                if (_client == client)
                {
                    ConnectResult = false;
                }
            }
        }

        private static Encoding GetEncoding(string name)
        {
            return string.IsNullOrWhiteSpace(name) ? Encoding.UTF8 : Encoding.GetEncoding(name);
        }
    }
}
