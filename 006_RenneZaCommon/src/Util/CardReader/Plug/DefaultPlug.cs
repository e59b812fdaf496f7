/*
 * Reads identity card data through sdtapi.dll and WltRS.dll, exchanging card data with the
 * libraries through files under Libs. Init only stores the port and the iIfOpen flag. Reader runs
 * a whole session: it opens a port, finds and selects the card, has the library write a text file
 * and a raw photo file, converts the photo to a bitmap and closes the port. It then parses the
 * UTF-16 text at fixed byte offsets and loads the bitmap into the result. The port that opened is
 * kept in EdziPortID and copied into the returned IdCardInfo.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

using RenneZa.Common.Util.CardReader.Interface;


namespace RenneZa.Common.Util.CardReader.Plug
{

	public class DefaultPlug : ICardReaderInterface
	{

		private int prot;
		/// <summary>
		/// Passed as iIfOpen to every SDT call after the port opens; Init overwrites it.
		/// </summary>
		private int EdziIfOpen = 1;

		/// <summary>
		/// Set by Reader to the port that opened and reused by every later SDT call in the same
		/// read.
		/// </summary>
		private int EdziPortID;


		[DllImport("Libs/sdtapi.dll")]
		public static extern int SDT_OpenPort(int iPortID);

		[DllImport("Libs/sdtapi.dll")]
		public static extern int SDT_ClosePort(int iPortID);

		[DllImport("Libs/sdtapi.dll")]
		public static extern int SDT_PowerManagerBegin(int iPortID, int iIfOpen);

		[DllImport("Libs/sdtapi.dll")]
		public static extern int SDT_AddSAMUser(int iPortID, string pcUserName, int iIfOpen);

		[DllImport("Libs/sdtapi.dll")]
		public static extern int SDT_SAMLogin(int iPortID, string pcUserName, string pcPasswd, int iIfOpen);

		[DllImport("Libs/sdtapi.dll")]
		public static extern int SDT_SAMLogout(int iPortID, int iIfOpen);

		[DllImport("Libs/sdtapi.dll")]
		public static extern int SDT_UserManagerOK(int iPortID, int iIfOpen);

		[DllImport("Libs/sdtapi.dll")]
		public static extern int SDT_ChangeOwnPwd(int iPortID, string pcOldPasswd, string pcNewPasswd, int iIfOpen);

		[DllImport("Libs/sdtapi.dll")]
		public static extern int SDT_ChangeOtherPwd(int iPortID, string pcUserName, string pcNewPasswd, int iIfOpen);

		[DllImport("Libs/sdtapi.dll")]
		public static extern int SDT_DeleteSAMUser(int iPortID, string pcUserName, int iIfOpen);

		[DllImport("Libs/sdtapi.dll")]
		public static extern int SDT_StartFindIDCard(int iPortID, ref int pucIIN, int iIfOpen);

		[DllImport("Libs/sdtapi.dll")]
		public static extern int SDT_SelectIDCard(int iPortID, ref int pucSN, int iIfOpen);

		[DllImport("Libs/sdtapi.dll")]
		public static extern int SDT_ReadBaseMsg(int iPortID, string pucCHMsg, ref int puiCHMsgLen, string pucPHMsg, ref int puiPHMsgLen, int iIfOpen);

		[DllImport("Libs/sdtapi.dll")]
		public static extern int SDT_ReadBaseMsgToFile(int iPortID, string fileName1, ref int puiCHMsgLen, string fileName2, ref int puiPHMsgLen, int iIfOpen);

		[DllImport("Libs/sdtapi.dll")]
		public static extern int SDT_WriteAppMsg(int iPortID, ref byte pucSendData, int uiSendLen, ref byte pucRecvData, ref int puiRecvLen, int iIfOpen);

		[DllImport("Libs/sdtapi.dll")]
		public static extern int SDT_WriteAppMsgOK(int iPortID, ref byte pucData, int uiLen, int iIfOpen);

		[DllImport("Libs/sdtapi.dll")]
		public static extern int SDT_CancelWriteAppMsg(int iPortID, int iIfOpen);

		[DllImport("Libs/sdtapi.dll")]
		public static extern int SDT_ReadNewAppMsg(int iPortID, ref byte pucAppMsg, ref int puiAppMsgLen, int iIfOpen);

		[DllImport("Libs/sdtapi.dll")]
		public static extern int SDT_ReadAllAppMsg(int iPortID, ref byte pucAppMsg, ref int puiAppMsgLen, int iIfOpen);

		[DllImport("Libs/sdtapi.dll")]
		public static extern int SDT_UsableAppMsg(int iPortID, ref byte ucByte, int iIfOpen);

		[DllImport("Libs/sdtapi.dll")]
		public static extern int SDT_GetUnlockMsg(int iPortID, ref byte strMsg, int iIfOpen);

		[DllImport("Libs/sdtapi.dll")]
		public static extern int SDT_GetSAMID(int iPortID, ref byte StrSAMID, int iIfOpen);

		[DllImport("Libs/sdtapi.dll")]
		public static extern int SDT_SetMaxRFByte(int iPortID, byte ucByte, int iIfOpen);

		[DllImport("Libs/sdtapi.dll")]
		public static extern int SDT_ResetSAM(int iPortID, int iIfOpen);

		[DllImport("Libs/WltRS.dll")]
		public static extern int GetBmp(string file_name, int intf);


		public void Init(int port = 0, int isOpenEdzi = 1)
		{
			this.prot = port;

			EdziIfOpen = isOpenEdzi;
		}


		public IdCardInfo Reader()
		{
			bool flag = false;

			int result = 0;
			int result2 = 0;
			int result3 = 0;
			int result4 = 0;

			int result5 = 0;
			// 144 is the return value this method accepts as success from SDT_OpenPort,
			// SDT_SelectIDCard and SDT_ReadBaseMsgToFile.
			short num = 144;
			IdCardInfo idCardInfo = new IdCardInfo();
			// With prot 0 the ports 1001 to 1016 are tried first, then 1 to 16; any other prot
			// value is the only port tried.
			if (prot == 0)
			{
				for (int i = 1001; i <= 1016; i++)
				{
					result = SDT_OpenPort(i);
					if (result == num)
					{
						EdziPortID = i;
						flag = true;
						break;
					}
				}

				if (!flag)
				{
					for (int j = 1; j <= 16; j++)
					{
						result = SDT_OpenPort(j);
						if (result == num)
						{
							EdziPortID = j;
							flag = false;
							break;
						}
					}
				}
			}
			else
			{
				result = SDT_OpenPort(prot);
				if (result == num)
				{
					EdziPortID = prot;
					flag = false;
				}
			}

			// result holds the return value of the last SDT_OpenPort call, so after a scan with no
			// match it is the last port's value, and anything but 144 throws.
			if (result != num)
			{
				throw new Exception("开启二代证阅读器失败，请检查阅读器的连接！");
			}


			// The && short-circuit gives one retry: the second call runs only when the first did
			// not return 159, and the method throws only if both calls miss.
			if (SDT_StartFindIDCard(EdziPortID, ref result2, EdziIfOpen) != 159 && SDT_StartFindIDCard(EdziPortID, ref result2, EdziIfOpen) != 159)
			{
				SDT_ClosePort(EdziPortID);

				throw new Exception("打开读卡器设备不成功，请拿起二代证放到读卡器上，重新再试一次...");
			}


			// The same single retry is applied to card selection, this time against 144.
			if (SDT_SelectIDCard(EdziPortID, ref result3, EdziIfOpen) != num && SDT_SelectIDCard(EdziPortID, ref result3, EdziIfOpen) != num)
			{
				SDT_ClosePort(EdziPortID);
				throw new Exception("打开读卡器设备不成功，请拿起二代证放到读卡器上，重新再试一次...");
			}


			// Output from an earlier card is deleted first so that files left behind are never
			// parsed, and so that zp.bmp exists later only if this read's GetBmp wrote it.
			// Resetting Attributes clears a read-only flag that would make Delete throw.
			FileInfo fileInfo = new FileInfo("Libs/wz.txt");
			if (fileInfo.Exists)
			{
				fileInfo.Attributes = FileAttributes.Normal;
				fileInfo.Delete();
			}

			fileInfo = new FileInfo("Libs/zp.bmp");
			if (fileInfo.Exists)
			{
				fileInfo.Attributes = FileAttributes.Normal;
				fileInfo.Delete();
			}

			fileInfo = new FileInfo("Libs/Zp.wlt");
			if (fileInfo.Exists)
			{
				fileInfo.Attributes = FileAttributes.Normal;
				fileInfo.Delete();
			}

			if (SDT_ReadBaseMsgToFile(EdziPortID, "Libs/wz.txt", ref result4, "Libs/Zp.wlt", ref result5, EdziIfOpen) != num)
			{
				SDT_ClosePort(EdziPortID);
				throw new Exception("打开读卡器设备不成功，请拿起二代证放到读卡器上，重新再试一次...");
			}

			// Decode the raw photo data into Libs/zp.bmp. Ports above 1000 are USB (2), others serial (1).
			GetBmp("Libs/Zp.wlt", EdziPortID > 1000 ? 2 : 1);

			SDT_ClosePort(EdziPortID);


			// The whole text file is read into one array sized from the stream length.
			FileInfo fileInfo2 = new FileInfo("Libs/wz.txt");

			FileStream fileStream = fileInfo2.OpenRead();

			byte[] array = new byte[fileStream.Length];

			fileStream.Read(array, 0, (int)fileStream.Length);

			fileStream.Close();

			Encoding.Unicode.GetString(array);
			// The text is UTF-16, two bytes per character: bytes 0 to 29 give a 15-character name,
			// 30 to 31 a one-character sex code, 32 to 35 a two-character nation code, and 36 to
			// 51 an eight-character birth date. Trim removes padding spaces.
			idCardInfo.Name = Encoding.Unicode.GetString(array, 0, 30).Trim();


			idCardInfo.SexCode = Encoding.Unicode.GetString(array, 30, 2).Trim();
			idCardInfo.NationCode = Encoding.Unicode.GetString(array, 32, 4).Trim();
			string text = Encoding.Unicode.GetString(array, 36, 16).Trim();

			// For example, "19900115" becomes "1990-01-15".
			idCardInfo.Birth = Convert.ToDateTime(text.Substring(0, 4) + "-" + text.Substring(4, 2) + "-" + text.Substring(6));

			// Bytes 52 to 121 give a 35-character address, 122 to 157 an 18-character ID number,
			// and 158 to 187 a 15-character issuing office.
			idCardInfo.Address = Encoding.Unicode.GetString(array, 52, 70).Trim();
			idCardInfo.IDC = Encoding.Unicode.GetString(array, 122, 36).Trim();
			idCardInfo.RegOrg = Encoding.Unicode.GetString(array, 158, 30).Trim();
			// Everything from byte 188 to the end is the validity period; a file shorter than 188
			// bytes makes the count negative and GetString throws.
			string validPeriod = Encoding.Unicode.GetString(array, 188, array.GetLength(0) - 188).Trim();

			// For "2010010120300101", the first eight characters give a start date of 2010-01-01;
			// Substring(8) leaves "20300101", which gives an end date of 2030-01-01. If "长期" is
			// left instead, the end date is DateTime.MaxValue.
			idCardInfo.StartDate = Convert.ToDateTime(validPeriod.Substring(0, 4) + "-" + validPeriod.Substring(4, 2) + "-" + validPeriod.Substring(6, 2));

			validPeriod = validPeriod.Substring(8);

			if (validPeriod.Trim() != "长期")
			{
				idCardInfo.EndDate = Convert.ToDateTime(validPeriod.Substring(0, 4) + "-" + validPeriod.Substring(4, 2) + "-" + validPeriod.Substring(6, 2));
			}
			else
			{
				idCardInfo.EndDate = DateTime.MaxValue;
			}

			fileInfo = new FileInfo("Libs/zp.bmp");

			if (fileInfo.Exists)
			{

				// Image.FromFile keeps zp.bmp locked until it is disposed. The clone gives the
				// result an image that does not depend on the file, and disposing the original
				// releases the lock so the next read can delete the file. PIC_Byte holds the same
				// picture re-encoded as JPEG.
				Image image = Image.FromFile("Libs/zp.bmp");

				idCardInfo.PIC_Image = (Image)image.Clone();

				MemoryStream memoryStream = new MemoryStream();

				image.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Jpeg);

				idCardInfo.PIC_Byte = memoryStream.ToArray();

				image.Dispose();
				image = null;
			}

			idCardInfo.EdziPortID = EdziPortID;
			return idCardInfo;
		}


		/// <summary>
		/// Left empty because Reader opens and closes the port within each call.
		/// </summary>
		public void CloseConnect()
		{
		}

	}
}
