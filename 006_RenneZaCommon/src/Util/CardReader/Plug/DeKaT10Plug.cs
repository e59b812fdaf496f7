/*
 * Reads an identity card through iReadIdentityCard in Libs/GetIDScan.dll and maps the text it
 * returns into an IdCardInfo. Reader passes an empty bitmap path and two buffers. It throws when
 * the call returns nonzero or yields blank text. Otherwise it splits the text on
 * PUnitChar.UnitSeparator and reads nine fields by position. Init and CloseConnect are empty, so
 * Reader needs no setup or teardown call.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using RenneZa.Common.Helper;
using RenneZa.Common.Util.CardReader.Interface;

namespace RenneZa.Common.Util.CardReader.Plug
{   
    public class DeKaT10Plug :Interface.ICardReaderInterface 
    {   
    [DllImport("Libs/GetIDScan.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    public static extern int iReadIdentityCard(string pBmpFile, StringBuilder pOutInfo, StringBuilder pchErrMsg);


        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Init(int port = 0 ,int isOpenEdzi = 1)
    {
    }
        [MethodImpl(MethodImplOptions.NoInlining)]
    public IdCardInfo Reader()
    {

            string pBmpFile = "";
            StringBuilder pOutInfo = new StringBuilder(1024);
            StringBuilder pchErrMsg = new StringBuilder(50);

            int ret = iReadIdentityCard(pBmpFile, pOutInfo, pchErrMsg);
            if (ret != 0)
            {
                throw new Exception("读卡失败：" + pchErrMsg.ToString());
            }

            if (string.IsNullOrWhiteSpace(pOutInfo.ToString()))
            {
                throw new Exception("无法获取卡片信息");
            }

            

            // Fields are taken by index 0 to 8: name, sex, nation, birth date, address, ID number,
            // start date, end date and issuing office. If the text splits into fewer than nine
            // parts, an IndexOutOfRangeException is thrown.
            string[] carInfo = pOutInfo.ToString().Split(new[] { PUnitChar.UnitSeparator }, StringSplitOptions.None);
            
                IdCardInfo i_card = new IdCardInfo();
                i_card.Name = carInfo[0];
                // Any sex text other than this literal, including an empty one, gets code 2.
                i_card.SexCode = carInfo[1] == "男" ? "1" : "2";
                i_card.SexCName = carInfo[1];
                i_card.NationCName = carInfo[2];
                string sBirthday = carInfo[3];
                // A yyyyMMdd value such as 19900102 becomes 1990-01-02. Substring(6) keeps
                // everything after the month, while the start and end dates take exactly two day
                // characters.
                i_card.Birth = Convert.ToDateTime($"{sBirthday.Substring(0, 4)}-{sBirthday.Substring(4, 2)}-{sBirthday.Substring(6)}");
                i_card.Address = carInfo[4];
                i_card.IDC = carInfo[5];
                string sStartDate = carInfo[6];
                i_card.StartDate = Convert.ToDateTime($"{sStartDate.Substring(0, 4)}-{sStartDate.Substring(4, 2)}-{sStartDate.Substring(6, 2)}");
                sStartDate = carInfo[7];
                // This literal marks a card with no end date, which is stored as
                // DateTime.MaxValue.
                if (sStartDate.Trim() != "长期")
                {
                    i_card.EndDate = Convert.ToDateTime($"{sStartDate.Substring(0, 4)}-{sStartDate.Substring(4, 2)}-{sStartDate.Substring(6, 2)}");
                }
                else
                {
                    i_card.EndDate = DateTime.MaxValue;
                }
                i_card.RegOrg = carInfo[8];
                return i_card;

    }

        [MethodImpl(MethodImplOptions.NoInlining)]
    public void CloseConnect()
    {


    }

    }
}
