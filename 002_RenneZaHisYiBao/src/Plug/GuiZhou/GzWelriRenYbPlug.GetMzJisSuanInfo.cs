/*
 * Turns an outpatient settlement reply (XML text) into a YBMenZhenJieSuan and copies the returned
 * registration id and centre code back onto the patient. The refund path uses those same patient
 * fields, so a refund only works once they are filled. A refund first reverses a linked
 * scan-to-pay settlement if the stored settlement record flags one, then reverses the patient's
 * own settlement, each through CallSvr with a wrapped XML request. An undo instead calls a COM
 * component once per transaction serial number. These methods share the context object, the
 * inputFormat template, and the aint_appcode / astr_appmsg fields that the COM call fills.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

using System.Web.Services.Protocols;

using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Util;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using Microsoft.Win32;
using RenneZa.Common.Util;
using System.Text;
using RenneZa.His.YiBao.Api;
using RenneZa.His.Models.Db;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    /// <summary>
    /// 银海医保插件类：银海医保系统插件
    /// </summary>
    public sealed partial class GzWelriRenYbPlug : YBBase
    {

        /// <summary>
        /// 解析门诊结算返回信息
        /// </summary>
        /// <param name="astr_jysc_xml">结算返回参数</param>
        /// <param name="patient">门诊患者对象</param>
        /// <param name="isScanToPay">是否扫码支付</param>
        /// <returns>门诊结算信息</returns>
        private YBMenZhenJieSuan GetMzJisSuanInfo(string astr_jysc_xml, YBMenZhenPatient patient, bool isScanToPay) {
            // Any element read below with Element(...).Value must be present in the reply, because
            // Element returns null when the name is missing and reading .Value then throws; fields
            // read through GetXElementValue with an empty default are the optional ones.
            XElement output = XElement.Parse(astr_jysc_xml.ToString());
            YBMenZhenJieSuan jieSuan = new YBMenZhenJieSuan();
            jieSuan.YiBaoDengJiId = output.Element(StringTable.StringLookup.Lookup(294230)).Value;
            jieSuan.GeRenCode = output.Element(StringTable.StringLookup.Lookup(294254)).Value;
            jieSuan.IDNo = output.Element(StringTable.StringLookup.Lookup(294278)).Value;
            jieSuan.Name = output.Element(StringTable.StringLookup.Lookup(294302)).Value;
            jieSuan.XianZhong = "";
            jieSuan.CenterCode = output.Element(StringTable.StringLookup.Lookup(294326)).Value;
            jieSuan.SetlTime = output.Element(StringTable.StringLookup.Lookup(294350)).Value;
            // These two values are written back onto the caller's patient object, so JieSuanRefund
            // can later send them as yae921 and yae097.
            patient.YiBaoDjId = jieSuan.YiBaoDengJiId;
            patient.YBCenterCode = jieSuan.CenterCode;

            //结算属性分组
            jieSuan.Properties = new List<YBJieSuanPropertyGroup>();
            YBJieSuanPropertyGroup group = new YBJieSuanPropertyGroup();
            group.Id = output.Element(StringTable.StringLookup.Lookup(294374)).Value;
            group.Name = StringTable.StringLookup.Lookup(202476);
            // Every child element of the reply, including the ones already mapped above, is added
            // to the single property group under its own element name and text.
            foreach (XElement element in output.Elements()) {
                AddGroupProperty<YBProperty>(group, element.Name.ToString(), element.Value);
            }
            jieSuan.Properties.Add(group);

            jieSuan.YBJieSuanId = output.Element(StringTable.StringLookup.Lookup(294374)).Value;
            jieSuan.YBPayType = patient.YBPayType;
            jieSuan.InsureType = patient.InsureType;

            //费用金额
            jieSuan.Cost = NumberUtil.ToDecimal((object)output.Element(StringTable.StringLookup.Lookup(294398)).Value);
            jieSuan.YBGeRenCost = NumberUtil.ToDecimal((object)output.Element(StringTable.StringLookup.Lookup(294422)).Value);
            jieSuan.GeRenCash = NumberUtil.ToDecimal((object)output.Element(StringTable.StringLookup.Lookup(197348)).Value);
            // The insurance total is whatever the patient did not pay in cash. For example, Cost
            // 100 and GeRenCash 30 give YBTotalPay 70.
            jieSuan.YBTotalPay = jieSuan.Cost - jieSuan.GeRenCash;
            jieSuan.YBTongChouCost = NumberUtil.ToDecimal((object)output.Element(StringTable.StringLookup.Lookup(294446)).Value);
            jieSuan.YBBigCost = NumberUtil.ToDecimal((object)output.Element(StringTable.StringLookup.Lookup(294470)).Value);
            // Subtracts the pooled amount and the same element that fills YBGeRenCost. Continuing
            // the example, with TongChou 40 and that element 10, YBOtherCost is 70 - 40 - 10 = 20.
            jieSuan.YBOtherCost = jieSuan.YBTotalPay - jieSuan.YBTongChouCost - NumberUtil.ToDecimal((object)output.Element(StringTable.StringLookup.Lookup(294422)).Value);
            jieSuan.YBTongChouSecondCost = decimal.Zero;
            jieSuan.GeRenBalance = NumberUtil.ToDecimal((object)output.Element(StringTable.StringLookup.Lookup(294494)).Value);
            // Read through the optional-element helper with an empty default, unlike the required
            // reads around it.
            jieSuan.HospitalPay = NumberUtil.ToDecimal((object)GetXElementValue(output, StringTable.StringLookup.Lookup(197718), ""));
            // Adds eight reply amounts. The first two are the elements behind YBTongChouCost and
            // YBBigCost, and five of the rest also fill RNArray[0] to RNArray[4] below.
            jieSuan.FundPaymentCost = NumberUtil.ToDecimal((object)output.Element(StringTable.StringLookup.Lookup(294446)).Value)
                + NumberUtil.ToDecimal((object)output.Element(StringTable.StringLookup.Lookup(294470)).Value)
                + NumberUtil.ToDecimal((object)output.Element(StringTable.StringLookup.Lookup(294518)).Value)
                + NumberUtil.ToDecimal((object)output.Element(StringTable.StringLookup.Lookup(294542)).Value)
                + NumberUtil.ToDecimal((object)output.Element(StringTable.StringLookup.Lookup(294566)).Value)
                + NumberUtil.ToDecimal((object)output.Element(StringTable.StringLookup.Lookup(294590)).Value)
                + NumberUtil.ToDecimal((object)output.Element(StringTable.StringLookup.Lookup(294614)).Value)
                + NumberUtil.ToDecimal((object)output.Element(StringTable.StringLookup.Lookup(294638)).Value);

            //扩展金额
            jieSuan.RNArray[0] = NumberUtil.ToDecimal((object)output.Element(StringTable.StringLookup.Lookup(294518)).Value);
            jieSuan.RNArray[1] = NumberUtil.ToDecimal((object)output.Element(StringTable.StringLookup.Lookup(294542)).Value);
            jieSuan.RNArray[2] = NumberUtil.ToDecimal((object)output.Element(StringTable.StringLookup.Lookup(294566)).Value);
            jieSuan.RNArray[3] = NumberUtil.ToDecimal((object)output.Element(StringTable.StringLookup.Lookup(294590)).Value);
            jieSuan.RNArray[4] = NumberUtil.ToDecimal((object)output.Element(StringTable.StringLookup.Lookup(294614)).Value);
            jieSuan.RNArray[5] = NumberUtil.ToDecimal((object)GetXElementValue(output, StringTable.StringLookup.Lookup(197718), ""));
            jieSuan.RNArray[7] = NumberUtil.ToDecimal((object)GetXElementValue(output, StringTable.StringLookup.Lookup(294662), ""));
            jieSuan.RNArray[8] = NumberUtil.ToDecimal((object)GetXElementValue(output, StringTable.StringLookup.Lookup(294686), ""));
            jieSuan.RNArray[9] = NumberUtil.ToDecimal((object)GetXElementValue(output, StringTable.StringLookup.Lookup(294710), ""));
            jieSuan.RNArray[10] = NumberUtil.ToDecimal((object)GetXElementValue(output, StringTable.StringLookup.Lookup(294734), ""));
            jieSuan.RNArray[11] = NumberUtil.ToDecimal((object)GetXElementValue(output, StringTable.StringLookup.Lookup(294758), ""));

            //扩展字符
            jieSuan.RCArray[0] = GetXElementValue(output, StringTable.StringLookup.Lookup(294806), "");
            jieSuan.RCArray[1] = GetXElementValue(output, StringTable.StringLookup.Lookup(294830), "");
            jieSuan.RCArray[2] = GetXElementValue(output, StringTable.StringLookup.Lookup(294854), "");
            jieSuan.RCArray[3] = GetXElementValue(output, StringTable.StringLookup.Lookup(294878), "");
            jieSuan.RCArray[4] = GetXElementValue(output, StringTable.StringLookup.Lookup(294902), "");
            // Stores "1" when the settlement was paid by scanning a code; otherwise it stores a
            // looked-up string.
            jieSuan.RCArray[5] = isScanToPay ? "1" : StringTable.StringLookup.Lookup(798);
            jieSuan.RCArray[6] = GetXElementValue(output, StringTable.StringLookup.Lookup(294926), "");
            jieSuan.RCArray[7] = GetXElementValue(output, StringTable.StringLookup.Lookup(294950), "");
            return jieSuan;
        }

        #region 总额预付
        /// <summary>
        ///  扫码获取二维码
        /// </summary>
        /// <param name="prm_yae921">医保登记ＩＤ</param>
        /// <param name="prm_aac001"></param>
        /// <param name="prm_hisfyze">更新的ＨＩＳ费用总额，未修改则还是之前传入的费用总额</param>
        /// <returns></returns>
        private YBException ScanToPayConfirm(string prm_yae921, string prm_aac001, decimal prm_hisfyze) {
            //拼装入参
            StringBuilder sb = new StringBuilder(500);
            // Each value is appended as-is between tags, with no escaping, and the lines are later
            // placed into inputFormat.
            sb.Append("<yae921>").Append(prm_yae921).Append("</yae921>").AppendLine();
            sb.Append("<aac001>").Append(prm_aac001).Append("</aac001>").AppendLine();
            // ac43 and erJlh are always sent with the fixed values shown, whatever the arguments.
            sb.Append("<ac43>1</ac43>").AppendLine();
            sb.Append("<hisfyze>").Append(prm_hisfyze).Append("</hisfyze>").AppendLine();
            sb.Append("<erJlh>").Append(180000).Append("</erJlh>").AppendLine();

            string astr_jysr_xml = string.Format(inputFormat, sb.ToString());
            string astr_jysc_xml = "";

            //业务交易调用
            return CallSvr(context, "6000003003", "03", astr_jysr_xml, ref astr_jysc_xml, false);
        }
        #endregion


        #region 接口

        /// <summary>
        /// 门诊是否有预结算
        /// </summary>
        /// <returns></returns>
        public override bool MenZhenIsHaveYuJieSuan() {
            // Reports that this plugin has no outpatient pre-settlement step.
            return false;
        }

        /// <summary>
        /// 门诊结算退费
        /// </summary>
        /// <param name="patient"></param>
        /// <returns></returns>
        public override List<YbMzJsxx01> MenZhenJieSuanRefund(YBMenZhenPatient patient) {
            try {
                if (patient == null) {
                    throw new YBException("退费病人对象为空", context);
                }
                YBException ybex = null;
                // 退扫码支付
                var scanpayflag = context.Input;
                // Looks up the stored settlement record by the patient's settlement id to see
                // whether a linked settlement must be refunded first.
                YbMzJsxx01 jieSuanInfo = HisYiBaoApi.MzYbJsxx01(patient.YBJieSuanId);
                // When Rc17 is "1", the linked settlement described by Rc11 to Rc16 is refunded
                // before the main one. If it fails, the exception is thrown and the main refund is
                // never attempted.
                if (jieSuanInfo != null && "1".Equals(jieSuanInfo.Rc17)) {
                    ybex = JieSuanRefund(jieSuanInfo.Rc11, jieSuanInfo.Rc12, jieSuanInfo.Rc13, jieSuanInfo.Rc14, jieSuanInfo.Rc15, jieSuanInfo.Rc16, "门诊退费");
                    if (ybex != null) {
                        throw ybex;
                    }
                }
                // The main refund uses the ids that GetMzJisSuanInfo copied onto the patient.
                ybex = JieSuanRefund(patient.YiBaoDjId, patient.YBCenterCode, patient.YBPayType, patient.YBJieSuanId, patient.InsureType, patient.GeRenCode, "门诊退费");
                if (ybex != null) {
                    throw ybex;
                }

                // On success the method returns null rather than a list.
                return null;
            }
            catch (YBException) {
                // A YBException is rethrown unchanged so that the context it already carries is
                // kept.
                throw;
            }
            catch (Exception ex) {
                // Any other exception is stored on the context and wrapped, so callers only ever
                // see YBException.
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }

        /// <summary>
        ///  结算退费交易:退费的时候则自动取消结算
        /// </summary>
        /// <param name="YiBaoDjId">医保登记ＩＤ</param>
        /// <param name="YBCenterCode">中心ＩＤ</param>
        /// <param name="YBPayType">支付方式</param>
        /// <param name="YBJieSuanId">结算ＩＤ</param>
        /// <param name="InsureType"></param>
        /// <param name="GeRenCode"></param>
        /// <param name="reason"></param>
        /// <returns></returns>
        private YBException JieSuanRefund(string YiBaoDjId, string YBCenterCode, string YBPayType, string YBJieSuanId, string InsureType, string GeRenCode, string reason) {
            //拼装入参
            StringBuilder sb = new StringBuilder(500);
            sb.Append("<yae921>").Append(YiBaoDjId).Append("</yae921>").AppendLine();
            sb.Append("<yae097>").Append(YBCenterCode).Append("</yae097>").AppendLine();
            sb.Append("<akc194>").Append(YBPayType).Append("</akc194>").AppendLine();
            sb.Append("<aaz508>").Append(YBJieSuanId).Append("</aaz508>").AppendLine();
            // The operator id and name come from the context input, and the timestamp is taken at
            // the moment the request is built.
            sb.Append("<aac008>").Append(context.GetInput(InputProperty.UserId)).Append("</aac008>").AppendLine();
            sb.Append("<aac009>").Append(context.GetInput(InputProperty.UserName)).Append("</aac009>").AppendLine();
            sb.Append("<yae099>").Append(DateTimeUtil.DateTimeConvertFormat(DateTimeUtil.DateFormatLong, DateTime.Now)).Append("</yae099>").AppendLine();
            sb.Append("<ac49>").Append(reason).Append("</ac49>").AppendLine();
            sb.Append("<akc190>").Append(InsureType).Append("</akc190>").AppendLine();
            sb.Append("<aac001>").Append(GeRenCode).Append("</aac001>").AppendLine();
            // 2019-6-12 异地用
            if (isNonlocal && context.ContainsKey("19oosxw7")) {
                var PatientInfo = GetPatients()[0];
                sb.Append("<OrgName>").Append(PatientInfo[StringTable.StringLookup.Lookup(294926)]).Append("</OrgName>").AppendLine();
            }
            // Writes the class-level astr_jysr_xml field rather than a local variable, so the last
            // refund request stays visible to other members.
            astr_jysr_xml = string.Format(inputFormat, sb.ToString());

            string astr_jysc_xml = "";

            //业务交易调用
            return CallSvr(context, "6000002008", "01", astr_jysr_xml, ref astr_jysc_xml, true);
        }

        /// <summary>
        /// 门诊结算取消
        /// </summary>
        /// <param name="patient"></param>
        /// <returns></returns>
        public override void MenZhenJieSuanUndo(YBMenZhenPatient patient) {
            // 撤销扫码支付
            string scanpayflag = context[StringTable.StringLookup.Lookup(306498)].ToString();
            // The scan-pay serial number is undone only when non-blank, and always before the main
            // settlement's serial number.
            if (!string.IsNullOrWhiteSpace(scanpayflag)) {
                JieSuanUndo(scanpayflag);
            }
            // The main settlement's serial number is always undone, even if the context value for
            // the first number was blank.
            string jylsh = context[StringTable.StringLookup.Lookup(306450)].ToString();
            JieSuanUndo(jylsh);
        }

        /// <summary>
        ///  结算撤销：只撤销了结算，医保挂号信息不退
        /// </summary>
        /// <param name="astr_jylsh">交易流水号：撤销之前交易的交易流水号</param>
        private void JieSuanUndo(string astr_jylsh) {

            //拼装入参
            StringBuilder sb = new StringBuilder();
            // This text is used only for the log entry; the COM call itself receives the serial
            // number directly.
            sb.AppendLine("交易流水号：").AppendLine(astr_jylsh);

            //DLL方法调用
            ((dynamic)Com_yhYBClass).YhJsUndo(astr_jylsh, ref aint_appcode, ref astr_appmsg);

            //DLL调用结果数据处理
            StringBuilder msg = new StringBuilder();
            msg.AppendLine("错误代码：").AppendLine(aint_appcode.ToString());
            msg.AppendLine("错误信息：").AppendLine(astr_appmsg.ToString());
            // The request and the result are logged before success is checked, so failed undo
            // attempts are logged too.
            YBLogger.Log(ID, "结算撤销业务：yhyb.dll->yhjsUndo()", sb.ToString(), msg.ToString());

            //交易调用成功判断
            if (aint_appcode == null || int.Parse(aint_appcode?.ToString() ?? "") < 0) { //失败则抛异常
                // IsCancel is set to false on the thrown exception.
                throw new YBException(astr_appmsg.ToString(), context) { IsCancel = false };
            }
        }

        #endregion

    }
}
