using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace RenneZa.Admin.Utils
{
    /// <summary>
    /// Local TCP listener of the remote-assistance relay: the VNC viewer connects to it, its bytes
    /// are handed to DataReceivedAction unframed, and Send writes bytes back to the connected
    /// viewers. The callbacks run on the listener's background threads; a local Stop raises no
    /// DisconnectedAction.
    /// </summary>
    public class VncTcpServerUtil
    {
        private readonly string ip;
        private readonly int port;
        private readonly List<Socket> clients = new List<Socket>();
        private TcpListener listener;
        private volatile bool stopping;

        public VncTcpServerUtil(string ip, int port)
        {
            this.ip = ip;
            this.port = port;
        }

        /// <summary>
        /// 收到客户端数据
        /// </summary>
        public Action<byte[], Socket> DataReceivedAction { get; set; }

        /// <summary>
        /// 客户端已连接
        /// </summary>
        public Action<Socket> ConnectedAction { get; set; }

        /// <summary>
        /// 客户端已断开
        /// </summary>
        public Action<Socket> DisconnectedAction { get; set; }

        /// <summary>
        /// 开始监听，端口不可用时返回false
        /// </summary>
        public bool Start()
        {
            try
            {
                stopping = false;
                listener = new TcpListener(IPAddress.Parse(ip), port);
                listener.Start();
            }
            catch (SocketException)
            {
                listener = null;
                return false;
            }
            var l = listener;
            new Thread(() => AcceptLoop(l)) { IsBackground = true }.Start();
            return true;
        }

        private void AcceptLoop(TcpListener l)
        {
            while (!stopping)
            {
                Socket socket;
                try
                {
                    socket = l.AcceptSocket();
                }
                catch (Exception)
                {
                    return;
                }
                socket.NoDelay = true;
                lock (clients)
                {
                    clients.Add(socket);
                }
                ConnectedAction?.Invoke(socket);
                new Thread(() => ReadLoop(socket)) { IsBackground = true }.Start();
            }
        }

        private void ReadLoop(Socket socket)
        {
            var buffer = new byte[64 * 1024];
            try
            {
                int size;
                while ((size = socket.Receive(buffer)) > 0)
                {
                    var data = new byte[size];
                    Array.Copy(buffer, data, size);
                    DataReceivedAction?.Invoke(data, socket);
                }
            }
            catch (Exception)
            {
                // A failed read ends this client like a close.
            }
            lock (clients)
            {
                clients.Remove(socket);
            }
            socket.Close();
            if (!stopping)
            {
                DisconnectedAction?.Invoke(socket);
            }
        }

        /// <summary>
        /// 向已连接的客户端发送原始数据
        /// </summary>
        public void Send(byte[] data)
        {
            Socket[] targets;
            lock (clients)
            {
                targets = clients.ToArray();
            }
            foreach (var socket in targets)
            {
                lock (socket)
                {
                    socket.Send(data);
                }
            }
        }

        /// <summary>
        /// 停止监听并断开所有客户端
        /// </summary>
        public void Stop()
        {
            stopping = true;
            listener?.Stop();
            listener = null;
            lock (clients)
            {
                foreach (var socket in clients)
                {
                    socket.Close();
                }
                clients.Clear();
            }
        }
    }
}
