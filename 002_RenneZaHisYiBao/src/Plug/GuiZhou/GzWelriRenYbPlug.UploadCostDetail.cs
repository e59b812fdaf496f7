/*
 * Discharges an inpatient and uploads inpatient cost details to the insurance service. Both
 * service methods check their input, build an XML fragment in a StringBuilder, place it in the
 * shared inputFormat template, keep the result in the shared field astr_jysr_xml, and send it
 * through CallSvr with a transaction code. Any YBException that CallSvr returns is thrown as is.
 * Other errors are stored on context.Exception and rethrown as YBException, so callers only ever
 * see one exception type. After a successful call, ChuYuan records the discharge state on context.
 * UploadCostDetail instead turns the response's COST_LIST into uploaded items, matched back to the
 * local cost lines by serial number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using RenneZa.Common.Util;
using RenneZa.His.Models;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Fragments;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using System.IO;
using System.Xml.Linq;
using RenneZa.His.Common;
using System.Windows.Forms;
using NPOI.SS.Formula.Functions;
using RenneZa.Common.Fragments;
using System.Windows.Documents;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public sealed partial class GzWelriRenYbPlug : YBBase
    {
        //<summary>
        //出院
        //</summary>
        //<param name="patient"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void ChuYuan(YBZhuYuanPatient patient) {
            try {
                if (patient == null) {
                    throw new Exception("出院时没有指定要处理的病人。");
                }

                // This runs before the discharge-type dialog, so it has already happened even if
                // the user then cancels.
                EditZhuYuanPatientInfo(patient);

                // The dialog lists the options from ChuYuanTypeMap and starts with BuNingChuYuan
                // selected, so simply confirming sends that type.
                var model = new ChuYuanTypeFgm {
                    Model = {
                        ChuYuanTypeMap = ChuYuanTypeMap,
                        ChuYuanType = ChuYuanTypeConst.BuNingChuYuan
                }
            };

                // ShowDialog returns a nullable bool, and only true continues. False or null
                // (window closed) becomes a cancel-flagged YBException, which the YBException
                // catch below passes on unchanged.
                if (new FragmentDialogWindow(model) { }.ShowDialog() != true) {
                    throw new YBException("已取消出院。", context) { IsCancel = true };
                }

                // The chosen code is sent as CYYS and, after success, also published as the
                // ChuYuanType output.
                string sCYFSLX = model.Model.ChuYuanType;

                var input = context.Input;

                var requestBuilder = new StringBuilder(500);


                // The extra YLLB element is added only when the isNonlocal flag is set and the
                // context holds the key. Its value is read from the patient with the same key, not
                // from the context.
                if (isNonlocal && context.ContainsKey(YBContext.Key_IsNonlocal)) {
                    requestBuilder.Append("				<YLLB>").Append(patient[YBContext.Key_IsNonlocal]).Append("</YLLB>").AppendLine();
                }
                //住院号
                requestBuilder.Append("               <KH>").Append(patient.YiBaoId).Append("</KH>").AppendLine();

                //医保人员住院ID
                requestBuilder.Append("               <AAC001>").Append(patient.YiBaoPatientId).Append("</AAC001>").AppendLine();

                //医疗类别
                requestBuilder.Append("               <YLLB>").Append(patient.YiLiaoType).Append("</YLLB>").AppendLine();
                //出院原因
                requestBuilder.Append("				<CYYS>").Append(sCYFSLX).Append("</CYYS>").AppendLine();

                //出院科别（医院）
                requestBuilder.Append("				<CYKB_YY>").Append(patient.ChuYuanDate).Append("</CYKB_YY>").AppendLine();

                //患者本次住院期间转院信息
                requestBuilder.Append("				<ZYYY>").Append(patient.ChuYuanZhenDuan).Append("</ZYYY>").AppendLine();
                //入院科室名称
                requestBuilder.Append("               <MBTH>").Append(patient.RuYuanKeShiName).Append("</MBTH>").AppendLine();
                //床位号
                requestBuilder.Append("               <QSSJ>").Append(patient.BedNo).Append("</QSSJ>").AppendLine();

                // The operator name and operation date come from the context input, not from the
                // patient.
                requestBuilder.Append("               <CZRY>").Append(context.GetInput(InputProperty.UserName)).Append("</CZRY>").AppendLine();

                //操作时间
                requestBuilder.Append("               <SBRQ>").Append(context.GetInput(InputProperty.OptDate)).Append("</SBRQ>").AppendLine();

                //科室ID
                requestBuilder.Append("				<KSID>").Append(patient[YBContext.Key_CYKSBM]).Append("</KSID>").AppendLine();

                requestBuilder.Append("				<CYZDYQM>").Append(patient.ChuYuanZhenDuanCode).Append("</CYZDYQM>").AppendLine();
                //身份证
                requestBuilder.Append("               <GMSFHM>").Append(patient[YBContext.Key_SFZHM]).Append("</GMSFHM>").AppendLine();

                //出院诊断列表
                requestBuilder.Append("				<CURDISSUBTHISDISINFO_LIST>").AppendLine();
                // With no diagnoses, one row holding an empty ZDZD_DICTID is still sent, so the
                // list element always has a row. Every diagnosis row is sent with SORT_ID 1.
                if (patient.DiagnosisList != null && patient.DiagnosisList.Count > 0) {
                    patient.DiagnosisList.ForEach(d => {
                        requestBuilder.Append("				    <CURDISSUBTHISDISINFO_ROW>").AppendLine();
                        //诊断类型//1出院 2门诊 3门特
                        requestBuilder.Append("                     <ZDLX>").Append(d.Type).Append("</ZDLX>").AppendLine();
                        //诊断字典
                        requestBuilder.Append("                     <ZDZD_DICTID>").Append(d.ICDCode).Append("</ZDZD_DICTID>").AppendLine();
                        //诊断排序
                        requestBuilder.Append("                     <SORT_ID>1</SORT_ID>").AppendLine();
                        requestBuilder.Append("				    </CURDISSUBTHISDISINFO_ROW>").AppendLine();
                    });
                } else {
                    requestBuilder.Append("				    <CURDISSUBTHISDISINFO_ROW>").AppendLine();
                    requestBuilder.Append("                     <ZDZD_DICTID>").Append("").Append("</ZDZD_DICTID>").AppendLine();
                    requestBuilder.Append("				    </CURDISSUBTHISDISINFO_ROW>").AppendLine();
                }
                requestBuilder.Append("				</CURDISSUBTHISDISINFO_LIST>").AppendLine();

                requestBuilder.Append("				<THISSEPERATEINFO_LIST>").AppendLine();
                // Surgeries follow the same pattern: with none, a single row carries only the
                // empty date fields. Each surgery row always has empty YRKSRQ and YRJSRQ.
                if (patient.SurgerysList != null && patient.SurgerysList.Count > 0) {
                    patient.SurgerysList.ForEach(d => {
                        requestBuilder.Append("				    <THISSEPERATEINFO_ROW>").AppendLine();
                        //手术操作代码
                        requestBuilder.Append("                     <BY_MAIN5>").Append(d.Code).Append("</BY_MAIN5>").AppendLine();
                        requestBuilder.Append("                     <YRKSRQ>").Append("").Append("</YRKSRQ>").AppendLine();
                        requestBuilder.Append("                     <YRJSRQ>").Append("").Append("</YRJSRQ>").AppendLine();
                        requestBuilder.Append("				    </THISSEPERATEINFO_ROW>").AppendLine();
                    });
                } else {
                    requestBuilder.Append("				    <THISSEPERATEINFO_ROW>").AppendLine();
                    requestBuilder.Append("                     <YRKSRQ>").Append("").Append("</YRKSRQ>").AppendLine();
                    requestBuilder.Append("                     <YRJSRQ>").Append("").Append("</YRJSRQ>").AppendLine();
                    requestBuilder.Append("				    </THISSEPERATEINFO_ROW>").AppendLine();
                }
                requestBuilder.Append("				</THISSEPERATEINFO_LIST>").AppendLine();

                // The fragment fills the template's placeholder. The shared field is overwritten
                // by each request this class builds.
                astr_jysr_xml = string.Format(inputFormat, requestBuilder.ToString());

                string result = "";

                YBException exception = null;

                // Transaction INPT_ENDINVEST, version 1.0. A non-null return means the call
                // failed.
                exception = CallSvr(context, "INPT_ENDINVEST", "1.0", astr_jysr_xml, ref result);
                if (exception != null)
                {
                    throw exception;
                }

                // Status and output are set only after a successful call, so a failure or cancel
                // leaves them as they were.
                context.YBStatus = YBStatus.ChuYuan;
                context.SetOutput(OutputProperty.ChuYuanType, sCYFSLX);
            } catch (YBException) {
                throw;
            } catch (Exception ex) {
                // The original exception is kept on the context, while the rethrown YBException
                // carries only its message.
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override List<YBUploadedCostDetailItem> UploadCostDetail(YBZhuYuanPatient zySick, List<YBZhuYuanCostDetailItem> detailList)
        {
            try
            {
                var inputs = context.Input;

                var sbZdbm = new StringBuilder();

                // Null and empty lists are both rejected before any validation or request
                // building.
                if (detailList == null || detailList.Count == 0) {
                    throw new Exception("病人没有费用数据。");
                }

                // 检查空目录
                var catgKong = detailList.FindAll(d => string.IsNullOrWhiteSpace(d.YBItemCode));
                if (catgKong.Count > 0) {
                    var msg = $"以下目录没有医保代码，无法上传到医保端，请核对贵州银海的医保端目录与本地的目录是否匹配。{Environment.NewLine}";
                    catgKong.ForEach(c => msg += Environment.NewLine + $"名称：{c.HisItemName}，编号：{c.HisItemCode}");
                    throw new Exception(msg);
                }

                // 超出限价的
                var catgBignum = detailList.FindAll(d => d.UnitPrice > d.YBItemLimitPrice
                    && !YBConst.YBCatgXY.Equals(d.YBItemCategory) && !YBConst.YBCatgZY.Equals(d.YBItemCategory));
                if (catgBignum.Count > 0) {
                    var msg = $"以下目录超过医保端限价，药品/材料请联系医保，服务设施不检查才能正常上传。{Environment.NewLine}";
                    catgBignum.ForEach(c => msg += Environment.NewLine + $"名称：{c.HisItemName}，编号：{c.HisItemCode}");
                    throw new Exception(msg);
                }

                //2.2 出入院编号
                string yiBaoId = zySick[YBContext.Key_ZhuYuanNo]?.ToString() ?? "";
                if (String.IsNullOrEmpty(yiBaoId)) {
                    throw new Exception("病人住院号不能为空！");
                }

                var requestBuilder = new StringBuilder(500);

                requestBuilder.Append("                <!--住院编码-->").Append(zySick.YiBaoId).Append("</KH>").AppendLine();
                requestBuilder.Append("                <!--医疗类别-->").Append(zySick.YiLiaoType).Append("</AAC021>").AppendLine();
                requestBuilder.Append("                <!--申报人员-->").Append(zySick[YBContext.Key_OptId]).Append("</SPEOPT>").AppendLine();
                requestBuilder.Append("                <!--医保人员编码-->").Append(zySick.YiBaoPatientId).Append("</AAC001>").AppendLine();
                requestBuilder.Append("                <!--医保就诊ID-->").Append(yiBaoId).Append("</AKC190>").AppendLine();

                if (isNonlocal && context.ContainsKey(YBContext.Key_IsNonlocal)) {
                    requestBuilder.Append("				<YLLB>").Append(zySick[YBContext.Key_IsNonlocal]).Append("</YLLB>").AppendLine();
                }

                // Lines that share both the local name and the insurance code fall into one group.
                // For example, three lines for the same item with the same code produce a single
                // group.
                var liX = detailList.GroupBy(x => new { 
                    Name = x.HisItemName,
                    Code = x.YBItemCode 
                });

                if (liX.ToList().Count == 0) {
                    throw new Exception("没有需要上传的费用！");
                }

                requestBuilder.Append("                <DOCOST_LIST>").AppendLine();

                // One DOCOST_ROW is written for each group, not for each cost line.
                liX.ToList().ForEach(w =>
                {
                    requestBuilder.Append("                    <DOCOST_ROW>").AppendLine();
                    requestBuilder.Append("                        <FIXMEDINS_BILLCODE>").Append(w.ToString()).Append("</FIXMEDINS_BILLCODE>").AppendLine();
                    requestBuilder.Append("                    </DOCOST_ROW>").AppendLine();
                });

                requestBuilder.Append("                </DOCOST_LIST>").AppendLine();


                astr_jysr_xml = string.Format(inputFormat, requestBuilder.ToString());

                string sOutput = "";


                YBException exception = null;

                // Transaction INPT_DOCOST, version 1.0. The response text goes into sOutput.
                exception = CallSvr(context, "INPT_DOCOST", "1.0", astr_jysr_xml, ref sOutput);
                if (exception != null)
                {
                    throw exception;
                }

                List<YBUploadedCostDetailItem> detailListYBResponse = new List<YBUploadedCostDetailItem>();

                // The response must be XML with a COST_LIST child. A parse error, or a missing
                // COST_LIST, throws and is wrapped as YBException below.
                var lx = XElement.Parse(sOutput.ToString());
                foreach (var xeleRow in lx.Element("COST_LIST").Elements()) {
                    //超限价药品的不返回
                    if ("0".Equals(xeleRow.Element("XZBZ")?.Value)) {
                        continue;
                    }
                    YBUploadedCostDetailItem detail = new YBUploadedCostDetailItem();

                    detail[YBConst.Key_ItemName] = xeleRow.Element("XMMC")?.Value ?? "";
                    detail[YBConst.Key_ItemCode] = xeleRow.Element("OWN_PAY_RATIO")?.Value ?? "";
                    detail[YBConst.Key_ItemSpec] = xeleRow.Element("FIXMEDINS_CODG")?.Value ?? "";
                    detail[YBConst.Key_Unit] = xeleRow.Element("ITM_UNPRC")?.Value ?? "";
                    detail[YBConst.Key_Price] = xeleRow.Element("SELFPAY_PAY_RATIO")?.Value ?? "";

                    // The first local line whose ItemSerialNumber equals the row's COST_ID is
                    // used. When none matches, the local-derived fields below are empty strings.
                    // This read has no null guard, so a row without COST_ID throws.
                    var detailLocal = detailList.Find(d => d.ItemSerialNumber == xeleRow.Element("COST_ID").Value);

                    detail[YBConst.Key_OwnPrice] = xeleRow.Element("COST_ID")?.Value ?? "";
                    // The total is computed by NumberUtil.GetTotalAmount from the local unit price
                    // and quantity, not taken from the response.
                    detail[YBConst.Key_OwnCost] = detailLocal == null ? "" : NumberUtil.GetTotalAmount(detailLocal.UnitPrice, detailLocal.Quantity).ToString();
                    detail[YBConst.Key_Amount] = detailLocal == null ? "" : detailLocal.Quantity.ToString();
                    // This replaces the Key_Unit value read from ITM_UNPRC with the local unit
                    // price, or with an empty string when no local line matched.
                    detail[YBConst.Key_Unit] = detailLocal == null ? "" : detailLocal.UnitPrice.ToString();
                    detail[YBConst.Key_LimitPriceItem] = "1";
                    detail[YBConst.Key_TotalCost] = xeleRow.Element("SELFPAY_PAY_RATIO")?.Value ?? "";
                    detail[YBConst.Key_DocName] = xeleRow.Element("COST_ID")?.Value ?? "";
                    detail[YBConst.Key_DocTime] = xeleRow.Element("OWN_PAY_RATIO")?.Value ?? "";
                    detail[YBConst.Key_Area] = "";

                    detail[YBConst.Key_PlaceOrigin] = "";
                    detail[YBConst.Key_BedNo] = "";
                    detail[YBConst.Key_PerformOffice] = "";
                    detail[YBConst.Key_ApplyOffice] = "";
                    detail[YBConst.Key_RecipeId] = "";
                    detail[YBConst.Key_Approve] = "";
                    detail[YBConst.Key_ItemType] = "1";
                    detail[YBConst.Key_DrugSpec] = "";
                    detail[YBConst.Key_TCMMedicationSign] = "";
                    detail[YBConst.Key_DrugPackagingSpec] = "";
                    detail[YBConst.Key_StandardProductionUnit] = "";
                    // The level and insurance code come from the matched local line, falling back
                    // to empty strings.
                    detail.YBItemLevel = detailLocal?.YBItemLevel ?? "";
                    detail.YBItemCode = detailLocal?.YBItemCode ?? "";
                    // This read has no null guard, unlike the XZBZ check above, so a row lacking
                    // XZBZ throws here and the whole upload fails.
                    detail.YBRequestResult = xeleRow.Element("XZBZ").Value;
                    detail.YBCostId = xeleRow.Element("COST_ID")?.Value ?? "";

                    detailListYBResponse.Add(detail);
                }
                
                // Only the kept rows are returned, in response order. The list is empty if every
                // row was flagged "0".
                return detailListYBResponse;
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception ex)
            {
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int GetUploadCostDetailNumber() {
            // The relative path resolves against the process's current working directory.
            var path = "单次上传明细条数.txt";
            // int.TryParse allows leading and trailing whitespace, so a file containing "100" plus
            // a newline yields 100. Zero and negative numbers are accepted as they are. An alert
            // is shown on every call that reads a valid number.
            if (File.Exists(path) && int.TryParse(File.ReadAllText(path), out int num)) {
                RenneZa.His.Common.WdWinUtils.Alert("单次上传明细条数设置为：" + num.ToString(), "温馨提示");
                return num;
            }
            // The batch size defaults to 50 when the file is missing or does not hold an integer.
            return 50;
        }
    }
}
