/*
 * Listens for UDP datagrams on a local port and passes each one to the inherited ReadReceived.
 * UdpServiceSocket binds to every local IPv4 address, reuses one SocketAsyncEventArgs and buffer
 * for all receives, and posts a new receive after each completion. UdpServiceBase creates this
 * socket in its constructor and wires OnDataReceived so that each datagram is copied out. Start
 * begins the loop and Stop closes the socket.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using RenneZa.Lis.Agreement.Model;
using System.Runtime.Remoting.Messaging;

namespace RenneZa.Lis.Agreement.Udp
{
    public class UdpServiceSocket
    {
        private Socket receiveSocket;
        private SocketAsyncEventArgs receiveSocketArgs;
        private IPEndPoint localEndPoint;
        private byte[] receivebuffer ;
        public Action<SocketAsyncEventArgs> OnDataReceived;

        public UdpServiceSocket(int port, int bufferSize)
        {
            receiveSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            localEndPoint = new IPEndPoint(IPAddress.Any, port);
            receiveSocket.Bind(localEndPoint);
            receivebuffer = new byte[bufferSize];
            receiveSocketArgs = new SocketAsyncEventArgs();
            // ReceiveFromAsync needs RemoteEndPoint set to an endpoint of the matching address
            // family, and on completion this property holds the sender's endpoint.
            receiveSocketArgs.RemoteEndPoint = localEndPoint;
            receiveSocketArgs.Completed += ReceiveSocketArgs_Completed;
            receiveSocketArgs.SetBuffer(receivebuffer, 0, receivebuffer.Length);
        }

        public void StartReceive()
        {
            // A false return means the receive finished synchronously and Completed will not fire,
            // so the result is processed here.
            if (!receiveSocket.ReceiveFromAsync(receiveSocketArgs))
            {
                ProcessReceived(receiveSocketArgs);
            }
        }

        public void Stop()
        {
            receiveSocket.Close();
        }
        private void ReceiveSocketArgs_Completed(object sender, SocketAsyncEventArgs e)
        {
            if (e.LastOperation == SocketAsyncOperation.ReceiveFrom)
            {
                ProcessReceived(e);
                return;
            }
            // These arguments are only ever used for ReceiveFrom, so any other completed operation
            // is treated as an error.
            throw new ArgumentException("The last operation completed on the socket was not a receive");
        }
        private void ProcessReceived(SocketAsyncEventArgs e)
        {
            // Receiving is re-armed after every completion except one aborted by closing the
            // socket; a socket error or empty datagram is skipped without calling the handler.
            if (e.BytesTransferred > 0 && e.SocketError == SocketError.Success)
            {
                if (OnDataReceived != null)
                {
                    // The handler runs before the next receive is posted, because the next receive
                    // writes into the same buffer.
                    OnDataReceived(e);
                }
                StartReceive();
            }
            else if (e.SocketError != SocketError.OperationAborted)
            {
                StartReceive();
            }
        }
    }
    public abstract class UdpServiceBase : AgreementCommon
    {
        public string HospitalIp
        {
            get;
            private set;
        }

        public int ListenPort
        {
            get;
            private set;
        }

        public int SendPort
        {
            get;
            set;
        }

        UdpServiceSocket listen;
        public UdpServiceBase(string strHostIp,int iPort, int bufferSize)
        {
            HospitalIp = strHostIp;

            ListenPort = iPort;
            listen = new UdpServiceSocket(ListenPort, bufferSize);
            listen.OnDataReceived = Listen_OnDataReceived;
        }

        void Listen_OnDataReceived(SocketAsyncEventArgs e)
        {
            // The copy runs from the start of the buffer up to Offset plus the bytes received. The
            // buffer is set at offset 0, so a 37-byte datagram yields a 37-byte array.
            byte[] bData = new byte[e.BytesTransferred+e.Offset];
            Array.Copy(e.Buffer, 0, bData, 0, bData.Length);

            // The value ReadReceived returns is not used here, so no reply goes back to the
            // sender.
            ReadReceived(bData, null);
        }

        public override void Start()
        {
            try {
                listen.StartReceive();
            }catch(Exception ex)
            {
                throw ex;
            }
        }

        public override void Stop()
        {
            // Closing the socket aborts the pending receive, and ProcessReceived does not post
            // another receive after an abort.
            listen.Stop();
        }
    }
}
