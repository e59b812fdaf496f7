/*
 * Builds outpatient settlement requests for the medical insurance services, sends them, and turns
 * the replies into YBQingSuanResult objects. Reversal, YBQingSuan and YBQingSuanUndo put XML
 * fragments into the shared inputFormat template, keep the result in the astr_jysr_xml field and
 * send it through CallSvr with the instance context. The two baseline methods create
 * baseLineService on first use and then branch on QingSuanType. For "ghjk" they send a full
 * TRANSDATA XML document through GzOrgYbPlug.CallServiceYD; for any other type they send a
 * dictionary with a "data" body through GzOrgYbPlug.CallService. Each undo method reads
 * identifiers that its matching settle method placed in the result object, so the caller must keep
 * that result until the undo runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;


using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Service;
using RenneZa.His.YiBao.Model;

using RenneZa.Controls;
using System.Windows.Controls;
using RenneZa.His.YiBao.Exceptions;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    /// <summary>
    /// 银海医保接口插件
    /// </summary>
    public sealed partial class GzWelriRenYbPlug : YBBase
    {
        #region 医保接口业务

        /// <summary>
        /// 医保冲正
        /// </summary>
        /// <param name="data">冲正</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Reversal(IDictionary<string, object> data)
        {
            // All four keys must be present in data, because the dictionary indexer throws for a
            // missing key before anything is sent.
            StringBuilder strbuilder = new StringBuilder(500);
            strbuilder
                .Append("<原结算发起机构>").Append(data["原结算发起机构"]).Append("</原结算发起机构>").AppendLine()
                .Append("<原交易流水号>").Append(data["原交易流水号"]).Append("</原交易流水号>").AppendLine()
                .Append("<结算机构代码>").Append(data["结算机构代码"]).Append("</结算机构代码>").AppendLine()
                .Append("<冲正明细>").Append(data["冲正明细"]).Append("</冲正明细>").AppendLine();

            // The local flag element is added only when isNonlocal is set and the context has an
            // "area" entry; otherwise it is left out of the request.
            if (isNonlocal && context.ContainsKey("area"))
            {
                // Equals(object, object) compares the stored value with "local", so any other
                // value, null included, gives "1".
                string areaflag = Equals(context["area"], "local") ? "0" : "1";
                strbuilder.Append("<本地标识>").Append(areaflag).Append("</本地标识>").AppendLine();
            }

            // The fragment fills the placeholder in inputFormat. The result is stored in the
            // astr_jysr_xml field, which every request-building method in this class overwrites.
            astr_jysr_xml = string.Format(inputFormat, strbuilder.ToString());

            string result = ""; YBException error = null;
            // CallSvr reports failure by returning a YBException, which is thrown here. The reply
            // in result is not read.
            if ((error = CallSvr(context
                , "6000"
                , "WELRIREN-OP-HOSP-SETL-RVSL"
                , astr_jysr_xml, ref result)) != null)
                throw error;
        }

        /// <summary>
        /// 门诊结算基线
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public YBQingSuanResult YBQingSuanBaseLine(YBQingSuanParam param)
        {
            // The service is created once and then reused by both baseline methods.
            if (baseLineService == null)
                baseLineService = YBService.New(GzOrgYbPlug.ID, true);

            string YbSerialNumber = null;
            // This call throws if QingSuanType is null, while YBQingSuanUndoBaseLine compares the
            // other way round and sends a null type to its JSON branch.
            if (param.QingSuanType.Equals("ghjk"))
            {
                // The generated id is sent as RECKONING_LOGNO and returned as ClrYbSerialNumber,
                // so YBQingSuanUndoBaseLine can send the same log number back.
                var newId = RenneZa.Common.Util.SnowflakeTool.NextId();
                YbSerialNumber = newId.ToString();
                //传送参数
                StringBuilder sbParam = new StringBuilder();
                sbParam.AppendLine("<?xml version='1.0' encoding='utf-8' ?>");
                sbParam.AppendLine("<TRANSDATA>");
                sbParam.AppendLine("<RcvrInfo>");

                sbParam.Append("  <RECKONING_LOGNO>").Append(YbSerialNumber).AppendLine("</RECKONING_LOGNO>");
                sbParam.Append("  <AFN_RECKONING_MILL_CODE>").Append(Common.His.his.PointOrgCode).AppendLine("</AFN_RECKONING_MILL_CODE>");
                sbParam.Append("  <TOTAL_SUM>").Append(param.TotalNum).AppendLine("</TOTAL_SUM>");
                // Amounts use two decimals in the current culture, so 12.5 becomes "12.50".
                sbParam.Append("  <TOTAL_AMOUT>").Append(param.TotalCost.ToString("0.00")).AppendLine("</TOTAL_AMOUT>");
                // TOTAL_FEE is fund payment plus account payment; for example, 80 and 15.5 give
                // "95.50".
                var payMoney = param.FundPaymentCost + param.AccountPaymentCost;
                sbParam.Append("  <TOTAL_FEE>").Append(payMoney.ToString("0.00")).AppendLine("</TOTAL_FEE>");
                // Only the calendar dates go out here; the time of day of BegnDate and EndDate is
                // dropped.
                sbParam.Append("  <MIN_DATE>").Append(param.BegnDate.ToString("yyyy-MM-dd")).AppendLine("</MIN_DATE>");
                sbParam.Append("  <MAX_DATE>").Append(param.EndDate.ToString("yyyy-MM-dd")).AppendLine("</MAX_DATE>");
                sbParam.Append("  <OPERATOR_NAME>").Append(Common.His.his.UserName).AppendLine("</OPERATOR_NAME>");
                sbParam.AppendLine("</RcvrInfo>");
                sbParam.AppendLine("</TRANSDATA>");
                sbParam.AppendLine();


                YBException error = null;
                string result = null; string funcName = "WELRIREN-OP-CORE-CALC-REQUEST";
                if ((error = GzOrgYbPlug.CallServiceYD(baseLineService.Context
                    , funcName, "2200"
                    , sbParam.ToString(), ref result)) != null) throw error;

                // The elements under the TRANSDATA child of the reply's root are scanned for the
                // CN value.
                IEnumerable<XElement> nodes = XElement.Parse(result).Element("TRANSDATA")?.Elements();
                string clrNumber = "";
                // Each child overwrites clrNumber, so the value taken from the last child is the
                // one kept.
                foreach (var item in nodes)
                {
                    clrNumber = GetXElementValue(item, "CN", "");
                }

                YBQingSuanResult rst = new YBQingSuanResult();
                rst.ClrYbSerialNumber = YbSerialNumber;
                rst.ClrNumber = clrNumber;
                // AreaClassify stays "0" unless the same condition as the request flag holds.
                // YBQingSuanUndo adds its flag only for "local" or "异地", so "0" means no flag is
                // sent on undo.
                rst.AreaClassify = "0";
                if (isNonlocal && context.ContainsKey("area"))
                    rst.AreaClassify = Equals(context["area"], "local") ? "local" : "异地";

                return rst;
            }
            else
            {
                //传送参数
                var dictInput = new Dictionary<string, object>();
                {
                    var dictBody = new Dictionary<string, object>();
                    {
                        // The settlement time keeps milliseconds, but begntime and endtime are
                        // sent to whole seconds.
                        dictBody["setl_type"] = param.QingSuanType;
                        dictBody["setl_time"] = param.ClrApplyDate.ToString("yyyy-MM-dd HH:mm:ss.fff");
                        dictBody["begntime"] = param.BegnDate.ToString("yyyy-MM-dd HH:mm:ss");
                        dictBody["endtime"] = param.EndDate.ToString("yyyy-MM-dd HH:mm:ss");
                        // mdtrtsn is always sent empty, and mdtrt_cert_no is filled from the
                        // global YBCenterCode rather than from param.
                        dictBody["mdtrtsn"] = "";
                        dictBody["mdtrt_cert_no"] = Common.His.his.YBCenterCode;
                        dictBody["fixmedins_code"] = Common.His.his.PointOrgCode;
                        dictBody["medfee_sumamt"] = param.TotalCost;
                        dictInput["data"] = dictBody;
                    }
                    YBException error = null;
                    string result = null; string funcName = "门诊结算试算";
                    // This is the same transaction code, 2200, as the ghjk branch, but it is sent
                    // through the dictionary-based CallService.
                    if ((error = GzOrgYbPlug.CallService(baseLineService.Context
                        , funcName, "2200"
                        , dictInput, ref result)) != null) throw error;

                    // Only stt_rslt_no is read from the JSON reply. If that property is missing,
                    // Value<string> returns null and ClrYbSerialNumber is null.
                    string strId = JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(result).Value<string>("stt_rslt_no");

                    // ClrNumber is not set in this branch; the JSON undo needs only the trial
                    // result number.
                    YBQingSuanResult rst = new YBQingSuanResult();
                    rst.ClrYbSerialNumber = strId;
                    rst.AreaClassify = "0";
                    if (isNonlocal && context.ContainsKey("area"))
                        rst.AreaClassify = Equals(context["area"], "local") ? "local" : "异地";

                    return rst;
                }

            }
        }

        /// <summary>
        /// 门诊结算
        /// </summary>
        /// <param name="param">参数对象</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override YBQingSuanResult YBQingSuan(YBQingSuanParam param)
        {
            StringBuilder sbParam = new StringBuilder(500);
            // mdtrt_cert_no takes param.ClrNumber, which is the value YBQingSuanBaseLine returns
            // for the ghjk type.
            sbParam.Append("<mdtrt_cert_no>").Append(param.ClrNumber).Append("</mdtrt_cert_no>").AppendLine();
            sbParam.Append("<insutype>").Append(param.InsureType).Append("</insutype>").AppendLine();
            sbParam.Append("<setl_type>").Append(param.QingSuanType).Append("</setl_type>").AppendLine();
            sbParam.Append("<hosp_mdtrt_id>").Append(param.YBHospitalCode).Append("</hosp_mdtrt_id>").AppendLine();
            // Unlike the baseline request, amounts here use the default decimal text and are not
            // forced to two decimals.
            sbParam.Append("<medfee_sumamt>").Append(param.TotalCost).Append("</medfee_sumamt>").AppendLine();
            sbParam.Append("<aper_pay>").Append(param.FundPaymentCost).Append("</aper_pay>").AppendLine();
            sbParam.Append("<good_medc>").Append(param.LargePaymentCost).Append("</good_medc>").AppendLine();
            sbParam.Append("<civvc_medc>").Append(param.CivilServantsCost).Append("</civvc_medc>").AppendLine();
            // The account payment goes in inf_oprn_oprt_emp, as the trailing remark notes.
            sbParam.Append("<inf_oprn_oprt_emp>").Append(param.AccountPaymentCost).Append("</inf_oprn_oprt_emp>").AppendLine();//个账
            sbParam.Append("<inf_oprn_emp>").Append(param.ClrApplyUserName).Append("</inf_oprn_emp>").AppendLine();
            sbParam.Append("<ope_time>").Append(param.ClrApplyDate.ToString(RenneZa.Common.Util.DateTimeUtil.DateFormatLong)).Append("</ope_time>").AppendLine();


            if (isNonlocal && context.ContainsKey("area"))
            {
                string areaflag = Equals(context["area"], "local") ? "0" : "1";
                sbParam.Append("<本地标识>").Append(areaflag).Append("</本地标识>").AppendLine();
            }

            astr_jysr_xml = string.Format(inputFormat, sbParam.ToString());

            string xmlContent = ""; YBException error = null;
            // Settling and cancelling share transaction code 6002 and differ only by function
            // name.
            if ((error = CallSvr(context
                , "6002"
                , "WELRIREN-OP-CORE-ADMIN-IN"
                , astr_jysr_xml, ref xmlContent)) != null) throw error;

            // SETLID is read from the root of the reply; the settlement id it holds is what
            // YBQingSuanUndo later sends as setlid.
            XElement doc = XElement.Parse(xmlContent.ToString());
            string settleId = GetXElementValue(doc, "SETLID", "");
            // A reply that CallSvr accepts but that has no settlement id is treated as a failure.
            // The message tells the operator to cancel the settlement first and then settle again.
            if (string.IsNullOrWhiteSpace(settleId))
                throw new YBException("委托结算成功，但医保错误未完成结算。\r\n请顺次先执行医保取消结算，再执行医保结算。", context);

            YBQingSuanResult rst = new YBQingSuanResult();
            rst.ClrYbSerialNumber = settleId;
            rst.AreaClassify = "0";
            // The area is recorded in the result so that the undo can send the same local flag
            // even if the context changes.
            if (isNonlocal && context.ContainsKey("area"))
                rst.AreaClassify = Equals(context["area"], "local") ? "local" : "异地";

            return rst;
        }

        /// <summary>
        /// 取消门诊结算
        /// </summary>
        /// <param name="param">取消结算的参数</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool YBQingSuanUndo(YBQingSuanResult param)
        {
            StringBuilder sbParam = new StringBuilder(500);
            // ClrYbSerialNumber must hold the SETLID returned by YBQingSuan. The other fields are
            // read from param as the caller filled them.
            sbParam.Append("<setlid>").Append(param.ClrYbSerialNumber).Append("</setlid>").AppendLine();
            sbParam.Append("<hosp_mdtrt_id>").Append(param.YBHospitalCode).Append("</hosp_mdtrt_id>").AppendLine();
            sbParam.Append("<inf_oprn_emp>").Append(param.ClrApplyUserName).Append("</inf_oprn_emp>").AppendLine();
            sbParam.Append("<ope_time>").Append(param.ClrApplyDate.ToString(RenneZa.Common.Util.DateTimeUtil.DateFormatLong)).Append("</ope_time>").AppendLine();
            sbParam.Append("<insutype>").Append(param.InsureType).Append("</insutype>").AppendLine();

            // The flag comes from the stored AreaClassify, not from the current context. A result
            // left at "0" sends no flag.
            if (string.Equals(param.AreaClassify, "local") || string.Equals(param.AreaClassify, "异地"))
            {
                string areaflag = string.Equals(param.AreaClassify, "local") ? "0" : "1";
                sbParam.Append("<本地标识>").Append(areaflag).Append("</本地标识>").AppendLine();
            }

            astr_jysr_xml = string.Format(inputFormat, sbParam.ToString());

            string xmlContent = ""; YBException error = null;


            // Function WELRIREN-OP-CORE-ADMIN-CNL under code 6002 cancels the settlement. A
            // failure arrives as a returned YBException and is thrown.
            if ((error = CallSvr(context
                , "6002"
                , "WELRIREN-OP-CORE-ADMIN-CNL"
                , astr_jysr_xml, ref xmlContent)) != null) throw error;

            // Failure always throws, so this method never returns false.
            return true;
        }

        /// <summary>
        /// 取消门诊结算基线
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool YBQingSuanUndoBaseLine(YBQingSuanResult param)
        {
            // The baseline undo uses the same lazily created service as YBQingSuanBaseLine.
            if (baseLineService == null)
                baseLineService = YBService.New(GzOrgYbPlug.ID, true);

            // Comparing from the literal means a null QingSuanType does not throw and takes the
            // JSON branch.
            if ("ghjk".Equals(param.QingSuanType))
            {
                //传送参数
                StringBuilder sbIn = new StringBuilder();
                sbIn.AppendLine("<?xml version='1.0' encoding='utf-8' ?>");
                sbIn.AppendLine("<TRANSDATA>");
                sbIn.AppendLine("<RcvrInfo>");
                // The log number and CN must be the values produced by the ghjk branch of
                // YBQingSuanBaseLine for the same settlement.
                sbIn.Append("  <RECKONING_LOGNO>").Append(param.ClrYbSerialNumber).AppendLine("</RECKONING_LOGNO>");
                sbIn.Append("  <AFN_RECKONING_MILL_CODE>").Append(Common.His.his.PointOrgCode).AppendLine("</AFN_RECKONING_MILL_CODE>");
                sbIn.Append("  <CN>").Append(param.ClrNumber).AppendLine("</CN>");
                sbIn.Append("  <OPERATOR_NAME>").Append(Common.His.his.UserName).AppendLine("</OPERATOR_NAME>");
                sbIn.AppendLine("</RcvrInfo>");
                sbIn.AppendLine("</TRANSDATA>");
                sbIn.AppendLine();

                YBException error = null;
                string result = null; string funcName = "WELRIREN-OP-CORE-CALC-DEL";
                // Code 2204 is used for cancelling, in place of the 2200 used to create the
                // baseline calculation.
                if ((error = GzOrgYbPlug.CallServiceYD(baseLineService.Context
                    , funcName, "2204"
                    , sbIn.ToString(), ref result)) != null) throw error;
            }
            else
            {
                var dictInput = new Dictionary<string, object>();
                {
                    var dictBody = new Dictionary<string, object>();
                    // stt_rslt_no is the trial result number returned by the JSON branch of
                    // YBQingSuanBaseLine.
                    dictBody["stt_rslt_no"] = param.ClrYbSerialNumber;
                    dictInput["data"] = dictBody;

                    YBException error = null;
                    string result = null; string funcName = "门诊结算试算撤销";
                    if ((error = GzOrgYbPlug.CallService(baseLineService.Context
                        , funcName, "2204"
                        , dictInput, ref result)) != null) throw error;
                }
            }

            // Both branches throw on failure, so reaching this line means the cancel call
            // succeeded.
            return true;
        }
        #endregion
    }
}
