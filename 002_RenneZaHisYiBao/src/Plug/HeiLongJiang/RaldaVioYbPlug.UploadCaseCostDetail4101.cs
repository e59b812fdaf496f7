/*
 * Builds and sends one case-home upload (the "caseHomeWrite2121" call) for a single
 * YBUploadCostDetail, then records the returned upload id on it. The method first runs
 * BuildCaseCostDetail4101, then flattens CaseInfo into a fixed set of supplementary fields. It
 * turns the specific-disease JSON, operation records, diagnoses, cost items and surgeries into
 * lists of key/value rows. These are packed into one argument dictionary for CallService, which is
 * retried while its error mentions "License过期". On success it sets UploadId and UploadTime; on
 * failure every non-YBException is stored on context and rethrown wrapped in a YBException.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Dynamic;
using System.Linq;
using System.Runtime.CompilerServices;
using RenneZa.Api.V2;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang
{
    public partial class RaldaVioYbPlug : YBBase
    {
        /// <summary>
        /// 病案首页上传
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UploadCaseCostDetail4101(YBUploadCostDetail uploadCostDetail)
        {
            // Everything, including the preparation call and the service call, sits inside this
            // try, so any failure leaves by the catch clauses at the end.
            try
            {
                // Runs before any field of uploadCostDetail is read here; an exception it throws
                // is handled like any other failure in this method.
                BuildCaseCostDetail4101(uploadCostDetail);

                // Output field names for the supinfo block. The loop below gives every one of them
                // an entry, which is why the later indexer reads on caseHomeData cannot miss.
                // Being a set, a name listed twice would produce only one entry.
                HashSet<string> keys = new HashSet<string> {
                StringTable.StringLookup.Lookup(193748),
                StringTable.StringLookup.Lookup(197798),
                StringTable.StringLookup.Lookup(191982),
                StringTable.StringLookup.Lookup(191950),
                StringTable.StringLookup.Lookup(170312),
                StringTable.StringLookup.Lookup(203180),
                StringTable.StringLookup.Lookup(203194),
                StringTable.StringLookup.Lookup(203214),
                StringTable.StringLookup.Lookup(191320),
                StringTable.StringLookup.Lookup(128200),
                StringTable.StringLookup.Lookup(193114),
                StringTable.StringLookup.Lookup(193126),
                StringTable.StringLookup.Lookup(190152),
                StringTable.StringLookup.Lookup(243222),
                StringTable.StringLookup.Lookup(128252),
                StringTable.StringLookup.Lookup(171436),
                StringTable.StringLookup.Lookup(191304),
                StringTable.StringLookup.Lookup(171562),
                StringTable.StringLookup.Lookup(203236),
                StringTable.StringLookup.Lookup(193214),
                StringTable.StringLookup.Lookup(203258),
                StringTable.StringLookup.Lookup(203278),
                StringTable.StringLookup.Lookup(203296),
                StringTable.StringLookup.Lookup(193904),
                StringTable.StringLookup.Lookup(171722),
                StringTable.StringLookup.Lookup(203314),
                StringTable.StringLookup.Lookup(203338),
                StringTable.StringLookup.Lookup(189296),
                StringTable.StringLookup.Lookup(243240),
                StringTable.StringLookup.Lookup(172768),
                StringTable.StringLookup.Lookup(143018),
                StringTable.StringLookup.Lookup(203360),
                StringTable.StringLookup.Lookup(203384),
                StringTable.StringLookup.Lookup(203472),
                StringTable.StringLookup.Lookup(203504),
                StringTable.StringLookup.Lookup(149732),
                StringTable.StringLookup.Lookup(149694),
                StringTable.StringLookup.Lookup(149760),
                StringTable.StringLookup.Lookup(203538),
                StringTable.StringLookup.Lookup(243258),
                StringTable.StringLookup.Lookup(203558),
                StringTable.StringLookup.Lookup(203588),
                StringTable.StringLookup.Lookup(203610),
                StringTable.StringLookup.Lookup(243278),
                StringTable.StringLookup.Lookup(203632),
                StringTable.StringLookup.Lookup(203658),
                StringTable.StringLookup.Lookup(203686),
                StringTable.StringLookup.Lookup(203714),
                "ykb070",
                StringTable.StringLookup.Lookup(134170),
                "yka029",
                StringTable.StringLookup.Lookup(203744),
                StringTable.StringLookup.Lookup(203776),
                StringTable.StringLookup.Lookup(203822),
                StringTable.StringLookup.Lookup(204610),
                StringTable.StringLookup.Lookup(204628),
                StringTable.StringLookup.Lookup(204664),
                StringTable.StringLookup.Lookup(203868),
                StringTable.StringLookup.Lookup(203908),
                StringTable.StringLookup.Lookup(203946),
                StringTable.StringLookup.Lookup(203984),
                StringTable.StringLookup.Lookup(126716),
                StringTable.StringLookup.Lookup(204022),
                StringTable.StringLookup.Lookup(204056),
                StringTable.StringLookup.Lookup(204090),
                StringTable.StringLookup.Lookup(204112),
                "yaa015",
                StringTable.StringLookup.Lookup(164574),
                StringTable.StringLookup.Lookup(204146),
                StringTable.StringLookup.Lookup(194002),
                StringTable.StringLookup.Lookup(204182),
                StringTable.StringLookup.Lookup(204208),
                StringTable.StringLookup.Lookup(204240),
                StringTable.StringLookup.Lookup(243376),
                StringTable.StringLookup.Lookup(243402),
                "yaa122",
                "yaa084",
                StringTable.StringLookup.Lookup(149816),
                StringTable.StringLookup.Lookup(243452),
                StringTable.StringLookup.Lookup(243466),
                StringTable.StringLookup.Lookup(204270),
                StringTable.StringLookup.Lookup(204306)
            };

                // Flat supplementary record sent as "supinfo"; filled from CaseInfo and then
                // partly overwritten with computed counts.
                Dictionary<string, object> caseHomeData = new Dictionary<string, object>();

                // param refers to the same dictionary object as uploadCostDetail.CaseInfo, so the
                // write on the next line also changes the caller's CaseInfo.
                IDictionary<string, object> param = uploadCostDetail.CaseInfo;
                // Stamps the current time under the upper-case key before the copy loop, formatted
                // with the inherited DateTimeFormat.
                param["YKA010"] = DateTime.Now.ToString(DateTimeFormat);

                // CaseInfo is keyed in upper case while the output keeps each name as listed, e.g.
                // "ykb070" is looked up as "YKB070" but stored as "ykb070".
                foreach (var key in keys)
                {
                    // Absent keys and null values both end up as "", so the service always
                    // receives every field.
                    if (param.ContainsKey(key.ToUpper()))
                    {
                        caseHomeData[key] = param[key.ToUpper()] ?? "";
                    }
                    else
                    {
                        // A key missing from CaseInfo is still sent, as an empty string.
                        caseHomeData[key] = "";
                    }
                }

                //特殊处理
                caseHomeData["yaa015"] = caseHomeData["yaa015"]?.ToString() ?? "";

                // Together with the "yaa015" line above, these entries are converted to their
                // string form. Nulls were already replaced by "" in the loop, so the effect is
                // that non-string values such as numbers or dates are sent as text.
                caseHomeData["yaa122"] = caseHomeData["yaa122"]?.ToString() ?? "";
                caseHomeData["yaa084"] = caseHomeData["yaa084"]?.ToString() ?? "";
                // Same string conversion as above, applied to four looked-up field names that are
                // also members of the key set.
                caseHomeData[StringTable.StringLookup.Lookup(203868)] = caseHomeData[StringTable.StringLookup.Lookup(203868)]?.ToString() ?? "";
                caseHomeData[StringTable.StringLookup.Lookup(203908)] = caseHomeData[StringTable.StringLookup.Lookup(203908)]?.ToString() ?? "";
                caseHomeData[StringTable.StringLookup.Lookup(203946)] = caseHomeData[StringTable.StringLookup.Lookup(203946)]?.ToString() ?? "";
                caseHomeData[StringTable.StringLookup.Lookup(203984)] = caseHomeData[StringTable.StringLookup.Lookup(203984)]?.ToString() ?? "";

                //病种信息
                List<Dictionary<string, object>> caseDiagnosisHomeDetailData = new List<Dictionary<string, object>>();
                // Uses the inpatient settlement properties when present, otherwise the outpatient
                // ones. The SpecificDiseases value is expected to be a JSON array text.
                string diagnose = uploadCostDetail.ZyYBJieSuanProperties != null ? uploadCostDetail.ZyYBJieSuanProperties.Find(it => it.Key == YBProperty.SpecificDiseases).Value : uploadCostDetail.MzYBJieSuanProperties.Find(it => it.Key == YBProperty.SpecificDiseases).Value;
                // A null or empty value leaves the disease list empty but still sent.
                if (!string.IsNullOrEmpty(diagnose))
                {
                    // Each array element yields one row holding only its "aka120" and "aka121"
                    // string values; other properties of the element are dropped.
                    foreach (JToken item in JsonConvert.DeserializeObject<JArray>(diagnose))
                    {
                        Dictionary<string, object> dictionary = new Dictionary<string, object>();
                        dictionary.Add("aka120", item.Value<string>("aka120"));
                        dictionary.Add("aka121", item.Value<string>("aka121"));
                        caseDiagnosisHomeDetailData.Add(dictionary);
                    }
                }

                //手术操作
                var opert = new List<Dictionary<string, object>>();
                // One row per OpspDiseInfo entry, in list order, copying codes, names, staff
                // codes, dates and the cancel state.
                uploadCostDetail?.OpspDiseInfo.ForEach((item) =>
                {
                    Dictionary<string, object> dictionary = new Dictionary<string, object>();
                    dictionary.Add("aka120", item.Code);
                    dictionary.Add("aka121", item.Name);
                    // "aka123" and "aka124" both take OperationName, and "ykc183" and "ykc191"
                    // below both take OperationDate.
                    dictionary.Add("aka123", item.OperationName);
                    dictionary.Add("aka124", item.OperationName);
                    dictionary.Add("ykc173", item.SectorCode);
                    dictionary.Add("ykc175", item.IncisionCode);
                    dictionary.Add("ykc180", item.AnesthesiaCode);
                    dictionary.Add("akc188", item.AnesthesiaDoctorCode);
                    dictionary.Add("aac008", item.SurgeonCode);
                    dictionary.Add("aac011", item.Assistant1Code);
                    dictionary.Add("aac012", item.Assistant2Code);
                    dictionary.Add("aac013", item.AssistantCode);
                    dictionary.Add("yka507", item.AbnormalHealingCode);
                    dictionary.Add("yka017", item.AseIndication);
                    dictionary.Add("ykc183", item.OperationDate);
                    dictionary.Add("ykc191", item.OperationDate);
                    dictionary.Add("ykc192", item.CancelState);
                    opert.Add(dictionary);
                });

                //诊断信息
                var diseaseInformation = new List<Dictionary<string, object>>();
                // Diagnoses is used directly here and again for the ykb070 count below.
                List<YBDiagnosis> diagnoses = uploadCostDetail.Diagnoses;
                diagnoses.ForEach((it) =>
                {
                    Dictionary<string, object> dictionary = new Dictionary<string, object>();
                    dictionary.Add("ykb066", it.DiagnosisID);
                    dictionary.Add("aka120", it.MainDiagnosisCode);
                    dictionary.Add("aka121", it.MainDiagnosisName);
                    dictionary.Add("yka100", it.DiagnosisCode);
                    dictionary.Add("yka101", it.DiagnosisName);
                    dictionary.Add("ykb080", it.DiagnoseTypeCode);
                    dictionary.Add("aac008", it.DoctorNo);
                    dictionary.Add("ykc176", it.HospitalInDate);
                    diseaseInformation.Add(dictionary);
                });


                // Replaces the CaseInfo value of ykb070 with the number of distinct diagnosis
                // codes, as an int. For codes A, B, A the count is 2.
                caseHomeData["ykb070"] = diagnoses.Select(it => it.DiagnosisCode).Distinct().ToList().Count;
                //诊疗项目信息

                var medInformation = new List<Dictionary<string, object>>();
                // CostList may be null, in which case "iteminfo" is sent as an empty list.
                // Otherwise there is one row per cost item.
                uploadCostDetail.CostList?.ForEach((it) =>
                {
                    Dictionary<string, object> dictionary = new Dictionary<string, object>();
                    dictionary.Add("yka125", it.ItemCode);
                    dictionary.Add("yka127", it.ItemName);
                    dictionary.Add("ykc130", it.HosApprovedNum);
                    dictionary.Add("ykc131", it.ItemPrice);
                    dictionary.Add("yka133", it.ExecuteDpt);
                    dictionary.Add("yka134", it.Doctor);
                    dictionary.Add("yaa059", it.UploadID);
                    dictionary.Add("ykc133", it.ExecuteDate);
                    medInformation.Add(dictionary);
                });

                //手术操作信息
                List<Dictionary<string, object>> surgeryMedInformation = new List<Dictionary<string, object>>();
                // One row per surgery item. Several rows can share an ApplicationID, which matters
                // for the count below.
                uploadCostDetail.Surgeries.ForEach((it) =>
                {
                    Dictionary<string, object> dictionary = new Dictionary<string, object>();
                    dictionary.Add("ykb075", it.ApplicationID);
                    dictionary.Add("yka125", it.ItemCode);
                    dictionary.Add("yka127", it.ItemName);
                    dictionary.Add("ykc130", it.Qty);
                    dictionary.Add("ykc131", it.Price);
                    dictionary.Add("yka133", it.OperationDepartmentCode);
                    dictionary.Add("yka134", it.OperationDoctorCode);
                    dictionary.Add("yaa059", it.UploadID);
                    dictionary.Add("ykc133", it.OperationTime);

                    surgeryMedInformation.Add(dictionary);
                });

                // yka029 becomes the number of distinct surgery application ids. Three items under
                // ids 1, 1, 2 give 2.
                caseHomeData["yka029"] = uploadCostDetail.Surgeries.Select(it => it.ApplicationID).Distinct().ToList().Count;

                // Sent as an empty list under its key; nothing in this method adds to it.
                var places = new List<Dictionary<string, object>>();

                // Request body: the supinfo record plus six row lists, each under its own key.
                Dictionary<string, object> argv = new Dictionary<string, object>()
            {
                    {"supinfo",caseHomeData},//补充信息
                    {StringTable.StringLookup.Lookup(204766),caseDiagnosisHomeDetailData},
                    {"opspdiseinfo",opert},
                    {"diseinfo",diseaseInformation},
                    {"iteminfo",medInformation},
                    {"oprninfo",surgeryMedInformation},
                    {StringTable.StringLookup.Lookup(204748),places}
            };
                // Holds the result of the most recent attempt only; earlier attempt results are
                // overwritten.
                YBException exception = null;
                string outData = null;
                // Service code passed to CallService alongside the transaction name
                // "caseHomeWrite2121".
                string svrCode = StringTable.StringLookup.Lookup(225276);
                bool isContinue = false;
                int i = 0;
                // Retries only while the returned error message contains "License过期". Success, any
                // other error, or the attempt limit ends the loop.
                while (!isContinue)
                {
                    i++;
                    // The hospital code comes from YBProperties["hopcode"]. outData is filled by
                    // reference, and a null return means the call succeeded.
                    exception = CallService(context, svrCode, "caseHomeWrite2121", argv, ref outData, uploadCostDetail.YBProperties["hopcode"].ToString(), false, "");
                    // i is incremented before each call, so the check i > 10000 first passes on
                    // the 10001st call. At most 10001 calls are made.
                    if (exception == null || !exception.Message.Contains("License过期") || i > 10000)
                    {
                        isContinue = true;
                    }
                }
                // The final error is thrown as is and passes unchanged through the catch
                // (YBException) clause.
                if (exception != null)
                {
                    throw exception;
                }
                // A successful call with no returned data is treated as a failure. The plain
                // Exception it throws is caught below and wrapped into a YBException.
                if (string.IsNullOrEmpty(outData))
                {
                    throw new Exception("没有上传信息返回");
                }
                // The response is parsed as a JSON object, and its "out22" value is taken as the
                // upload id.
                string uploadId = JsonConvert.DeserializeObject<JObject>(outData).Value<string>("out22");
                // UploadId and UploadTime are written only after a successful call with returned
                // data, so they stay unchanged on any failure.
                uploadCostDetail.UploadId = uploadId;
                uploadCostDetail.UploadTime = DateTime.Now;
            }
            catch (YBException)
            {
                // Already a YBException, so it is rethrown as is, keeping its stack trace and
                // context.
                throw;
            }
            catch (Exception ex)
            {
                // Records the original exception on the shared context before wrapping its message
                // in a YBException that carries the same context.
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }
    }
}
