using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace RenneZa.Common.Tcp
{
    /// <summary>
    /// TCP 服务端: accepts WdTcp clients and answers each length-framed message (see WdTcpFrame).
    /// ReadReceivedAction gets the message; the text it leaves in ReceivedSendData is sent back
    /// (UTF-8) as the reply.
    /// </summary>
    public class WdTcpServerUtil
    {
        private readonly string _ip;
        private readonly int _port;
        private readonly int _bufferSize;
        private readonly object _receiveLock = new object();
        private readonly List<TcpClient> _clients = new List<TcpClient>();
        private TcpListener _listener;

        /// <param name="bufferSize">Largest message accepted, in bytes; a client sending a larger one is disconnected.</param>
        public WdTcpServerUtil(string ip, int port, int bufferSize)
        {
            _ip = ip;
            _port = port;
            _bufferSize = bufferSize;
        }

        public Action<byte[]> ReadReceivedAction { get; set; }

        /// <summary>
        /// Reply to the message being handled; set inside ReadReceivedAction.
        /// </summary>
        public string ReceivedSendData { get; set; }

        /// <summary>
        /// Listens on ip:port; false when the address can't be bound.
        /// </summary>
        public bool Start()
        {
            TcpListener listener = new TcpListener(IPAddress.Parse(_ip), _port);
            try
            {
                listener.Start();
            }
            catch (SocketException)
            {
                return false;
            }
            _listener = listener;
            new Thread(() => AcceptLoop(listener)) { IsBackground = true }.Start();
            return true;
        }

        public void Stop()
        {
            _listener?.Stop();
            _listener = null;
            lock (_clients)
            {
                foreach (TcpClient client in _clients)
                {
                    client.Close();
                }
                _clients.Clear();
            }
        }

        private void AcceptLoop(TcpListener listener)
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                lock (_clients)
                {
                    _clients.Add(client);
                }
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        private void Serve(TcpClient client)
        {
            try
            {
                NetworkStream stream = client.GetStream();
                byte[] message;
                while ((message = WdTcpFrame.Read(stream, _bufferSize)) != null)
                {
                    string reply;
                    lock (_receiveLock)
                    {
                        ReceivedSendData = null;
                        ReadReceivedAction?.Invoke(message);
                        reply = ReceivedSendData;
                    }
                    if (reply != null)
                    {
                        WdTcpFrame.Write(stream, Encoding.UTF8.GetBytes(reply));
                    }
                }
            }
            catch (Exception)
            {
                // A broken or oversized message ends this client's connection.
            }
            finally
            {
                lock (_clients)
                {
                    _clients.Remove(client);
                }
                client.Close();
            }
        }
    }
}
