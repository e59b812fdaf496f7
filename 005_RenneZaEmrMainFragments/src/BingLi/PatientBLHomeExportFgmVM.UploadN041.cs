using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.Common.Fragments;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public partial class PatientBLHomeExportFgmVM : ListViewModel<object>
    {
        public async Task UploadN041(string patientCode, string uploadId, string ybId) {
            // If this returns null, the first member access on the dynamic value throws
            // RuntimeBinderException.
            var yzinfo = await RenneZa.Api.V2.His.Api.ZyRegisterInfoApi.GetPatientYbCaseInfo(RenneZa.His.Common.His.his.HospitalCode, patientCode);

            // Keep the unprefixed serial here, before mdtrt_sn is overwritten below. It is sent as
            // ryjlsh in the ipt record and in the placeholder operation record.
            string id = (yzinfo as dynamic).mdtrt_sn + "";

            // The serial is prefixed with the organisation code. For example, org code "A01" and
            // serial "123" give "A01123". This prefixed value is written back and also used for
            // every operation and ipt record.
            string mdtrt_sn = RenneZa.His.Common.His.his.PointOrgCode + (yzinfo as dynamic).mdtrt_sn;

            (yzinfo as dynamic).mdtrt_sn = mdtrt_sn;

            SetDictName((yzinfo as dynamic).rytj, "rytjmc", (yzinfo as dynamic));

            // Staff codes are replaced by their insurance codes. A code with no DoctorMap entry is
            // sent unchanged. Null is checked before the lookup.
            if ((yzinfo as dynamic).kzr != null && DoctorMap.ContainsKey((yzinfo as dynamic).kzr)) (yzinfo as dynamic).kzr = DoctorMap[(yzinfo as dynamic).kzr];
            if ((yzinfo as dynamic).zrys != null && DoctorMap.ContainsKey((yzinfo as dynamic).zrys)) (yzinfo as dynamic).zrys = DoctorMap[(yzinfo as dynamic).zrys];
            if ((yzinfo as dynamic).zzys != null && DoctorMap.ContainsKey((yzinfo as dynamic).zzys)) (yzinfo as dynamic).zzys = DoctorMap[(yzinfo as dynamic).zzys];
            if ((yzinfo as dynamic).zyys != null && DoctorMap.ContainsKey((yzinfo as dynamic).zyys)) (yzinfo as dynamic).zyys = DoctorMap[(yzinfo as dynamic).zyys];
            if ((yzinfo as dynamic).zrhs != null && DoctorMap.ContainsKey((yzinfo as dynamic).zrhs)) (yzinfo as dynamic).zrhs = DoctorMap[(yzinfo as dynamic).zrhs];
            if ((yzinfo as dynamic).jxys != null && DoctorMap.ContainsKey((yzinfo as dynamic).jxys)) (yzinfo as dynamic).jxys = DoctorMap[(yzinfo as dynamic).jxys];
            if ((yzinfo as dynamic).sxys != null && DoctorMap.ContainsKey((yzinfo as dynamic).sxys)) (yzinfo as dynamic).sxys = DoctorMap[(yzinfo as dynamic).sxys];
            if ((yzinfo as dynamic).bmy != null && DoctorMap.ContainsKey((yzinfo as dynamic).bmy)) (yzinfo as dynamic).bmy = DoctorMap[(yzinfo as dynamic).bmy];
            if ((yzinfo as dynamic).zkys != null && DoctorMap.ContainsKey((yzinfo as dynamic).zkys)) (yzinfo as dynamic).zkys = DoctorMap[(yzinfo as dynamic).zkys];
            if ((yzinfo as dynamic).zkhs != null && DoctorMap.ContainsKey((yzinfo as dynamic).zkhs)) (yzinfo as dynamic).zkhs = DoctorMap[(yzinfo as dynamic).zkhs];

            (yzinfo as dynamic).fixmedins_code = RenneZa.His.Common.His.his.PointOrgCode;

            Dictionary<string, object> yzinformation = new Dictionary<string, object>();

            // BuildN041CostV2 must fill every key read below. The Dictionary indexer throws
            // KeyNotFoundException for any key it leaves out. These values overwrite whatever the
            // case info already held.
            await BuildN041CostV2(patientCode, yzinformation);

            (yzinfo as dynamic).baby_flag = yzinformation["baby_flag"];
            (yzinfo as dynamic).birctrl_flag = yzinformation["birctrl_flag"];
            (yzinfo as dynamic).birctrl_matn_date = yzinformation["birctrl_matn_date"];
            (yzinfo as dynamic).birctrl_type = yzinformation["birctrl_type"];
            (yzinfo as dynamic).dscg_dept_codg = yzinformation["dscg_dept_codg"];
            (yzinfo as dynamic).dscg_dept_name = yzinformation["dscg_dept_name"];
            (yzinfo as dynamic).dscg_main_cond_dscr = yzinformation["dscg_main_cond_dscr"];
            (yzinfo as dynamic).dscg_way_name = yzinformation["dscg_way_name"];
            (yzinfo as dynamic).dscg_way_code = yzinformation["dscg_way_code"];
            (yzinfo as dynamic).fpsc_no = yzinformation["fpsc_no"];
            (yzinfo as dynamic).hosp_dept_codg = yzinformation["hosp_dept_codg"];
            (yzinfo as dynamic).hosp_dept_name = yzinformation["hosp_dept_name"];
            (yzinfo as dynamic).otp_wm_cons_sgn = yzinformation["otp_wm_cons_sgn"];
            (yzinfo as dynamic).spcl_cond_cnt = yzinformation["spcl_cond_cnt"];
            (yzinfo as dynamic).wm_dise_inp_cnt = yzinformation["wm_dise_inp_cnt"];
            (yzinfo as dynamic).cycl = yzinformation["cycl"];
            (yzinfo as dynamic).ccla = yzinformation["ccla"];
            (yzinfo as dynamic).adm_time = yzinformation["adm_time"];
            (yzinfo as dynamic).dscg_time = yzinformation["dscg_time"];
            (yzinfo as dynamic).act_ipt_days = yzinformation["act_ipt_days"];
            (yzinfo as dynamic).adm_way_code = yzinformation["adm_way_code"];
            (yzinfo as dynamic).adm_way_name = yzinformation["adm_way_name"];
            (yzinfo as dynamic).trt_type = yzinformation["trt_type"];
            (yzinfo as dynamic).adm_caty = yzinformation["adm_caty"];
            (yzinfo as dynamic).dscg_caty = yzinformation["dscg_caty"];
            (yzinfo as dynamic).days_rinp_flag_31 = yzinformation["days_rinp_flag_31"];
            (yzinfo as dynamic).days_rinp_pup_31 = yzinformation["days_rinp_pup_31"];
            (yzinfo as dynamic).ipt_med_type = yzinformation["ipt_med_type"];

            Dictionary<string, object> setlinfo = new Dictionary<string, object>();

            // This cast needs yzinfo to be an IDictionary<string, object> at runtime, or it throws
            // InvalidCastException. Keys are lower-cased, so two keys that differ only by case
            // collapse into one, and the later one wins.
            foreach (KeyValuePair<string, object> pair in (IDictionary<string, object>)(yzinfo as dynamic))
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
                // when diag_clas ends in "3", and "1" in all other cases. Appending "" turns a
                // null field into an empty string, so these tests do not throw.
                diseinfo.Add(new Dictionary<string, object> {
                    {"hi_diag_type" , ((item as dynamic).diag_box_dscr+"").Contains("补充") ? "2" : ((((item as dynamic).diag_clas)+"").EndsWith("3") ? "3" : "1")},
                    {"maindiag_flag" , ((((item as dynamic).mian_diag_flag)+"").Equals("1") ? "1" : "0")},
                    {"inout_cont_diag_cond_type" , "1"},
                    {"diag_srt_no" , (item as dynamic).diag_srt_no},
                    {"diag_type" , "2"},
                    {"diag_time" , (item as dynamic).diag_time},
                    {"diag_dept_codg" , (item as dynamic).diag_dept_codg},
                    {"diag_dept_name" , (item as dynamic).diag_dept_name},
                    {"diag_dr_codg" , (item as dynamic).diag_dr_codg},
                    {"diag_dr_name" , (item as dynamic).diag_dr_name},
                    {"diag_desc" , (item as dynamic).diag_desc},
                    {"diag_code" , (item as dynamic).diag_code},
                    {"diag_name" , (item as dynamic).diag_name},
                    {"diag_flag" , "Y"},
                    {"pric_clas","02"}
                });
                i++;
            });

            List<Dictionary<string, object>> oprninfo = new List<Dictionary<string, object>>();

            i = 1;

            (await RenneZa.Api.V2.Emr.Api.PatientCaseInfoApi.FindPatientSurgeryOnlyYb(RenneZa.His.Common.His.his.HospitalCode, patientCode))?.ForEach(item =>
            {
                // The operation name goes in oprt_opern_name, and oprt_posi_name and
                // oprn_oprt_name are sent empty. The code is sent in both oprn_oprt_code and
                // oprt_opern_code.
                oprninfo.Add(new Dictionary<string, object> {
                    {"opera_oprn_oprt_type" , "1"},
                    {"oprn_oprt_date" , (item as dynamic).begintime},
                    {"oprt_posi_name" , ""},
                    {"oprn_oprt_name" , ""},
                    {"oprn_oprt_code" , (item as dynamic).oprn_oprt_code},
                    {"mdtrt_sn" , mdtrt_sn},
                    {"hi_oprn_item_type" , "01"},
                    {"oprn_oprt_seq_no" , (item as dynamic).oprn_oprt_seq_no},
                    {"oprn_oprt_lv_cd",(item as dynamic).oprt_algs_grd},
                    {"oprt_opern_name",(item as dynamic).oprn_oprt_name},
                    {"anst_way_type_code",(item as dynamic).anst_mtd},
                    {"anst_way_type_name",(item as dynamic).anst_way_type_name},
                    {"oprt_opern_code",(item as dynamic).oprn_oprt_code},
                });
                i++;
            });

            Dictionary<string, object> requestData = new Dictionary<string, object>();

            requestData["setlinfo"] = setlinfo;
            requestData["diseinfo"] = diseinfo;
            // When there are no operations, one record with blank fields is sent instead. The
            // array is never empty, and the record still carries vali_flag "1", the unprefixed
            // serial and the prefixed serial.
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
            // The ipt section is always a single record. Only vali_flag and the two serials are
            // filled in.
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

            // int.Parse throws FormatException on a non-numeric ybId. The status entry is written
            // only after UploadZyCase returns, so a throw here leaves no record.
            RenneZa.His.YiBao.Service.YBService.New(int.Parse(ybId), true).Interface.UploadZyCase(requestData);

            // An existing uploadId is reused as Id so the update hits the same row. UploadId gets
            // a fresh Guid on every upload.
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

            // An empty or null uploadId means no status row exists yet, so a new one is inserted.
            // Otherwise the existing row is updated.
            if (string.IsNullOrEmpty(uploadId))
                await RenneZa.Api.V2.His.Api.Auto.ZyPatientUploadStatusAutoApi.Insert(uploadStatus);
            else
                await RenneZa.Api.V2.His.Api.Auto.ZyPatientUploadStatusAutoApi.Update(uploadStatus);
        }


    }
}
