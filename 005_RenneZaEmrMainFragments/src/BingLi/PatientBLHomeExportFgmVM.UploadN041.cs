/*
 * Builds and sends an N041 inpatient case upload for one patient, then records its upload status.
 * UploadN041 loads the patient's insurance case record, rewrites its visit serial number and staff
 * codes, merges in the values that BuildN041CostV2 puts into a dictionary, and copies the record
 * into a settlement section with lowercase keys. Diagnosis and surgery lists are mapped into lists
 * of dictionaries, and when there are no surgeries a single row of empty fields is sent in their
 * place. The request goes to the insurance service selected by ybId, after which a
 * ZyPatientUploadStatus row is inserted or updated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.Common.Fragments;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public partial class PatientBLHomeExportFgmVM : ListViewModel<object>
    {
        /// <summary>
        /// ybId must parse as an int for the service lookup. An empty uploadId makes the status row
        /// a new insert, and a non-empty one updates the row with that Id.
        /// </summary>
        public async Task UploadN041(string patientCode, string uploadId, string ybId) {
            var yzinfo = await RenneZa.Api.V2.His.Api.ZyRegisterInfoApi.GetPatientYbCaseInfo(RenneZa.His.Common.His.his.HospitalCode, patientCode);

            // Keeps the unprefixed serial as text for the ryjlsh fields below. For example, serial
            // 12345 with PointOrgCode "H01" gives id "12345" and mdtrt_sn "H0112345".
            string id = yzinfo.mdtrt_sn + "";

            string mdtrt_sn = RenneZa.His.Common.His.his.PointOrgCode + yzinfo.mdtrt_sn;

            // The prefixed value is written back before the record is copied into setlinfo, so the
            // settlement section carries the prefixed serial.
            yzinfo.mdtrt_sn = mdtrt_sn;

            SetDictName(yzinfo.rytj, "rytjmc", yzinfo);

            // Each of these staff fields is replaced by its DoctorMap value only when the field is
            // non-null and is a key in the map. Otherwise the original value is sent unchanged.
            if (yzinfo.kzr != null && DoctorMap.ContainsKey(yzinfo.kzr)) yzinfo.kzr = DoctorMap[yzinfo.kzr];
            if (yzinfo.zrys != null && DoctorMap.ContainsKey(yzinfo.zrys)) yzinfo.zrys = DoctorMap[yzinfo.zrys];
            if (yzinfo.zzys != null && DoctorMap.ContainsKey(yzinfo.zzys)) yzinfo.zzys = DoctorMap[yzinfo.zzys];
            if (yzinfo.zyys != null && DoctorMap.ContainsKey(yzinfo.zyys)) yzinfo.zyys = DoctorMap[yzinfo.zyys];
            if (yzinfo.zrhs != null && DoctorMap.ContainsKey(yzinfo.zrhs)) yzinfo.zrhs = DoctorMap[yzinfo.zrhs];
            if (yzinfo.jxys != null && DoctorMap.ContainsKey(yzinfo.jxys)) yzinfo.jxys = DoctorMap[yzinfo.jxys];
            if (yzinfo.sxys != null && DoctorMap.ContainsKey(yzinfo.sxys)) yzinfo.sxys = DoctorMap[yzinfo.sxys];
            if (yzinfo.bmy != null && DoctorMap.ContainsKey(yzinfo.bmy)) yzinfo.bmy = DoctorMap[yzinfo.bmy];
            if (yzinfo.zkys != null && DoctorMap.ContainsKey(yzinfo.zkys)) yzinfo.zkys = DoctorMap[yzinfo.zkys];
            if (yzinfo.zkhs != null && DoctorMap.ContainsKey(yzinfo.zkhs)) yzinfo.zkhs = DoctorMap[yzinfo.zkhs];

            yzinfo.fixmedins_code = RenneZa.His.Common.His.his.PointOrgCode;

            Dictionary<string, object> yzinformation = new Dictionary<string, object>();

            // BuildN041CostV2 must finish filling the dictionary before the reads below. Each read
            // uses the indexer, so any missing key throws KeyNotFoundException and the method
            // stops before anything is uploaded.
            await BuildN041CostV2(patientCode, yzinformation);

            yzinfo.baby_flag = yzinformation["baby_flag"];
            yzinfo.birctrl_flag = yzinformation["birctrl_flag"];
            yzinfo.birctrl_matn_date = yzinformation["birctrl_matn_date"];
            yzinfo.birctrl_type = yzinformation["birctrl_type"];
            yzinfo.dscg_dept_codg = yzinformation["dscg_dept_codg"];
            yzinfo.dscg_dept_name = yzinformation["dscg_dept_name"];
            yzinfo.dscg_main_cond_dscr = yzinformation["dscg_main_cond_dscr"];
            yzinfo.dscg_way_name = yzinformation["dscg_way_name"];
            yzinfo.dscg_way_code = yzinformation["dscg_way_code"];
            yzinfo.fpsc_no = yzinformation["fpsc_no"];
            yzinfo.hosp_dept_codg = yzinformation["hosp_dept_codg"];
            yzinfo.hosp_dept_name = yzinformation["hosp_dept_name"];
            yzinfo.otp_wm_cons_sgn = yzinformation["otp_wm_cons_sgn"];
            yzinfo.spcl_cond_cnt = yzinformation["spcl_cond_cnt"];
            yzinfo.wm_dise_inp_cnt = yzinformation["wm_dise_inp_cnt"];
            yzinfo.cycl = yzinformation["cycl"];
            yzinfo.ccla = yzinformation["ccla"];
            yzinfo.adm_time = yzinformation["adm_time"];
            yzinfo.dscg_time = yzinformation["dscg_time"];
            yzinfo.act_ipt_days = yzinformation["act_ipt_days"];
            yzinfo.adm_way_code = yzinformation["adm_way_code"];
            yzinfo.adm_way_name = yzinformation["adm_way_name"];
            yzinfo.trt_type = yzinformation["trt_type"];
            yzinfo.adm_caty = yzinformation["adm_caty"];
            yzinfo.dscg_caty = yzinformation["dscg_caty"];
            yzinfo.days_rinp_flag_31 = yzinformation["days_rinp_flag_31"];
            yzinfo.days_rinp_pup_31 = yzinformation["days_rinp_pup_31"];
            yzinfo.ipt_med_type = yzinformation["ipt_med_type"];

            Dictionary<string, object> setlinfo = new Dictionary<string, object>();

            // The cast requires yzinfo to implement IDictionary<string, object>. Keys are
            // lowercased, so two members whose names differ only in case end up as one entry, and
            // the one enumerated later wins.
            foreach (KeyValuePair<string, object> pair in (IDictionary<string, object>)yzinfo)
            {
                setlinfo[pair.Key.ToLower()] = pair.Value;
            }

            List<Dictionary<string, object>> diseinfo = new List<Dictionary<string, object>>();

            var i = 1;

            (await RenneZa.Api.V2.Emr.Api.PatientCaseInfoApi.ListPatientChuYuanDiagOnlyYb(new Dictionary<string, object>(){
                
                {"hospCode", RenneZa.His.Common.His.his.HospitalCode},
                {"patientCode", patientCode}

            }))?.ForEach(item =>
            {
                // hi_diag_type is "2" when the box description contains "补充". Otherwise it is "3"
                // when diag_clas as text ends in "3" (for example 13), and "1" in all other cases.
                // maindiag_flag is "1" only for an exact "1". A null diagnosis list is skipped by
                // ?. and diseinfo is sent empty.
                diseinfo.Add(new Dictionary<string, object> {
                    {"hi_diag_type" , (item.diag_box_dscr+"").Contains("补充") ? "2" : (((item.diag_clas)+"").EndsWith("3") ? "3" : "1")},
                    {"maindiag_flag" , (((item.mian_diag_flag)+"").Equals("1") ? "1" : "0")},
                    {"inout_cont_diag_cond_type" , "1"},
                    {"diag_srt_no" , item.diag_srt_no},
                    {"diag_type" , "2"},
                    {"diag_time" , item.diag_time},
                    {"diag_dept_codg" , item.diag_dept_codg},
                    {"diag_dept_name" , item.diag_dept_name},
                    {"diag_dr_codg" , item.diag_dr_codg},
                    {"diag_dr_name" , item.diag_dr_name},
                    {"diag_desc" , item.diag_desc},
                    {"diag_code" , item.diag_code},
                    {"diag_name" , item.diag_name},
                    {"diag_flag" , "Y"},
                    {"pric_clas","02"}
                });
                i++;
            });

            List<Dictionary<string, object>> oprninfo = new List<Dictionary<string, object>>();

            i = 1;

            (await RenneZa.Api.V2.Emr.Api.PatientCaseInfoApi.FindPatientSurgeryOnlyYb(RenneZa.His.Common.His.his.HospitalCode, patientCode))?.ForEach(item =>
            {
                // The surgery name goes into oprt_opern_name, while oprn_oprt_name and
                // oprt_posi_name are sent empty. The code is sent twice, as both oprn_oprt_code
                // and oprt_opern_code. Each row also carries the prefixed mdtrt_sn.
                oprninfo.Add(new Dictionary<string, object> {
                    {"opera_oprn_oprt_type" , "1"},
                    {"oprn_oprt_date" , item.begintime},
                    {"oprt_posi_name" , ""},
                    {"oprn_oprt_name" , ""},
                    {"oprn_oprt_code" , item.oprn_oprt_code},
                    {"mdtrt_sn" , mdtrt_sn},
                    {"hi_oprn_item_type" , "01"},
                    {"oprn_oprt_seq_no" , item.oprn_oprt_seq_no},
                    {"oprn_oprt_lv_cd",item.oprt_algs_grd},
                    {"oprt_opern_name",item.oprn_oprt_name},
                    {"anst_way_type_code",item.anst_mtd},
                    {"anst_way_type_name",item.anst_way_type_name},
                    {"oprt_opern_code",item.oprn_oprt_code},
                });
                i++;
            });

            Dictionary<string, object> requestData = new Dictionary<string, object>();

            requestData["setlinfo"] = setlinfo;
            requestData["diseinfo"] = diseinfo;
            // With no surgeries, one row of empty strings is sent instead. That row carries only
            // vali_flag "1", ryjlsh set to the unprefixed id, and the prefixed mdtrt_sn.
            requestData["oprninfo"] = oprninfo != null && oprninfo.Count != 0 ? oprninfo : new List<Dictionary<string, object>>()
            {
                new Dictionary<string, object>()
                {
                    {"opera_oprn_oprt_type", ""},
                    {"oprn_oprt_date", ""},
                    {"oprt_posi_name", ""},
                    {"oprn_oprt_name", ""},
                    {"oprn_oprt_code", ""},
                    {"hi_oprn_item_type", ""},
                    {"oprn_oprt_seq_no", ""},
                    {"oprn_oprt_lv_cd", ""},
                    {"oprt_opern_name", ""},
                    {"anst_way_type_code", ""},
                    {"anst_way_type_name", ""},
                    {"oprt_opern_code", ""},
                    {"oprn_oprt_begntime", ""},
                    {"oprn_oprt_endtime", ""},
                    {"oper_dr_name", ""},
                    {"oper_dr_code", ""},
                    {"asit_1_dr_name", ""},
                    {"asit_1_dr_code", ""},
                    {"asit_2_dr_name", ""},
                    {"asit_2_dr_code", ""},
                    {"anst_dr_name", ""},
                    {"anst_dr_code", ""},
                    {"anst_begntime", ""},
                    {"anst_endtime", ""},
                    {"anst_asa_lv_cd", ""},
                    {"anst_asa_lv_name", ""},
                    {"oprn_oprt_lv_name", ""},
                    {"sinc_heal_lv", ""},
                    {"sinc_heal_lv_name", ""},
                    {"oprn_patn_type", ""},
                    {"main_oprn_flag", ""},
                    {"oprn_oprt_sn", ""},
                    {"oprn_oprt_dept_codg", ""},
                    {"oprn_oprt_dept_name", ""},
                    {"oprn_oprt_memo", ""},
                    {"oprn_oprt_flag", ""},
                    {"vali_flag", "1"},
                    {"ryjlsh", id},
                    {"mdtrt_sn", mdtrt_sn},
                }
            };
            // ipt is always one row of empty values plus vali_flag, ryjlsh and mdtrt_sn. The real
            // values for these fields were copied into setlinfo earlier.
            requestData["ipt"] = new List<object>()
            {
                new Dictionary<string, object>()
                {
                    {"wm_dise_inp_cnt", ""},
                    {"fpsc_no", ""},
                    {"spcl_cond_cnt", ""},
                    {"birctrl_type", ""},
                    {"birctrl_flag", ""},
                    {"birctrl_matn_date", ""},
                    {"baby_flag", ""},
                    {"hosp_dept_codg", ""},
                    {"vali_flag", "1"},
                    {"ryjlsh", id },
                    {"mdtrt_sn", mdtrt_sn},
                }
            };

            // int.Parse throws on a null or non-numeric ybId. The call's return value is not
            // inspected, so if it returns without throwing, the status below is recorded as "1".
            // If it throws, no status row is written.
            RenneZa.His.YiBao.Service.YBService.New(int.Parse(ybId), true).Interface.UploadZyCase(requestData);

            // Id reuses the caller's uploadId so that an existing row can be updated, while
            // UploadId gets a fresh GUID on every call.
            var uploadStatus = new RenneZa.His.Models.Db.ZyPatientUploadStatus()
            {
                Id = string.IsNullOrEmpty(uploadId) ? Guid.NewGuid().ToString() : uploadId,
                HospCode = RenneZa.His.Common.His.his.HospitalCode,
                PatientCode = patientCode,
                UpdateDate = DateTime.Now,
                UploadId = Guid.NewGuid().ToString(),
                OpDate = DateTime.Now,
                OpUserId = RenneZa.His.Common.His.his.UserId.ToString(),
                OpUserName = RenneZa.His.Common.His.his.UserName,
                Status = "1",
                UploadType = "N041",
            };

            // The choice between Insert and Update follows the same empty check that picked the Id
            // above.
            if (string.IsNullOrEmpty(uploadId))
                await RenneZa.Api.V2.His.Api.Auto.ZyPatientUploadStatusAutoApi.Insert(uploadStatus);
            else
                await RenneZa.Api.V2.His.Api.Auto.ZyPatientUploadStatusAutoApi.Update(uploadStatus);
        }


    }
}
