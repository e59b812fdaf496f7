using System;
using System.Text;
using System.Linq;
using System.Xml.Linq;
using System.Windows;
using System.Data;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

using RenneZa.Api.V2;

using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Util;
using RenneZa.His.YiBao.Service;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;

namespace RenneZa.His.YiBao.Plug.GuangXi
{
    /// <summary>
    /// 广西玉林银海医保插件
    /// </summary>
    public sealed partial class WelriRenYbPlug : YBBase
    {
        #if false // repeat: DateFormat is built from WelriRenYbPlug.FieldMaps.cs
        /// <summary>
        /// 日期格式
        /// </summary>
        private static readonly string DateFormat = "yyyy-MM-dd HH:mm:ss";
        #endif
        #if false // repeat: ID is built from WelriRenYbPlug.FieldMaps.cs
        /// <summary>
        /// 医保编码
        /// </summary>
        public static readonly int ID = 45052605;
        #endif

        #region 字段

        #if false // repeat: context is built from WelriRenYbPlug.cs
        /// <summary>
        /// 上下文变量
        /// </summary>
        private YBContext context;
        #endif

        #if false // repeat: astr_jyctl_xml is built from WelriRenYbPlug.cs
        /// <summary>
        /// 交易控制信息
        /// </summary>
        private static string astr_jyctl_xml = null;
        #endif

        #if false // repeat: astr_jysr_xml is built from WelriRenYbPlug.cs
        /// <summary>
        /// 交易输入信息
        /// </summary>
        private static string astr_jysr_xml = null;
        #endif

        #if false // repeat: inputFormatA is built from WelriRenYbPlug.FieldMaps.cs
        /// <summary>
        /// 传入格式A
        /// </summary>
        private static string inputFormatA = null;
        #endif

        #if false // repeat: ShowFieldMap is built from WelriRenYbPlug.FieldMaps.cs
        /// <summary>
        /// 需要展示的字段
        /// </summary>
        private static readonly Dictionary<string, string> ShowFieldMap = new Dictionary<string, string>()
        {
            {"gerenCode","个人编码"},
            {"icno","卡号"},
            {"name","姓名"},
            {"years","年龄"},
            {"sex","性别"},
        };
        #endif

        #if false // repeat: FieldValueMap is built from WelriRenYbPlug.FieldMaps.cs
        /// <summary>
        /// 字段对应的值映射
        /// </summary>
        private static readonly Dictionary<string, Dictionary<string, string>> FieldValueMap = new Dictionary<string, Dictionary<string, string>>()
        {
            {"sex",new Dictionary<string,string>(){
                {"1","男"},
                {"2","女"},
            }}
        };
        #endif
        #endregion

        #region 实现抽象方法

        /// <summary>
        /// 门诊结算
        /// </summary>
        /// <param name="patient">病人信息</param>
        /// <param name="isYuJieSuan">是否是预结算</param>
        /// <param name="chuFangList">处方列表</param>
        /// <returns>医保门诊结算信息</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override YBMenZhenJieSuan MenZhenJieSuan(YBMenZhenPatient patient, Boolean isYuJieSuan, List<YBMenZhenChuFang> chuFangList)
        {
            // YBExceptions pass through with their own message. Any other failure, such as a
            // missing response element or an unparseable amount, is stored on the context and
            // rethrown as a YBException.
            try
            {
                Dictionary<String, Object> input = context.Input;
                Dictionary<String, Object> output = context.Output;
                astr_jyctl_xml = GetAstrJyctlXml(context, input);
                StringBuilder sb = new StringBuilder(500);
                sb.Append("<ROW><KH_HM>").Append(patient.GeRenCode).Append("</KH_HM>");
                sb.Append("<MDTRT_CERT_TYPE>").Append(patient.YiBaoDjId).Append("</MDTRT_CERT_TYPE>");
                sb.Append("<INSUTYPE>").Append(patient.InsureType).Append("</INSUTYPE>");
                sb.Append("<CHRG_BCHNO>").Append(patient.YBPayType).Append("</CHRG_BCHNO>");
                sb.Append("<ALL_HOSP_COST>").Append(patient.TotalAmount).Append("</ALL_HOSP_COST>");

                //门诊结算标志 0正式结算标志，1预结算标志
                sb.Append("<OPSP_SETL_FLAG>").Append(isYuJieSuan ? "1" : "0").Append("</OPSP_SETL_FLAG>");

                // Only pre-settlement asks the cashier about cash. The answer is kept in the
                // context so the final settlement that follows sends the same choice.
                if (isYuJieSuan)
                {
                    Int32 btn = 0;
                    //判断用户是否使用了现金支付
                    if (WdWinUtils.WinConfirm("提示!!!病人是否使用现金进行支付？", "消息提示"))
                    {
                        btn = 1;
                    }
                    context.SetInput(InputProperty.IsUseGeRen, btn == 1);
                }
                // On final settlement no prompt is shown, so this reads the IsUseGeRen value
                // stored in the context earlier. The cast needs a Boolean to be stored there. True
                // is sent as "0" and false as "1".
                sb.Append("<IS_USECASH>").Append((Boolean)context.GetInput(InputProperty.IsUseGeRen) ? "0" : "1").Append("</IS_USECASH>");
                sb.Append("<INSUTYPE>").Append(patient.SpouseIDNo).Append("</INSUTYPE>");
                sb.Append("<INSUTYPE>").Append(patient.SpouseName).Append("</INSUTYPE>");
                
                // inputFormatA must be a composite format with a {0} slot. The row body is passed
                // as an argument, so braces in patient data are not read as format items.
                astr_jysr_xml = String.Format(inputFormatA, sb.ToString());
                String astr_jysc_xml = "";

                // One call serves both modes: "prejsf" for pre-settlement and "jiesf" for final
                // settlement, with the same input layout.
                YBException exception = CallSvr(context,
                    isYuJieSuan ? "prejsf" : "jiesf",
                    "jsfa",
                    astr_jyctl_xml,
                    astr_jysr_xml,
                    ref astr_jysc_xml);

                // Logged before the error check, so failed calls are also recorded with both
                // request and response.
                YBLogger.Log(WelriRenYbPlug.ID, (isYuJieSuan ? "prejsf" : "jiesf") + ":jsfa!", astr_jysr_xml, astr_jysc_xml);

                // CallSvr returns the error instead of throwing it.
                if (exception != null) { throw exception; }

                XElement xeleSrOutput = XElement.Parse(astr_jysc_xml.ToString());

                YBMenZhenJieSuan jieSuanInfo = new YBMenZhenJieSuan();
                jieSuanInfo.YiBaoDengJiId = xeleSrOutput.Element("SETL_ID").Value; //结算ID
                jieSuanInfo.GeRenCode = xeleSrOutput.Element("MDTRT_CERT_NO").Value; //结算时的个人编码
                jieSuanInfo.IDNo = xeleSrOutput.Element("PSN_NO").Value; //医保记录号
                jieSuanInfo.Name = xeleSrOutput.Element("PSN_NAME").Value;

                var patientInfo = context.GetData<YBPatient>(YBDataProperty.Patient);
                // The fund type comes from the stored patient data, not from the settlement
                // response.
                jieSuanInfo.XianZhong = patientInfo["PER_AC_PAY"].ToString();

                var xeles = xeleSrOutput.Element("OPT_RECP_INFO").Elements();

                jieSuanInfo.Properties = new List<YBJieSuanPropertyGroup>();
                // Each OPT_RECP_INFO child becomes one property group. The amounts are summed over
                // all rows, e.g. HOSP_SELFPAY 10.00 and 5.50 give Cost 15.50. The IDs, types and
                // GeRenBalance keep the last row's value.
                foreach (var xele in xeles)
                {
                    YBJieSuanPropertyGroup group = new YBJieSuanPropertyGroup()
                    {
                        Id = xele.Element("OPSP_ID").Value,
                        Name = xele.Element("FEE_TYPE").Value
                    };

                    // Every child of the row is copied into the group, including OPSP_ID and
                    // FEE_TYPE, which also name the group.
                    foreach (var sonXele in xele.Elements())
                    {
                        AddGroupProperty<YBProperty>(group, sonXele.Name.ToString(), sonXele.Value);
                    }

                    jieSuanInfo.Properties.Add(group);

                    jieSuanInfo.YBJieSuanId = xele.Element("OPSP_ID").Value;
                    jieSuanInfo.YBPayType = xele.Element("FEE_TYPE").Value;
                    jieSuanInfo.InsureType = xele.Element("SUMCODE").Value;
                    // Decimal.Parse uses the current culture. A missing or non-numeric amount
                    // throws, and the whole settlement is then reported as failed.
                    jieSuanInfo.Cost += Decimal.Parse(xele.Element("HOSP_SELFPAY").Value);
                    jieSuanInfo.YBGeRenCost += Decimal.Parse(xele.Element("FIX_BLNC_PAY").Value);
                    // Total insurer payment is the insured part plus the account payment, e.g.
                    // INSU_OPSP_PAY 80 plus FIX_BLNC_PAY 20 gives 100 for that row.
                    jieSuanInfo.YBTotalPay += Decimal.Parse(xele.Element("INSU_OPSP_PAY").Value) + Decimal.Parse(xele.Element("FIX_BLNC_PAY").Value);
                    jieSuanInfo.YBTongChouCost += Decimal.Parse(xele.Element("FUND_PAY_SUMAMT").Value); //统筹基金支付总金额
                    jieSuanInfo.YBOtherCost += Decimal.Parse(xele.Element("INSU_OPSP_PAY").Value) - Decimal.Parse(xele.Element("FUND_PAY_SUMAMT").Value);//其他支出
                    jieSuanInfo.GeRenCash += Decimal.Parse(xele.Element("SPEC_FUND_PAY_SUMAMT").Value);//现金支付
                    jieSuanInfo.YBBigCost += Decimal.Parse(xele.Element("IT_CIVIL_SERV_SUBS_PAY").Value);//公务员补助支付
                    jieSuanInfo.YBTongChouSecondCost += Decimal.Parse(xele.Element("OVERALL_PLAY_SUM_AMT2").Value);//自负段二统筹基金支付
                    jieSuanInfo.GeRenBalance = Decimal.Parse(xele.Element("PER_ACC_BALC").Value);
                }

                return jieSuanInfo;
            }
            catch (YBException ex) { throw ex; }
            catch (Exception ex) { context.Exception = ex; throw new YBException("门诊结算时发生错误:" + ex.Message, context); }
        }

        /// <summary>
        /// 门诊结算退款
        /// </summary>
        /// <param name="patient">病人信息</param>
        /// <returns>医保门诊退结算单返回值</returns>        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override List<YbMzJsxx01> MenZhenJieSuanRefund(YBMenZhenPatient patient)
        {
            try
            {
                List<YbMzJsxx01> ret_list = null;
                // Checked before the context is used, so a null patient gives the refund message
                // rather than a null reference.
                if (patient == null) { throw new Exception("结算退款时发生错误:参数[patient]不能为空"); }

                Dictionary<String, Object> input = context.Input;
                astr_jyctl_xml = GetAstrJyctlXml(context, input);
                StringBuilder sb = new StringBuilder(500);
                sb.Append("<ROW><MDTRT_CERT_TYPE>").Append(patient.YiBaoDjId).Append("</MDTRT_CERT_TYPE>");
                sb.Append("<INSUTYPE>").Append(patient.InsureType).Append("</INSUTYPE>");
                sb.Append("<CHRG_BCHNO>").Append(patient.YBPayType).Append("</CHRG_BCHNO>");
                sb.Append("<SETL_ID>").Append(patient.YBJieSuanId).Append("</SETL_ID>");
                
                astr_jysr_xml = String.Format(inputFormatA, sb.ToString());
                String astr_jysc_xml = "";

                YBException exception = CallSvr(context, "jiesfh", "jsfha", astr_jyctl_xml, astr_jysr_xml, ref astr_jysc_xml);
                // An error containing this message is treated as success and the method returns
                // normally. Every other error is thrown.
                if (exception != null && !exception.Message.Contains("已进行费用明细分段上传，不允许作废操作"))
                {
                    throw exception;
                }
                return ret_list;
            }
            catch (YBException ex) { throw ex; }
            catch (Exception ex) { context.Exception = ex; throw new YBException("结算退款时发生错误:" + ex.Message, context); }
        }

        /// <summary>
        /// 门诊结算撤销
        /// </summary>
        /// <param name="patient">医保门诊病人基本信息</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void MenZhenJieSuanUndo(YBMenZhenPatient patient)
        {
        }

        /// <summary>
        /// 门诊结算确认
        /// </summary>
        /// <param name="patient">医保门诊病人基本信息</param>
        /// <param name="jieSuanInfo">医保门诊结算信息</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void MenZhenJieSuanConfirm(YBMenZhenPatient patient, YBMenZhenJieSuan jieSuanInfo)
        {
        }

        /// <summary>
        /// 打印结算单
        /// </summary>
        /// <param name="patient">病人信息</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void PrintJieSuanDan(YBMenZhenPatient patient)
        {
            try
            {
                if (patient == null) { throw new Exception("打印结算单时发生错误:参数[patient]不能为空"); }

                Dictionary<String, Object> input = context.Input;
                astr_jyctl_xml = GetAstrJyctlXml(context, input);
                StringBuilder sb = new StringBuilder(500);
                sb.Append("<ROW><MDTRT_CERT_TYPE>").Append(patient.YiBaoDjId).Append("</MDTRT_CERT_TYPE>");
                sb.Append("<SETL_ID>").Append(patient.YBJieSuanId).Append("</SETL_ID>");
                sb.Append("<KH_HM>").Append(patient.GeRenCode).Append("</KH_HM>");
                sb.Append("<CHRG_BCHNO>").Append(patient.YBPayType).Append("</CHRG_BCHNO>");
                sb.Append("<INSUTYPE>").Append(patient.InsureType).Append("</INSUTYPE>");
                
                astr_jysr_xml = String.Format(inputFormatA, sb.ToString());
                String astr_jysc_xml = "";

                YBException exception = CallSvr(context, "jiesf_print", "JSF_PRI_INFO", astr_jyctl_xml, astr_jysr_xml, ref astr_jysc_xml);
                if (exception != null) { throw exception; }
            }
            catch (YBException ex) { throw ex; }
            catch (Exception ex) { context.Exception = ex; throw new YBException("打印结算单时发生错误:" + ex.Message, context); }
        }

        /// <summary>
        /// 静态的命令可用性判断(此方法仅应用于不会发生变化的环境)
        /// </summary>
        /// <param name="command">指令</param>
        /// <param name="data">相关数据</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override Boolean StaticCheckCommandEnable(YBCommand command, object data)
        {
            // Only inpatient data can enable a command. Null, outpatient or any other data
            // disables everything.
            YBZhuYuanPatient zhuYuanPatient = data as YBZhuYuanPatient;

            if (zhuYuanPatient != null)
            {
                //已结算则只能打印
                if (zhuYuanPatient.IsJieSuaned)
                {
                    // A settled inpatient can only print the slip. Unsettled ones fall back to the
                    // base rules.
                    if (command == YBCommand.打印结算单)
                    {
                        return true;
                    }
                    return false;
                }
                //未结算则根据默认方法进行判断
                else
                {
                    return base.StaticCheckCommandEnable(command, data);
                }
            }

            return false;
        }

        #endregion

        /// <summary>
        /// 获得需要重点显示的病人信息
        /// </summary>
        /// <param name="showProperties">选填的需要显示的Property集合</param>
        /// <param name="isCreateOnNotExists">不存在时创建</param>
        /// <returns>需要显示的属性值组成的列表</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override List<YBProperty> BuildShowProperties(List<YBProperty> showProperties, Boolean isCreateOnNotExists = false)
        {
            // On duplicate Codes the last entry wins, e.g. two "name" entries keep the second. A
            // null list throws.
            var groups = showProperties.GroupBy(p => p.Code).Select(g => g.Last()).ToList();
            var groupDict = groups.ToDictionary(p => p.Code, p => p);

            List<YBProperty> properties = new List<YBProperty>();
            // The output follows ShowFieldMap's order, not the input order. Codes outside the map
            // are dropped.
            foreach (var kv in ShowFieldMap)
            {
                YBProperty property = null;
                if (groupDict.ContainsKey(kv.Key))
                {
                    property = groupDict[kv.Key];
                }
                else if (isCreateOnNotExists)
                {
                    // Created only when asked, so the shown fields keep a fixed set with a
                    // placeholder value.
                    property = new YBProperty()
                    {
                        Code = kv.Key,
                        ShowName = kv.Value,
                        Value = "字段暂无数据"
                    };
                }
                if (property != null)
                {
                    properties.Add(property);
                }
            }
            return properties;
        }

        /// <summary>
        /// 获得日期字符串
        /// </summary>
        /// <param name="obj">时间</param>
        /// <returns>带格式的时间</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static String GetStrDate(Object obj)
        {
            DateTime dt;
            // Null or unparseable input falls back to the current time instead of failing. This
            // uses Const.SimpleDateTimeFormat, not DateFormat.
            if (DateTime.TryParse((obj == null ? string.Empty : obj.ToString()), out dt))
            {
                return dt.ToString(Const.SimpleDateTimeFormat);
            }
            else
            {
                return DateTime.Now.ToString(Const.SimpleDateTimeFormat);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static String DateToStr(DateTime? dtm)
        {
            // Null gives an empty string. Otherwise the format is "yyyy-MM-dd HH:mm:ss".
            if (!dtm.HasValue)
            {
                return "";
            }
            return dtm?.ToString(DateFormat);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private YBJieSuanPropertyGroup AddJieSuanPropertyGroup(XElement xeleRow, String code, String name, String showName = "", String valueCode = "", Boolean isShow = false)
        {
            // The row must carry CLINIC_SLT_ID and the element named by code, otherwise Value
            // throws.
            YBJieSuanPropertyGroup group = new YBJieSuanPropertyGroup()
            {
                Id = xeleRow.Element("CLINIC_SLT_ID").Value,
                Name = "基本信息"
            };
            group.Add(code, name, xeleRow.Element(code).Value, isShow, showName, valueCode);
            return group;
        }

        /// <summary>
        /// 将XML中属性添加到组里面
        /// </summary>
        /// <param name="group">组</param>
        /// <param name="code">编码</param>
        /// <param name="value">属性</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void AddGroupProperty<T>(YBPropertyGroup<T> group, String code, String value) where T : YBProperty
        {
            String cname = code;
            string showName = code;

            Boolean isShow = false;
            // Only codes listed in ShowFieldMap are flagged for display, and they take its Chinese
            // label. Others use the raw code as the label.
            if (ShowFieldMap.ContainsKey(code))
            {
                showName = ShowFieldMap[code];
                isShow = true;
            }

            string showValue = value;
            // Translated only when both the code and the value are known, e.g. sex "2" is shown as
            // 女 while the raw "2" is kept as the value code. An unlisted value such as "9" is
            // shown unchanged.
            if (FieldValueMap.ContainsKey(code) && FieldValueMap[code].ContainsKey(value))
            {
                showValue = FieldValueMap[code][value];
            }

            group.Add(code, cname, showValue, isShow, showName, value);
        }
    }

}
