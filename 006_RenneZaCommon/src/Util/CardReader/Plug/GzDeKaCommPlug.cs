 /*
  * Reads identity-card text fields through the dcrf32.dll reader API, maps them into an IdCardInfo
  * and logs each value through a log4net logger. Init only records a baud rate in iBaund. Each
  * Reader call opens the device with dc_init, beeps, finds a card and starts an identity read. It
  * then queries each field as an ANSI string. Its finally block ends the read and closes the
  * device. No device handle is kept between calls, which is why CloseConnect has nothing to
  * release.
  */
 using System.Runtime.InteropServices;
using System;
using System.Runtime.CompilerServices;
using log4net;
using RenneZa.Common.Util.CardReader.Interface;

namespace RenneZa.Common.Util.CardReader.Plug
{
    public class GzDeKaCommPlug : Interface.ICardReaderInterface
    {
        /// <summary>
        /// Shared by all instances. It is created once in the static constructor under the name
        /// GzDeKaCommPlug, and only editAddString writes to it.
        /// </summary>
        private static readonly ILog thirdLog;

        /// <summary>
        /// Baud rate for dc_init, set by Init. Reader turns it into text and parses it back to an
        /// Int32 before passing it on.
        /// </summary>
        public int iBaund;

        /// <summary>
        /// Native entry points of the reader library, all returning status codes, handles or string
        /// pointers. This class calls only dc_init, dc_beep, dc_find_i_d, dc_start_i_d, the
        /// non-photo dc_i_d_query_* functions, dc_end_i_d and dc_exit.
        /// </summary>
        [DllImport("Libs/dcrf32.dll")]
        public static extern short dc_init(short port, Int32 baud);
          [DllImport("Libs/dcrf32.dll")]
        public static extern short dc_exit(Int32 icdev);
          [DllImport("Libs/dcrf32.dll")]
        public static extern short dc_reset(Int32 icdev,UInt32 sec);
          [DllImport("Libs/dcrf32.dll")]
        public static extern short dc_config_card(Int32 icdev,Char cardtype);
          [DllImport("Libs/dcrf32.dll")]
        public static extern short dc_card(Int32 icdev,byte _Mode,ref UInt32 SnrLen);
          [DllImport("Libs/dcrf32.dll")]
        public static extern short dc_card_n(Int32 icdev,byte _Mode,ref UInt32 SnrLen,
            [Out] byte[] _Snr);
          [DllImport("Libs/dcrf32.dll")]
        public static extern short dc_beep(Int32 icdev,UInt16 _Msec);
          [DllImport("Libs/dcrf32.dll")]
        public static extern short dc_authentication_passaddr(Int32 icdev,byte _Mode,byte _Addr,[In]
            byte[] passbuff);
          [DllImport("Libs/dcrf32.dll")]
        public static extern short dc_write(Int32 icdev,byte adr, [In] byte[] sdata);
          [DllImport("Libs/dcrf32.dll")]
        public static extern short dc_write_hex(Int32 icdev, Int32 adr, [In] byte[] sdata);
          [DllImport("Libs/dcrf32.dll")]
        public static extern short dc_read(Int32 icdev,byte adr,[Out] byte[] sdata);
          [DllImport("Libs/dcrf32.dll")]
        public static extern short dc_read_hex(Int32 icdev, Int32 adr, [Out] byte[] sdata);
          [DllImport("Libs/dcrf32.dll")]
        public static extern short a_hex([In] byte[] a, [Out] byte[] hex,short len);
          [DllImport("Libs/dcrf32.dll")]
        public static extern short hex_a([In] byte[] hex, [Out] byte[] a,short length);
          [DllImport("Libs/dcrf32.dll")]
        public static extern short dc_initval(Int32 icdev,byte _Adr,UInt32 _Value);
          [DllImport("Libs/dcrf32.dll")]
        public static extern short dc_readval(Int32 icdev,byte _Adr,ref UInt32 _Value);
          [DllImport("Libs/dcrf32.dll")]
        public static extern short dc_increment(Int32 icdev,byte _Adr,UInt32 _Value);
          [DllImport("Libs/dcrf32.dll")]
        public static extern short dc_decrement(Int32 icdev,byte _Adr,UInt32 _Value);
          [DllImport("Libs/dcrf32.dll")]
        public static extern short dc_restore(Int32 icdev,byte _Adr);
          [DllImport("Libs/dcrf32.dll")]
        public static extern short dc_transfer(Int32 icdev,byte _Adr);
          [DllImport("Libs/dcrf32.dll")]
        public static extern short dc_pro_resetInt(Int32 icdev,ref byte rlen,[Out] byte[] receive_data);
          [DllImport("Libs/dcrf32.dll")]
        public static extern short dc_pro_reset(Int32 icdev, ref byte rlen, [Out] byte[] receive_data);
          [DllImport("Libs/dcrf32.dll")]
        public static extern short dc_pro_commandlinkInt(Int32 icdev,UInt32 slen,[In]
             byte[] sendbuffer,ref UInt32 rlen,[Out] byte[] databuffer,byte timeout);
          [DllImport("Libs/dcrf32.dll")]
        public static extern short dc_pro_commandlink(Int32 icdev, byte slen, [In]
             byte[] sendbuffer, ref byte rlen, [Out] byte[] databuffer, byte timeout,Int32 flag);
          [DllImport("Libs/dcrf32.dll")]
        public static extern Int16 dc_card_b(Int32 icdev, [Out] byte[] rbuf);
          [DllImport("Libs/dcrf32.dll")]
        public static extern Int16 dc_MFPL0_writeperso(Int32 icdev, [In] UInt32 BNr, [Out] byte[] dataperso);
          [DllImport("Libs/dcrf32.dll")]
        public static extern Int16 dc_auth_ulc(Int32 icdev, [In] byte[] key);
          [DllImport("Libs/dcrf32.dll")]
        public static extern Int16 dc_verifypin_4442(Int32 icdev, [In] byte[] passwd);
          [DllImport("Libs/dcrf32.dll")]
        public static extern Int16 dc_write_4442(Int32 icdev, Int16 offset, Int16 length, [In] byte[] data_buffer);
          [DllImport("Libs/dcrf32.dll")]
        public static extern Int16 dc_read_4442(Int32 icdev, Int16 offset, Int16 length, [Out] byte[] data_buffer);
          [DllImport("Libs/dcrf32.dll")]
        public static extern Int16 dc_verifypin_4428(Int32 icdev, [In] byte[] passwd);
          [DllImport("Libs/dcrf32.dll")]
        public static extern Int16 dc_write_4428(Int32 icdev, Int16 offset, Int16 length, [In] byte[] data_buffer);
          [DllImport("Libs/dcrf32.dll")]
        public static extern Int16 dc_read_4428(Int32 icdev, Int16 offset, Int16 length, [Out] byte[] data_buffer);
          [DllImport("Libs/dcrf32.dll")]
        public static extern Int16 dc_setcpu(Int32 icdev, [In] byte _Byte);
          [DllImport("Libs/dcrf32.dll")]
        public static extern Int16 dc_write_24c(Int32 icdev, Int16 offset, Int16 length, [In] byte[] data_buffer);
          [DllImport("Libs/dcrf32.dll")]
        public static extern Int16 dc_read_24c(Int32 icdev, Int16 offset, Int16 length, [Out] byte[] data_buffer);
          [DllImport("Libs/dcrf32.dll")]
        public static extern Int16 dc_cpureset(Int32 icdev, ref byte rlen, [Out] byte[] databuffer);
          [DllImport("Libs/dcrf32.dll")]
        public static extern Int16 dc_cpuapduInt(Int32 icdev, UInt32 slen, [In] byte[] sendbuffer, ref UInt32 rlen, [Out] byte[] databuffer);


          [DllImport("Libs/dcrf32.dll")]
        public static extern Int16 dc_SamAReadCardInfo(Int32 handle, Int32 type, ref Int32 text_len, [Out] byte[] text, ref Int32 photo_len, [Out] byte[] photo, ref Int32 fingerprint_len, [Out] byte[] fingerprint, ref Int32 extra_len, [Out] byte[] extra);
          [DllImport("Libs/dcrf32.dll")]
        public static extern Int16 dc_find_i_d(Int32 handle);
          [DllImport("Libs/dcrf32.dll")]
        public static extern Int32 dc_start_i_d(Int32 handle);
          /// <summary>
          /// Each dc_i_d_query_* text function returns a pointer to native ANSI text. Reader copies
          /// it into a managed string with Marshal.PtrToStringAnsi right away.
          /// </summary>
          [DllImport("Libs/dcrf32.dll")]
        public static extern IntPtr dc_i_d_query_name(Int32 handle);
          [DllImport("Libs/dcrf32.dll")]
        public static extern IntPtr dc_i_d_query_sex(Int32 handle);
          [DllImport("Libs/dcrf32.dll")]
        public static extern IntPtr dc_i_d_query_nation(Int32 handle);
          [DllImport("Libs/dcrf32.dll")]
        public static extern IntPtr dc_i_d_query_birth(Int32 handle);
          [DllImport("Libs/dcrf32.dll")]
        public static extern IntPtr dc_i_d_query_address(Int32 handle);
          [DllImport("Libs/dcrf32.dll")]
        public static extern IntPtr dc_i_d_query_id_number(Int32 handle);
          [DllImport("Libs/dcrf32.dll")]
        public static extern IntPtr dc_i_d_query_department(Int32 handle);
          [DllImport("Libs/dcrf32.dll")]
        public static extern IntPtr dc_i_d_query_expire_day(Int32 handle);
          [DllImport("Libs/dcrf32.dll")]
        public static extern Int16 dc_i_d_query_photo_bmp_buffer(Int32 handle, [Out] byte[] bmp_buffer, ref Int32 bmp_len);
          [DllImport("Libs/dcrf32.dll")]
        public static extern Int16 dc_i_d_query_photo_file(Int32 handle, [Out] byte[] FileName);
          [DllImport("Libs/dcrf32.dll")]
        public static extern Int16 dc_end_i_d(Int32 handle);
          [DllImport("Libs/dcrf32.dll")]
        public static extern Int16 dc_ParseTextInfo(Int32 handle, Int32 charset, Int32 info_len, [Out] byte[] info, [Out] byte[] name, [Out] byte[] sex, [Out] byte[] nation, [Out] byte[] birth_day, [Out] byte[] address, [Out] byte[] id_number, [Out] byte[] department, [Out] byte[] expire_start_day, [Out] byte[] expire_end_day, [Out] byte[] reserved);
          [DllImport("Libs/dcrf32.dll")]
        public static extern Int16 dc_ParseTextInfoForForeigner(Int32 handle, Int32 charset, Int32 info_len, [Out] byte[] info, [Out] byte[] english_name, [Out] byte[] sex, [Out] byte[] id_number, [Out] byte[] citizenship, [Out] byte[] chinese_name, [Out] byte[] expire_start_day, [Out] byte[] expire_end_day, [Out] byte[] birth_day, [Out] byte[] version_number, [Out] byte[] department_code, [Out] byte[] type_sign, [Out] byte[] reserved);
          [DllImport("Libs/dcrf32.dll")]
        public static extern Int16 dc_ParsePhotoInfo(Int32 handle, Int32 type, Int32 info_len, [Out] byte[] info, ref Int32 photo_len, [Out] byte[] photo);
          [DllImport("Libs/dcrf32.dll")]
        public static extern Int16 dc_ParseOtherInfo(Int32 icdev, Int32 flag, [In] byte[] in_info, [Out] byte[] out_info);
          [DllImport("Libs/dcrf32.dll")]
        public static extern Int16 dc_Scan2DBarcodeStart(Int32 icdev, byte mode);
          [DllImport("Libs/dcrf32.dll")]
        public static extern Int16 dc_Scan2DBarcodeGetData(Int32 icdev, ref Int32 rlen, [Out] byte[] rdata);
          [DllImport("Libs/dcrf32.dll")]
        public static extern Int16 dc_Scan2DBarcodeExit(Int32 icdev);
 
     
        /// <summary>
        /// Empty because Reader ends the identity read and closes the device itself before it
        /// returns or throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CloseConnect()
        {
        }

        /// <summary>
        /// Runs once before the class is first used, so thirdLog is set before any instance can
        /// log.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static GzDeKaCommPlug()
        {
            thirdLog = LogManager.GetLogger("GzDeKaCommPlug");
        }

        public GzDeKaCommPlug()
        {
        }

        /// <summary>
        /// The port argument is used as the baud rate: 0 selects 115200 and any other value is
        /// stored as given. isOpenEdzi is ignored.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Init(int port = 0, int isOpenEdzi = 1)
        {
            if (port == 0)
            {
                port = 115200;
            }
            iBaund = port;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IdCardInfo Reader()
        {
            // These -1 sentinels let the finally block tell which native resources were actually
            // opened, even when an exception is thrown part-way through.
            Int32 icdev = -1;
            Int32 handle = -1;

            try
            {
                IdCardInfo i_card = new IdCardInfo();
                // The port code stays 0 unless one of the name checks below sets it.
                Int16 port = 0;
                var sPort = "COM1";
                var sBaud = this.iBaund.ToString();
                // For a name starting with USB, the rest is parsed as a number and made
                // zero-based, so USB3 gives 2. COM1 is mapped to the fixed code 100 instead.
                if (sPort.Substring(0, 3) == "USB")
                {
                    port = (short)Convert.ToInt32(sPort.Substring(3));
                    port--;
                }
                if (sPort == "COM1")
                {
                    port = 100;
                }
                else if (sPort == "USB_v2")
                {
                    port = 200;
                }
                // With the defaults this calls dc_init(100, 115200). The result is the device
                // handle used by every later call.
                icdev = dc_init(port, Convert.ToInt32(sBaud));
                // On failure icdev stays at or below zero, so the finally block skips dc_exit for
                // a device that never opened.
                if (icdev <= 0)
                {
                    throw new Exception("打开读卡器失败!");
                }
                dc_beep(icdev, 10);

                // A nonzero result means no card was found. The device is already open at this
                // point, so the finally block still closes it.
                if (dc_find_i_d(icdev) != 0)
                {
                    throw new Exception("未找到卡片!");
                }
                // The returned handle is used by every dc_i_d_query_* call and by dc_end_i_d. A
                // negative value is treated as an unrecognised card type.
                handle = dc_start_i_d(icdev);
                if (handle < 0)
                {
                    throw new Exception("卡类型识别失败!");
                }
 

                // Each field is copied from native memory, stripped of embedded NUL characters and
                // outer whitespace, stored and then logged. If the library returns a null pointer,
                // PtrToStringAnsi yields null and Replace throws.
                String name = Marshal.PtrToStringAnsi(dc_i_d_query_name(handle)).Replace("\0", "").Trim();
                i_card.Name = name;
                editAddString(name);
                String sex = Marshal.PtrToStringAnsi(dc_i_d_query_sex(handle)).Replace("\0", "").Trim();
                i_card.SexCName = sex;
                // Any sex text other than this literal, including an empty one, gets code 2.
                i_card.SexCode = sex == "男" ? "1" : "2";
                editAddString(sex);
                String nation = Marshal.PtrToStringAnsi(dc_i_d_query_nation(handle)).Replace("\0", "").Trim();
                i_card.NationCName = nation;
               
                editAddString(nation);
                String birth = Marshal.PtrToStringAnsi(dc_i_d_query_birth(handle)).Replace("\0", "").Trim();
                // A yyyyMMdd value such as 19900102 becomes 1990-01-02. A value shorter than six
                // characters throws from Substring, and a malformed date throws FormatException
                // from Convert.ToDateTime.
                i_card.Birth = Convert.ToDateTime($"{birth.Substring(0, 4)}-{birth.Substring(4, 2)}-{birth.Substring(6)}");
                editAddString(birth);
                String address = Marshal.PtrToStringAnsi(dc_i_d_query_address(handle)).Replace("\0", "").Trim();
                i_card.Address = address;
                editAddString(address);
                String id_number = Marshal.PtrToStringAnsi(dc_i_d_query_id_number(handle)).Replace("\0", "").Trim();
                i_card.IDC = id_number;
                editAddString(id_number);
                string org = Marshal.PtrToStringAnsi(dc_i_d_query_department(handle)).Replace("\0", "").Trim();
                i_card.RegOrg = org;
                editAddString(org);
                String expire_day = Marshal.PtrToStringAnsi(dc_i_d_query_expire_day(handle)).Replace("\0", "").Trim();
                // The expiry text holds both dates back to back. For example, 2010010120300101
                // gives a start of 2010-01-01 and an end of 2030-01-01, read from characters 8 to
                // 15. When the text contains the literal, the end date becomes DateTime.MaxValue.
                i_card.StartDate= Convert.ToDateTime($"{expire_day.Substring(0, 4)}-{expire_day.Substring(4, 2)}-{expire_day.Substring(6, 2)}");
                if(expire_day.Contains("长期"))
                {
                    i_card.EndDate = DateTime.MaxValue;
                }
                else
                {
                    i_card.EndDate = Convert.ToDateTime($"{expire_day.Substring(8, 4)}-{expire_day.Substring(12, 2)}-{expire_day.Substring(14, 2)}");
                }
                
                // Logged only after both dates parse, so a parse failure skips this entry and the
                // IdCardInfo is never returned.
                editAddString(expire_day);
                return i_card;
            }
            catch (Exception ex) { throw ex; }
            finally
            {
                //端口号若正确则返回端口句柄，否则返回一个小于等于零的值
                if (icdev > 0)
                {
                    // The identity read is ended before dc_exit closes the device it was started
                    // on.
                    if (handle >= 0)
                    {
                        dc_end_i_d(handle);
                        handle = -1;
                    }
                    // A nonzero result from dc_exit is only logged, not thrown. An exception here
                    // would replace the card data or the exception already leaving the try block.
                    if (dc_exit(icdev) != 0)
                    {
                        editAddString("关闭端口失败!");
                    }
                    else
                    {
                        editAddString("关闭端口成功!");
                        icdev = -1;
                    }
                }
            }
        }


          
       
      
        /// <summary>
        /// Writes the text at Info level to the shared class logger. Reader calls it for every
        /// field value and for the result of closing the port.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void editAddString(String str)
        {
            thirdLog.Info(str);
        }

      
    }

}
