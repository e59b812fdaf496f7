using System.Text;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using Excel = NPOI.HSSF.UserModel;
using RenneZa.His.YiBao.Util;
using System;
using System.Xml.Linq;
using System.Windows;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.IO;

namespace RenneZa.His.YiBao.Plug.GuangXi
{
    public sealed partial class WelriRenYbPlug : YBBase
    {
        #if false // repeat: ID is built from WelriRenYbPlug.FieldMaps.cs
        public static readonly int ID;
        #endif

        #if false // repeat: context is built from WelriRenYbPlug.cs
        private YBContext context;
        #endif
        #if false // repeat: astr_jyctl_xml is built from WelriRenYbPlug.cs
        private static string astr_jyctl_xml;
        #endif
        #if false // repeat: astr_jysr_xml is built from WelriRenYbPlug.cs
        private static string astr_jysr_xml;
        #endif
        #if false // repeat: inputFormatA is built from WelriRenYbPlug.FieldMaps.cs
        private static string inputFormatA;
        #endif
        #if false // repeat: AKA063Map is built from WelriRenYbPlug.FieldMaps.cs
        private static Dictionary<string, string> AKA063Map;
        #endif
        #if false // repeat: AKA065Map is built from WelriRenYbPlug.FieldMaps.cs
        private static Dictionary<string, string> AKA065Map;
        #endif

        #region 住院病人结算

        /// <summary>
        /// 住院结算
        /// </summary>
        /// <param name="patient"></param>
        /// <param name="isYuJieSuan">true 预算 false 正式</param>
        /// <returns></returns>
        public override YBZhuYuanJieSuan ChuYuanJieSuan(YBZhuYuanPatient patient, bool isYuJieSuan)
        {
            try
            {
                // Code 2209 is the trial settlement and 2301 is the final one. JHLX below must
                // agree with this choice.
                string astr_function = isYuJieSuan ? "2209" : "2301";
                if (patient == null) { throw new Exception("ProZhuYuanSettleRequest=>zySick值为空"); }

                StringBuilder jyctl_xml = new StringBuilder(500);
                Dictionary<string, object> Input = context.Input;

                // The control header and the request body are static fields shared by all calls.
                // Each method rebuilds both before CallSvr, so nothing from an earlier transaction
                // is sent.
                astr_jyctl_xml = GetAstrJyctlXml(context, Input);


                jyctl_xml = new StringBuilder(500);
                jyctl_xml.Append("<AAZ500>").Append(patient.YiBaoId).Append("</AAZ500>");
                jyctl_xml.Append("<AKC021>").Append(patient.YiBaoPatientId).Append("</AKC021>");
                jyctl_xml.Append("<AKC264>").Append(patient.Cost).Append("</AKC264>");
                //是否个帐
                int isUseGeRen = (bool)context.GetInput(InputProperty.IsUseGeRen) ? 1 : 0;
                jyctl_xml.Append("<ISGEZHANG>").Append(isUseGeRen).Append("</ISGEZHANG>");

                //进行状态 "1"表示预算; "2"为实际刷卡结算
                jyctl_xml.Append("<JHLX>").Append(isYuJieSuan ? "1" : "2").Append("</JHLX>");
                jyctl_xml.Append("<BOXSTART>").Append("1").Append("</BOXSTART>");
                jyctl_xml.Append("<AKC185>").Append("01").Append("</AKC185>"); // 特病单位编号

                astr_jysr_xml = string.Format(inputFormatA, jyctl_xml.ToString());
                string ls_add_info = "";

                YBException exception = null;
                exception = CallSvr(context, astr_function, "广西柳州市医保接口V2.0插件中的 ProZhuYuanSettleRequest 方法",
                    astr_jyctl_xml, astr_jysr_xml, ref ls_add_info);

                // Logging happens before the error check, so failed calls are recorded with their
                // request and response too.
                YBLogger.Log(ID, "ProZhuYuanSettleRequest 参数", astr_jysr_xml, ls_add_info);

                // 后续的业务中可以抛出 YBException 异常
                if (exception != null) { throw exception; }




                YBZhuYuanJieSuan jieSuanInfo = new YBZhuYuanJieSuan();
                XElement root = XElement.Parse(ls_add_info.ToString());
                jieSuanInfo.ZhuYuanNo = patient.ZhuYuanNo;
                // The response must contain AAZ500, AKC021, AAZ217, AAC003 and OUTPUT. If any is
                // absent, Element returns null and the Value access throws.
                jieSuanInfo.YiBaoId = root.Element("AAZ500").Value;
                jieSuanInfo.Id = root.Element("AKC021").Value;
                jieSuanInfo.IDNo = root.Element("AAZ217").Value;
                jieSuanInfo.Name = root.Element("AAC003").Value;

                List<YBJieSuanPropertyGroup> propertyGroups = new List<YBJieSuanPropertyGroup>();

                // Amounts are summed over every OUTPUT child, while JieSuanId, YBPayType,
                // InsureType and XianZhong are overwritten on each pass, so the last child's
                // values win. For example, AKC264 values of 100.00 and 50.00 give Cost 150.00.
                foreach (var element in root.Element("OUTPUT").Elements())
                {
                    jieSuanInfo.JieSuanId = element.Element("AAZ216").Value;
                    jieSuanInfo.YBPayType = element.Element("AAE241").Value;
                    jieSuanInfo.InsureType = element.Element("AAE140").Value;
                    // This throws if the patient has no InsureType value.
                    jieSuanInfo.XianZhong = patient["InsureType"].ToString();

                    // decimal.Parse uses the current culture. A missing element or a non-numeric
                    // value throws here, and the outer catch turns that into a YBException.
                    jieSuanInfo.Cost += decimal.Parse(element.Element("AKC264").Value);
                    jieSuanInfo.YBTotalPay += decimal.Parse(element.Element("AKC255").Value) + decimal.Parse(element.Element("AKC258").Value);
                    jieSuanInfo.YBTongChouCost += decimal.Parse(element.Element("AKC255").Value);
                    jieSuanInfo.YBGeRenCost += decimal.Parse(element.Element("AKC258").Value);
                    jieSuanInfo.YBOtherCost += decimal.Parse(element.Element("AKC264").Value) - decimal.Parse(element.Element("AKC255").Value) - decimal.Parse(element.Element("AKC258").Value) - decimal.Parse(element.Element("DWGRZF").Value);
                    jieSuanInfo.GeRenCash += decimal.Parse(element.Element("DWGRZF").Value);
                    jieSuanInfo.YBBigCost += decimal.Parse(element.Element("AKC254").Value);
                    jieSuanInfo.YBTongChouCost2nd += decimal.Parse(element.Element("JBJJYLZF").Value);
                    jieSuanInfo.YBGeRenBalance += decimal.Parse(element.Element("AKC256").Value);

                    YBJieSuanPropertyGroup propertyGroup = new YBJieSuanPropertyGroup();
                    propertyGroup.Id = element.Element("AAZ216").Value;
                    propertyGroup.Name = element.Element("AAE241").Value;
                    foreach (var ele in element.Elements())
                    {
                        AddGroupProperty<YBProperty>(propertyGroup, ele.Name.ToString(), ele.Value);
                    }
                    propertyGroups.Add(propertyGroup);
                }
                jieSuanInfo.Properties = propertyGroups;

                // The IsUseGeRen choice is copied to the output so the caller can see whether the
                // personal account was used.
                context.SetOutput(OutputProperty.IsUseGeRen, context.GetInput(InputProperty.IsUseGeRen));
                // The status is set only after the response parsed fully. Any throw above leaves
                // it as it was.
                context.YBStatus = YBStatus.ChuYuanJieSuan;

                return jieSuanInfo;
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception exception)
            {
                context.Exception = exception;
                throw new YBException(exception.Message, context);
            }
        }

        /// <summary>
        /// 住院结算确认
        /// </summary>
        /// <remarks>平台不存在此交易,只是用以给病人指导费用!</remarks>
        /// <param name="patient"></param>
        /// <param name="jieSuanInfo"></param>

        public override void ZhuYuanJieSuanConfirm(YBZhuYuanPatient patient, YBZhuYuanJieSuan jieSuanInfo)
        {
        }

        /// <summary>
        /// 住院结算撤销(实刷结算撤销)
        /// </summary>
        /// <param name="zySick"></param>
        public override void ZhuYuanJieSuanUndo(YBZhuYuanPatient zySick)
        {
            try
            {
                if (zySick == null) { throw new Exception("ProZhuYuanSettleRequest=>zySick值为空"); }
                Dictionary<string, object> Input = context.Input;
                astr_jyctl_xml = GetAstrJyctlXml(context, Input);
                StringBuilder jyctl_xml = new StringBuilder(500);
                // 拼传递给动态库的参数封包
                jyctl_xml = new StringBuilder(500);
                jyctl_xml.Append("<AAZ500>").Append(zySick.YiBaoId).Append("</AAZ500>");
                //JHLX 进行状态 "1"表示预算; "2"为实际刷卡结算
                jyctl_xml.Append("<JHLX>").Append("2").Append("</JHLX>");

                astr_jysr_xml = string.Format(inputFormatA, jyctl_xml.ToString());
                string ls_add_info = "";

                YBException exception = null;
                exception = CallSvr(context, "2302", "广西柳州市医保接口V2.0插件中的 ProZhuYuanSettleCancelRequest 方法",
                 astr_jyctl_xml, astr_jysr_xml, ref ls_add_info);
                YBLogger.Log(ID, "ProZhuYuanSettleCancelRequest 参数", astr_jysr_xml, ls_add_info);

                // 后续的业务中可以抛出 YBException 异常
                if (exception != null) { throw exception; }
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception exception)
            {
                context.Exception = exception;
                throw new YBException(exception.Message, context);
            }

        }

        /// <summary>
        /// 住院费用退费
        /// </summary>
        /// <param name="patient"></param>
        public override void ZhuYuanJieSuanRefund(YBZhuYuanPatient patient)
        {
            // A refund is the same 2302 settlement cancel. It has no transaction of its own.
            ZhuYuanJieSuanUndo(patient);
        }

        /// <summary>
        /// 住院出院撤销
        /// </summary>
        /// <param name="zySick"></param>
        public override void ChuYuanUndo(YBZhuYuanPatient zySick)
        {
            try
            {
                if (zySick == null) { throw new Exception("ProZhuYuanSettleRequest=>zySick值为空"); }
                Dictionary<string, object> Input = context.Input;
                astr_jyctl_xml = GetAstrJyctlXml(context, Input);
                StringBuilder jyctl_xml = new StringBuilder(500);
                // 拼传递给动态库的参数封包
                jyctl_xml = new StringBuilder(500);
                jyctl_xml.Append("<AAZ500>").Append(zySick.YiBaoId).Append("</AAZ500>");

                astr_jysr_xml = string.Format(inputFormatA, jyctl_xml.ToString());
                string ls_add_info = "";

                YBException exception = null;
                exception = CallSvr(context, "2306", "广西柳州市医保接口V2.0插件中的 ProZhuYuanLeaveHospitalCancelRequest 方法",
                 astr_jyctl_xml, astr_jysr_xml, ref ls_add_info);
                YBLogger.Log(ID, "ProZhuYuanLeaveHospitalCancelRequest 参数", astr_jysr_xml, ls_add_info);

                // 后续的业务中可以抛出 YBException 异常
                if (exception != null) { throw exception; }

                // The status changes only when the 2306 call returned no error.
                context.YBStatus = YBStatus.ChuYuanUndo;
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception exception)
            {
                context.Exception = exception;
                throw new YBException(exception.Message, context);
            }
        }

        /// <summary>
        /// 打出院证时调用
        /// </summary>
        /// <param name="patient"></param>
        public override void PrintZhuYuanJieSuanDan(YBZhuYuanPatient patient)
        {
            try
            {
                if (patient == null) { throw new Exception("PrintZhuYuanJieSuanDan=>ZhuYuanSickMain值为空"); }
                Dictionary<string, object> Input = context.Input;
                astr_jyctl_xml = GetAstrJyctlXml(context, Input);
                StringBuilder jyctl_xml = new StringBuilder(500);
                // 拼传递给动态库的参数封包
                jyctl_xml = new StringBuilder(500);
                jyctl_xml.Append("<AAZ500>").Append(patient["AAZ500"]).Append("</AAZ500>");
                jyctl_xml.Append("<AAZ216>").Append(patient.YBJieSuanId).Append("</AAZ216>");
                jyctl_xml.Append("<AKC021>").Append(patient["AKC021"]).Append("</AKC021>");
                jyctl_xml.Append("<AAA036>").Append(patient.YiLiaoType).Append("</AAA036>");
                jyctl_xml.Append("<AAE140>").Append(patient["AAE140"]).Append("</AAE140>");

                astr_jysr_xml = string.Format(inputFormatA, jyctl_xml.ToString());
                string ls_add_info = "";

                // This call passes no numeric function code and writes no YBLogger entry. Its
                // outcome shows only through the exception.
                YBException exception = CallSvr(context, "PrintZhuYuanJieSuanDan", "广西柳州市医保接口V2.0插件中的 PrintZhuYuanJieSuanDan 方法",
                   astr_jyctl_xml, astr_jysr_xml, ref ls_add_info);

                // 后续的业务中可以抛出 YBException 异常
                if (exception != null) { throw exception; }
            }
            catch (YBException exception)
            {
                throw exception;
            }
            catch (Exception exception)
            {
                context.Exception = exception;
                throw new YBException("插件中的PrintZhuYuanJieSuanDan方法发生错误:" + exception.Message, context);
            }
        }


        public override string DownloadMuLu(string type)
        {
            try
            {
                Dictionary<string, object> Input = context.Input;
                astr_jyctl_xml = GetAstrJyctlXml(context, Input);
                StringBuilder jyctl_xml = new StringBuilder(500);
                string fileName = "";
                // GetTempFileName creates an empty file. Its path goes to the service in FILENAME,
                // and the catalogue is read back from that same path after the call.
                fileName = Path.GetTempFileName();

                // 拼传递给动态库的参数封包
                jyctl_xml = new StringBuilder(500);
                // This start time is fixed and always sends "20000101000000".
                jyctl_xml.Append("<KKD010>").Append(new DateTime(2000, 1, 1).ToString("yyyyMMddHHmmss")).Append("</KKD010>");
                jyctl_xml.Append("<FILENAME>").Append(fileName).Append("</FILENAME>");
                astr_jysr_xml = string.Format(inputFormatA, jyctl_xml.ToString());
                string ls_add_info = "";

                YBException exception = null;
                exception = CallSvr(context, "6501", "广西柳州市医保接口V2.0插件中的 DownMl 方法",
                 astr_jyctl_xml, astr_jysr_xml, ref ls_add_info);
                YBLogger.Log(ID, "DownMl 参数", astr_jysr_xml, ls_add_info);

                if (exception != null) { throw exception; }

                // Encoding.Default is the machine's ANSI code page, so the downloaded file is
                // decoded with that code page.
                string[] strs = File.ReadAllLines(fileName, Encoding.Default);
                int id = Id();
                string YLLB = id.ToString();
                var mulus = new List<CatalogItem>();

                foreach (string str in strs)
                {
                    string[] strs2 = str.Split('\t');
                    // Lines with fewer than 21 tab-separated fields are skipped without any error.
                    // Index 18 is the highest fixed column read.
                    if (strs2.Length >= 21)
                    {
                        var idx = 6;
                        // Rows with 21 to 23 fields read the two category columns at 6 and 7.
                        // Longer rows count them from the end: 25 fields gives idx 8, and 23
                        // fields would also give 6. The other columns are always read from the
                        // start.
                        if (strs2.Length > 23)
                        {
                            idx = strs2.Length - 17;
                        }
                        string YPCLASS2 = strs2[idx].ToString();
                        string YPCLASS = strs2[idx].ToString();
                        // A code not found in the map passes through unchanged. YBTYPE keeps the
                        // raw code, and only YBFARETYPE gets the mapped value.
                        if (AKA063Map.ContainsKey(strs2[idx]))
                        {
                            YPCLASS2 = AKA063Map[strs2[idx]]; //支付类别对照
                        }
                        string CHARGETYPE = strs2[idx + 1];
                        if (AKA065Map.ContainsKey(strs2[idx + 1]))
                        {
                            CHARGETYPE = AKA065Map[strs2[idx + 1]]; //自负比例对照
                        }

                        var muluitem = new CatalogItem() {
                            YLLB = YLLB,
                            HOSPLEVEL = 1,
                            ITEMCODE = strs2[0],
                            ITEMNAME = strs2[1],
                            PYCODE = strs2[4],
                            WBCODE = strs2[5],
                            YBTYPE = YPCLASS,
                            YBFARETYPE = YPCLASS2,
                            CHARGETYPE = CHARGETYPE,
                            YPCLASS = strs2[9],
                            LICNO = strs2[16],
                            SELFRATE = strs2[18]
                        };
                      
                        mulus.Add(muluitem);
                    }
                }

                // The result is written to a second temp file as a UTF-8 JSON array, and that path
                // is returned. An empty download yields "[]".
                string txjFileName = System.IO.Path.GetTempFileName();
                System.IO.File.WriteAllText(txjFileName, JsonConvert.SerializeObject(mulus), Encoding.UTF8);
                return txjFileName;
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception exception)
            {
                context.Exception = exception;
                throw new YBException("插件中的PrintZhuYuanJieSuanDan方法发生错误:" + exception.Message, context);
            }
        }

        #endregion
    }
}
