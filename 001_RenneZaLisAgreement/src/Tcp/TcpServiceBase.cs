/*
 * Runs a TCP server for up to ten clients at a time, built on a fixed pool of
 * SocketAsyncEventArgs, each with its own buffer. Start binds and listens, then StartAccept and
 * ProcessAccept loop, giving every accepted socket a pooled args object that holds the socket in
 * UserToken. Each completed receive is handed to ReadReceived with that socket. A non-null result
 * is sent back through the same args, and ProcessSend then posts the next receive. A zero-byte
 * receive or a socket error closes the client and returns its args to the pool.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace RenneZa.Lis.Agreement.Tcp
{
    /// <summary>
    /// TCP网络IP监听
    /// </summary>
    public abstract class TcpServiceBase : AgreementCommon
    {

        #region 变量

        /// <summary>
        /// 监听用的Socket
        /// </summary>
        private Socket listenSocket;

        /// <summary>
        /// 监听阻塞锁
        /// </summary>
        static Mutex mutex = new Mutex();

        /// <summary>
        /// 接收缓冲区的大小
        /// </summary>
        private readonly int iBufferSize;

        /// <summary>
        /// 当前连接的客户端数
        /// </summary>
        private int numConnectedSockets;

        /// <summary>
        /// 用于控制最大连接数
        /// </summary>
        private readonly int numConnections;

        /// <summary>
        /// 与client通信用的Socket
        /// </summary>
        private TcpContextPool ioContextPool;

        /// <summary>
        /// 回复数据
        /// </summary>
        private byte[] respData;
        
        /// <summary>
        /// 回复解析
        /// </summary>
        public byte[] SendDataAfterRec
        {
            get
            {
                return this.respData;
            }
            set
            {
                this.respData = value;
            }
        }


        /// <summary>
        /// 监听端口
        /// </summary>
        private int port;

        /// <summary>
        /// 监听端口
        /// </summary>
        public int ListenPort
        {
            get
            {
                return port;
            }
            private set
            {
                port = value;
            }
        }

        /// <summary>
        /// Listen ip address
        /// </summary>
        private String ipAddress;

        /// <summary>
        /// Listen ip address
        /// </summary>
        public String ListenIp
        {
            get
            {
                return ipAddress;
            }
            private set
            {
                ipAddress = value;
            }
        }

        /// <summary>
        /// 连接池边界
        /// </summary>
        public int Boundary
        {
            get
            {
                return ioContextPool.Boundary;
            }
        }
        #endregion

        #region 成员方法，创建监听

        /// <summary>
        /// 创建监听Socket
        /// </summary>
        /// <param name="strHostIp"></param>
        /// <param name="iPort"></param>
        /// <param name="bufferSize"></param>
        public TcpServiceBase(string strHostIp, int iPort, int bufferSize)
        {
            // The listen address, port and buffer size come from the caller; the connection limit
            // is fixed at 10.
            this.ListenIp = strHostIp;
            this.ListenPort = iPort;
            this.numConnectedSockets = 0;
            this.numConnections = 10;
            this.iBufferSize = bufferSize;
            // Preallocates one args object per allowed connection, each with its own buffer of
            // bufferSize bytes and OnIOCompleted as its completion handler; ProcessAccept takes
            // them out and CloseClientSocket puts them back.
            this.ioContextPool = new TcpContextPool(numConnections);
            for (int i = 0; i < numConnections; i++)
            {
                SocketAsyncEventArgs readWriteEventArg = new SocketAsyncEventArgs();
                readWriteEventArg.Completed += new EventHandler<SocketAsyncEventArgs>(OnIOCompleted);
                readWriteEventArg.SetBuffer(new byte[iBufferSize], 0, iBufferSize);
                ioContextPool.Add(readWriteEventArg);
            }
        }

        /// <summary>
        /// 处理IO操作完成
        /// </summary>
        /// <param name="sender">异步事件源</param>
        /// <param name="socketArgs">与完成操作相关联的SocketAsyncEventArg对象</param>
        private void OnIOCompleted(object sender, SocketAsyncEventArgs socketArgs)
        {
            // Runs only for operations that complete asynchronously; the synchronous cases call
            // ProcessReceive and ProcessSend directly. Any operation other than receive or send
            // throws.
            switch (socketArgs.LastOperation)
            {
                case SocketAsyncOperation.Receive:
                    ProcessReceive(socketArgs);
                    break;
                case SocketAsyncOperation.Send:
                    ProcessSend(socketArgs);
                    break;
                default:
                    throw new ArgumentException("最后操作中未找到接收或发送。");
            }
        }

        /// <summary>
        /// this method is invoked when an asynchronous receive operation completes. if the 
        /// remote host closed the connection, then the socket is closed.  otherwise, we 
        /// process the received data
        /// </summary>
        /// <param name="socketRecArgs"></param>
        private void ProcessReceive(SocketAsyncEventArgs socketRecArgs)
        {
            // Zero bytes transferred means the remote side closed the connection, so the client is
            // closed without calling ReadReceived.
            if (socketRecArgs.BytesTransferred > 0)
            {
                if (socketRecArgs.SocketError == SocketError.Success)
                {
                    Socket socket = (Socket)socketRecArgs.UserToken;
                    // Offset is 0 for every args this class sets up, so the copy holds exactly the
                    // bytes received, e.g. 64 bytes for a 64-byte receive.
                    byte[] btTempData = new byte[socketRecArgs.BytesTransferred + socketRecArgs.Offset];
                    Array.Copy(socketRecArgs.Buffer, 0, btTempData, 0, btTempData.Length);
                    //记录接受到的数据
                    object result = ReadReceived(btTempData, socket);
                    bool isSended = false;
                    // A non-null result is treated as a byte array to send back. It is copied into
                    // the args buffer, so it must fit in bufferSize bytes, and the send window is
                    // narrowed to its length. The next receive is posted by ProcessSend, not here.
                    if (result != null)
                    {
                        byte[] respData = result as byte[];
                        //标记为已经发送
                        isSended = true;
                        Array.Copy(respData, 0, socketRecArgs.Buffer, 0, respData.Length);
                        socketRecArgs.SetBuffer(0, respData.Length);
                        // SendAsync returns false when it finished synchronously and Completed
                        // will not fire, so ProcessSend is called directly.
                        if (!socket.SendAsync(socketRecArgs)) //发送数据
                        {
                            ProcessSend(socketRecArgs);
                        }
                    }
                    // Without a reply, the window is widened back to the full buffer before the
                    // next receive; a synchronous completion recurses into ProcessReceive.
                    if (!isSended)
                    {
                        socketRecArgs.SetBuffer(0, this.iBufferSize); //清空设置，准备接受数据
                        if (!socket.ReceiveAsync(socketRecArgs)) //为接收下一段数据，投递接收请求，这个函数有可能同步完成，这时返回false，并且不会引发SocketAsyncEventArgs.Completed事件
                        {
                            //同步接收时处理接收完成事件
                            ProcessReceive(socketRecArgs);
                        }
                    }
                }
                else
                    this.ProcessError(socketRecArgs);
            }
            else
                this.CloseClientSocket(socketRecArgs); //关闭客户端连接
        }

        /// <summary>
        /// 接收数据处理
        /// </summary>
        /// <param name="btRecData"></param>
        public virtual void ProcessReceiveDatas(byte[] btRecData)
        {

        }

        /// <summary>
        /// 数据发送处理
        /// </summary>
        private void ProcessSend(SocketAsyncEventArgs socketSendArg)
        {
            // After a successful send, the full buffer window is restored and a receive is posted,
            // so each connection alternates between receive, optional reply and receive.
            try
            {
                if (socketSendArg.SocketError == SocketError.Success)
                {
                    Socket tempSocket = (Socket)socketSendArg.UserToken;
                    socketSendArg.SetBuffer(0, this.iBufferSize); //清空设置，准备接受数据

                    if (!tempSocket.ReceiveAsync(socketSendArg)) //为接收下一段数据，投递接收请求，这个函数有可能同步完成，这时返回false，并且不会引发SocketAsyncEventArgs.Completed事件
                    {
                        //同步接收时处理接收完成事件
                        this.ProcessReceive(socketSendArg);
                    }
                }
                else
                {
                    // A failed send closes the client through ProcessError.
                    this.ProcessError(socketSendArg);
                }
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// 开始监听
        /// </summary>
        public override void Start()
        {
            try
            {
                // The parsed IP only decides the address family; the socket binds to every local
                // address of that family on ListenPort.
                IPEndPoint localEndPoint = new IPEndPoint(IPAddress.Parse(ListenIp), ListenPort);
                listenSocket = new Socket(localEndPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
                listenSocket.ReceiveBufferSize = iBufferSize;
                listenSocket.SendBufferSize = iBufferSize;
                if (localEndPoint.AddressFamily == AddressFamily.InterNetworkV6)
                {
                    // Turning IPv6Only off makes the IPv6 socket dual-mode, so IPv4 clients are
                    // accepted too.
                    listenSocket.SetSocketOption(SocketOptionLevel.IPv6, SocketOptionName.IPv6Only, false);
                    listenSocket.Bind(new IPEndPoint(IPAddress.IPv6Any, localEndPoint.Port));
                }
                else
                {
                    listenSocket.Bind(new IPEndPoint(IPAddress.Any, localEndPoint.Port));
                }

                // The backlog of pending connections equals the connection limit of 10.
                listenSocket.Listen(numConnections); //开启监听

                // Passing null makes StartAccept create the single accept args that is reused for
                // every later accept.
                this.StartAccept(null);


                // Waits for the static mutex, which every instance in the process shares; Stop
                // releases it, and ReleaseMutex succeeds only on the thread that owns the mutex.
                mutex.WaitOne();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 开始接受Accept服务
        /// </summary>
        /// <param name="acceptEventArg"></param>
        private void StartAccept(SocketAsyncEventArgs acceptEventArg)
        {
            try
            {
                if (acceptEventArg == null)
                {
                    acceptEventArg = new SocketAsyncEventArgs();
                    acceptEventArg.Completed += new EventHandler<SocketAsyncEventArgs>(OnAcceptCompleted);
                }
                else
                {
                    // AcceptSocket must be null before the args can be reused for another
                    // AcceptAsync.
                    acceptEventArg.AcceptSocket = null; //释放以前的参数，循环利用
                }

                // A synchronous accept does not raise Completed, so ProcessAccept is called here
                // directly.
                if (!listenSocket.AcceptAsync(acceptEventArg)) //投递一个接收请求
                {
                    //同步接收时处理接收完成事件
                    this.ProcessAccept(acceptEventArg);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Accpet客户端连接请求
        /// </summary> 
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnAcceptCompleted(object sender, SocketAsyncEventArgs e)
        {
            try
            {
                ProcessAccept(e);
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region 处理链接的常用方法
        /// <summary>
        /// Socket处理Accept连接请求
        /// </summary>
        /// <param name="socket"></param>
        private void ProcessAccept(SocketAsyncEventArgs socket)
        {
            Socket tempSocket = socket.AcceptSocket; //AcceptSocket属性保存与客户端通信的Socket对象
            // When the accepted socket is not connected, the method returns without posting
            // another accept, which ends the accept loop.
            if (tempSocket.Connected)
            {
                // A SocketException while handing out the connection is only written to the
                // console; the next accept is posted either way, reusing the same args.
                try
                {
                    // A null from Pop is taken to mean no free args, i.e. all ten connections are
                    // in use.
                    SocketAsyncEventArgs readEventArgs = ioContextPool.Pop();
                    if (readEventArgs != null)
                    {
                        // The client socket is carried in UserToken, where ProcessReceive,
                        // ProcessSend and the close methods read it back.
                        readEventArgs.UserToken = tempSocket;
                        Interlocked.Increment(ref this.numConnectedSockets);
                        // A synchronous receive does not raise Completed, so it is processed here.
                        if (!tempSocket.ReceiveAsync(readEventArgs)) //开始监听下一段数据
                        {
                            this.ProcessReceive(readEventArgs);
                        }
                    }
                    else
                    {
                        // Over the limit, the client gets a short text message encoded with code
                        // page 936 and is then closed.
                        tempSocket.Send(Encoding.GetEncoding(936).GetBytes("超出服务器并发上限。"));
                        tempSocket.Close();
                    }
                }
                catch (SocketException Err)
                {
                    Console.WriteLine(Err.Message);
                }
                //为在接受下个连接做准备
                this.StartAccept(socket);
            }
            else
            {
                return;
            }
        }

        /// <summary>
        /// 处理socket连接错误
        /// </summary>
        /// <param name="socketErrArg"></param>
        private void ProcessError(SocketAsyncEventArgs socketErrArg)
        {
            try
            {
                // The socket comes from UserToken; any exception, such as one from a missing
                // token, is swallowed.
                Socket tempSocket = socketErrArg.UserToken as Socket;
                EndPoint localPoint = tempSocket.LocalEndPoint;
                this.CloseClientSocket(tempSocket, socketErrArg); //处理关闭客户端操作
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// 处理socket关闭
        /// </summary>
        /// <param name="colseSocketArgs"></param>
        private void CloseClientSocket(SocketAsyncEventArgs colseSocketArgs)
        {
            try
            {
                // Used for a zero-byte receive; the socket again comes from UserToken.
                Socket tempSocket = colseSocketArgs.UserToken as Socket;
                this.CloseClientSocket(tempSocket, colseSocketArgs);
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// 关闭客户端链接
        /// </summary>
        /// <param name="socket"></param>
        /// <param name="socketArgs"></param>
        private void CloseClientSocket(Socket socket, SocketAsyncEventArgs socketArgs)
        {
            // The counter drops and the args go back to the pool before the socket is shut down,
            // so a new client can take them at once.
            Interlocked.Decrement(ref this.numConnectedSockets);

            //释放SocketAsyncEventArg，以便其他客户端可重用它
            this.ioContextPool.Push(socketArgs);
            try
            {
                // Shutting down the send side signals the end of sending to the client; Close in
                // finally runs even when Shutdown throws.
                socket.Shutdown(SocketShutdown.Send);
            }
            catch (Exception)
            { }
            finally
            {
                socket.Close();
            }
        }

        #endregion

        #region 停止服务
        /// <summary>
        /// 停止服务
        /// </summary>
        public override void Stop()
        {
            try
            {
                // Closing the listener stops new connections; sockets of clients already connected
                // are not closed here.
                listenSocket.Close();
                // Exceptions are swallowed, including the one ReleaseMutex throws on a thread that
                // does not own the mutex.
                mutex.ReleaseMutex();
            }
            catch (Exception)
            { }
        }
        #endregion

    }
}
