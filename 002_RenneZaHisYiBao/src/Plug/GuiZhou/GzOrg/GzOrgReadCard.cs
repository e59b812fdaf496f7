/*
 * Reads a social-insurance card in two native driver steps with a remote encryption exchange
 * between them. ReadCard picks one of three driver DLLs by devType, and step 1 fills a buffer with
 * pipe-separated card data. The zone code in that data decides whether an online encryption
 * request or the get_encrypted_cardinfo service call produces the key string. That string is
 * passed to step 2 of the same driver, and step 2's pipe-separated output fills an SIReadCardInfo.
 * The YBService used for the service call lives in a static field and is shared by every call.
 */
using System;
using RenneZa.His.YiBao.Service;
using RenneZa.His.YiBao.Util;

using System.Runtime.InteropServices;
using System.Text;

using RenneZa.His.YiBao.Model;
using System.Xml;
using System.Xml.Linq;
using System.Collections.Generic;

namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg
{
    /// <summary>
    /// 在线加密账藏读卡服务
    /// </summary>
    public class GzOrgReadCard
    {

        private static string url = "http://10.156.241.55:8080/yihis/BussinessServices";
        /// <summary>
        /// Created lazily the first time the service path runs, then reused by all later reads.
        /// </summary>
        private static YBService baseLineService = null;

        #region 度卡读卡设备

        /// <summary>
        /// Each of the three DLLs exposes the same two entry points; ReadCard picks step 1 and step
        /// 2 with the same devType test, so both steps go to the same driver.
        /// </summary>
        [DllImport("Libs/SSCardDriver.dll", EntryPoint = "iReadCardBas_HSM_Step1")]
        public static extern long iReadCardBas_HSM_Step1_DeKa(int iType, StringBuilder pOutInfo);
        [DllImport("Libs/SSCardDriver.dll", EntryPoint = "iReadCardBas_HSM_Step2")]
        public static extern long iReadCardBas_HSM_Step2_DeKa(StringBuilder pKey, StringBuilder pOutInfo);

        #endregion

        #region 明泰读卡设备

        [DllImport("Libs/GZSSCardDriver.dll", EntryPoint = "iReadCardBas_HSM_Step1")]
        public static extern long iReadCardBas_HSM_Step1_MingTai(int iType, StringBuilder pOutInfo);

        [DllImport("Libs/GZSSCardDriver.dll", EntryPoint = "iReadCardBas_HSM_Step2")]
        public static extern long iReadCardBas_HSM_Step2_MingTai(StringBuilder pKey, StringBuilder pOutInfo);

        #endregion

        #region 恒宝、天喻读卡器

        [DllImport("Libs/GZSSCardDriverss.dll", EntryPoint = "iReadCardBas_HSM_Step1")]
        public static extern long iReadCardBas_HSM_Step1_SS(int iType, StringBuilder pOutInfo);

        [DllImport("Libs/GZSSCardDriverss.dll", EntryPoint = "iReadCardBas_HSM_Step2")]
        public static extern long iReadCardBas_HSM_Step2_SS(StringBuilder pKey, StringBuilder pOutInfo);

        #endregion

        /// <summary>
        /// 自动读卡方法
        /// </summary>
        /// <param name="pDevInfo">读卡区号|端口|波特率</param>
        /// <param name="password">验证密码</param>
        /// <param name="isHaErBinCard"> 是否是哈尔滨的卡</param>
        /// <param name="pType">1：接触式，2：射频卡，3：CPU 卡测试</param>
        /// <returns>SIReadCardInfo实例</returns>
        public static SIReadCardInfo ReadCard(string pDevInfo, string password, bool isHaErBinCard, 
            int pType = 3,string devType = "1", StringBuilder readBuilder = null)
        {
            try
            {
                // A caller may pass its own buffer; otherwise a 2000-character builder is made so
                // the native step-1 call has room to write its output.
                if(readBuilder == null)
                {
                    readBuilder = new StringBuilder(2000);
                }
                // devType "0" selects the MingTai driver and "2" the SS driver; any other value,
                // including the default "1" or null, falls through to DeKa.
                if("0".Equals(devType))
                {
                    //读卡操作  
                    iReadCardBas_HSM_Step1_MingTai(pType, readBuilder);
                }
                else if("2".Equals(devType))
                {
                    //读卡操作  
                    iReadCardBas_HSM_Step1_SS(pType, readBuilder);
                }
                else
                {
                    //读卡操作  
                    iReadCardBas_HSM_Step1_DeKa(pType, readBuilder);
                }
                YBLogger.Log(GzOrgYbPlug.ID, "iReadCardBas_HSM_Step1_MingTai", "", readBuilder.ToString());

                // Step-1 output is pipe-separated: field 0 is the zone code, and fields 1 to 7,
                // plus field 9 on the online path, feed the encryption request.
                String[] itemsT = readBuilder.ToString().Split('|');

                //位数错误
                if (itemsT.Length < 9)
                {
                    // With fewer than nine fields, the whole buffer text becomes the exception
                    // message.
                    throw new Exception(readBuilder.ToString());
                }
                string zoneCode = itemsT[0];
                // Filled by exactly one of the two paths below; encrypted records whether the
                // online path has already supplied it.
                string encryptData = "";
                bool encrypted = false;
                //兼容测试地区医保
                string hostName = zoneCode.StartsWith("0512") ? "131530" : zoneCode;
                //读取社保卡
                if (zoneCode.StartsWith("0512"))
                {
                    //判断是否测试服务器
                    if(GzOrgYbPlug.YD_URL_ARR == null || GzOrgYbPlug.YD_URL_ARR.Length < 3)
                    {
                        // This online path runs only when the zone code starts with "0512" and
                        // YD_URL_ARR is null or has fewer than three entries. In every other case
                        // the service path below is used, even for "0512" zones.
                        OnlineEncryCard card = new OnlineEncryCard(); //医保读取数据
                        card.Keyword = readBuilder.ToString(); //需要加密的数据（读卡器读取的数据）
                        card.AreaCode = zoneCode; //	医保区划
                        card.BusType = "09"; //  读取医保卡信息（09）  通过加密账藏读取个人基本信息（10）医保卡基本字段信息（11）；
                        card.IdCardNo = "";  //身份证号
                        card.CardNo = itemsT[2];   //卡ID = 卡序号
                        card.Remark = ""; //	备注
                        card.Termcode = itemsT[9]; //终端编号      
                        card.RegionCode = RenneZa.His.Common.His.his.YBCenterCode;   //医保中心编码
                        card.HospitalYbCode = RenneZa.His.Common.His.his.PointOrgCode;//医院医保编码（医保定点编号）
                        card.BussinessType = "0001";//传0001；

                        string str = "";
                        str = OnlineEncryptionReadCard.OnlineEncry(url, card);

                        YBLogger.Log(GzOrgYbPlug.ID, "OnlineEncryptionReadCard", "", str);
                        //XML形式解析返回消息

                        XmlDocument doc = new XmlDocument();
                        // The reply is expected as a feeinfo element with error, msg and content
                        // children. If a node is missing, SelectSingleNode returns null and the
                        // InnerText access throws.
                        doc.LoadXml(str);
                        string result = doc.SelectSingleNode("feeinfo").SelectSingleNode("error").InnerText;
                        string msg = doc.SelectSingleNode("feeinfo").SelectSingleNode("msg").InnerText;
                        //1成功
                        if (!"1".Equals(result))
                        {
                            // Any error value other than "1" is reported with the service's own
                            // msg text.
                            throw new Exception(msg);
                        }
                        //在线加密密文
                        encryptData = doc.SelectSingleNode("feeinfo").SelectSingleNode("content").InnerText;
                        encrypted = true;
                    }
                    

                }
                
                // Reached when the zone code does not start with "0512", or when YD_URL_ARR has
                // three or more entries.
                if (!encrypted)
                {
                    StringBuilder sb = new StringBuilder();

                    sb.AppendLine("<ybfy_request>");
                    sb.AppendLine("<data>");
                    sb.AppendLine("<INPUT_PARAM>");
                    // Step-1 fields 1 to 7 are copied in order into INPUT_PARAM; field 0 is used
                    // only to choose hostName.
                    sb.Append("<AREA_CODE>").Append(itemsT[1]).AppendLine("</AREA_CODE>");
                    sb.Append("<ID_NO>").Append(itemsT[2]).AppendLine("</ID_NO>");//医保卡号
                    sb.Append("<HOSPITAL_LEVEL>").Append(itemsT[3]).AppendLine("</HOSPITAL_LEVEL>");
                    sb.Append("<READCARD_INFO>").Append(itemsT[4]).AppendLine("</READCARD_INFO>");
                    sb.Append("<CARD_RESET_INFO>").Append(itemsT[5]).AppendLine("</CARD_RESET_INFO>");
                    sb.Append("<VERSION_NO>").Append(itemsT[6]).AppendLine("</VERSION_NO>");
                    sb.Append("<ISSUE_DATE>").Append(itemsT[7]).AppendLine("</ISSUE_DATE>");
                    sb.AppendLine("</INPUT_PARAM>");
                    sb.AppendLine("</data>");
                    sb.AppendLine("</ybfy_request>");

                    if (baseLineService == null)
                    {
                        // The second argument is passed as true; the service is built once and
                        // then reused through the static field.
                        baseLineService = YBService.New(GzOrgYbPlug.ID, true);
                    }
                    Exception error = null;
                    string output = null;
                    string method = "get_encrypted_cardinfo";
                    // hostName is the zone code itself, except for zones starting with "0512",
                    // which use the fixed "131530" instead.
                    error = GzOrgYbPlug.CallServiceYD(
                        baseLineService.Context,
                        method,
                        "readCard",
                        sb.ToString(), ref output, hostName, false, "", false, null);

                    if (error != null)
                    {
                        // An exception returned by CallServiceYD is rethrown as it is, so the card
                        // is not read further.
                        throw error;
                    }

                    //XML形式解析返回消息
                    IEnumerable<XElement> xml =
                    XElement.Parse(output).Element("output").Elements();
                    // If output holds several rows, the loop keeps the last row's CA_SN and
                    // CARD_STR. With no rows, both stay empty and the key becomes "||".
                    string caSn = "";
                    string cardStr = "";
                    foreach (var item in xml)
                    {
                        caSn = item.Element("CA_SN").Value;
                        cardStr = item.Element("CARD_STR").Value;
                    }

                    //拼接加密锦囊字符串
                    encryptData = caSn + "|" + cardStr + "|";
                }

                //加密字符串结束
                StringBuilder sbOutInfoT = new StringBuilder(2000);//创建一个足够大的缓冲区，存储c#程序调用读卡函数传递的参数pOutInfo

                // The same devType test as in step 1, so the key goes back to the driver that
                // produced the card data.
                if ("0".Equals(devType))
                {
                    //读卡操作  
                    iReadCardBas_HSM_Step2_MingTai(new StringBuilder(encryptData), sbOutInfoT);
                }
                else if("2".Equals(devType))
                {
                    //读卡操作  
                    iReadCardBas_HSM_Step2_SS(new StringBuilder(encryptData), sbOutInfoT);
                }
                else
                {
                    //读卡操作  
                    iReadCardBas_HSM_Step2_DeKa(new StringBuilder(encryptData), sbOutInfoT);
                }
                YBLogger.Log(GzOrgYbPlug.ID, "iReadCardBas_HSM_Step2_DeKa", "", sbOutInfoT.ToString());

                // Step-2 output replaces the step-1 fields; its positions 0 to 10 map one-to-one
                // onto the SIReadCardInfo properties below.
                itemsT = sbOutInfoT.ToString().Split('|');

                //位数错误
                if (itemsT.Length < 9)
                {
                    // As with step 1, fewer than nine fields turns the raw step-2 text into the
                    // exception message.
                    throw new Exception(sbOutInfoT.ToString());
                }


                // Fields are copied by position only, with no trimming or validation of their
                // contents.
                SIReadCardInfo cardInfo = new SIReadCardInfo();
                cardInfo.AreaCode = itemsT[0];
                cardInfo.IDCard = itemsT[1];
                cardInfo.CardNo = itemsT[2];
                cardInfo.CardIdentificationCode = itemsT[3];
                cardInfo.Name = itemsT[4];
                cardInfo.CardResetInfo = itemsT[5];
                cardInfo.VersionNumber = itemsT[6];
                cardInfo.IssueDate = itemsT[7];
                cardInfo.ValidPeriod = itemsT[8];
                cardInfo.TerminalNumber = itemsT[9];
                cardInfo.TerminalDeviceNumber = itemsT[10];

                return cardInfo;
            }
            catch
            {
                // The bare throw keeps the original stack trace; errors from the drivers, the XML
                // parsing and the service call all reach the caller unchanged.
                throw;
            }
        }

    }

    /// <summary>
    /// 读卡收集信息
    /// </summary>
    public class SIReadCardInfo
    {
        /// <summary>
        /// 医保区划
        /// </summary>
        public string AreaCode { get; set; }
        /// <summary>
        /// 个人身份证号
        /// </summary>
        public string IDCard { get; set; }
        /// <summary>
        ///  医保卡号/社保号
        /// </summary>
        public string CardNo { get; set; }
        /// <summary>
        ///  卡识别码
        /// </summary>
        public string CardIdentificationCode { get; set; }
        /// <summary>
        /// 姓名
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        ///  卡复位信息
        /// </summary>
        public string CardResetInfo { get; set; }
        /// <summary>
        ///  卡版本号
        /// </summary>
        public string VersionNumber { get; set; }
        /// <summary>
        ///  发卡日期
        /// </summary>
        public string IssueDate { get; set; }
        /// <summary>
        ///  有效期
        /// </summary>
        public string ValidPeriod { get; set; }
        /// <summary>
        ///  终端编号
        /// </summary>
        public string TerminalNumber { get; set; }
        /// <summary>
        ///  终端机具编号
        /// </summary>
        public string TerminalDeviceNumber { get; set; }

        /// <summary>
        /// Joins all eleven properties with "|" in the same order that ReadCard fills them from the
        /// step-2 output, so the result mirrors that layout. A null property becomes an empty
        /// segment.
        /// </summary>
        public override string ToString()
        {
            return this.AreaCode + "|" + this.IDCard + "|" + this.CardNo + "|" + this.CardIdentificationCode + "|" + this.Name
                   + "|" + this.CardResetInfo + "|" + this.VersionNumber + "|" + this.IssueDate + "|" + this.ValidPeriod + "|" + this.TerminalNumber + "|" + this.TerminalDeviceNumber;
        }
    }
}
