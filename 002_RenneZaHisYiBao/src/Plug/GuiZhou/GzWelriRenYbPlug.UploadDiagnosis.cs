/*
 * Implements this plug's overrides for reversing charges, printing the settlement, gating
 * commands, choosing displayed properties and uploading discharge diagnoses on top of YBBase.
 * Request-building methods append tag pairs into a StringBuilder and wrap the fragment with the
 * shared inputFormat. They store the result in the shared astr_jysr_xml field and pass it to
 * CallSvr with a transaction code, throwing any YBException it returns. MenZhenJieSuanConfirm
 * instead calls 收费撤销 on Com_yhYBClass through dynamic dispatch and reads the shared aint_appcode
 * and astr_appmsg fields that the call fills by reference. Failures surface as YBException, and
 * other exceptions are recorded on context.Exception before being wrapped.
 */
using Newtonsoft.Json;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;

using RenneZa.His.Common;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Fragments;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Plug.GuiZhou.Fragments;
using RenneZa.His.YiBao.Service;
using RenneZa.His.YiBao.Util;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public sealed partial class GzWelriRenYbPlug : YBBase
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void MenZhenJieSuanConfirm(YBMenZhenPatient patient, YBMenZhenJieSuan jieSuanInfo)
        {
            // Both keys must be non-blank for the first 收费撤销 call to run; a missing or null value
            // becomes an empty string, and that call is skipped.
            string ybklsh = context["YBKLSH"]?.ToString() ?? "";
            string yljgbh = context["YljgBH"]?.ToString() ?? "";

            StringBuilder sb = new StringBuilder();
            StringBuilder logger = new StringBuilder();

            if (!string.IsNullOrWhiteSpace(ybklsh) && !string.IsNullOrWhiteSpace(yljgbh))
            {
                ((dynamic)Com_yhYBClass).收费撤销(ybklsh, yljgbh, ref aint_appcode, ref astr_appmsg);

                sb.AppendLine("AppCode:").AppendLine(aint_appcode.ToString());
                sb.AppendLine("AppMsg:").AppendLine(astr_appmsg.ToString());

                YBLogger.Log(ID, "收费取消", logger.ToString(), sb.ToString());

                // A null or negative code counts as failure. The throw leaves the method, so the
                // JiuyiID reversal below never runs after a failed first call; IsCancel is set
                // false on the exception.
                if (aint_appcode == null || int.Parse(aint_appcode?.ToString() ?? "") < 0)
                {
                    throw new YBException(astr_appmsg.ToString(), context)
                    {
                        IsCancel = false
                    };
                }
            }

            // This second reversal runs whether or not the first one was attempted, using JiuyiID
            // and Yiliaojgid taken from context.
            string jiuyi = context["JiuyiID"].ToString();
            string yiliaojg = context["Yiliaojgid"].ToString();

            // Fresh builders keep this log entry separate from the first call's request and
            // response text.
            logger = new StringBuilder();
            logger.AppendLine("jiuyi:").AppendLine(jiuyi);
            logger.AppendLine("yiliaojg:").AppendLine(yiliaojg);

            ((dynamic)Com_yhYBClass).收费撤销(jiuyi, yiliaojg, ref aint_appcode, ref astr_appmsg);

            sb = new StringBuilder();
            sb.AppendLine("AppCode:").AppendLine(aint_appcode.ToString());
            sb.AppendLine("AppMsg:").AppendLine(astr_appmsg.ToString());

            YBLogger.Log(ID, "收费撤销", logger.ToString(), sb.ToString());

            // Same rule as above: code -1 throws with astr_appmsg as the message, and code 0 lets
            // the method return normally.
            if (aint_appcode == null || int.Parse(aint_appcode?.ToString() ?? "") < 0)
            {
                throw new YBException(astr_appmsg.ToString(), context)
                {
                    IsCancel = false
                };
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void PrintJieSuanDan(YBMenZhenPatient patient)
        {
            try
            {
                if (patient == null)
                {
                    throw new System.Exception("没有患者数据");
                }

                var input = context.Input;
                StringBuilder requestBuilder = new StringBuilder(500);
                requestBuilder.Append("<djid>").Append(patient.YiBaoDjId).Append("</djid>\r\n");
                requestBuilder.Append("<yljgbh>").Append(patient.YBCenterCode).Append("</yljgbh>\r\n");
                requestBuilder.Append("<yljglb>").Append(patient.YBPayType).Append("</yljglb>\r\n");
                // JDDJFS is always sent as an empty element.
                requestBuilder.Append("<JDDJFS>").Append("").Append("</JDDJFS>\r\n");
                requestBuilder.Append("<JsId>").Append(patient.YBJieSuanId).Append("</JsId>\r\n");
                requestBuilder.Append("<insutype>").Append(patient.InsureType).Append("</insutype>\r\n");
                // Yilbz is added only when isNonlocal is set and context holds REG_ID; here it
                // repeats YBPayType, the value already sent in yljglb.
                if (isNonlocal && context.ContainsKey("REG_ID"))
                {
                    requestBuilder.Append("<Yilbz>").Append(patient.YBPayType).Append("</Yilbz>\r\n");
                }
                // The fragment fills inputFormat's placeholder and is kept in the shared
                // astr_jysr_xml field before CallSvr receives it with transaction code 1206.
                astr_jysr_xml = string.Format(inputFormat, requestBuilder.ToString());
                string output = string.Empty;
                // CallSvr reports failure by returning a YBException rather than throwing, so it
                // is thrown here; output is not read afterward.
                YBException ex = CallSvr(context, "1206", "结算取消", astr_jysr_xml, ref output, false);
                if (ex != null)
                {
                    throw ex;
                }
            }
            catch (YBException ybe)
            {
                // YBExceptions, including the one returned by CallSvr, pass through without being
                // wrapped again.
                throw ybe;
            }
            catch (System.Exception e)
            {
                // Other errors, such as the null-patient check above, are stored on context and
                // rewrapped with the 撤销结算失败 prefix before their message.
                context.Exception = e;
                throw new YBException("撤销结算失败：" + e.Message, context);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool StaticCheckCommandEnable(YBCommand command, object data)
        {
            // Only YBZhuYuanPatient data can enable a command; any other data, including null,
            // falls through to false.
            if (data is YBZhuYuanPatient patient)
            {
                // 已上传费用查看 is enabled regardless of settlement state.
                if (command == YBCommand.已上传费用查看)
                {
                    return true;
                }

                // Once the patient is settled, only 打印结算单, 出院诊断上传 and 医保强制转自费 stay enabled; an
                // unsettled patient defers to the base rules.
                if (patient.IsJieSuaned)
                {
                    if (command == YBCommand.打印结算单
                        || command == YBCommand.出院诊断上传
                        || command == YBCommand.医保强制转自费)
                    {
                        return true;
                    }

                    return false;
                }
                else
                {
                    return base.StaticCheckCommandEnable(command, data);
                }
            }

            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override List<YBProperty> BuildShowProperties(List<YBProperty> showProperties, bool isCreateOnNotExists = false)
        {
            // Duplicate codes keep the last entry, so ToDictionary does not fail on repeated keys;
            // for example, A(v1), B, A(v2) leaves A(v2) and B.
            var map = showProperties.GroupBy(p => p.Code)
                .Select(g => g.Last())
                .ToList()
                .ToDictionary(p => p.Code, p => p);
            var result = new List<YBProperty>();
            // Output order and membership follow ShowFieldMap, and codes absent from it are
            // dropped. With map keys A and C, the example above yields A(v2), then C only when
            // isCreateOnNotExists is true.
            foreach (var field in ShowFieldMap)
            {
                YBProperty tmpProperty = null;
                if (map.ContainsKey(field.Key))
                {
                    tmpProperty = map[field.Key];
                }
                else if (isCreateOnNotExists)
                {
                    // Created placeholders take their display name from ShowFieldMap and an empty
                    // Value.
                    tmpProperty = new YBProperty
                    {
                        Code = field.Key,
                        ShowName = field.Value,
                        Value = ""
                    };
                }
                if (tmpProperty != null)
                {
                    result.Add(tmpProperty);
                }
            }
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override YBContextPanel BuildContextPanel(object data = null)
        {
            // A new panel is returned on each call, and data is ignored.
            return new GzWelriRenParamsPanel();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void UploadDiagnosis(YBZhuYuanPatient patient)
        {
            try
            {
                // A null patient raises a plain Exception, which the outer catch wraps into a
                // YBException carrying the same message.
                if (patient == null)
                {
                    throw new System.Exception("没有患者数据");
                }
                // Diagnosis upload requires a settled patient; this YBException passes through the
                // first catch unchanged.
                if (!patient.IsJieSuaned)
                {
                    throw new YBException("患者没有结算，禁止进行出院登记", context);
                }
                var input = context.Input;
                StringBuilder requestBuilder = new StringBuilder(500);
                requestBuilder.Append("<djid>").Append(patient.YiBaoId).Append("</djid>\r\n");
                requestBuilder.Append("<yhpatntid>").Append(patient.YiBaoPatientId).Append("</yhpatntid>\r\n");
                requestBuilder.Append("<zyh>").Append(patient.ZhuYuanNo).Append("</zyh>\r\n");
                // YljgBH, InsureType and, below, YLBH come from the patient's indexer rather than
                // from typed properties.
                requestBuilder.Append("<yljgbh>").Append(patient["YljgBH"]).Append("</yljgbh>\r\n");
                requestBuilder.Append("<yljglb>").Append(patient.YiLiaoType).Append("</yljglb>\r\n");
                requestBuilder.Append("<insutype>").Append(patient["InsureType"]).Append("</insutype>\r\n");
                // The four date elements are always sent empty.
                requestBuilder.Append("<cyqdate>").Append("").Append("</cyqdate>\r\n");
                requestBuilder.Append("<jfcyqzddate>").Append("").Append("</jfcyqzddate>\r\n");
                requestBuilder.Append("<rianbegdat>").Append("").Append("</rianbegdat>\r\n");
                requestBuilder.Append("<rianenddate>").Append("").Append("</rianenddate>\r\n");
                requestBuilder.Append("<cyzh>").Append(patient.ChuYuanZhenDuanCode).Append("</cyzh>\r\n");
                if (isNonlocal && context.ContainsKey("REG_ID"))
                {
                    requestBuilder.Append("<Yilbz>").Append(patient["YLBH"]).Append("</Yilbz>\r\n");
                }
                // Each diagnosis becomes one dtl element; a null DiagnosisList still sends an
                // empty zdlist element.
                requestBuilder.Append("<zdlist>");
                // zdlb is 01 only when MaindiagFlag equals the string "1", otherwise 02. zdxh is
                // left empty, and the same Date fills both zdpbrq and zdpdrq as eight digits in
                // yyyyMMdd form.
                patient.DiagnosisList?.ForEach(d => requestBuilder.Append("<dtl><zdlb>")
                .Append("1".Equals(d.MaindiagFlag) ? "01" : "02")
                .Append("</zdlb><zdxh>").Append("</zdxh><cyzdxmbm>").Append(d.ICDCode)
                .Append("</cyzdxmbm><cyzdxmmc>").Append(d.Name)
                .Append("</cyzdxmmc><zdpbrq>").Append(d.Date.ToString("yyyyMMdd"))
                .Append("</zdpbrq><zdpdrq>").Append(d.Date.ToString("yyyyMMdd"))
                .Append("</zdpdrq><zdysbm>").Append(d.Doctor).Append("</zdysbm><zdysxm>")
                .Append(d.Operator).Append("</zdysxm></dtl>"));
                requestBuilder.Append("</zdlist>");
                astr_jysr_xml = string.Format(inputFormat, requestBuilder.ToString());
                string output = string.Empty;
                YBException ex = null;
                // Transaction code 1211 carries the upload, and a returned YBException is thrown
                // as is.
                ex = CallSvr(context, "1211", "出院诊断上传", astr_jysr_xml, ref output, false);
                if (ex != null)
                {
                    throw ex;
                }
            }
            catch (YBException)
            {
                throw;
            }
            catch (System.Exception e)
            {
                // The original exception is kept on context, and its message is reused unchanged
                // for the wrapping YBException.
                context.Exception = e;
                throw new YBException(e.Message, context);
            }
        }
    }
}
