using System;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace RenneZa.Admin.Utils
{
    /// <summary>
    /// TCP client of the remote-assistance relay. Bytes go out and come in as they are, with no
    /// framing, because the stream carries a VNC session. Every chunk read is handed to
    /// ReadReceivedAction; SocketDisconnectedAction runs when the other side closes or the link
    /// fails, not after a local Stop.
    /// </summary>
    public class TcpClientUtil
    {
        private readonly string host;
        private readonly int port;
        private readonly object sendLock = new object();
        private TcpClient client;
        private NetworkStream stream;
        private volatile bool stopping;

        public TcpClientUtil(string host, int port)
        {
            this.host = host;
            this.port = port;
        }

        /// <summary>
        /// 收到数据
        /// </summary>
        public Action<byte[]> ReadReceivedAction { get; set; }

        /// <summary>
        /// 连接被对方断开
        /// </summary>
        public Action SocketDisconnectedAction { get; set; }

        /// <summary>
        /// 是否已连接
        /// </summary>
        public bool ConnectResult { get; private set; }

        /// <summary>
        /// Connects (a failure throws) and starts reading. With doAsync the read loop runs as a
        /// thread-pool task, otherwise on its own background thread. A stopped client can be
        /// started again.
        /// </summary>
        public void Start(bool doAsync = false)
        {
            stopping = false;
            var tcp = new TcpClient { NoDelay = true };
            tcp.Connect(host, port);
            client = tcp;
            stream = tcp.GetStream();
            ConnectResult = true;
            if (doAsync)
            {
                Task.Run(() => ReadLoop(tcp));
            }
            else
            {
                new Thread(() => ReadLoop(tcp)) { IsBackground = true }.Start();
            }
        }

        private void ReadLoop(TcpClient tcp)
        {
            var buffer = new byte[64 * 1024];
            try
            {
                NetworkStream ns = tcp.GetStream();
                int size;
                while ((size = ns.Read(buffer, 0, buffer.Length)) > 0)
                {
                    var data = new byte[size];
                    Array.Copy(buffer, data, size);
                    ReadReceivedAction?.Invoke(data);
                }
            }
            catch (Exception)
            {
                // A read failure ends the link the same way as a close by the other side.
            }
            // Only the current connection reports; a loop left over from before a restart does not.
            if (tcp != client)
                return;
            ConnectResult = false;
            if (!stopping)
            {
                SocketDisconnectedAction?.Invoke();
            }
        }

        /// <summary>
        /// 发送原始数据
        /// </summary>
        public void Send(byte[] data)
        {
            lock (sendLock)
            {
                if (stream == null || !ConnectResult)
                    throw new InvalidOperationException("未连接服务 " + host + ":" + port);
                stream.Write(data, 0, data.Length);
                stream.Flush();
            }
        }

        /// <summary>
        /// 按编码发送文本，"utf8"（默认）或其他编码名称
        /// </summary>
        public void Send(string message, string encoding = "utf8")
        {
            Encoding enc = string.IsNullOrEmpty(encoding) || encoding.Replace("-", "").Equals("utf8", StringComparison.OrdinalIgnoreCase)
                ? Encoding.UTF8 : Encoding.GetEncoding(encoding);
            Send(enc.GetBytes(message));
        }

        /// <summary>
        /// 断开连接，不触发 SocketDisconnectedAction
        /// </summary>
        public void Stop()
        {
            stopping = true;
            ConnectResult = false;
            lock (sendLock)
            {
                stream = null;
                client?.Close();
            }
        }
    }
}
