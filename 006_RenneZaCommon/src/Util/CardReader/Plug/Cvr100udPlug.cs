/*
 * Reads identity card data through the native Termb.dll library and turns it into an IdCardInfo.
 * Init opens the first reader port that CVR_InitComm accepts in the range 1001 to 1016. Reader
 * then authenticates the card on the pad and has the library load its content. ReadData pulls each
 * field out of the library into byte buffers and decodes them as GB2312. The class keeps no
 * fields, so the open connection and the loaded card live inside the library between calls: Init
 * must run before Reader, and CloseConnect ends the session.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using RenneZa.Common.Util.CardReader.Interface;
namespace RenneZa.Common.Util.CardReader.Plug
{

	public class Cvr100udPlug : ICardReaderInterface
	{

		/// <summary>
		/// EntryPoint binds the managed name CVR_SetComBaudrate to the native export
		/// CVR_SetBaudRate; every other import binds by its own name.
		/// </summary>
		[DllImport("Libs/Termb.dll", EntryPoint = "CVR_SetBaudRate", CharSet = CharSet.Ansi)]
		public static extern int CVR_SetComBaudrate(int nBaudRate);

		[DllImport("Libs/Termb.dll", CharSet = CharSet.Ansi)]
		public static extern int CVR_InitComm(int Port);

		[DllImport("Libs/Termb.dll", CharSet = CharSet.Ansi)]
		public static extern int CVR_Authenticate();

		[DllImport("Libs/Termb.dll", CharSet = CharSet.Ansi)]
		public static extern int CVR_Read_Content(int Active);

		[DllImport("Libs/Termb.dll", CharSet = CharSet.Ansi)]
		public static extern int CVR_Read_FPContent();

		[DllImport("Libs/Termb.dll", CharSet = CharSet.Ansi)]
		public static extern int CVR_FindCard();

		[DllImport("Libs/Termb.dll", CharSet = CharSet.Ansi)]
		public static extern int CVR_SelectCard();

		[DllImport("Libs/Termb.dll", CharSet = CharSet.Ansi)]
		public static extern int CVR_CloseComm();

		/// <summary>
		/// Passing the first array element by ref hands the library the address of the caller's
		/// buffer; the int passed by ref carries the buffer size in and may come back changed.
		/// </summary>
		[DllImport("Libs/Termb.dll", CharSet = CharSet.Ansi)]
		public static extern IntPtr GetCertType(ref byte strTmp, ref int strLen);

		[DllImport("Libs/Termb.dll", CharSet = CharSet.Ansi)]
		public static extern IntPtr GetPeopleName(ref byte strTmp, ref int strLen);

		[DllImport("Libs/Termb.dll", CharSet = CharSet.Ansi)]
		public static extern IntPtr GetPeopleChineseName(ref byte strTmp, ref int strLen);

		[DllImport("Libs/Termb.dll", CharSet = CharSet.Ansi)]
		public static extern int GetPeopleNation(ref byte strTmp, ref int strLen);

		[DllImport("Libs/Termb.dll", CharSet = CharSet.Ansi)]
		public static extern int GetNationCode(ref byte strTmp, ref int strLen);

		[DllImport("Libs/Termb.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		public static extern int GetPeopleBirthday(ref byte strTmp, ref int strLen);

		[DllImport("Libs/Termb.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		public static extern int GetPeopleAddress(ref byte strTmp, ref int strLen);

		[DllImport("Libs/Termb.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		public static extern int GetPeopleIDCode(ref byte strTmp, ref int strLen);

		[DllImport("Libs/Termb.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		public static extern int GetDepartment(ref byte strTmp, ref int strLen);

		[DllImport("Libs/Termb.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		public static extern int GetStartDate(ref byte strTmp, ref int strLen);

		[DllImport("Libs/Termb.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		public static extern int GetEndDate(ref byte strTmp, ref int strLen);

		[DllImport("Libs/Termb.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		public static extern int GetPeopleSex(ref byte strTmp, ref int strLen);

		[DllImport("Libs/Termb.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		public static extern int GetBMPData(ref byte btBmp, ref int nLen);

		[DllImport("Libs/Termb.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		public static extern int GetJpgData(ref byte btBmp, ref int nLen);

		[DllImport("Libs/Termb.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		public static extern int M1_MF_HL_Request(byte nMode, ref byte pSNR, ref byte pTagType);

		[DllImport("Libs/Termb.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		public static extern int M1_MF_HL_Read(byte nMode, uint nSNR, byte nBlock, ref byte nKey, ref byte pReadBuff, uint nBuff);

		[DllImport("Libs/Termb.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
		public static extern int M1_MF_HL_Write(byte nMode, uint nSNR, byte nBlock, ref byte nKey, ref byte pWriteBuff, uint nBuff);


		/// <summary>
		/// Ports are tried in ascending order, and the scan stops at the first one where
		/// CVR_InitComm returns 1.
		/// </summary>
		public void Init(int port = 0, int isOpenEdzi = 1)
		{
			bool isOpened = false;
			for (int i = 1001; i <= 1016; i++)
			{
				if (CVR_InitComm(i) == 1)
				{
					isOpened = true;
					break;
				}
			}
			if (!isOpened)
			{
				// CloseConnect swallows its own exceptions, so the caller always sees the
				// connection message below and not a failure from the close.
				CloseConnect();
				throw new Exception("开启二代证阅读器失败，请检查阅读器的连接！");
			}
		}


		/// <summary>
		/// Each native call counts as successful only when it returns 1, and the steps must run in
		/// this order: ReadData reads content that CVR_Read_Content loaded, so it runs only after
		/// both checks pass.
		/// </summary>
		public IdCardInfo Reader()
		{
			if (CVR_Authenticate() != 1)
			{
				throw new Exception("二代证卡识别失败！请确认二代证卡已放置在阅读区上。");
			}

			if (CVR_Read_Content(4) != 1)
			{
				throw new Exception("二代证卡读取失败，请确认是否放置二代证卡并重新刷卡操作！");
			}

			return ReadData();
		}


		/// <summary>
		/// All fields are fetched before any decoding; the decoding below uses Replace("\0", "")
		/// before Trim because Trim does not strip the NUL padding that fills each unused buffer
		/// tail.
		/// </summary>
		private IdCardInfo ReadData()
		{
			// Each field has its own zero-filled 128-byte buffer. length is passed by ref and may be
			// overwritten, so it is reset to the buffer size before every call.
			byte[] nameBytes = new byte[128];
			int length = 128;
			GetPeopleName(ref nameBytes[0], ref length);

			byte[] chineseNameBytes = new byte[128];
			length = 128;
			GetPeopleChineseName(ref chineseNameBytes[0], ref length);

			byte[] idCodeBytes = new byte[128];
			length = 128;
			GetPeopleIDCode(ref idCodeBytes[0], ref length);

			byte[] nationBytes = new byte[128];
			length = 128;
			GetPeopleNation(ref nationBytes[0], ref length);
			byte[] nationCodeBytes = new byte[128];
			length = 128;
			GetNationCode(ref nationCodeBytes[0], ref length);

			byte[] startDateBytes = new byte[128];
			length = 128;
			GetStartDate(ref startDateBytes[0], ref length);

			byte[] birthdayBytes = new byte[128];
			length = 128;
			GetPeopleBirthday(ref birthdayBytes[0], ref length);

			byte[] addressBytes = new byte[128];
			length = 128;
			GetPeopleAddress(ref addressBytes[0], ref length);

			byte[] endDateBytes = new byte[128];
			length = 128;
			GetEndDate(ref endDateBytes[0], ref length);

			byte[] departmentBytes = new byte[128];
			length = 128;
			GetDepartment(ref departmentBytes[0], ref length);

			byte[] sexBytes = new byte[128];
			length = 128;
			GetPeopleSex(ref sexBytes[0], ref length);

			bool isNotHuaQiao = true;
			byte[] certTypeBytes = new byte[32];

			length = 32;
			GetCertType(ref certTypeBytes[0], ref length);
			string certType = Encoding.GetEncoding("GB2312").GetString(certTypeBytes);
			// A cert type containing "华侨" switches the name source to the Chinese-name buffer and
			// leaves NationCName, Address and NationCode unset.
			if (certType.IndexOf( "华侨") != -1)
			{
				isNotHuaQiao = false;
			}

			IdCardInfo idCardInfo = new IdCardInfo();


			Encoding encoding = Encoding.GetEncoding("GB2312");
			string sexText = encoding.GetString(sexBytes).Replace("\0", "").Trim();

			// Only the exact text "男" gives "1"; any other value, including an empty buffer, gives
			// "2".
			idCardInfo.SexCode = ((sexText == "男") ? "1" : "2");
			idCardInfo.SexCName = sexText;


			string birthdayText = encoding.GetString(birthdayBytes).Replace("\0", "").Trim();
			// The birthday is expected as eight digits: "19900115" becomes "1990-01-15".
			// Substring(6) takes everything after the month. Text shorter than six characters
			// makes Substring throw ArgumentOutOfRangeException.
			idCardInfo.Birth = Convert.ToDateTime(birthdayText.Substring(0, 4) + "-" + birthdayText.Substring(4, 2) + "-" + birthdayText.Substring(6));

			idCardInfo.IDC = encoding.GetString(idCodeBytes).Replace("\0", "").Trim();
			idCardInfo.RegOrg = encoding.GetString(departmentBytes).Replace("\0", "").Trim();
			if (isNotHuaQiao)
			{
				idCardInfo.Name = encoding.GetString(nameBytes).Replace("\0", "").Trim();
				idCardInfo.NationCName = encoding.GetString(nationBytes).Replace("\0", "").Trim();
				idCardInfo.Address = encoding.GetString(addressBytes).Replace("\0", "").Trim();
				// NationCode is only filled when certType, after Trim, is null or empty.
				if (string.IsNullOrEmpty(certType?.Trim()))
				{
					idCardInfo.NationCode = encoding.GetString(nationCodeBytes).Replace("\0", "").Trim();
				}
			}
			else
			{
				idCardInfo.Name = encoding.GetString(chineseNameBytes).Replace("\0", "").Trim();
			}
			string startDateText = encoding.GetString(startDateBytes).Replace("\0", "").Trim();
			// Unlike the birthday, only two day characters are taken here: "20100101" becomes
			// 2010-01-01.
			idCardInfo.StartDate = Convert.ToDateTime(startDateText.Substring(0, 4) + "-" + startDateText.Substring(4, 2) + "-" + startDateText.Substring(6, 2));

			string endDateText = encoding.GetString(endDateBytes).Replace("\0", "").Trim();
			// "长期" marks a card with no end date, and it is stored as DateTime.MaxValue so that
			// date comparisons still work. Any other value is parsed like the start date, so
			// "20300101" becomes 2030-01-01.
			if (!"长期".Equals(endDateText))
			{
				idCardInfo.EndDate = Convert.ToDateTime(endDateText.Substring(0, 4) + "-" + endDateText.Substring(4, 2) + "-" + endDateText.Substring(6, 2));
			}
			else
			{
				idCardInfo.EndDate = DateTime.MaxValue;
			}

			return idCardInfo;
		}


		public void CloseConnect()
		{
			// Any exception from the native close is discarded, which lets Init call this on its
			// failure path without masking its own message.
			try
			{
				CVR_CloseComm();
			}
			catch (Exception)
			{
			}
		}

	}
}
