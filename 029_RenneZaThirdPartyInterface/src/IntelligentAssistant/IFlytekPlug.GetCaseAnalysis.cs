/*
 * Calls a remote analysis service through HttpHelper.Post and turns its JSON replies into model
 * lists. GetCaseAnalysis maps each entry of the reply's cases array to a CaseAnalysisModel,
 * flattening the nested admission, doctor, time and drug data into that model. GetWordSearch maps
 * each wordsearch entry that has a code to a WordDictModel. Both methods parse with Json.NET
 * dynamic access, so an absent nested object shows up as a run-time exception that is passed back
 * to the caller. Neither method keeps state between calls, and the two static properties hand out
 * fresh XmlDocument templates for analysis and mapping output.
 */
using RenneZa.Common;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Net;
using System.IO;
using System.Web;
using System.Security.Cryptography.X509Certificates;
using Newtonsoft.Json;


namespace RenneZa.ThirdParty.Interface.IntelligentAssistant
{
    /// <summary>
    /// 科大讯飞接口
    /// </summary>
    public partial class IFlytekPlug
    {
        #region 用户接口

        /// <summary>
        /// 病例分析
        /// </summary>
        /// <param name="token">访问正式环境后台产生的token</param>
        /// <param name="props">按照病例分析接口文档要求设置的请求入参内容 </param>
        /// <param name="bizid">按照病例分析接口文档要求设置的唯一标识</param>
        /// <param name="url"></param>
        /// <returns ></returns>
        public static List<CaseAnalysisModel> GetCaseAnalysis(string token, Hashtable props, string bizid, string url)
        {
            // The list is created before the request, so an empty or null reply returns an empty
            // list rather than null.
            List<CaseAnalysisModel> caMs = new List<CaseAnalysisModel>();
            HttpHelper helper = new HttpHelper();
            try
            {
                // The token, props and bizid are passed unchanged to HttpHelper.Post, and only a
                // non-empty reply is parsed.
                string retStr = helper.Post(url, token, props, bizid);
                if (!string.IsNullOrEmpty(retStr))
                {
                    // With dynamic parsing every field name below is resolved at run time, so an
                    // absent cases array gives null and the foreach throws instead of failing at
                    // compile time.
                    dynamic dyn = JsonConvert.DeserializeObject<dynamic>(retStr);//默认动态类型
                    var Cases = dyn.cases;
                    foreach(var c in Cases)
                    {
                        CaseAnalysisModel ca = new CaseAnalysisModel();
                        // Scalar fields go through Convert, and a value that cannot convert throws
                        // and aborts the whole call, not just this case.
                        ca.IsClinicHistory = Convert.ToBoolean(c.isClinicHistory);
                        ca.DiseaseTime.Year = Convert.ToInt32(c.disease_time.year);
                        ca.DiseaseTime.Month = Convert.ToInt32(c.disease_time.month);
                        ca.DiseaseTime.Day = Convert.ToInt32(c.disease_time.day);
                        ca.DiseaseTime.Hour = Convert.ToInt32(c.disease_time.hour);
                        ca.DiseaseTime.MacroCenturies = Convert.ToInt32(c.disease_time.macroCenturies);
                        ca.DiseaseTime.MicroCenturies = Convert.ToInt32(c.disease_time.microCenturies);

                        ca.DueTo = Convert.ToString(c.dueTo);
                        ca.DiagDiseases = new List<Dictionary<string, object>>();
                        var diags = c.diag_disease;
                        foreach (var diag in diags)
                        {
                            Dictionary<string, object> diagDict = new Dictionary<string, object>();
                            // Diagnosis entries are stored as the raw Json.NET tokens rather than
                            // as converted strings, so anyone reading DiagDiseases must convert
                            // the values themselves.
                            diagDict["uid"] = diag.uid;
                            diagDict["disease_name"] = diag.disease_name;
                            diagDict["disease_id"] = diag.disease_id;
                            diagDict["source_id"] = diag.source_id;

                            ca.DiagDiseases.Add(diagDict);
                        }
                        ca.Allergys = new List<Dictionary<string, object>>();
                        var allergys = c.allergy;
                        foreach(var a in allergys)
                        {
                            Dictionary<string, object> allergyDict = new Dictionary<string, object>();
                            allergyDict["allergies"] = a.allergies;
                            allergyDict["symptom"] = a.symptom;
                            allergyDict["allergic_reaction_time"] = a.allergic_reaction_time;
                            ca.Allergys.Add(allergyDict);
                        }
                        ca.WeightUnit = Convert.ToString(c.weight_unit);
                        ca.Temperature = Convert.ToString(c.temperature);
                        ca.TemperatureUnit = Convert.ToString(c.temperature_unit);
                        ca.BodyCondition = Convert.ToString(c.body_condition);
                        ca.Height = Convert.ToString(c.height);
                        ca.HeightUnit = Convert.ToString(c.height_unit);
                        ca.OrgUid = Convert.ToString(c.org_uid);
                        ca.DeptId_biz = Convert.ToString(c.deptId_biz);
                        ca.Id = Convert.ToString(c.id);
                        ca.CaseStatus = Convert.ToString(c.case_status);
                        ca.CaseName = Convert.ToString(c.case_name);
                        ca.Bed = Convert.ToString(c.bed);
                        // admiss_med is read as a single object, and its fields fill flat
                        // properties on the case rather than a nested model.
                        var ameds = c.admiss_med;
                        ca.IsTreated =Convert.ToInt16(ameds.is_treated) ;
                        ca.DruggedType = Convert.ToInt16(ameds.drugged_type);
                        var doctors = ameds.doctor;
                        // Each doctor overwrites the same five properties, so only the last doctor
                        // in the array is kept, and an empty array leaves them at their defaults.
                        foreach(var doctor in doctors)
                        {
                            ca.DoctorsLicenseId = Convert.ToString(doctor.license_id);
                            ca.DoctorStaffInfoUid = Convert.ToString(doctor.staff_info_uid);
                            ca.DoctorOrgUid = Convert.ToString(doctor.org_uid);
                            ca.DoctorDeptId = Convert.ToString(doctor.dept_id);
                            ca.DoctorStaffName = Convert.ToString(doctor.staff_name);
                        }
                        var wardmedtimes = ameds.ward_med_time;
                        // As with the doctors, each ward_med_time entry overwrites the four
                        // fields, so the last entry wins.
                        foreach (var wardmedtime in wardmedtimes)
                        {
                            ca.WardMedTimeYear= Convert.ToInt32(wardmedtime.year);
                            ca.WardMedTimeMonth = Convert.ToInt32(wardmedtime.month);
                            ca.WardMedTimeDay = Convert.ToInt32(wardmedtime.day);
                            ca.WardMedTimeHour = Convert.ToInt32(wardmedtime.hour);

                        }
                        var inmedtimes = ameds.in_med_time;
                        // The same last-entry-wins rule applies to in_med_time.
                        foreach (var in_med_time in inmedtimes)
                        {
                            ca.InMedTimeYear = Convert.ToInt32(in_med_time.year);
                            ca.InMedTimeMonth = Convert.ToInt32(in_med_time.month);
                            ca.InMedTimeDay = Convert.ToInt32(in_med_time.day);
                            ca.InMedTimeHour = Convert.ToInt32(in_med_time.hour);

                        }
                        ca.InMedId = Convert.ToString(ameds.in_med_id);
                        ca.MedTypeCode = Convert.ToString(ameds.med_type_code);
                        ca.VisitType = Convert.ToString(ameds.visit_type);
                        ca.HospitalNoType = Convert.ToString(ameds.hospital_no_type);
                        ca.CellPhone = Convert.ToString(ameds.cell_phone);
                        ca.AdmisDepts = Convert.ToString(ameds.admis_dept);
                        ca.IdCardNo = Convert.ToString(ameds.id_card_no);
                        // drug_details must be an object that holds a list array, and each
                        // element's drug array is turned into a fresh list of dictionaries.
                        var drugDetailLists = c.drug_details.list;
                        foreach(var drugDetailList in drugDetailLists)
                        {
                            List<Dictionary<string, object>> drugList = new List<Dictionary<string, object>>();
                            var drugs= drugDetailList.drug;
                            foreach(var drug in drugs)
                            {
                                Dictionary<string, object> drugModel = new Dictionary<string, object>();
                                drugModel["id"] = drug.id;
                                drugModel["dosage"] = drug.dosage;
                                drugModel["dosage_unit"] = drug.dosage_unit;
                                drugModel["frequency"] = drug.frequency;
                                drugModel["route"] = drug.route;
                                drugModel["period"] = drug.period;
                                drugModel["confidence"] = drug.confidence;
                                drugModel["remark"] = drug.remark;
                                drugList.Add(drugModel);
                            }
                            // Drugs is replaced for every list, so the case ends up showing
                            // only the last list's drugs.
                            ca.Drugs = drugList;

                        }
                        // Each case is added once, whether or not it has drugs.
                        caMs.Add(ca);

                    }
                
                    // The write runs only after every case has been built and at least one was
                    // parsed, so a failure earlier in the loop writes nothing.
                    if (caMs.Count > 0)
                    {
                        //部分序列化 因为webservice不允许嵌套对象，报错
                        CssUI.WriteToTxt(caMs2Xml(caMs));
                    }
                }
            }
            catch (WebException exp)
            {
                // The error body, if any, is read and the exception is passed on to the caller.
                if (exp.Response != null)
                {
                    using (Stream stream = exp.Response.GetResponseStream())
                    using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
                    {
                        string response = reader.ReadToEnd();
                    }
                }
                // A bare throw passes the original WebException on with its stack trace intact.
                throw;
            }
            catch(System.Exception e)
            {
                throw e;
            }
            return caMs;
        }

        /// <summary>
        /// 字典项匹配
        /// </summary>
        /// <param name="token"></param>
        /// <param name="props"></param>
        /// <param name="bizid"></param>
        /// <param name="url"></param>
        public static List<WordDictModel> GetWordSearch(string token, Hashtable props, string bizid, string url)
        {
            string retStr;
            HttpHelper helper = new HttpHelper();
            List <WordDictModel> wms = new List<WordDictModel>();
            WordDictModel wordDict;
            try
            {
                // This uses the same Post call as GetCaseAnalysis, and the reply is expected to
                // carry a wordsearch array.
                retStr = helper.Post(url, token, props, bizid);
                if (!string.IsNullOrEmpty(retStr))
                {
                    dynamic dyn = JsonConvert.DeserializeObject<dynamic>(retStr);//默认动态类型
                    var wordsearchs = dyn.wordsearch;
                    foreach(var wordsearch in wordsearchs)
                    { 
                    wordDict = new WordDictModel();
                    wordDict.Code = Convert.ToString(wordsearch.code);
                    // Entries whose code converts to null or an empty string are dropped, so the
                    // result can be shorter than the reply. For example, a reply of three entries
                    // where one has code "" yields a list of two.
                    if (!string.IsNullOrEmpty(wordDict.Code))
                    {
                            wordDict.Code = Convert.ToString(wordsearch.code);
                            wordDict.Name = Convert.ToString(wordsearch.name);
                            wordDict.Type = Convert.ToString(wordsearch.type);
                            // Extends goes through Convert.ToString, so an object or array value
                            // is kept as its JSON text rather than being parsed into fields.
                            wordDict.Extends= Convert.ToString(wordsearch.extends);
                            wms.Add(wordDict);
                        }
                    }

                }
            }
            catch (WebException exp)
            {
                // The error body, if any, is read and the exception is passed on to the caller.
                if (exp.Response != null)
                {
                    using (Stream stream = exp.Response.GetResponseStream())
                    using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
                    {
                        string response = reader.ReadToEnd();
                    }
                }
                throw;
            }
            catch (System.Exception e)
            {
                throw e;
            }
            return wms;
        }
        #endregion

        #region public method
        /// <summary>
        /// 病例分析反馈
        /// </summary>
        public static XmlDocument AnalysisOutPut_Kdxf
        {
            // Each read parses the literal again and returns a new XmlDocument, so a caller can
            // fill in nodes without changing what the next caller receives.
            get
            {
                XmlDocument outPut = new XmlDocument();
                // The CaseHistoryNum and AnalysisResult nodes already hold placeholder text
                // instead of being empty, and the single Analysis node inside Analysises is the
                // only entry the template provides.
                outPut.LoadXml(@"<outPut><InsuNum></InsuNum><CaseHistoryNum>门诊流水号|病案号/3206</CaseHistoryNum><Analysises><Analysis><DiagUid/><ClinicDiseaseId/><ClinicDiseaseName></ClinicDiseaseName><WesternId></WesternId><WesternName/>
<AnalysisResult>码表中没有西医码表Id</AnalysisResult></Analysis></Analysises></outPut>");
                return outPut;
            }
        }

        /// <summary>
        /// This is the mapping output template, with an empty ChsWordSearches element and a
        /// CWMSuggestion node, and like AnalysisOutPut_Kdxf it is rebuilt from the literal on every
        /// read.
        /// </summary>
        public static XmlDocument MapOutPut_Kdxf
        {
            get
            {
                XmlDocument outPut = new XmlDocument();
                outPut.LoadXml(@"<outPut><MyId>用户唯一标识</MyId><CaseHistoryNum>门诊流水号|病案号</CaseHistoryNum><ChsWordSearches/><CWMSuggestion></CWMSuggestion></outPut>");
                return outPut;
            }
        }

        #endregion
    }
}
