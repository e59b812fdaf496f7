/*
 * Builds the comma-separated lines of an export for the patient records that BuildQueryData
 * matches. BuildN042Data fetches the main record list, then the discharge diagnoses, surgeries,
 * costs and specialty rows for the same query, and joins them to each record in memory by patient
 * ID. Each record is edited through a keyed view of itself, its costs are checked against the
 * stated personal total, and its fields are written in _headers order. Progress goes to the
 * fragment's loading indicator, and a failed check throws and ends the whole export.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public partial class PatientBLHomeExportFgmVM : ListViewModel<object>
    {

        /// <summary>
        /// Returns one string per output row, with an optional header row first, or null when the
        /// main query finds nothing, so callers must handle null.
        /// </summary>
        public async Task<List<string>> BuildN042Data()
        {
            Fragment?.Loading?.Show("正在获取对象...");
            //1.自主引出查询表
            var patientrecList = await Api.V2.Emr.Api.PatientCaseInfoApi.ListN042(BuildQueryData());
            // Both a null and an empty result stop the export here, before any of the side queries
            // are sent.
            if(patientrecList==null || patientrecList.Count == 0)
            {
                WdWinUtils.Alert(" 查询数据为空，导出取消");
                return null;
            }
            Fragment?.Loading?.Show($"当前需要读取的病历数量为{patientrecList.Count}");
            //2.查询对应的《出院诊断》
            Fragment?.Loading?.Show("正在读取对象(出院诊断)...");
            // Each side query builds its query data again and loads rows for the whole selection,
            // not for one patient. The rows are then filtered per record by PID inside the loop,
            // so the queries run once rather than once per patient.
            var diagList = await Api.V2.Emr.Api.PatientCaseInfoApi.ListPatientChuYuanDiagOnlyCase(BuildQueryData());
            //3.查询对应的手术记录
            var seuRecList = await Api.V2.Emr.Api.PatientCaseInfoApi.ListSurgeryOnlyCase(BuildQueryData());
            //4.查询对应的费用
            var costList = await Api.V2.Emr.Api.PatientCaseInfoApi.ListCost(BuildQueryData());
            //5.查询对应的专科信息
            var ZhuankeRecList = await Api.V2.Emr.Api.PatientCaseInfoApi.ListZhuanKe(BuildQueryData());
            List<string> lines = new List<string>();
            //若有表头需要，添加表头
            if (IsExportHeader)
            {
                string headstr = "";
                foreach (string s in _headers)
                {
                    headstr += s + ",";
                }
                // Drops the comma left after the last header.
                headstr = headstr.Substring(0, headstr.Length - 1);
                lines.Add(headstr);
            }

            for (int index = 0; index < patientrecList.Count; index++)
            {
                var patientrec = patientrecList[index];
                Fragment?.Loading?.Show($"导出信息...住院号：{patientrec.住院号} ({index + 1}/{patientrecList.Count})");

                // The cast gives a keyed view of the same record object, so fields set by name
                // here are the ones the CSV step later reads through the header names.
                var dict = (IDictionary<string, object>)patientrec;
                long pid = (long)patientrec.ID;
                patientrec.医疗机构名称 = HospName;
                patientrec.组织机构代码 = patientrec.医疗机构代码;
                if (!string.IsNullOrEmpty(patientrec.民族))
                {
                    if (patientrec.民族.Contains("3452"))
                    {
                        patientrec.民族 = "13452";
                    }
                    else if (patientrec.民族.Contains("境外"))
                    {
                        patientrec.民族 = "境外";
                    }
                    else if (patientrec.民族.Contains("台湾"))
                    {
                        patientrec.民族 = "台湾";
                    }
                    else if (patientrec.民族.Contains("港澳"))
                    {
                        patientrec.民族 = "1422";
                    }
                }
                // In the TODATE style these fields are overwritten with values from the view
                // model. 出生地 is set here first, so a main diagnosis found below can still replace
                // it.
                if ("TODATE".Equals(this.CsvStyle))
                {
                    dict["首页日期"] = this.Begin?.ToString("yyyy-MM-dd");
                    dict["来往"] = this.WJWID;
                    dict["OBSERVATION_DAY"] = this.YLJGID;
                    dict["出生地"] = "3452";
                }
                if (!patientrec.离院方式.Contains("2"))
                {
                    dict["HAVE_CHK_OBJ_RECORD"] = "";
                }
                //2.补全出院诊断的信息
                var diagRec = diagList?.FindAll(p => p.PID == pid);
                if (diagRec != null && diagRec.Count > 0)
                {
                    var mainDiag = diagRec.Find(p => p.DIAG_TYPE == "主要诊断");
                    dict["出院主要诊断"] = mainDiag?.NAME;
                    dict["出院主要诊断编码"] = mainDiag?.CODE;
                    dict["出院主要诊断入院病情"] = mainDiag?.CONDITION;
                    dict["出生地"] = string.IsNullOrEmpty(mainDiag?.RESULT) ? "3452" : chu_yuan_result_map[mainDiag?.RESULT];
                    var injuryDiag = diagRec.Find(p => p.DIAG_TYPE == "损伤中毒");
                    dict["损伤中毒原因"] = injuryDiag?.NAME;
                    dict["损伤中毒原因编码"] = injuryDiag?.CODE;
                    dict["损伤中毒原因入院病情"] = injuryDiag?.CONDITION;

                    var otherList = diagRec.FindAll(p => p.DIAG_TYPE == "其他诊断");
                    // Only the first seven entries of each kind are written. For example, nine
                    // other diagnoses fill 其他诊断1 to 其他诊断7 with their codes and conditions, and the
                    // last two are dropped.
                    int maxLength = otherList.Count > 7 ? 7 : otherList.Count;
                    for (int i = 0; i < maxLength; i++)
                    {
                        dict[$"其他诊断{i + 1}"] = otherList[i].NAME;
                        dict[$"其他诊断编码{i + 1}"] = otherList[i].CODE;
                        dict[$"其他诊断入院病情{i + 1}"] = otherList[i].CONDITION;
                    }
                    var pathologyList = diagRec.FindAll(p => p.DIAG_TYPE == "病理诊断");
                    maxLength = pathologyList.Count > 7 ? 7 : pathologyList.Count;
                    for (int i = 0; i < maxLength; i++)
                    {
                        dict[$"病理诊断{i + 1}"] = pathologyList[i].NAME;
                        dict[$"病理诊断编码{i + 1}"] = pathologyList[i].CODE;
                        dict[$"病理诊断入院病情{i + 1}"] = pathologyList[i].CONDITION;
                    }
                }
                //3.补全手术记录
                var seuRec = seuRecList?.FindAll(p => p.PID == pid);
                if (seuRec != null && seuRec.Count > 0)
                {
                    // The same cap of seven applies to surgeries, taken in the order the query
                    // returned them, with numbered keys starting at 1.
                    int maxLength = seuRec.Count > 7 ? 7 : seuRec.Count;
                    for (int i = 0; i < maxLength; i++)
                    {
                        dict[$"手术及操作编码{i + 1}"] = seuRec[i].OPERATION_CODE;
                        dict[$"手术及操作日期{i + 1}"] = seuRec[i].OPERATION_DATE;
                        dict[$"手术级别{i + 1}"] = seuRec[i].OPERATION_LEVEL;
                        dict[$"手术名称{i + 1}"] = seuRec[i].OPERATION_NAME;
                        dict[$"手术开始时间{i + 1}"] = seuRec[i].OPERATION_START_TIME;
                        dict[$"手术结束时间{i + 1}"] = seuRec[i].OPERATION_FINISH_TIME;
                        dict[$"手术术者{i + 1}"] = seuRec[i].SHU_ZHE_DOCTOR_NAME;
                        dict[$"I助{i + 1}"] = seuRec[i].FIRST_ASSISTANT_NAME;
                        dict[$"II助{i + 1}"] = seuRec[i].SECOND_ASSISTANT_NAME;
                        dict[$"麻醉方式{i + 1}"] = seuRec[i].MAZUI_MODE;
                        dict[$"麻醉医师{i + 1}"] = seuRec[i].MAZUI_DOCTOR_NAME;
                    }
                }
                //8.重新补齐费用兼容性
                var costRec = costList?.FindAll(p => p.PatientId == pid);
                // BuildN042Cost totals the cost rows for this record. If the result differs from
                // 个人总费用, the patient's costs are fetched again, first with the flag true and then
                // with it false. The last result is the one kept.
                decimal reCost = BuildN042Cost(costRec, dict);
                // decimal.Parse needs 个人总费用 to hold numeric text, or it throws.
                decimal cost = decimal.Parse(dict["个人总费用"].ToString());
                if (cost != reCost)
                {
                    costRec = await Api.V2.Emr.Api.PatientCaseInfoApi.ListPatientCost(His.Common.His.his.HospitalCode, dict["WJWID"].ToString(), true);
                    reCost = BuildN042Cost(costRec, dict);
                    if (cost != reCost)
                    {
                        costRec = await Api.V2.Emr.Api.PatientCaseInfoApi.ListPatientCost(His.Common.His.his.HospitalCode, dict["WJWID"].ToString(), false);
                        reCost = BuildN042Cost(costRec, dict);
                    }
                }

                // A difference that remains is moved into the first reimbursement field that holds
                // a positive decimal. For example, with cost 1000, reCost 980 and
                // TOTAL_REIMBURSEMENT 500, the field becomes 520. If neither field qualifies, the
                // throw ends the export and no lines are returned.
                if (cost != reCost)
                {
                    var object1 = dict["TOTAL_REIMBURSEMENT"];
                    if (object1 is decimal && (decimal)object1 > 0)
                    {
                        dict["TOTAL_REIMBURSEMENT"] =( (decimal)object1 + cost - reCost);
                    }
                    else if ((object1 = dict["TOTAL_OTHER_REIMBURSEMENTS"]) is decimal && (decimal)object1 > 0)
                    {
                        dict["TOTAL_OTHER_REIMBURSEMENTS"] =( (decimal)object1 + cost - reCost);
                    }
                    else
                    {
                        throw new Exception($"个人费用对账不一致住院号：{dict["NAME"]},传入总费用：{dict["个人总费用"]}，计算总费用：{reCost}");
                    }
                }

                //9.专科信息
                var zhuanKeRec = ZhuankeRecList?.FindAll(p => p.PID == pid);
                // Any specialty row for this patient blanks HAVE_OTHER_CHRGS_RECORD.
                if (zhuanKeRec != null && zhuanKeRec.Count > 0)
                {
                    dict["HAVE_OTHER_CHRGS_RECORD"] = "";
                }

                //10.医护人员代码转换为姓名
                if (patientrec.科主任 != null && DoctorMap.ContainsKey(patientrec.科主任))
                {
                    patientrec.科主任 = DoctorMap[patientrec.科主任];
                }
                if (patientrec.主任医师 != null && DoctorMap.ContainsKey(patientrec.主任医师))
                {
                    patientrec.主任医师 = DoctorMap[patientrec.主任医师];
                }
                if (patientrec.主治医师 != null && DoctorMap.ContainsKey(patientrec.主治医师))
                {
                    patientrec.主治医师 = DoctorMap[patientrec.主治医师];
                }
                if (patientrec.住院医师 != null && DoctorMap.ContainsKey(patientrec.住院医师))
                {
                    patientrec.住院医师 = DoctorMap[patientrec.住院医师];
                }
                if (!string.IsNullOrEmpty(patientrec.责任护士))
                {
                    // The nurse field goes through NurseConverter instead of DoctorMap.
                    patientrec.责任护士 = NurseConverter.Convert(patientrec.责任护士, typeof(string), null, CultureInfo.DefaultThreadCurrentCulture);
                }
                if (patientrec.进修医师 != null && DoctorMap.ContainsKey(patientrec.进修医师))
                {
                    patientrec.进修医师 = DoctorMap[patientrec.进修医师];
                }
                if (patientrec.实习医师 != null && DoctorMap.ContainsKey(patientrec.实习医师))
                {
                    patientrec.实习医师 = DoctorMap[patientrec.实习医师];
                }

                //11.生成CSV行
                string t = "";
                foreach (string s in this._headers)
                {
                    // _codeFields is a semicolon-delimited string, so the header is wrapped in
                    // semicolons to match whole names only. A one-character code such as "3"
                    // becomes "03".
                    if (_codeFields.Contains(";" + s + ";"))
                    {
                        if (((string)dict[s])?.Length == 1)
                        {
                            dict[s] = "0" + dict[s]?.ToString();
                        }
                    }

                    // The value is read under the upper-cased header name. Chinese header names
                    // have no case, so they stay the same.
                    var value = dict[s.ToUpper()]?.ToString();

                    // With IsCheckRule on, an empty required field alerts the user and then
                    // throws, which stops the whole export at this patient.
                    if (IsCheckRule && _N042NotNullFieldMap.ContainsKey(s) && string.IsNullOrEmpty(value))
                    {
                        var msg = string.Format("病人{0}的{1}字段不能为空!", dict["住院号"], _N042NotNullFieldMap[s]);
                        WdWinUtils.Alert(msg);
                        throw new Exception(msg);
                    }
                    if (!string.IsNullOrEmpty(value))
                    {
                        // Embedded quotes are doubled, as CSV quoting needs. A value is wrapped in
                        // quotes when it has a comma or a quote, or when its field is listed in
                        // _StringFields. For example, a"b is written as "a""b".
                        value = value.Replace("\"", "\"\"");
                        //处理字符串问题。
                        if (value.Contains(",") || value.Contains("\"") || _StringFields.Contains(s.ToUpper()))
                        {
                            t += "\"" + value + "\",";
                        }
                        else
                        {
                            t += value + ",";
                        }
                    }
                    else
                    {
                        // An empty value still adds its comma, so every field keeps its position
                        // under the matching header.
                        t += ",";
                    }
                }
                // CRLF pairs inside values are removed so that each record stays on one line.
                lines.Add(t.Replace("\r\n", ""));
            }
            return lines;
        }
    }
}
