/*
 * Queries the medical-insurance service for settled patients in a date range and undoes one
 * patient's settlement. PatientJieSuanQuery builds a key/value request, calls transaction 100045
 * through CallSvr, and gets back a temp file path where tab-separated rows were written. It reads
 * that file into patient objects, filters them by outpatient/inpatient kind, and returns them with
 * a column-label dictionary. JieSuanUndo takes the patient previously stored in context and sends
 * it to the outpatient or inpatient refund path, based on its YiLiaoType.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.Text;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public sealed partial class GzWelriRenYbPlug : YBBase
    {
        /// <summary>
        /// 查询出院的病人
        /// </summary>
        /// <param name="query"></param>
        /// <returns></returns>
        public override YBZhuYuanPatientQueryResult PatientJieSuanQuery(YBZhuYuanPatientQueryParams query)
        {
            try
            {
                // Holds the collected patient list; its FilterPatientsByKeyLoose method is handed
                // back as the result's filter callback.
                PatientQueryState a = new PatientQueryState();
                // The service is told to write its output to this path (the 输出位置 entry), and the
                // same path is read back after the call.
                var tmpfile = Path.GetTempFileName();
                var sb = new StringBuilder(500);
                // The 异地类型 entry is only sent for non-local patients with $IsMenZhen set. Only a
                // value equal to the string "1" selects 门诊; any other value, including a
                // non-string 1, selects 住院.
                if (isNonlocal && context.ContainsKey("$IsMenZhen"))
                {
                    string type = object.Equals(context["$IsMenZhen"], "1") ? "门诊" : "住院";
                    sb.Append("异地类型:").Append(type).Append(",").AppendLine();
                }
                sb.Append("医院编码:").Append(((RenneZa.His.Common.His)RenneZa.His.Common.His.his).YBHospitalCode).Append(",").AppendLine();
                sb.Append("起始日期:").Append(query.Begin.ToString("yyyy-MM-dd")).Append(",").AppendLine();
                sb.Append("截至日期:").Append(query.End.ToString("yyyy-MM-dd")).Append(",").AppendLine();
                sb.Append("输出位置:").Append(tmpfile).Append(",").AppendLine();

                // The request goes into the shared astr_jysr_xml field rather than a local, so
                // other members can read the last request sent.
                astr_jysr_xml = string.Format(inputFormat, sb.ToString());

                string astr_jysc_xml = "";
                YBException E = null;
                // CallSvr returns its failure as an exception object instead of throwing it, so
                // the check on the next line is what stops processing when the service reports an
                // error.
                E = CallSvr(context, "往来账统计", "100045", astr_jysr_xml, ref astr_jysc_xml, false);
                if (E != null) throw E;

                // Insertion order matters: the Nth entry is read from the Nth tab-separated column
                // of each output row.
                var showFields = new Dictionary<string, string>() {
                    { "YILIAO_PATNO", "医疗机构病历号" },
                    { "PATIENT_NAME", "姓名" },
                    { "INSURE_TYPE", "险种" },
                    { "PATIENT_BORN", "出生日期" },
                    { "PATIENT_UPDATE", "上次住院日期" },
                    { "PATIENT_CARD", "身份证号码" },
                    { "PATIENT_INFO", "个人信息流水号" },
                    { "JOB_TITLE", "职务" },
                    { "DWBH", "单位代码" },
                    { "DWMC", "单位名称" },
                    { "NATION", "民族" },
                    { "YILIAO_TYPE", "就医类别" },
                    { "BUSI_AD", "经办人" },
                    { "BUSI_DATE", "经办日期" },
                    { "BUSI_TIME", "经办时间" },
                    { "BUSI_NO", "经办流水号" },
                    { "RECKON_NO", "结算流水号" },
                    { "CALL_AD", "操作员" },
                    { "CALL_DATE", "操作日期" },
                    { "CALL_TIME", "操作时间" },
                    { "CASHIER_AD", "收费员" },
                    { "BALANCE_DATE", "收费日期" },
                    { "BALANCE_TIME", "收费时间" },
                    { "CASH_NO", "收费流水号" },
                    { "CLIN_SETL_SCOD", "医院结算人次" },
                    { "DIAG_DSCA", "诊断说明" },
                    { "BED_NO", "床位好" },
                    { "DIAG_NO", "病区代码" },
                    { "CUR_DATE", "入科时间" },
                    { "IN_TIME", "入院时间" },
                    { "SETL_TIME", "结算时间" },
                    { "ILL_DATE", "上一年结算时间" },
                    { "ILL_TIME", "提取金额" }
                };

                // The file's encoding name comes from the string table.
                var lines = File.ReadAllLines(tmpfile, Encoding.GetEncoding(StringTable.StringLookup.Lookup(226316)));
                int index = 0;
                object value = null;
                var filedict = new Dictionary<string, string>();
                a.patients = new List<YBZhuYuanPatientQueryPatient>();
                foreach (var line in lines)
                {
                    var cols = line.Split('\t');
                    if (cols.Length >= 30)
                    {
                        index = 0;
                        IDictionary<string, object> fobj = new ExpandoObject();
                        foreach (var pair in showFields)
                        {
                            value = index < cols.Length ? cols[index] : "";
                            var k = pair.Key;
                            fobj[k] = value;
                            // For each field, a prefixed key in FieldValueMap is checked first,
                            // then the bare key. When either map exists, the raw value stays under
                            // k and the translated value goes under k plus a suffix. A value with
                            // no entry in the map is copied unchanged. The column label is then
                            // registered under the suffixed key instead of k.
                            if (FieldValueMap.ContainsKey(StringTable.StringLookup.Lookup(307876) + k))
                            {
                                if (FieldValueMap[StringTable.StringLookup.Lookup(307876) + k].ContainsKey(value.ToString()))
                                {
                                    value = FieldValueMap[StringTable.StringLookup.Lookup(307876) + k][value.ToString()];
                                }
                                fobj[k + StringTable.StringLookup.Lookup(287680)] = value;
                                filedict[k + StringTable.StringLookup.Lookup(287680)] = pair.Value;
                            }
                            else if (FieldValueMap.ContainsKey(k))
                            {
                                if (FieldValueMap[k].ContainsKey(value.ToString()))
                                {
                                    value = FieldValueMap[k][value.ToString()];
                                }
                                fobj[k + StringTable.StringLookup.Lookup(287680)] = value;
                                filedict[k + StringTable.StringLookup.Lookup(287680)] = pair.Value;
                            }
                            else
                            {
                                filedict[k] = pair.Value;
                            }
                            index++;
                        }
                        // Several typed properties are read by fixed keys of fobj. MzOrZy is "1"
                        // when IsMenZhen accepts CLIN_SETL_SCOD, otherwise a string-table value.
                        var patient = new YBZhuYuanPatientQueryPatient()
                        {
                            ResultData = fobj,
                            YiBaoPatientId = fobj["YILIAO_PATNO"].ToString(),
                            YiBaoId = fobj["CASHIER_AD"].ToString(),
                            PatientCostType = Id().ToString(),
                            InsureType = fobj["CASH_NO"].ToString(),
                            YiLiaoType = fobj["CLIN_SETL_SCOD"].ToString(),
                            PatientName = fobj["BALANCE_DATE"].ToString(),
                            IsJieSuaned = true,
                            YBJieSuanId = fobj["BALANCE_TIME"].ToString(),
                            MzOrZy = IsMenZhen(fobj["CLIN_SETL_SCOD"]?.ToString()) ? "1" : StringTable.StringLookup.Lookup(125596)
                        };
                        // Copies every raw and translated field into the patient's indexer, so
                        // callers can reach them by key as well as through ResultData.
                        foreach (var item in fobj)
                        {
                            patient[item.Key] = item.Value;
                        }
                        // An empty query.MzOrZy keeps every row; otherwise only rows whose derived
                        // MzOrZy matches exactly are kept.
                        if (string.IsNullOrEmpty(query.MzOrZy) || string.Equals(patient.MzOrZy, query.MzOrZy))
                        {
                            a.patients.Add(patient);
                        }
                    }
                }
                // 将某些预设字段放到前面
                filedict.Remove("CASHIER_AD");
                // If no row qualified, filedict is empty and the returned ShowFields contains only
                // these three columns.
                filedict.Remove("BALANCE_DATE");
                filedict.Remove("BALANCE_TIME");
                // A new dictionary is built with no removals, so that, in its insertion-order
                // enumeration, these three columns come first and the rest follow in first-seen
                // order.
                var filedictObj = new Dictionary<string, string>();
                filedictObj["CASHIER_AD"] = showFields["CASHIER_AD"];
                filedictObj["BALANCE_DATE"] = showFields["BALANCE_DATE"];
                filedictObj["BALANCE_TIME"] = showFields["BALANCE_TIME"];
                foreach (var pair in filedict)
                {
                    filedictObj[pair.Key] = pair.Value;
                }
                showFields = filedictObj;

                return new YBZhuYuanPatientQueryResult()
                {
                    PatientList = a.patients,
                    ShowFields = showFields,
                    OnQueryResultFilterEvent = a.FilterPatientsByKeyLoose
                };
            }
            catch (YBException)
            {
                // Service errors pass through unchanged. Any other exception is recorded in
                // context.Exception and wrapped so callers only see YBException.
                throw;
            }
            catch (Exception e)
            {
                context.Exception = e;
                throw new YBException(e.Message, context);
            }
        }

        /// <summary>
        /// 进行住院退号
        /// </summary>
        public override void JieSuanUndo()
        {
            // Both YbInPatid and Patient must be present in context. The Patient entry is cast
            // directly, so an object of another type throws here.
            YBZhuYuanPatientQueryPatient patient = null;
            if (context.ContainsKey("YbInPatid") && context.ContainsKey("Patient"))
            {
                patient = (YBZhuYuanPatientQueryPatient)context["Patient"];
                // PATIENT_CODE is set before the branch, so both refund paths see it.
                patient["PATIENT_CODE"] = patient.YBCenterCode;
            }
            if (patient == null)
            {
                // Without a patient, the user is alerted and nothing is refunded.
                WdWinUtils.Alert("参数错误，无法完成退号,请调出出院结算再附加的API数据", "错误");
                return;
            }
            else
            {
                // Outpatient settlements are copied field by field into a YBMenZhenPatient. The
                // method returns after MenZhenJieSuanRefund, so the inpatient keys below are never
                // set for them.
                if (IsMenZhen(patient.YiLiaoType))
                {
                    var mzpt = new YBMenZhenPatient();
                    mzpt.YiBaoDjId = patient.YiBaoId;
                    mzpt.YBCenterCode = patient.YBCenterCode;
                    mzpt.YBPayType = patient.YiLiaoType;
                    mzpt.YBJieSuanId = patient.YBJieSuanId;
                    mzpt.InsureType = patient.InsureType;
                    mzpt.GeRenCode = patient.YiBaoPatientId;
                    mzpt.SourceData = patient.SourceData;
                    MenZhenJieSuanRefund(mzpt);
                    return;
                }
            }
            // The inpatient refund reads INSURE_TYPE and $YbInPatid from the patient's indexer, so
            // they are filled from the typed properties just before the call.
            patient["INSURE_TYPE"] = patient.InsureType;
            patient["$YbInPatid"] = patient.YiBaoPatientId;
            ZhuYuanJieSuanRefund(patient);
        }
    }
}
