/*
 * Connects to a remote TCP endpoint as a client and runs a continuous asynchronous receive loop
 * over one socket. Start blocks until the connect callback signals, then posts the first receive.
 * Each received chunk is copied out and handed to ReadReceived, and any reply it returns is sent
 * back before the next receive is posted. Send may only be used after Start has created the
 * socket, and Stop closes the socket, which ends the loop.
 */
using System;
using System.Text;
using System.Net.Sockets;
using System.Net;
using System.Threading;

namespace RenneZa.Lis.Agreement.Tcp
{
    public abstract class TcpClientBase : AgreementCommon
    {
        public String ServiceIp { get; private set; }
        public int ServicePort { get; private set; }
        private int BufferSize { get; set; }

        public byte[] SendDatas { get; set; }

        private byte[] btSendData = new byte[1];

        private Socket TcpClient { get; set; }

        private ManualResetEvent connectDone = new ManualResetEvent(false);
        private ManualResetEvent sendDone = new ManualResetEvent(false);
        private ManualResetEvent receiveDone = new ManualResetEvent(false);

        public TcpClientBase(String strIp, int iPort,int bufferSize)
        {
            ServiceIp = strIp;
            ServicePort = iPort;
            this.BufferSize = bufferSize;
        }

        public override void Start()
        {
            
            // ServiceIp must be a literal address, because IPAddress.Parse does no name lookup and
            // throws on anything else.
            IPEndPoint ipe = new IPEndPoint(IPAddress.Parse(ServiceIp), ServicePort);
            TcpClient = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

            // The event is reset before each connect so that a repeated Start waits for its own
            // callback instead of passing on an earlier signal.
            connectDone.Reset();
            TcpClient.BeginConnect(ipe, new AsyncCallback(ConnectCallback), TcpClient);

            connectDone.WaitOne();

            if (TcpClient != null && TcpClient.Connected)
            {
                AsyncReceive(TcpClient);
                return;
            }
            // This is reached when the socket is not connected; ConnectCallback records a failed
            // connect as ConnectResult = false.
            throw new Exception("");
        }

        private void ConnectCallback(IAsyncResult ar)
        {
            try
            {
                // The callback signals Start first and then finishes the connect. EndConnect
                // throws on failure, which leaves ConnectResult false.
                connectDone.Set();
                Socket client = (Socket)ar.AsyncState;
                client.EndConnect(ar);
                ConnectResult = true;
            }
            catch (System.Exception e)
            {
                ConnectResult = false;
                return;
            }
        }

        private void AsyncReceive(Socket client)
        {
            try
            {
                // One state object and its buffer of BufferSize bytes serve the whole receive loop
                // of this socket.
                TcpClientStateObject state = new TcpClientStateObject(this.BufferSize);
                state.WorkSocket = client;
                client.BeginReceive(state.buffer, 0, state.buffer.Length, 0, new AsyncCallback(ReceiveCallback), state);
            }
            catch (System.Exception e)
            {
                return;
            }
        }

        void ReceiveCallback(IAsyncResult ar)
        {
            // Any exception, such as the one raised on a socket closed by Stop, is swallowed and
            // no further receive is posted, which ends the loop.
            try
            {
                TcpClientStateObject state = (TcpClientStateObject)ar.AsyncState;
                Socket client = state.WorkSocket;
                int bytesRead = client.EndReceive(ar);
                // Zero bytes read means the peer closed the connection, so the loop ends and the
                // socket is closed.
                if (bytesRead > 0)
                {
                    // Only the bytes actually read are copied, for example 40 of a 1024-byte
                    // buffer, because the next receive reuses the buffer.
                    byte[] data = new byte[bytesRead];
                    Array.Copy(state.buffer, 0, data, 0, bytesRead);
                    var recSent = ReadReceived(data, null);
                    if (recSent != null)
                    {
                        Send(recSent as byte[]);
                    }
                    // The next receive is posted only after ReadReceived returns, so chunks are
                    // processed one at a time and in order.
                    client.BeginReceive(state.buffer, 0, state.buffer.Length, 0, new AsyncCallback(ReceiveCallback), state);
                }
                else
                {
                    receiveDone.Set();
                    client.Close();
                }
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// The text is encoded with the named encoding, UTF-8 by default, and sent without waiting
        /// for completion. GetEncoding throws for an unknown name.
        /// </summary>
        public void Send(String data,string encode="utf-8")
        {

            byte[] byteData = System.Text.Encoding.GetEncoding(encode).GetBytes(data);
            Socket handler = TcpClient;
            handler.BeginSend(byteData, 0, byteData.Length, 0, new AsyncCallback(SendCallback), handler);
        }
        public void Send(byte[] byteData )
        {
            Socket handler = TcpClient;
            handler.BeginSend(byteData, 0, byteData.Length, 0, new AsyncCallback(SendCallback), handler);
        }


        private void SendCallback(IAsyncResult ar)
        {
            try
            {
                Socket handler = (Socket)ar.AsyncState;
                int bytesSent = handler.EndSend(ar);
                
                sendDone.Set();
            }
            catch (Exception e)
            {
                return;
            }
        }


        public override void Stop()
        {
            try
            {
                TcpClient.Close();
            }
            catch (System.Exception e)
            {
                return;
            }
        }


    }
}
