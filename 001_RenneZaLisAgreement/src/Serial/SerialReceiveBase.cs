/*
 * Reads bytes from a configured serial port, gathers them into one receive buffer and cuts them
 * into packets, handing each finished packet to ReadReceived. SerialPort_DataReceived reads
 * whatever is available and passes it to ReceiveBytes. ReceiveBytes picks one of three framing
 * modes from what the constructor managed to set: no flags and no handshake bytes, start and end
 * flags plus both handshake bytes, or start and end flags alone. btBuffer and currentIndex carry a
 * partial packet from one read to the next, and handshake bytes are answered at once through
 * SerialResponse. Any other mix of settings stores and emits nothing.
 */
using log4net;
using System;
using System.IO.Ports;
using System.Threading;
using System.Timers;

namespace RenneZa.Lis.Agreement.Serial
{
    /// <summary>
    /// 串口通讯仪器基类
    /// </summary>
    public abstract class SerialReceiveBase : AgreementCommon
    {
        #region 变量、属性

        private SerialPort serialPort;

        /// <summary>
        /// Starts at 1000 ms; SetAnswerTime changes only its interval.
        /// </summary>
        private System.Timers.Timer timer = new System.Timers.Timer(1000d);

        /// <summary>
        /// 默认标识符
        /// </summary>
        public readonly byte DefalutFlag = 0xFF;

        /// <summary>
        /// 数据开始标识符
        /// </summary>
        public readonly byte[] StartFlag;

        /// <summary>
        /// 数据结束标识符
        /// </summary>
        public readonly byte[] EndFlag;

        /// <summary>
        /// 开始握手标识符
        /// </summary>
        private readonly byte BeginShakeHands = 0xFF;

        /// <summary>
        /// 结束握手标识符
        /// </summary>
        private readonly byte EndShakeHands = 0xFF;

        /// <summary>
        /// 开始回应标识符
        /// </summary>
        private readonly byte BeginReply = 0xFF;

        /// <summary>
        /// 结束回应标识符
        /// </summary>
        private readonly byte EndReply = 0xFF;

        /// <summary>
        /// Holds the packet being assembled, of which the first currentIndex bytes are valid; it is
        /// replaced by a fresh array of the same size after each emitted packet.
        /// </summary>
        private byte[] btBuffer = new byte[51200];

        /// <summary>
        /// Count of valid bytes in btBuffer and the next write position; it is set back to 0 when a
        /// packet starts, when one is emitted, or when a read would overflow the buffer.
        /// </summary>
        private Int32 currentIndex = 0;

        /// <summary>
        /// 接受的最小包大小(可配置中修改，不需重新生成) 
        /// </summary>
        private readonly int minPackageLength= 100;

        private readonly ILog log = LogManager.GetLogger("机器管理器");

        #endregion
        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="strPortName"></param>
        /// <param name="iBaudRate"></param>
        /// <param name="iDataBits"></param>
        /// <param name="stopBits"></param>
        /// <param name="parity"></param>
        /// <param name="iBufferSize"></param>
        /// <param name="strShakeHands"></param>
        /// <param name="strReply"></param>
        /// <param name="strEndShakeHands"></param>
        /// <param name="strEndReply"></param>
        /// <param name="strStartFlag"></param>
        /// <param name="strEndFlag"></param>
        /// <param name="minLength"></param>
        public SerialReceiveBase(string strPortName, int iBaudRate, int iDataBits,StopBits stopBits, Parity parity, int iBufferSize, string strShakeHands,
            string strReply, string strEndShakeHands, string strEndReply, string strStartFlag, string strEndFlag, int minLength = 100)
        {
            // The port settings come straight from the arguments; the port is only opened in
            // Start.
            serialPort = new SerialPort();
            serialPort.PortName = strPortName;
            serialPort.BaudRate = iBaudRate;
            serialPort.DataBits = iDataBits;
            serialPort.ReadBufferSize = iBufferSize;
            serialPort.StopBits = stopBits;
            serialPort.Parity = parity;
            serialPort.RtsEnable = true;
            // Overrides the field default; ReceiveBytes uses the value only as a length threshold
            // in handshake mode.
            minPackageLength = minLength;

            //开始握手标识
            try
            {
                // Handshake and reply bytes are parsed as base-16 text, e.g. "06" gives 0x06. A
                // parse failure is swallowed and leaves 0xFF, which ReceiveBytes treats as not
                // configured, so 0xFF itself can never serve as a handshake byte. The two parses
                // run in sequence, so a good handshake with a bad reply keeps the new handshake
                // byte and a reply of 0xFF.
                if (!string.IsNullOrEmpty(strShakeHands))
                {//初始化数据开始
                    BeginShakeHands = Convert.ToByte(strShakeHands, 16);
                    BeginReply = Convert.ToByte(strReply, 16);
                }
            }
            catch (Exception)
            { }
            //结束握手标识
            try
            {
                // Same rules as above, applied to the end handshake and its reply.
                if (!string.IsNullOrEmpty(strEndShakeHands))
                {//初始化数据开始
                    EndShakeHands = Convert.ToByte(strEndShakeHands, 16);
                    EndReply = Convert.ToByte(strEndReply, 16);
                }
            }
            catch (Exception)
            { }
            //初始化开始字符
            try
            {
                // If the conversion fails, the exception is swallowed and StartFlag stays null,
                // which moves ReceiveBytes to a different framing mode or to none.
                if (!string.IsNullOrEmpty(strStartFlag))
                {
                    StartFlag = HexStrToBytes(strStartFlag);
                }
            }
            catch (Exception)
            { }
            //初始化结束字符
            try
            {
                // Same as StartFlag; both flags must be set for either framed mode.
                if (!string.IsNullOrEmpty(strEndFlag))
                {
                    EndFlag = HexStrToBytes(strEndFlag);
                }
            }
            catch (Exception)
            { }
            //初始化最小包大小
            OnReceiveDatas(minPackageLength+"", "minLength");

            //绑定事件
            serialPort.DataReceived += new SerialDataReceivedEventHandler(SerialPort_DataReceived);
        }
        #endregion

        #region 成员方法 指令
        /// <summary>
        /// 串口数据接收触发
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SerialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            // Exceptions from reading or framing are swallowed, so the DataReceived handler never
            // throws.
            try
            {
                if (serialPort.IsOpen)
                {
                    // Sized to ReadBufferSize; Read returns how many bytes actually arrived, which
                    // may be fewer, and only that count is passed on.
                    byte[] btTemp = new byte[serialPort.ReadBufferSize];

                    int iRecLen = serialPort.Read(btTemp, 0, btTemp.Length);
                    ReceiveBytes(btTemp, iRecLen);
                }
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Frames one read of iRecLen bytes from the port and hands each whole packet to ReadReceived.
        /// </summary>
        protected void ReceiveBytes(byte[] btTemp, int iRecLen)
        {
            try
            {
                {
                    bool isWrite = false;
                    // Unframed mode: every read is its own packet. The buffer is reset first, so a
                    // read of 30 bytes emits exactly those 30 bytes. A read too big for btBuffer
                    // is dropped because AppendToBuffer returns false.
                    if (StartFlag == null && EndFlag == null && BeginShakeHands == DefalutFlag && EndShakeHands == DefalutFlag)
                    {
                        currentIndex = 0;
                        isWrite = AppendToBuffer(btTemp, 0, iRecLen);
                    }
                    else if (StartFlag != null && EndFlag != null && BeginShakeHands != DefalutFlag && EndShakeHands != DefalutFlag)
                    {
                        // Handshake mode. A one-byte read is checked against the handshake bytes,
                        // which are answered and not stored when they count as handshakes.
                        if (iRecLen == 1)
                        {
                            // A begin-handshake byte counts only while no packet is in progress;
                            // the reply goes out at once and the byte is not stored.
                            if (currentIndex == 0 && btTemp[0] == BeginShakeHands && BeginShakeHands != DefalutFlag)
                            {//收到开始标识符
                                currentIndex = 0;
                                InitializeTimerBegin();
                            }
                            else if (btTemp[0] == EndShakeHands && EndShakeHands != DefalutFlag)
                            {
                                // The end handshake counts only right after a stored byte equal to
                                // EndFlag[0]; otherwise it is stored as an ordinary data byte.
                                if (currentIndex > 0 && btBuffer[currentIndex - 1] == EndFlag[0])
                                {//收到结束标识符
                                    // The packet must hold more than minPackageLength bytes. With
                                    // the default of 100, 150 stored bytes are emitted and
                                    // EndReply is sent, while 80 stored bytes keep the byte as
                                    // data and wait for more.
                                    if (minPackageLength < currentIndex)
                                    {
                                        isWrite = true;
                                        InitializeTimerEnd();
                                    }
                                    else
                                    {
                                        AppendToBuffer(btTemp, 0, iRecLen);
                                    }
                                }
                                else
                                {
                                    AppendToBuffer(btTemp, 0, iRecLen);
                                }
                            }
                            else if (currentIndex == 0 && btTemp[0] == StartFlag[0])
                            {//开始新的数据
                                // currentIndex is already 0 here; the start byte is kept as the
                                // first byte of the packet.
                                currentIndex = 0;
                                AppendToBuffer(btTemp, 0, iRecLen);
                            }
                            else
                            {//正常传输
                                AppendToBuffer(btTemp, 0, iRecLen);
                            }
                        }
                        else
                        {
                            // Multi-byte read: a leading begin-handshake byte and a trailing
                            // end-handshake byte are stripped, and the rest is stored.
                            bool hasStartChar = false;
                            bool hasEndChar = false;
                            // Checked only at an empty buffer; the reply is sent and the copy
                            // below starts at offset 1.
                            if (currentIndex == 0 && btTemp[0] == BeginShakeHands && BeginShakeHands != DefalutFlag)
                            {//开始握手和开始标识符在一起
                                hasStartChar = true;
                                currentIndex = 0;
                                InitializeTimerBegin();
                            }
                            //开始新的数据
                            else if (currentIndex == 0 && btTemp[0] == StartFlag[0])
                            {
                                currentIndex = 0;
                            }

                            // The last byte must be the end handshake, the byte before it
                            // EndFlag[0], and the stored total must exceed minPackageLength.
                            // Example with a minimum of 100: the buffer is empty and a 120-byte
                            // read ends that way; since 100 < 120, the length drops to 119 and the
                            // packet is marked for output.
                            if (btTemp[iRecLen - 1] == EndShakeHands && EndShakeHands != DefalutFlag)
                            {//结束握手和结束标识符在一起
                                if (btTemp[iRecLen - 2] == EndFlag[0])
                                {//结束握手和结束标识符在一起
                                    if (minPackageLength < currentIndex + iRecLen)
                                    {
                                        iRecLen = iRecLen - 1;
                                        isWrite = true;
                                        hasEndChar = true;
                                    }
                                }
                            }

                            // Continuing the example with a leading begin handshake as well: 119
                            // becomes 118 and the copy starts at offset 1, so bytes 1 to 118 are
                            // stored and both handshake bytes are left out.
                            if (hasStartChar)
                            {
                                iRecLen = iRecLen - 1;
                            }

                            // If the bytes do not fit, AppendToBuffer has already discarded the
                            // partial packet, so nothing is emitted.
                            if (!AppendToBuffer(btTemp, hasStartChar == true ? 1 : 0, iRecLen))
                            {
                                isWrite = false;
                            }
                            // EndReply goes out after the bytes are stored and before the packet
                            // is handed on below.
                            if (hasEndChar)
                            {
                                InitializeTimerEnd();
                            }
                        }
                    }
                    else if (StartFlag != null && EndFlag != null && BeginShakeHands == DefalutFlag && EndShakeHands == DefalutFlag)
                    {
                        // Flag-only mode: no handshake bytes are sent or expected. A one-byte end
                        // flag is tested against the end of each read; longer flags are matched at
                        // the tail of the accumulated buffer.
                        int iEndLen = EndFlag.Length;
                        if (iEndLen == 1)
                        {
                            // A read starting with StartFlag[0] restarts the packet at any point,
                            // dropping whatever was gathered so far.
                            if (btTemp[0] == StartFlag[0])
                            {//装置发送开始标示 数据开始
                                currentIndex = 0;
                            }
                            
                            // The end byte must be the last byte of this read; an end byte in the
                            // middle of a read does not complete the packet.
                            if(btTemp[iRecLen - 1]== EndFlag[0])
                            {
                                isWrite = true;
                            }
                            else if (btTemp[iRecLen - 1] == 0x0D)//erba免疫仪特殊情况、多收到了一个0x0D
                            {
                                if (iRecLen == 1)
                                {
                                    if (currentIndex > 0 && btBuffer[currentIndex - 1] == EndFlag[0])
                                    {
                                        isWrite = true;
                                    }
                                }
                                else
                                {
                                    if (btTemp[iRecLen - 2] == EndFlag[0])
                                    {
                                        isWrite = true;
                                    }
                                }

                            }

                            // A read that would overflow btBuffer clears the partial packet and
                            // cancels output.
                            if (!AppendToBuffer(btTemp, 0, iRecLen))
                            {
                                isWrite = false;
                            }
                        }
                        else
                        {
                            // Multi-byte flags: the start flag must open the read, and the read
                            // must be longer than the flag. For example, a 2-byte StartFlag and a
                            // 10-byte read whose first two bytes match restart the packet.
                            int iStartLen = StartFlag.Length;
                            if (iRecLen > iStartLen)
                            {
                                bool isStart = false;
                                for (int i = 0; i < iStartLen; i++)
                                {
                                    if (btTemp[i] == StartFlag[i])
                                    {//满足开始条件
                                        isStart = true;
                                        continue;
                                    }
                                    else
                                    {
                                        isStart = false;
                                        break;
                                    }
                                }
                                if (isStart)
                                {
                                    currentIndex = 0;
                                }
                            }
                            // The result of the append is not checked; after an overflow
                            // currentIndex is 0, so the end test below fails and nothing is
                            // emitted.
                            AppendToBuffer(btTemp, 0, iRecLen);
                            bool isEnd = false;
                            // The end flag is looked for at the tail of the whole buffer, so a
                            // flag split across two reads is still found. Example: a 2-byte
                            // EndFlag with currentIndex 5 compares btBuffer[3] and btBuffer[4];
                            // the buffer must hold more bytes than the flag.
                            if (currentIndex > iEndLen)
                            {
                                for (int i = 0; i < iEndLen; i++)
                                {
                                    if (btBuffer[currentIndex - iEndLen + i] == EndFlag[i])
                                    {//满足结束条件
                                        isEnd = true;
                                        continue;
                                    }
                                    else
                                    {
                                        isEnd = false;
                                        break;
                                    }
                                }
                            }
                            isWrite = isEnd;
                        }
                    }
                    // The packet is copied out at its exact length and the buffer is replaced and
                    // reset. Only then is ReadReceived called, with null where the TCP receiver
                    // passes its socket.
                    if (isWrite)
                    {
                        byte[] tempByteArr = new byte[currentIndex];
                        Array.Copy(btBuffer, 0, tempByteArr, 0, currentIndex);
                        btBuffer = new byte[51200];
                        currentIndex = 0;
                        ReadReceived(tempByteArr, null);
                    }
                }
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Writes a reply to the instrument; a null port, a closed port, or a null or empty array
        /// makes it return without writing.
        /// </summary>
        public void SerialResponse(byte[] respByteArr)
        {
            if (serialPort == null || !serialPort.IsOpen || respByteArr == null || respByteArr.Length == 0)
            {
                return;
            }
            serialPort.Write(respByteArr, 0, respByteArr.Length);
        }

        /// <summary>
        /// Sets the interval of timer, in milliseconds.
        /// </summary>
        protected void SetAnswerTime(double millisecond)
        {
            timer.Interval = millisecond;
        }

        /// <summary>
        /// 追加数据到接收缓冲区，超出缓冲区时丢弃未完成的数据包
        /// </summary>
        private bool AppendToBuffer(byte[] source, int sourceIndex, int length)
        {
            // Refuses any copy that reaches outside the source or beyond the free space, and then
            // also drops the partial packet. Example: currentIndex 51000 leaves 200 free bytes, so
            // a 300-byte read resets currentIndex to 0 and returns false; ReceiveBytes relies on
            // this reset.
            if (length < 0 || sourceIndex < 0 || sourceIndex + length > source.Length || length > btBuffer.Length - currentIndex)
            {
                currentIndex = 0;
                return false;
            }
            Array.Copy(source, sourceIndex, btBuffer, currentIndex, length);
            currentIndex += length;
            return true;
        }

        /// <summary>
        /// Sends BeginReply immediately through SerialResponse, so the open-port check applies.
        /// </summary>
        private void InitializeTimerBegin()
        {
            SerialResponse(new[] { BeginReply });
        }

        /// <summary>
        /// Writes BeginReply straight to the port without SerialResponse's checks; its signature
        /// matches a Timer.Elapsed handler.
        /// </summary>
        private void BeginWrite(object sender, ElapsedEventArgs e)
        {
            serialPort.Write(new[] { BeginReply }, 0, 1);
        }

        /// <summary>
        /// Sends EndReply immediately through SerialResponse.
        /// </summary>
        private void InitializeTimerEnd()
        {
            SerialResponse(new[] { EndReply });
        }

        /// <summary>
        /// Like BeginWrite, but for EndReply.
        /// </summary>
        private void EndWrite(object sender, ElapsedEventArgs e)
        {
            serialPort.Write(new[] { EndReply }, 0, 1);
        }

        #endregion

        #region 开始监听/关闭
        /// <summary>
        /// Closes the port first so Start can be called again; only the port is reset, not btBuffer
        /// or currentIndex.
        /// </summary>
        public override void Start()
        {
            //断开
            Stop();
            // ConnectResult becomes true only if opening and all the settings below succeed; any
            // exception sets it to false.
            try
            {
                serialPort.Open();
                serialPort.DtrEnable = true;
                serialPort.RtsEnable = true;

                // Drops anything already waiting in the port's send and receive buffers, so
                // framing starts from fresh input.
                serialPort.DiscardOutBuffer();
                serialPort.DiscardInBuffer();
                ConnectResult = true;
            }
            catch (Exception)
            {
                ConnectResult = false;
            }
        }

        /// <summary>
        /// Any exception from Close is swallowed, so Stop can be called before the first Start.
        /// </summary>
        public override void Stop()
        {
            try
            {
                serialPort.Close();
            }
            catch
            {
            }
        }
        #endregion


    }
}
