/*
 * Builds and post-processes the data exchanged with the medical insurance interface for
 * inpatients. BuildPatientInfo turns a YBZhuYuanPatient into an admission payload. It maps HIS
 * staff and department ids to insurance codes through the Find helpers, and the map it returns is
 * meant to go through SignInput, which signs each nested object and then the whole message. The
 * remaining helpers translate field codes and values for display, decrypt responses and classify
 * the insured area. They also resolve hospital levels, which are cached in fields that InitHospLv
 * fills on first use.
 */
using System;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Util;
using RenneZa.His.YiBao.Plug.GuiZhou.GzOrg;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public partial class GzOrgYbPlug : YBBase
    {
        private void OnDuiZhangDeleteChuYuanCommand(object obj)
        {
        }

        private void OnDuiZhangDeleteRuYuanCommand(object obj)
        {
        }

        /// <summary>
        /// Adds one property to the group, keeping the raw value as the last argument. The display
        /// name comes from ShowFieldMap, and hasFormat is true only when that map knows the code. A
        /// non-blank value is replaced by its FieldValueMap label when both the code and the value
        /// are mapped, so "1" stays "1" unless FieldValueMap[code]["1"] exists.
        /// </summary>
        protected static void AddGroupProperty<T>(YBPropertyGroup<T> group, string code, string value) where T : YBProperty
        {
            var name = code;
            var showName = code;
            var hasFormat = false;
            if (ShowFieldMap.ContainsKey(code))
            {
                showName = ShowFieldMap[code];
                hasFormat = true;
            }

            var showValue = value;
            if (string.IsNullOrWhiteSpace(value)) showValue = value;
            else if (FieldValueMap.ContainsKey(code) && FieldValueMap[code].ContainsKey(value))
            {
                showValue = FieldValueMap[code][value];
            }
            group.Add(code, name, showValue, hasFormat, showName, value);
        }

        /// <summary>
        /// The code "mdtrt_crtf_type" is served by the "mdtrt_cert_type" dictionary. A code missing
        /// from FieldValueMap throws instead of returning null.
        /// </summary>
        public static Dictionary<string, string> GetMapByField(string code)
        {
            if (string.Equals(code, "mdtrt_crtf_type"))
            {
                code = "mdtrt_cert_type";
            }
            if (FieldValueMap.ContainsKey(code))
            {
                return FieldValueMap[code];
            }
            throw new Exception($"{code}对应YB字典未被定义");
        }

        public static string GetFieldValueByKey(string code, string key)
        {
            // Passes the key both as the lookup key and as the third argument of TryGetDictCode.
            return GzOrgDict.TryGetDictCode(code, key, key);
        }

        //根据病人构建YB需要的参数格式
        private Dictionary<string, object> BuildPatientInfo(YBZhuYuanPatient patient,
            bool isEdit = false)
        {
            // With isEdit true the map gains mdtrt_id and an explicit null adm_source and sends
            // the inpatient number as ipt_no. It leaves out insutype and adm_bed and is returned
            // under "insuinfo". Otherwise the number goes as ipt_medcasno and the map is returned
            // under "baseinfo".
            var pmap = new Dictionary<string, object>();
            //住院流水号
            if (isEdit)
            {
                pmap["mdtrt_id"] = patient.YiBaoId;
            }
            pmap["psn_no"] = patient.YiBaoPatientId;
            if (!isEdit)
            {
                pmap["insutype"] = patient.InsureType;
            }
            pmap["nwb_bcd"] = patient.ParticipantName ?? "";
            pmap["dcla_tel"] = patient.ParticipantTelecom ?? "";
            pmap["adm_time"] = patient.RuYuanDateTime?.ToString(DateTimeFormat);
            if (isEdit)
            {
                pmap["adm_source"] = null;
            }
            pmap["adm_dept_code"] = patient["adm_dept_code"];
            if (!isEdit)
            {
                pmap["adm_bed"] = patient["adm_bed"];
            }
            pmap["med_type"] = patient.YiLiaoType;
            if (!isEdit)
            {
                pmap["ipt_medcasno"] = patient.ZhuYuanNo;
            }
            else
            {
                pmap["ipt_no"] = patient.ZhuYuanNo;
            }
            pmap["case_no"] = patient.BingLiNo ?? "";
            pmap["admdoc_code"] = FindYBCodeById(patient.ZhuYuanDoctorId);
            pmap["admdoc_name"] = patient.ZhuYuanDoctor;
            pmap["adm_diag_desc"] = patient.RuYuanZhenDuan;
            pmap["diag_dept_code"] = FindDeptYBCodeById(patient.RuYuanKeShi);
            pmap["diag_dept_name"] = patient.RuYuanKeShiName;
            pmap["diag_bed"] = patient.BedNo;
            //特病分型
            pmap["sp_dise_type"] = patient.BingQing ?? "";
            //特殊病种
            if (!string.IsNullOrWhiteSpace(patient.BingZhongCode))
            {
                pmap["sp_dise_code"] = patient.BingZhongCode;
                pmap["sp_dise_name"] = patient.BingZhongName;
                // These three fields are sent only when a special disease code is present.
                pmap["gsi"] = patient.BingZhongType ?? "";
            }
            //手术操作
            pmap["oprn_code"] = patient.ZhuYuanSurgeryId ?? "";
            pmap["oprn_name"] = patient.ZhuYuanSurgery ?? "";

            //生育相关信息
            pmap["pre_no"] = patient.ShengYuNo ?? "";
            pmap["pre_type"] = patient.ShengYuType ?? "";
            pmap["oprn_oprt_type"] = patient.ShengYuSurgeryType ?? "";
            // Flags are sent as "1"/"0". Counts of zero or less, and a missing birth date, become
            // empty strings rather than "0".
            pmap["is_wm"] = patient.IsWanYu ? "1" : "0";
            pmap["gest_week"] = patient.ShengYuWeeks > 0 ? patient.ShengYuWeeks.ToString() : "";
            pmap["gesoprd_times"] = patient.ShengYuCount > 0 ? patient.ShengYuCount.ToString() : "";
            pmap["fetts"] = patient.ShengYuBabies > 0 ? patient.ShengYuBabies.ToString() : "";
            pmap["is_awak"] = patient.IsShengYuZaoChan ? "1" : "0";
            pmap["delv_time"] = patient.BabyBirthDay?.ToString(DateFormat) ?? "";
            pmap["optins_type"] = "";

            //诊断信息
            var diaglist = new List<Dictionary<string, object>>();
            var bf_diagCode = "";
            var bf_diagType = "";
            var main_zd = false;
            // Without a stored diagnosis list, diseinfo is an empty list and adm_diag_code and
            // adm_diag_name stay empty.
            if (!string.IsNullOrEmpty(patient.RuYuanZhenDuanList))
            {
                var mlist =
                    JsonConvert.DeserializeObject<List<Emr.Models.Db.PatientDiagnosisRec>>(
                        patient.RuYuanZhenDuanList);
                for (int i = 0; i < mlist.Count; i++)
                {
                    var map = mlist[i];
                    string diag_type = "2";
                    // Source Type "0" maps to 1, "1" to 3 and "4" to 4, and any other type
                    // defaults to 2.
                    if ("0".Equals(map.Type))
                    {
                        diag_type = "1";
                    }
                    else if ("1".Equals(map.Type))
                    {
                        diag_type = "3";
                    }
                    else if ("4".Equals(map.Type))
                    {
                        diag_type = "4";
                        if (!main_zd)
                        {
                            // Only a type "4" record seen before any main diagnosis fills the
                            // admission diagnosis. Types ["1","4","0"] make the second record the
                            // main one and the admission diagnosis. Types ["0","4"] make the first
                            // record main, so adm_diag_code stays "".
                            bf_diagCode = map.YbCode;
                            bf_diagType = map.YbName;
                        }
                    }

                    string maindiag_flag = "0";
                    // Only the first record of diag_type 1 or 4 gets maindiag_flag "1". Every
                    // later record gets "0".
                    if (!main_zd)
                    {
                        if ("4".Equals(diag_type) || "1".Equals(diag_type))
                        {
                            maindiag_flag = "1";
                            main_zd = true;
                        }
                    }

                    // A diag_type of 3 (source Type "1") is sent as 2, the same as unknown types.
                    string adm_diag_type = "4".Equals(diag_type) ? "4" :
                        "1".Equals(diag_type) ? "1" : "2";

                    var pBill = new Dictionary<string, object>();
                    //住院流水号
                    if (isEdit)
                    {
                        pBill["mdtrt_id"] = patient.YiBaoId;
                    }
                    pBill["psn_no"] = patient.YiBaoPatientId;
                    pBill["diag_type"] = adm_diag_type;
                    pBill["maindiag_flag"] = maindiag_flag;
                    // The sort number is the 1-based position in the deserialized list.
                    pBill["diag_srt_no"] = (i + 1).ToString();
                    pBill["diag_code"] = map.YbCode;
                    pBill["diag_name"] = map.YbName;
                    pBill["vali_flag"] = map.RuYuanStatus;
                    pBill["dise_dor_name"] = patient.RuYuanKeShiName;
		            // The inpatient doctor is used when set, otherwise the outpatient doctor. The
		            // name and code fall back separately.
		            pBill["dise_dor_no"] = FindYBCodeById(!string.IsNullOrEmpty(patient.ZhuYuanDoctorId)? patient.ZhuYuanDoctorId : patient.MenZhenDoctorId);
		            pBill["dise_dor_no_name"] = !string.IsNullOrEmpty(patient.ZhuYuanDoctor)? patient.ZhuYuanDoctor : patient.MenZhenDoctor;
                    pBill["diag_time"] = map.DiagDate?.ToString(DateTimeFormat);
                    diaglist.Add(pBill);
                }
            }
            pmap["adm_diag_code"] = bf_diagCode;
            pmap["adm_diag_name"] = bf_diagType;
            var result = new Dictionary<string, object>();
            if (isEdit)
            {
                result["insuinfo"] = pmap;
            }
            else
            {
                result["baseinfo"] = pmap;
            }
            result["diseinfo"] = diaglist;
            return result;
        }
        

        protected string FindYBCodeById(string id, string defaultValue = "")
        {
            // Empty ids return defaultValue without calling HisUtils.
            if (string.IsNullOrEmpty(id)) return defaultValue;
            return HisUtils.FindJobNumberById(id, defaultValue);
        }

        protected string FindNameById(string id)
        {
            if (string.IsNullOrEmpty(id)) return "";
            return HisUtils.FindUseNameById(id);
        }

        /// <summary>
        /// The id is passed straight to HisUtils without the empty check the other helpers make.
        /// </summary>
        protected string FindDeptYBCodeById(string id)
        {
            return HisUtils.FindDeptYBCodeById(id);
        }

        //接口报文签名
        private static string SignInput(IDictionary<string, object> input)
        {
            // Each value that is itself a dictionary, such as baseinfo, is serialized and replaced
            // by its own signature. Other values, including lists, are copied unchanged. The
            // rebuilt map is then serialized and signed as a whole.
            var data = new Dictionary<string, object>();
            foreach (var item in input)
            {
                if (item.Value is IDictionary<string, object> log)
                {
                    data[item.Key] = Encryption(JsonConvert.SerializeObject(log));
                }
                else
                {
                    data[item.Key] = item.Value;
                }
            }

            return Encryption(JsonConvert.SerializeObject(data));
        }

        //接口返回报文解密
        private static string DesignOutput(string output)
        {
            return Decrypt(output);
        }


        private static string Encryption(string str)
        {
            // Despite the name, this returns an SM2 signature of the string made with PRIVATE_KEY
            // by YbSmUtil.
            return YbSmUtil.SignSM2(str, PRIVATE_KEY);
        }
        private static string Decrypt(string str)
        {
            // Responses are SM4-decrypted with the separate PRIVATE_KEY_SM4.
            return YbSmUtil.DecryptSM4(str, PRIVATE_KEY_SM4);
        }

        //查找异常内部异常
        private static Exception FindInnerException(Exception ex)
        {
            // Recurses to the innermost exception. A null argument returns null.
            if (ex?.InnerException != null)
            {
                return FindInnerException(ex.InnerException);
            }

            return ex;
        }

        //构建用于前台显示的业务对象内容
        private Dictionary<string, object> BuildShowObject(IDictionary<string, object> obj)
        {
            if (obj == null) return null;

            var data = new Dictionary<string, object>();

            // Mapped keys are renamed to their display names. If a renamed key equals another key
            // in the output, the entry enumerated later overwrites the earlier one.
            foreach (var srcItem in obj)
            {
                if (ShowFieldMap.ContainsKey(srcItem.Key))
                {
                    data[ShowFieldMap[srcItem.Key]] = srcItem.Value;
                    continue;
                }

                data[srcItem.Key] = srcItem.Value;
            }

            return data;
        }

        public int GetAreaType(string insuplc_admdvs)
        {
            var ret = 0;
            // Null or empty input enters this branch without calling Substring and ends with 0.
            // Codes starting "52" return 1 when their first four characters are not among
            // AREA_CODE_Map. When that list is empty, they return 1 when those characters differ
            // from the first four of AREA_CODE. Otherwise they return 0. For example, "520100"
            // against AREA_CODE "520200" compares "5201" with "5202" and gives 1.
            if (string.IsNullOrEmpty(insuplc_admdvs) || string.Equals(insuplc_admdvs.Substring(0, 2), "52"))
            {
                //参保地为省内
                if (insuplc_admdvs?.Length > 4)
                {
                    // Codes of four characters or fewer skip the check and stay 0.
                    if (AREA_CODE_Map.Count > 0)
                    {
                        if (!AREA_CODE_Map.Exists(code => string.Equals(code, insuplc_admdvs.Substring(0, 4))))
                        {
                            ret = 1; //异地
                        }
                    }
                    else if (!string.Equals(insuplc_admdvs.Substring(0, 4), AREA_CODE.Substring(0, 4)))
                    {
                        ret = 1; //异地
                    }
                }
            }
            else
            {
                //异地
                ret = 2;

                //苏州异地医保
                if (!string.IsNullOrWhiteSpace(SZ_URL) && insuplc_admdvs.StartsWith("3205"))
                {
                    ret = 3; //异地苏州
                }
            }

            return ret;
        }

        protected string GetXElementValue(XElement root, string XName, string defValue = "")
        {
            if (root == null) return defValue;
            // Returns the value of the first child with that name, or defValue when root is null
            // or has no such child.
            if (root.Elements(XName).Any())
            {
                return root.Element(XName).Value;
            }

            return defValue;
        }

        protected string GetMedInvoItemType(string code)
        {
            var map = new Dictionary<string, string>
            {
                { "01", "西药费" },
                { "02", "中成药费" },
                { "03", "中草药费" },
                { "04", "化检验费" },
                { "05", "医疗服务项目费" },
                { "06", "医用材料费" },
                { "07", "床位费" },
                { "08", "诊疗费" },
                { "09", "医事服务费" },
                { "10", "输血费" },
                { "11", "白蛋白类制品费" },
                { "12", "球蛋白类制品费" },
                { "13", "血浆蛋白类制品费" },
                { "14", "凝血因子类制品费" }
            };

            // Codes "01" to "14" become their fee-type label. Blank input, labels already given
            // and unknown codes are all returned unchanged.
            if (string.IsNullOrWhiteSpace(code))
            {
                return code;
            }
            if (map.ContainsKey(code))
            {
                return map[code];
            }
            if (map.ContainsValue(code))
            {
                return code;
            }

            return code;
        }

        protected string GetYbLevel(string code)
        {
            // A configured hosp_lv takes precedence, and the code argument is then ignored.
            // InitHospLv is retried on every call while the field stays blank.
            if (string.IsNullOrWhiteSpace(hosp_lv))
            {
                InitHospLv();
            }

            if (!string.IsNullOrWhiteSpace(hosp_lv))
            {
                return hosp_lv;
            }

            var map = new Dictionary<string, string>()
            {
                {"1", "3"},
                {"2", "3"},
                {"3", "3"},
                {"4", "2"},
                {"5", "2"},
                {"6", "2"},
                {"7", "1"},
                {"8", "3"},
                {"9", "4"},
                {"10", "5"},
                {"11", "2"},
            };

            // Blank codes are returned as-is, and codes outside the table give "". For example "4"
            // gives "2" and "10" gives "5".
            if (string.IsNullOrWhiteSpace(code))
            {
                return code;
            }

            if (map.ContainsKey(code))
            {
                return map[code];
            }

            return "";
        }

        protected string GetLmtpricHospLv()
        {
            if (string.IsNullOrWhiteSpace(lmtpric_hosp_lv))
            {
                InitHospLv();
            }

            if (!string.IsNullOrWhiteSpace(lmtpric_hosp_lv))
            {
                return lmtpric_hosp_lv;
            }


            // Falls back to "1" when InitHospLv leaves lmtpric_hosp_lv blank.
            return "1";
        }

        protected string GetDedcHospLv(string code)
        {
            if (string.IsNullOrWhiteSpace(dedc_hosp_lv))
            {
                InitHospLv();
            }

            if (!string.IsNullOrWhiteSpace(dedc_hosp_lv))
            {
                return dedc_hosp_lv;
            }

            // Used only when dedc_hosp_lv stays blank. Code "100" gives "2", codes "200", "300"
            // and "400" give "3", and anything else gives "1".
            if ("100".Split(',').Contains(code)) return "2";
            if ("200,300,400".Split(',').Contains(code)) return "3";

            return "1";
        }
    }
}
