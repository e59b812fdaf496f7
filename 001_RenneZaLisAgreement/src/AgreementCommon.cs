/*
 * Abstract base for instrument protocol drivers. It holds the equipment id, the lab code, the
 * channel configuration text and a connection flag, and leaves Start, Stop and ReadReceived to
 * subclasses. Each received payload goes to DataReceivedAction, wrapped in a ReceiveDatasEventArgs
 * stamped with HospitalEquipID. Static helpers convert between bytes and hex text and log raw
 * traffic through log4net. They also parse a marker-delimited byte layout: FieldValues walks a
 * record by calling FindFeAndNextFdVIdx repeatedly, each call resuming from the previous V marker,
 * and FindSeAndNextSdFdIdx finds section boundaries with a similar bounded look-ahead.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace RenneZa.Lis.Agreement
{
    /// <summary>
    /// 定制协议公共类
    /// </summary>
    public abstract class AgreementCommon
    {
        /// <summary>
        /// 日志
        /// </summary>
        public static readonly log4net.ILog lisLog = log4net.LogManager.GetLogger("IfFixLogs");//配置文件为XML

        /// <summary>
        /// 不同仪器数据的标识符
        /// </summary>
        public static readonly string LisSpilt = "|";

        /// <summary>
        /// 不同仪器通道数据的标识符
        /// </summary>
        public static readonly string ChannelSpilt = "@";

        /// <summary>
        /// dic中一个数据的多个值间的标识符
        /// </summary> 
        public static readonly string ValueSpilt = ",";

        /// <summary>
        /// 数据结构中，json外层的替换字符串
        /// </summary>
        public static readonly string Spilt = "*";

        /// <summary>
        /// 保存图片的路径
        /// </summary>
        public static readonly string LisImageSavePath = "Image";

        #region 属性
        private string _HospitalEquipID;

        /// <summary>
        /// 设备Eqp_ID
        /// </summary>
        public string HospitalEquipID
        {
            get { return _HospitalEquipID; }
            set { _HospitalEquipID = value; }
        }

        private string _HospitalCode;

        /// <summary>
        /// 医院化验室编码
        /// </summary>
        public string HospitalCode
        {
            get { return _HospitalCode; }
            set { _HospitalCode = value; }
        }

        private string _EquipmentChannelInfo;

        /// <summary>
        /// 测试设备接口配置信息
        /// </summary>
        public string EquipmentChannelInfo
        {
            get { return _EquipmentChannelInfo; }
            set { _EquipmentChannelInfo = value; }
        }

        private bool _ConnectResult;

        /// <summary>
        /// 连接结果
        /// </summary>
        public bool ConnectResult
        {
            get { return _ConnectResult; }
            set { _ConnectResult = value; }
        }
        #endregion

        /// <summary>
        /// Implemented by each driver; nothing in this base class calls Start or Stop, so the owner
        /// of the instance must.
        /// </summary>
        public abstract void Start();

        public abstract void Stop();

        /// <summary>
        /// 数据接收后的操作（逐字、逐行、全部结束接收）
        /// </summary>
        public System.Action<ReceiveDatasEventArgs> DataReceivedAction;

        /// <summary>
        /// 过滤数据指令，读取数据
        /// </summary>
        /// <param name="datas">接收到的字符串</param>
        protected abstract object ReadReceived(object datas = null, object obj = null);

        #region 数据转换的相关通用方法
        /// <summary>
        /// 收到数据，udp tcp如果有开启监听
        /// </summary>
        /// <param name="datas"></param>
        /// <returns></returns>
        protected void OnReceiveDatas(string datas, string dbSaveResult)
        {
            // With no subscriber the payload is dropped without any notice.
            if (DataReceivedAction != null)
            {
                // The text is encoded as GB2312, so handlers always receive a byte array, the same
                // form the byte[] overload passes.
                DataReceivedAction(new ReceiveDatasEventArgs(Encoding.GetEncoding("GB2312").GetBytes(datas), dbSaveResult, HospitalEquipID));
            }
        }

        /// <summary>
        /// 数据接收后的操作（逐字、逐行、全部结束接收）
        /// </summary>
        protected void OnReceiveDatas(byte[] datas, string dbSaveResult)
        {
            // The caller's array is handed on as is, so later changes to it are visible to the
            // handler.
            if (DataReceivedAction != null)
            {
                DataReceivedAction(new ReceiveDatasEventArgs(datas, dbSaveResult, HospitalEquipID));
            }
        }

        /// <summary>
        /// 字节集转Hex字符串
        /// </summary>
        /// <param name="bytes">需转换的字节数组</param>
        /// <param name="linkLine">字符之间的链接连接线([空][\r\n][\n][\t])</param>
        /// <param name="length">要转换的长度(0表示全部转换)</param>
        /// <returns></returns>
        public static string ByteToHexString(byte[] bytes, string linkLine = "", int length = 0)
        {
            var returnStr = new StringBuilder();

            // The separator is written before the first byte as well as after each byte, e.g.
            // {0x0A, 0xFF} with " " gives " 0A FF ", and with "" gives "0AFF".
            returnStr.Append(linkLine);

            // 0 means the whole array; a length above bytes.Length makes bytes[i] throw
            // IndexOutOfRangeException.
            if (length == 0)
            {
                length = bytes.Length;
            }

            for (var i = 0; i < length; i++)
            {
                var tmpHexStr = bytes[i].ToString("X");
                // ToString("X") gives one uppercase digit for values under 16, so a leading zero
                // keeps every byte two characters wide (0x0A → "0A").
                if (tmpHexStr.Length == 1)
                {
                    returnStr.Append("0");
                }

                returnStr.Append(tmpHexStr);

                returnStr.Append(linkLine);
            }

            return returnStr.ToString();
        }

        /// <summary>
        /// 16进制转字节集
        /// </summary>
        /// <param name="hexString">需转换的16进制字符串</param>
        /// <returns></returns>
        public static byte[] HexStrToBytes(string hexString)
        {
            // Only spaces are removed; tabs or line breaks reach Convert.ToByte unchanged.
            hexString = hexString.Replace(" ", "");

            // Padding an odd length with one character makes Length / 2 round up, so the last lone
            // digit becomes a final pair instead of being dropped.
            if ((hexString.Length % 2) != 0)
            {
                hexString += " ";
            }

            var returnBytes = new byte[hexString.Length / 2];

            for (var i = 0; i < returnBytes.Length; i++)
            {
                // Each pair is parsed as base 16, e.g. "0A FF" → "0AFF" → {0x0A, 0xFF}; a pair
                // that is not hex throws FormatException.
                returnBytes[i] = Convert.ToByte(hexString.Substring(i * 2, 2), 16);
            }

            return returnBytes;
        }

        /// <summary>
        /// 将16进制的字符串转换为UTF8编码的字符串
        /// </summary>
        /// <param name="hexString"></param>
        /// <returns></returns>
        public static string HexStrToUTF8(string hexString)
        {
            // The bytes are decoded as UTF-8, e.g. "41 42" gives "AB".
            return Encoding.UTF8.GetString(AgreementCommon.HexStrToBytes(hexString));
        }

        /// <summary>
        /// 查询数据中前20个数据中是否包含SE（4）的flag，并返回第一个找到的位置
        /// </summary>
        /// <param name="data"></param>
        /// <param name="minLength"></param>
        /// <returns></returns>
        public static int[] FindSeAndNextSdFdIdx(byte[] data, int preIndex, int minLength, int flagOfSE = 0x04, int btSdAndFd = 0x0C, int btFdAndV = 0x16)
        {
            // rst[0] is the SE index and rst[1] the index of the following 0x0C-type byte. {0, 0}
            // means no match, and an SE found only as the last byte gives {i, 0}.
            int[] rst = new int[2];

            // Scanning starts minLength bytes after preIndex, so no byte in that gap is tested as
            // a marker.
            for (int i = preIndex + minLength; i < data.Length; i++)
            {
                if (data[i] == flagOfSE)
                {
                    if (i == data.Length - 1)
                    {
                        rst[0] = i;
                    }
                    else
                    {
                        bool isFind = false;
                        // The look-ahead covers at most 19 bytes past the SE and stops at the end
                        // of the array.
                        for (int j = 1; j < 20; j++)
                        {
                            if ((i + j) >= data.Length)
                            {
                                break;
                            }

                            isFind = false;
                            //程序指向下一个Sq,如果下二个字节为 0x0C,则认为是本Sq的结束。                            
                            if (data[i + j] == btSdAndFd)
                            {
                                isFind = false;
                                //检查下几个字节中是否有 0x16                                
                                bool needContinue = false;
                                // The candidate is confirmed only if a V marker follows within 19
                                // bytes of the 0x0C byte. Meeting another SE first abandons this
                                // SE, and the outer scan moves on by one byte.
                                for (int k = 1; k < 20; k++)
                                {
                                    if ((i + j + k) >= data.Length)
                                    {
                                        break;
                                    }

                                    if (data[i + j + k] == btFdAndV)
                                    {
                                        // E.g. {0x04, 0x31, 0x0C, 0x32, 0x16} from preIndex 0
                                        // gives {0, 2}: the SE at 0, the 0x0C at 2, confirmed by
                                        // the 0x16 at 4.
                                        rst[0] = i;
                                        rst[1] = i + j;
                                        isFind = true;
                                        break;
                                    }
                                    else
                                    {
                                        if (data[i + j + k] == flagOfSE)
                                        {
                                            needContinue = true;
                                            break;
                                        }
                                        else
                                        {
                                            continue;
                                        }
                                    }
                                }

                                if (isFind)
                                {
                                    break;
                                }
                                else
                                {
                                    if (needContinue)
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        // Neither marker turned up after this 0x0C, so the j loop
                                        // keeps looking for a later 0x0C behind the same SE.
                                        continue;
                                    }
                                }
                            }
                            else if (data[i + j] == flagOfSE)
                            {//出现要找SE标志12,则跳到Se的flag当前SE继续找
                                // Subtracting 1 offsets the outer i++. With the SE at i = 5 and
                                // another at j = 3, the next outer pass tests index 8.
                                i = i + j - 1;
                                break;
                            }
                        }
                        // Only a confirmed SE/0x0C/V triple ends the scan early; otherwise it runs
                        // to the end of data.
                        if (isFind)
                        {
                            break;
                        }
                    }
                }
            }

            return rst;
        }

        /// <summary>
        /// FD 8   FE 8
        /// 模拟Tlv结构，FD是类型，FE是长度，V是值
        /// </summary>
        /// <param name="data"></param>
        /// <param name="btFdAndV"></param>
        /// <returns></returns>
        public static List<byte[]> FieldValues(byte[] data, int btFdAndV = 0x16)
        {
            // rightFdv is the current V marker and leftDv the first byte of the current type
            // bytes; both start at 0.
            int rightFdv = 0;
            int leftDv = 0;

            //判断数据是否是以SE开头，
            //检查前20个字符是否有'V'的flag,若没有，则认为数据以SE开头，不以V开头
            for (int i = 0; i < 20; i++)
            {
                // Only the first 20 bytes are checked. If none is a V marker, rightFdv stays 0; an
                // array shorter than 20 with no marker makes data[i] throw.
                if (data[i] == btFdAndV)
                {
                    rightFdv = i;
                    break;
                }
            }

            List<byte[]> bytes = new List<byte[]>();
            // length is how many bytes the next FE search skips past its V marker. It is set from
            // this field's type but takes effect on the following pass.
            int length = 0;
            int[] rst;
            // E.g. 'A',0x16,'x','y',0x08,'B',0x16,'z',0x08. The first pass finds FE 4 and V 6 and
            // adds "xy". The second pass finds the final 0x08 as the last byte, gets {8, 0}, adds
            // "z" and stops.
            do
            {
                // Finds the FE that ends this value and the V of the next field, starting at the
                // current V plus the skip set by the previous field.
                rst = FindFeAndNextFdVIdx(data, rightFdv, length, 0x08, 0x16);

                //左边的数据
                byte[] arrType = new byte[rightFdv - leftDv];
                Array.Copy(data, leftDv, arrType, 0, arrType.Length);

                // Type bytes that read as ASCII "3030" make the next field's FE search start 230
                // bytes past its V, so 0x08 bytes inside that span are not taken as FE.
                if ("3030".Equals(System.Text.Encoding.ASCII.GetString(arrType)))
                {
                    length = 230;
                }
                else
                {
                    length = 0;
                }

                //右边的数据
                byte[] arrV = new byte[rst[0] - rightFdv - 1];
                // The value is the bytes strictly between the V marker and the FE.
                Array.Copy(data, rightFdv + 1, arrV, 0, arrV.Length);

                rightFdv = rst[1];
                // The next field's type bytes run from just after this FE up to the V that the
                // search returned.
                leftDv = rst[0] + 1;

                bytes.Add(arrV);
            }
            while (rst[1] != 0);

            return bytes;
        }

        /// <summary>
        /// 模拟Tlv结构，查找FE 与其后面的V
        /// </summary> 
        /// <param name="data"></param>
        /// <param name="preIndex"></param>
        /// <returns></returns>
        private static int[] FindFeAndNextFdVIdx(byte[] data, int preIndex, int minLength = 0, int flagOfFE = 0x08, int btFdAndV = 0x16)
        {
            //第一个int存FE位置，第二个int存下一个FD和V的位置
            int[] rst = new int[2];

            // Same look-ahead idea as FindSeAndNextSdFdIdx but one level deep: an FE counts only
            // if a V follows within 19 bytes, a nearer FE restarts the search, and {0, 0} means
            // none was found.
            for (int i = preIndex + minLength; i < data.Length; i++)
            {
                if (data[i] == flagOfFE)
                {
                    // An FE as the very last byte returns {i, 0}, which FieldValues treats as the
                    // final field.
                    if (i == data.Length - 1)
                    {
                        rst[0] = i;
                    }
                    else
                    {
                        bool isFind = false;
                        for (int j = 1; j < 20; j++)
                        {
                            if ((i + j) < data.Length)
                            {
                                if (data[i + j] == btFdAndV)
                                {
                                    rst[0] = i;
                                    rst[1] = i + j;

                                    isFind = true;
                                    break;
                                }
                                else if (data[i + j] == flagOfFE)
                                {//出现要找SE标志12,则跳到Se的flag当前SE继续找
                                    // Subtracting 1 offsets the outer i++, so scanning resumes
                                    // exactly at the nearer FE.
                                    i = i + j - 1;
                                    break;
                                }
                            }
                        }

                        if (isFind)
                        {
                            break;
                        }
                    }
                }
            }

            return rst;
        }
        #endregion

        /// <summary>
        /// 保存log到Info文本中
        /// </summary>
        /// <param name="rec"></param>
        /// <param name="send"></param>
        public static void SaveReceiveDataLog(byte[] rec, byte[] send = null)
        {
            // Writes one Info line per call: the received bytes as unseparated hex, then the sent
            // bytes only when send is non-null, e.g. "[rec]: 0AFF |||| ".
            lisLog.Info("[rec]: " + ByteToHexString(rec) + " |||| " + (send != null ? "[send]: " + ByteToHexString(send) + " |||| " : ""));
        }
    }
}
