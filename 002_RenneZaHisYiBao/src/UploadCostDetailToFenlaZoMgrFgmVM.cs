/*
 * Builds a three-part message for one patient from three remote lookups, each keyed by the
 * patient's id and the hospital code. The main record is fetched first, normalized and copied with
 * lowercased keys into Step1. The diagnosis and surgery lists are then reshaped into Step2 and
 * Step3. A null diagnosis or surgery list leaves its section as an empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao
{

    namespace Fragments
    {
        public partial class UploadCostDetailToFenlaZoMgrFgmVM : ListViewModel<object>, IYbProcessMessage
        {
            public async Task<Dictionary<string, object>> Build4401(dynamic patient)
            {
                string key = patient.id;
                
                Dictionary<string, string> RuYuanBingQingMap = HisLocalCacheUtil.LoadBaseDict("RuYuanBingQing").ToDictionary(x => x.Code,x => x.Name);
                
                
                // The patient's id is passed as the case key here and again to the diagnosis and
                // surgery queries, so all three sections describe the same case.
                dynamic result = await FenlaZoApi.GetData4401(Common.His.his.HospitalCode, key);
                
                // Concatenating with an empty string turns mdtrt_sn into a string, whatever type
                // the remote result held, before it is written back.
                string id = result.mdtrt_sn + "";
                string mdtrt_sn = result.mdtrt_sn + "";
                result.mdtrt_sn = mdtrt_sn;

                // The doctor name is replaced only when DoctorMap has an entry for it; otherwise
                // the fetched value is kept as is.
                if (result.chfpdr_name != null && this.DoctorMap.ContainsKey(result.chfpdr_name))
                {
                    result.chfpdr_name = this.DoctorMap[result.chfpdr_name];
                }

                var payload = new Dictionary<string, object>();
                await this.BuildN041CostV2(key, payload);

                var response = new Dictionary<string, object>();
                // Copies every field under its lowercased key. If two keys differ only by case,
                // the later one overwrites the earlier.
                using (var e = ((IDictionary<string, object>)result).GetEnumerator()) {
 
                    KeyValuePair<string, object> current;
                    while (e.MoveNext()) {
                        current = e.Current;
                        response[current.Key.ToLower()] = current.Value;
                    }
                }
                
                var diagList = await PatientCaseInfoApi.ListPatientChuYuanDiagOnlyYb(new Dictionary<string, object>
                {
                    { "org_code", Common.His.his.HospitalCode },
                    { "case_info_id", key },
                });
                var diseinfo = new List<Dictionary<string, dynamic>>();
                // Acts as a one-based fallback sort number. For example, the third diagnosis with
                // no diag_srt_no gets 3.
                int Index = 1;
                bool mainFound = false;
                diagList?.ForEach((dynamic d) =>
                {
                    // maindiag_flag is "1" only when both DiagType and MainDiag match the expected
                    // text. mainFound, below, checks MainDiag alone.
                    diseinfo.Add(new Dictionary<string, dynamic>
                            {
                                {"diag_srt_no", d["diag_srt_no"] == null ? Index : d["diag_srt_no"] },
                                {"diag_name", d["DiagName"]},
                                {
                                    "maindiag_flag",
                                    (
                                        d["DiagType"] != null && d["DiagType"].ToString().Equals("主要诊断") 
                                            &&
                                        d["MainDiag"] != null && d["MainDiag"].ToString().Equals("是")
                                    ) ?
                                    "1" : "0"
                                },
                                { "Record_Source", 1 }
                        });
                    if (d["MainDiag"] != null && d["MainDiag"].ToString().Equals("是"))
                    {
                        mainFound = true;
                    }
                    Index++;
                });
                var surgeryList = await PatientCaseInfoApi.FindPatientSurgeryOnlyYb(Common.His.his.HospitalCode, key);
                var oprninfo = new List<Dictionary<string, dynamic>>();
                Index = 1;
                surgeryList?.ForEach((dynamic d) => oprninfo
                    .Add(new Dictionary<string, dynamic> {
                    { "oprn_oprt_code", d["operation_code"]},
                    {"oprn_oprt_name", d["operation_name"]},
                    {"oprn_oprt_time", d["start_time"] == null ? DateTime.Now.ToString("yyyyMMddHHmmss"): ((DateTime) d["start_time"]).ToString("yyyyMMddHHmmss")},
                    {"anst_method", d["anaesthesia_mth"]},
                    {"opter_dr_code", d["operating_dr"] == null ? "" : d["operating_dr"]},
                    {"opter_dr_name", d["operating_dr"] == null ? "" : d["operating_dr"]} ,
                }));
                // The three sections are returned under the fixed keys Step1 to Step3, with
                // HttpSet always set to null.
                return new Dictionary<string, object>
                {
                    ["Step1"] = response,
                    ["Step2"] = diseinfo,
                    ["Step3"] = oprninfo,
                    ["HttpSet"] = null
                };
            }
        }
    }
}
