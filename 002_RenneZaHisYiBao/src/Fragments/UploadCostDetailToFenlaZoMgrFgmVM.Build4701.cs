/*
 * Builds the nested upload dictionary for one inpatient from four sources: the registration, the
 * structured case record, the discharge diagnoses and the registered case documents. A JSON
 * setting maps section keys such as "adminfo" or "dscginfo" to document identifiers. The method
 * loads the registration and fills one "adminfo" dictionary through BuildData from the decoded
 * case record and then from the registration. It swaps the stored IDs for job numbers and names
 * through HisUtils, turns each discharge diagnosis into a "diseinfo" row, and turns each returned
 * document row into one entry in the list for its mapped section. It throws when the setting, the
 * case record or the diagnoses are missing.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Api.V2.His.Api;
using RenneZa.Api.V2.His.Api.Auto;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Models.Db;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Plug.GuiZhou;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class UploadCostDetailToFenlaZoMgrFgmVM : ListViewModel<object>, IYbProcessMessage
    {

        /// <summary>
        /// Expects patient to expose ZyNo, ZyId and Id. Every remote call is awaited in turn, so an
        /// exception from any lookup ends the build with nothing returned.
        /// </summary>
        public async Task<Dictionary<string, object>> Build4701(dynamic patient)
        {
            // The setting is a JSON object whose keys are section names and whose values are
            // document identifiers. The same mapping supplies both the identifier list sent to
            // ZyRegisterInfoApi.List and the per-section loop further down.
            string text = HisModule.HisParam(base.ModuleId, HisSysParam.SYS_PA_100324, "", false);
            if (string.IsNullOrEmpty(text))
            {
                throw new Exception("全省住院病案号字段配置为空，请先配置！");
            }
            // Malformed JSON throws here, before any remote call is made.
            Dictionary<string, string> casedata = JsonConvert.DeserializeObject<Dictionary<string, string>>(text);
            string zyNo = patient.ZyNo;
            // The registration supplies the id used by the diagnosis and document queries, the
            // admission time, and the second BuildData source for adminfo.
            dynamic register = await FenlaZoApi.GetPatientInfo(((RenneZa.His.Common.His)RenneZa.His.Common.His.his).HospitalCode, patient.ZyId, patient.ZyNo);
            dynamic registerId = register.ZyRegisterId;
            // An empty string stands in when the registration has no admission time; inTime later
            // becomes the record time of any document row without create_time.
            dynamic inTime = register.InTime != null ? register.InTime.ToString("yyyy-MM-dd HH:mm:ss") : "";
            PatientStructuredCase db = await PatientStructuredCaseApi.Get(patient.Id);
            if (db == null)
            {
                throw new Exception("未查询到病历数据");
            }
            Dictionary<string, object> uplMain = new Dictionary<string, object>();
            // CaseStructured holds Base64-encoded UTF-8 JSON, so it must be decoded before
            // JsonConvert can read it. When it is empty, only the registration feeds adminfo.
            if (!string.IsNullOrEmpty(db.CaseStructured))
            {
                Dictionary<string, object> recordContent = JsonConvert.DeserializeObject<Dictionary<string, object>>(Encoding.UTF8.GetString(Convert.FromBase64String(db.CaseStructured)));
                BuildData(adminfo_fields, recordContent, uplMain);
            }
            // The registration is applied after the structured record, using the same field list.
            BuildData(adminfo_fields, register, uplMain);

            // Each ID below is first copied to a local and then overwritten, so the code lookup
            // and the name lookup both see the original stored ID. Reading with the indexer throws
            // KeyNotFoundException unless the BuildData calls put the key into uplMain.
            string deptCode = uplMain["dept_code"]?.ToString();
            uplMain["dept_code"] = HisUtils.FindJobNumberById(deptCode, ""); //住院科室编码
            uplMain["dept_name"] = HisUtils.FindUseNameById(deptCode); //住院科室名称

            string refDeptCode = uplMain["ref_dept_code"]?.ToString();
            uplMain["ref_dept_code"] = HisUtils.FindJobNumberById(refDeptCode, ""); //转往科室编码
            uplMain["ref_dept_name"] = HisUtils.FindUseNameById(refDeptCode); //转往科室名称

            string lastDeptCode = uplMain["last_dept_code"]?.ToString();
            uplMain["last_dept_code"] = HisUtils.FindJobNumberById(lastDeptCode, ""); //转自科室编码
            uplMain["last_dept_name"] = HisUtils.FindUseNameById(lastDeptCode); //转自科室名称

            string maindiagCode = uplMain["maindiag_icd_code"]?.ToString();
            uplMain["maindiag_icd_code"] = HisUtils.FindJobNumberById(maindiagCode, ""); //门（急）诊诊断编码
            uplMain["maindiag_name"] = HisUtils.FindUseNameById(maindiagCode); //门（急）诊诊断名称

            // Same pattern for the attending doctor: the saved ID yields both the name and the job
            // number.
            string dutyDoctor = uplMain["duty_doctor_name"]?.ToString();
            uplMain["duty_doctor_name"] = HisUtils.FindUseNameById(dutyDoctor);
            uplMain["duty_doctor_code"] = HisUtils.FindJobNumberById(dutyDoctor, ""); //主治医师编码
            uplMain["predamg_flag_code"] = "1";
            // The unboxing cast requires a stored DateTime. The result is a 14-digit stamp with no
            // separators, unlike the "yyyy-MM-dd HH:mm:ss" form used for the other times here.
            uplMain["discharge_sick_date"] = ((DateTime)uplMain["discharge_sick_date"]).ToString("yyyyMMddHHmmss"); //出院病情日期

            // Keys in adminfo_default_fields get "无" when they are null or empty, so none of them
            // is sent blank. Each listed key must already exist in uplMain, or the indexer throws.
            foreach (var k in adminfo_default_fields)
            {
                if (string.IsNullOrEmpty(uplMain[k]?.ToString()))
                {
                    uplMain[k] = "无";
                }
            }
            Dictionary<string, object> queryExtra = new Dictionary<string, object>();
            queryExtra["his_code"] = ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).HospitalCode;
            queryExtra.Add("zy_register_id", registerId);
            // A null result is tolerated by the ?. call below and leaves diseinfo empty, which
            // later raises the "诊断信息为空" exception.
            List<object> pats = await PatientCaseInfoApi.ListPatientChuYuanDiagOnlyYb(queryExtra);
            List<Dictionary<string, object>> diseinfo = new List<Dictionary<string, object>>();
            bool main = false;
            int i = 1;
            pats?.ForEach(m =>
            {
                // Each row must carry diag_code, create_time, diag_name and diag_type. The doctor
                // fields come from adm_dr_code in uplMain for every row, not from the row itself.
                // maindiag_flag is true only when diag_type reads as "1": diag_type 1 gives true
                // and 2 gives false.
                var f = (IDictionary<string, object>)m;
                diseinfo.Add(new Dictionary<string, object>()
                    {
                        { "diag_code", f["diag_code"] },
                        { "diag_time",  Convert.ToDateTime(f["create_time"]).ToString("yyyy-MM-dd HH:mm:ss")},
                        { "diag_name",f["diag_name"] },
                        { "diag_type",f["diag_type"] },
                        { "diag_dept", HisUtils.FindPinyinById(f)},
                        { "diag_dr_code",HisUtils.FindJobNumberById(uplMain["adm_dr_code"]?.ToString()) },
                        { "diag_dr_name",HisUtils.FindUseNameById(uplMain["adm_dr_code"]?.ToString(), ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).HospitalCode) },
                        { "maindiag_flag",Convert.ToString(f["diag_type"]) == "1" ? true : false},
                    });
            });
            // One list per section. A section with no matching document rows stays empty but is
            // still placed in the result.
            List<Dictionary<string, object>> coursrinfos = new List<Dictionary<string, object>>();
            List<Dictionary<string, object>> fstcoursrinfos = new List<Dictionary<string, object>>();
            List<Dictionary<string, object>> oprninfos = new List<Dictionary<string, object>>();
            List<Dictionary<string, object>> rescinfos = new List<Dictionary<string, object>>();
            List<Dictionary<string, object>> dieinfos = new List<Dictionary<string, object>>();
            List<Dictionary<string, object>> dscginfos = new List<Dictionary<string, object>>();
            List<Dictionary<string, object>> preopsummaryinfos = new List<Dictionary<string, object>>();
            List<Dictionary<string, object>> preopdiscussinfos = new List<Dictionary<string, object>>();
            List<Dictionary<string, object>> opfirstnoteinfos = new List<Dictionary<string, object>>();
            List<Dictionary<string, object>> notesupdoctorinfos = new List<Dictionary<string, object>>();
            List<Dictionary<string, object>> appendixinfos = new List<Dictionary<string, object>>();
            List<Dictionary<string, object>> userinfo = new List<Dictionary<string, object>>();
            string p = "";

            // Joins the non-empty mapping values into a comma list, leaving out any key that
            // contains "MR002". For the values "A" and "B" the loop yields "A,B,", and the
            // trailing comma is cut below to give "A,B".
            foreach (KeyValuePair<string, string> keyValuePair in casedata)
            {
                if (!string.IsNullOrEmpty(keyValuePair.Value) && !keyValuePair.Key.Contains("MR002"))
                {
                    p += keyValuePair.Value + ",";
                }
            }
            // When no identifier qualifies, no documents are fetched and every section list stays
            // empty.
            if (p.Length > 0)
            {
                p = p.Substring(0, p.Length - 1);

                // Concatenating with an empty string turns the dynamic register id into the string
                // the query takes.
                List<object> xmls = await ZyRegisterInfoApi.List(registerId + "", p);

                // This loop walks every mapping entry, including the MR002 keys and empty values
                // left out of p. For each entry it picks the returned rows that carry a column
                // named by the entry's value.
                foreach (KeyValuePair<string, string> item in casedata)
                {
                    // A null xmls gives null matches, which is handled the same as no match.
                    List<object> matches = xmls?.FindAll(x => ((IDictionary<string, object>)x).ContainsKey(item.Value));
                    if (matches == null || !matches.Any())
                    {
                        continue;
                    }
                    for (int m = 0; m < matches.Count; m++)
                    {
                        dynamic row = matches[m];
                        IDictionary<string, object> f = row;
                        // The record time defaults to the admission time and is replaced by the
                        // row's own create_time when the row has one.
                        string recTime = inTime;
                        if (f.ContainsKey("create_time"))
                        {
                            recTime = row.create_time.ToString("yyyy-MM-dd HH:mm:ss");
                        }
                        // content stays "{}" when the row has no structured case, so jsonData
                        // becomes an empty dictionary rather than null before BuildData reads it.
                        string content = "{}";
                        if (!string.IsNullOrEmpty(row.CaseStructured))
                        {
                            content = Encoding.UTF8.GetString(Convert.FromBase64String(row.CaseStructured));
                        }
                        bool ishebing = !"{}".Equals(content);
                        Dictionary<string, object> jsonData = JsonConvert.DeserializeObject<Dictionary<string, object>>(content);
                        // ishebing is set to false here, so each !ishebing block below runs for
                        // every matched row and its assignments follow BuildData.
                        ishebing = false;
                        Dictionary<string, object> dictionary = new Dictionary<string, object>();
                        // The document text is fetched once per matched row by hospital code,
                        // inpatient number and the mapped identifier. A null text becomes "无" in
                        // the section blocks.
                        string caseText = await CaseUploadApi.GetCaseContentText(((RenneZa.His.Common.His)RenneZa.His.Common.His.his).HospitalCode, zyNo, "", item.Value);

                        // The adminfo entry adds no list item. It writes the document text into
                        // uplMain and sets the weight and coma fields to -1.
                        if ("adminfo".Equals(item.Key))
                        {
                            uplMain["content"] = caseText;
                            uplMain["adm_weight"] = -1;
                            uplMain["birth_weight"] = -1;
                            uplMain["coma_before_adm"] = -1;
                            uplMain["coma_after_adm"] = -1;
                        }
                        // "adminfo" and "fstcoursrinfo" are separate if statements ahead of the
                        // else-if chain. Every check compares against a different literal, so each
                        // entry lands in at most one section, and rows for keys not listed here
                        // are dropped.
                        if ("fstcoursrinfo".Equals(item.Key))
                        {
                            BuildData(fstcoursrinfo_fields, jsonData, dictionary);
                            if (!ishebing)
                            {
                                // After BuildData, the first course record gets its record time,
                                // the document text, and "无" in three fields.
                                dictionary["rec_time"] = recTime;
                                dictionary["coursr_content"] = caseText ?? "无";
                                dictionary["main_symptom"] = "无";
                                dictionary["diag_basis"] = "无";
                                dictionary["treat_plan"] = "无";
                            }
                            fstcoursrinfos.Add(dictionary);
                        }
                        if ("coursrinfo".Equals(item.Key))
                        {
                            // Later course records take only the record time and the text, which
                            // is stored as coursr_content rather than content.
                            BuildData(coursrinfo_fields, jsonData, dictionary);
                            if (!ishebing)
                            {
                                dictionary["rec_time"] = recTime;
                                dictionary["coursr_content"] = caseText ?? "无";
                            }
                            coursrinfos.Add(dictionary);
                        }
                        else if ("oprninfo".Equals(item.Key))
                        {
                            BuildData(oprninfo_fields, jsonData, dictionary);
                            if (!ishebing)
                            {
                                dictionary["rec_time"] = recTime;
                                dictionary["content"] = caseText ?? "无";
                            }
                            oprninfos.Add(dictionary);
                        }
                        else if ("rescinfo".Equals(item.Key))
                        {
                            BuildData(rescinfo_fields, jsonData, dictionary);
                            if (!ishebing)
                            {
                                dictionary["rec_time"] = recTime;
                                dictionary["content"] = caseText ?? "无";
                            }
                            rescinfos.Add(dictionary);
                        }
                        else if ("dieinfo".Equals(item.Key))
                        {
                            BuildData(dieinfo_fields, jsonData, dictionary);
                            if (!ishebing)
                            {
                                dictionary["rec_time"] = recTime;
                                dictionary["content"] = caseText ?? "无";
                            }
                            dieinfos.Add(dictionary);
                        }
                        else if ("dscginfo".Equals(item.Key))
                        {
                            // The discharge entry sets four fields to "无" after BuildData has run,
                            // so these assignments replace anything BuildData wrote to them.
                            BuildData(dscginfo_fields, jsonData, dictionary);
                            if (!ishebing)
                            {
                                dictionary["can_rely_inspect_conc"] = "无";
                                dictionary["claasobv_desc"] = "无";
                                dictionary["advice_type_code"] = "无";
                                dictionary["dscg_status"] = "无";
                                dictionary["rec_time"] = recTime;
                                dictionary["content"] = caseText ?? "无";
                            }
                            dscginfos.Add(dictionary);
                        }
                        else if ("preopsummary".Equals(item.Key))
                        {
                            BuildData(preopsummary_fields, jsonData, dictionary);
                            if (!ishebing)
                            {
                                dictionary["rec_time"] = recTime;
                                dictionary["content"] = caseText ?? "无";
                            }
                            preopsummaryinfos.Add(dictionary);
                        }
                        else if ("preopdiscuss".Equals(item.Key))
                        {
                            BuildData(preopdiscuss_fields, jsonData, dictionary);
                            if (!ishebing)
                            {
                                dictionary["rec_time"] = recTime;
                                dictionary["content"] = caseText ?? "无";
                            }
                            preopdiscussinfos.Add(dictionary);
                        }
                        else if ("opfirstnote".Equals(item.Key))
                        {
                            BuildData(opfirstnote_fields, jsonData, dictionary);
                            if (!ishebing)
                            {
                                dictionary["rec_time"] = recTime;
                                dictionary["content"] = caseText ?? "无";
                            }
                            opfirstnoteinfos.Add(dictionary);
                        }
                        else if ("notessupdoctor".Equals(item.Key))
                        {
                            // This section stores the text as notes_content.
                            BuildData(notessupdoctor_fields, jsonData, dictionary);
                            if (!ishebing)
                            {
                                dictionary["rec_time"] = recTime;
                                dictionary["notes_content"] = caseText ?? "无";
                            }
                            notesupdoctorinfos.Add(dictionary);
                        }
                        else if ("cont".Equals(item.Key))
                        {
                            // "cont" rows are collected in appendixinfos and returned under
                            // "cont".
                            BuildData(cont_fields, jsonData, dictionary);
                            if (!ishebing)
                            {
                                dictionary["rec_time"] = recTime;
                                dictionary["content"] = caseText ?? "无";
                            }
                            appendixinfos.Add(dictionary);
                        }
                        else if ("admrecord".Equals(item.Key))
                        {
                            // admrecord rows get only content, with no rec_time, and are returned
                            // under "admrecord".
                            BuildData(admrecord_fields, jsonData, dictionary);
                            if (!ishebing)
                            {
                                dictionary["content"] = caseText ?? "无";
                            }
                            userinfo.Add(dictionary);
                        }
                    }
                }
            }

            // Only an empty diagnosis list is checked. Its message is appended to the fixed text
            // so the caller sees which data is missing.
            string issj = "";
            if (diseinfo == null || diseinfo.Count == 0)
            {
                issj += "诊断信息为空";
            }
            if (!string.IsNullOrEmpty(issj))
            {
                throw new Exception("该病案没有进行省医保上传，请完成上述数据" + issj);
            }

            // Output keys repeat the section names used in the setting, and every section key is
            // present even when its list is empty.
            Dictionary<string, object> contentInfo = new Dictionary<string, object>();

            contentInfo["adminfo"] = uplMain;
            contentInfo["diseinfo"] = diseinfo;
            contentInfo["fstcoursrinfo"] = fstcoursrinfos;
            contentInfo["coursrinfo"] = coursrinfos;
            contentInfo["oprninfo"] = oprninfos;
            contentInfo["rescinfo"] = rescinfos;
            contentInfo["dieinfo"] = dieinfos;
            contentInfo["dscginfo"] = dscginfos;
            contentInfo["preopsummary"] = preopsummaryinfos;
            contentInfo["preopdiscuss"] = preopdiscussinfos;
            contentInfo["opfirstnote"] = opfirstnoteinfos;
            contentInfo["notessupdoctor"] = notesupdoctorinfos;
            contentInfo["cont"] = appendixinfos;
            contentInfo["admrecord"] = userinfo;
            // The upload record is looked up by register.RegisterId and hospital code. Its
            // CenterNo becomes disease_code, or an empty string when CenterNo is null.
            ZyRegisterInfo zf = await ZyRegisterInfoAutoApi.Get((string)register.RegisterId, ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).HospitalCode);
            contentInfo["disease_code"] = zf.CenterNo ?? "";

            return contentInfo;
        }
    }
}
