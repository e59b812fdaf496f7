/*
 * Sends a discharge settlement, or a pre-settlement, to the medical insurance service and turns
 * the reply into a settlement object. For a final settlement with a positive personal cash amount,
 * it can run a second, out-of-province settlement and merge that result into the first. Each
 * request is an XML fragment placed into inputFormat, stored in astr_jysr_xml and sent through
 * CallSvr. The context entry "采集码" is shared state: it is read after the first call, used to undo
 * a failed second call, and written back afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Util;
using System.Runtime.CompilerServices;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    /// <summary>
    /// 贵州银海医保插件
    /// </summary>
    public sealed partial class GzWelriRenYbPlug : YBBase
    {
        /// <summary>
        /// Stops the JIT from inlining this method, so it always appears as its own frame in stack
        /// traces.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]//不内联
        public override YBZhuYuanJieSuan ChuYuanJieSuan(YBZhuYuanPatient patient, bool isYuJieSuan)
        {
            try
            {
                // Pre-settlement uses FSJS_YB06 and final settlement uses FSJS_YB02. The label
                // passed to CallSvr is chosen by the same flag.
                string svrUrl = isYuJieSuan ? "FSJS_YB06" : "FSJS_YB02";

                if (patient == null)
                {
                    // Because this is thrown inside the try, the generic catch at the end rethrows
                    // it as a YBException that carries context.
                    throw new Exception("调用出院结算接口时，患者实例不能为空！");
                }

                //调用出院结算
                var sb = new StringBuilder(500);
                sb.Append("<YLFWQH>").Append(patient.YiBaoId).Append("</YLFWQH>").AppendLine();
                sb.Append("<YYMC>").Append(patient.YiBaoPatientId).Append("</YYMC>").AppendLine();
                // The patient indexer reads named values, such as the card number, that are not
                // exposed as properties.
                sb.Append("<KH>").Append(patient["医保卡"]).Append("</KH>").AppendLine();
                sb.Append("<YLFUY>").Append(patient["医疗服务机构姓名"]).Append("</YLFUY>").AppendLine();
                sb.Append("<YLFWQYXLH>").Append(patient["医疗服务器硬件序列号"]).Append("</YLFWQYXLH>").AppendLine();
                sb.Append("<GRSCJE>").Append(patient.Cost).Append("</GRSCJE>").AppendLine();
                // A final settlement adds three empty doctor fields, the operator id and name from
                // the context input, and the two trace counts from the patient.
                if (!isYuJieSuan)
                {
                    //结算时xml将多出几个字段
                    sb.Append("<CC_YSDM>").Append("").Append("</CC_YSDM>").AppendLine();
                    sb.Append("<CC_YSXM>").Append("").Append("</CC_YSXM>").AppendLine();
                    sb.Append("<CC_SJ>").Append("").Append("</CC_SJ>").AppendLine();
                    sb.Append("<YYGH>").Append(context.GetInput(InputProperty.UserId)).Append("</YYGH>").AppendLine();
                    sb.Append("<YYQTFY>").Append(context.GetInput(InputProperty.UserName)).Append("</YYQTFY>").AppendLine();
                    sb.Append("<zzcsbzfdm_cost>").Append(patient.minpacunt_drug_trac_cnt).Append("</zzcsbzfdm_cost>").AppendLine();
                    sb.Append("<zychjzbzxh>").Append(patient.mcs_trac_cnt).Append("</zychjzbzxh>").AppendLine();
                }
                // FANGSHI is sent only when isNonlocal is set and the context has a "网报类型" entry.
                if (isNonlocal && context.ContainsKey("网报类型"))
                {
                    sb.Append("<FANGSHI>").Append(patient["住院方式"]).Append("</FANGSHI>").AppendLine();
                }
                // The fragment fills the single placeholder in inputFormat. The result is kept in
                // the field astr_jysr_xml.
                astr_jysr_xml = String.Format(inputFormat, sb.ToString());
                string output = "";
                YBException ex = null;
                // This is the collection code read before the first settlement call.
                var verifyCode = context["采集码"].ToString();
                // CallSvr returns its error instead of throwing and fills output by ref, so the
                // returned value is checked on the next line.
                ex = CallSvr(context, svrUrl, isYuJieSuan ? "住院预结算" : "出院自然结算", astr_jysr_xml, ref output, true);
                if (ex != null) throw ex;
                YBZhuYuanJieSuan js = GetZhuYuanJieSuan(output.ToString(), patient, isYuJieSuan);
                // A new list is started so that only entries from this settlement are collected.
                js.Jsxx01List = new List<YbZyJsxx01>();
                // This value is read after the first settlement call. It is later used both for
                // the undo and for the restore in finally.
                var verifyCode2 = context["采集码"].ToString();

                // The local entry is built here so the out-of-province branch can fill its Rc11 to
                // Rc17 fields before it is added at the end.
                var jsxx01 = YBCommUtil.GetZyJs01(ID.ToString(), js.YBPayType, js);
                #region  省外结算
                if (!isYuJieSuan && js.GeRenCash > 0)
                {
                    //判断医保数据是否是省外就诊的数据
                    string newCardNo = "";
                    // Any failure while fetching patients leaves newCardNo empty, and the
                    // out-of-province branch is then skipped without a message.
                    try
                    {
                        List<YBPatient> patients = GetPatients();
                        if (patients != null && patients.Count > 0 && patients[0] != null)
                        {
                            newCardNo = patients[0].RCArray[0];
                        }
                    }
                    catch
                    {
                        //do nothing
                    }
                    // The second settlement runs only if a card number was found and the user
                    // confirms the dialog. If the user declines, only the local result is kept.
                    if (!String.IsNullOrWhiteSpace(newCardNo) && WdWinUtils.WinConfirm("本次就诊存在省外就诊数据，建议使用中心医保卡号结算。\r\n\r\n    建议使用中心医保卡号结算而不使用本地医保卡号结算，是为了能看到本次就诊完整的省内和省外的详细结算报表。是否使用中心医保卡结算？", "温馨提示"))
                    {
                        try
                        {
                            astr_jysr_xml = null;
                            // The builder is reused. The second request sends values taken from
                            // the first result js.
                            sb.Clear();
                            sb.Append("<YYMC>").Append(newCardNo).Append("</YYMC>").AppendLine();
                            sb.Append("<ZHENDUAN_ICD10>").Append(patient.ChuYuanZhenDuan).Append("</ZHENDUAN_ICD10>").AppendLine();
                            sb.Append("<GRZIFEI>").Append(js.GeRenCash).Append("</GRZIFEI>").AppendLine();
                            sb.Append("<YLFUY>").Append("1").Append("</YLFUY>").AppendLine();
                            sb.Append("<CC_YSXM>").Append("").Append("</CC_YSXM>").AppendLine();
                            sb.Append("<CC_SJ>").Append("").Append("</CC_SJ>").AppendLine();
                            sb.Append("<YYGH>").Append(context.GetInput(InputProperty.UserId)).Append("</YYGH>").AppendLine();
                            sb.Append("<YYQTFY>").Append(context.GetInput(InputProperty.UserName)).Append("</YYQTFY>").AppendLine();
                            sb.Append("<YLJGBM>").Append(js.YiBaoId).Append("</YLJGBM>").AppendLine();
                            sb.Append("<YLCZY>").Append(js.JieSuanId).Append("</YLCZY>").AppendLine();
                            sb.Append("<SFZH>").Append(js.IDNo).Append("</SFZH>").AppendLine();
                            sb.Append("<YLFSFS>").Append(js.YBPayType).Append("</YLFSFS>").AppendLine();
                            sb.Append("<ZFEI>").Append(js.Cost).Append("</ZFEI>").AppendLine();
                            sb.Append("<JJZFFY>").Append(js.FundPaymentCost).Append("</JJZFFY>").AppendLine();
                            sb.Append("<YLYB_QFF>").Append(js.YBGeRenCost).Append("</YLYB_QFF>").AppendLine();
                            sb.Append("<YLYB_QHZF>").Append(js.GeRenCash).Append("</YLYB_QHZF>").AppendLine();
                            sb.Append("<YLYB_GRZHZF>").Append(js.Id).Append("</YLYB_GRZHZF>").AppendLine();
                            sb.Append("<YLYB_GRZHYE>").Append(js.Name).Append("</YLYB_GRZHYE>").AppendLine();
                            sb.Append("<YLYB_CSH_QDLX>").Append(patient["医保卡"]).Append("</YLYB_CSH_QDLX>").AppendLine();

                            astr_jysr_xml = String.Format(inputFormat, sb.ToString());
                            // output is overwritten by this call, so the first reply is no longer
                            // available after it.
                            ex = CallSvr(context, "FWJSR_YB007", "外地住院结算", astr_jysr_xml, ref output, false);
                            if (ex != null) throw ex;
                            var js2 = GetZhuYuanJieSuan(output.ToString(), patient, isYuJieSuan);
                            js2.InsureType = "2";//这里标识是省外就诊

                            jsxx01.Rc11 = js2.YiBaoId;
                            // These fields record the out-of-province result on the local entry,
                            // so both settlements can be traced from one record.
                            jsxx01.Rc12 = js2.RCArray[6];
                            jsxx01.Rc13 = "1";
                            jsxx01.Rc14 = js2.JieSuanId;
                            jsxx01.Rc15 = js2.InsureType;
                            jsxx01.Rc16 = js2.Id;
                            jsxx01.Rc17 = "2"; //这里标识是省外就诊

                            // The merge adds the out-of-province YBTotalPay and YBGeRenCost to the
                            // local totals but replaces GeRenCash. For example, a local 300 plus 120
                            // gives YBGeRenCost 420.
                            js.YBTotalPay += js2.YBTotalPay;
                            js.YBGeRenCost = js.YBGeRenCost + js2.YBGeRenCost;
                            js.GeRenCash = js2.GeRenCash;

                            // A second entry is built from js2 with pay type "1" and is added
                            // before the local entry.
                            var jsxx01_2 = YBCommUtil.GetZyJs01(ID.ToString(), "1", js2);
                            js.Jsxx01List.Add(jsxx01_2);
                        }
                        catch (YBException exx)
                        {
                            // Only a YBException triggers the undo of the first settlement before
                            // it is rethrown. Other exceptions pass through finally to the outer
                            // catch without an undo.
                            JieSuanUndo(verifyCode2);
                            throw exx;
                        }
                        finally
                        {
                            // This runs on success and on failure. It writes back the value read
                            // after the first service call, the same one used for the undo.
                            context["采集码"] = verifyCode2;//恢复外地结算之前的采集码，否则回医保后退费
                        }
                    }
                }
                #endregion
                // The local entry always goes last. With an out-of-province settlement the list
                // holds two entries, otherwise one.
                js.Jsxx01List.Add(jsxx01);

                // The IsUseGeRen input is copied to the output so callers can read it from the
                // result side.
                context.SetOutput(OutputProperty.IsUseGeRen, context.GetInput(InputProperty.IsUseGeRen));
                // The status moves to ChuYuanJieSuan only on this success path, including after a
                // pre-settlement.
                context.YBStatus = YBStatus.ChuYuanJieSuan;
                return js;
            }
            catch (YBException)
            {
                // Errors that are already YBException are passed on unchanged.
                throw;
            }
            catch (Exception ex)
            {
                // Any other error is stored in context.Exception and rethrown as a YBException
                // with the same message.
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }
    }
}
