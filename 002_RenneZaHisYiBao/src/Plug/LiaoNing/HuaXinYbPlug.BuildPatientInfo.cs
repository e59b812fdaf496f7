using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Text;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using System.Runtime.InteropServices;
using RenneZa.His.YiBao.Util;

namespace RenneZa.His.YiBao.Plug.LiaoNing
{
    public partial class HuaXinYbPlug : YBBase
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnDuiZhangDeleteChuYuanCommand(object obj)
        {

        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnDuiZhangDeleteRuYuanCommand(object obj)
        {

        }

#if false // repeats the import in HuaXinYbPlug.cs
        /// <summary>
        /// With CharSet.Ansi and StdCall, the byte arrays are passed as pointers into caller-owned
        /// memory, so outData must be allocated large enough before the call.
        /// </summary>
        [DllImport("OltpTransIc2101.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi, EntryPoint = "OltpReadPSNInfo", ExactSpelling = false, PreserveSig = true, SetLastError = false)]
        private static extern int OltpReadPSNInfo(
            byte[] inData,
            byte[] inDataLength,
            byte[] outData,
            StringBuilder outDataLength
        );
#endif

        #region 入院登记

        /// <summary>
        /// 展示字段名称
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void AddGroupProperty<T>(YBPropertyGroup<T> group, string code, string value) where T : YBProperty
        {
            // Name always keeps the raw code. Code becomes the display name only when ShowFieldMap
            // has it, and IsFormat records that.
            string Name = code;
            string Code = code;
            bool IsFormat = false;
            var FormatText = value;
            if (ShowFieldMap.ContainsKey(code))
            {
                Code = ShowFieldMap[code];
                IsFormat = true;
            }
            // Blank values skip the label lookup, and values without a label are shown raw.
            if (string.IsNullOrWhiteSpace(value))
            {
                FormatText = value;
            }
            else if (FieldValueMap.ContainsKey(code) && FieldValueMap[code].ContainsKey(value))
            {
                FormatText = FieldValueMap[code][value];
            }
            group.Add(code, Name, FormatText, IsFormat, Code, value);
        }

        // 根据字段名获取字段详细值映射
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static Dictionary<string, string> GetMapByField(string code)
        {
            // "insuplc" has no table of its own and uses the one keyed "insuplc_admdvs". Unknown
            // fields throw rather than returning an empty map.
            if (code == "insuplc") { code = "insuplc_admdvs"; }
            if (FieldValueMap.ContainsKey(code))
                return FieldValueMap[code];
            throw new Exception("无法找到字典列表 " + code);
        }

        // 根据字段名和字段值获取详细值描述
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string GetFieldValueByKey(string code, string key)
        {
            if (FieldValueMap.ContainsKey(code) && FieldValueMap[code].ContainsKey(key))
                return FieldValueMap[code][key];
            // When no label exists the key itself is returned, so callers cannot tell a mapped
            // value from an unmapped one.
            return key;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Dictionary<string, object> BuildPatientInfo(YBZhuYuanPatient patient, bool isEdit = false)
        {
            Dictionary<string, object> args = new Dictionary<string, object>();
            if (isEdit)
            {
                args["fixmedins_bill_no"] = patient.YiBaoId;

            }
            args["mdtrt_id"] = patient.YiBaoPatientId;
            if (!isEdit)
            {
                args["caty"] = patient.InsureType;
            }
            args["crt_id"] = patient.ParticipantName ?? "";
            args["tel"] = patient.ParticipantTelecom ?? "";
            args["medrcdno"] = patient.RuYuanDateTime?.ToString(DateTimeFormat);
            if (isEdit)
            {
                args["treat_cnt_no"] = null;
            }
            args["insutype"] = patient["insutype"]; // 险种类型
            if (!isEdit)
            {
                args["psn_no"] = patient["psn_no"]; // 医保人员编号
            }
            args["treattype"] = patient.YiLiaoType; // 治疗类型
            if (!isEdit)
            {
                args["medcasno"] = patient.ZhuYuanNo; // 医疗登记号
            }
            else
            {
                args["medcas_no"] = patient.ZhuYuanNo; // 医疗登记号
            }
            args["rec_no"] = patient.BingLiNo ?? ""; // 病例号 本地医院保存的病例号
            args["dept_in_doctor"] = FindYBCodeById(patient.ZhuYuanDoctorId); // 主诊医师
            args["doctor_name"] = patient.ZhuYuanDoctor; // 主诊大夫名称
            args["diag_name__in"] = patient.RuYuanZhenDuan; // 入院诊断
            args["ipt_dept"] = FindDeptYBCodeById(patient.RuYuanKeShi); // 入院科室
            args["indept_name"] = patient.RuYuanKeShiName; // 入院科室名称
            args["bed_no"] = patient.BedNo; // 床号
            args["illness_state"] = patient.BingQing; // 病情说明
            string memo_illness = patient.BingZhongCode; // 病种编码
            // Without a disease code, the admission diagnosis code and name are sent and dise_type
            // is empty.
            if (string.IsNullOrWhiteSpace(memo_illness))
            {
                args["memo_illness"] = patient.RuYuanZhenDuanCode;// " 疾病诊断编码
                args["illness_name"] = patient.RuYuanZhenDuan;// 疾病名称"
                args["dise_type"] = ""; // 病种类型"
            }
            else
            {
                args["memo_illness"] = patient.BingZhongCode;
                args["illness_name"] = patient.BingZhongName;
                args["dise_type"] = patient.BingZhongType;
            }
            args["med_type"] = patient.ZhuYuanSurgeryId; // 手术操作编码
            args["med_name"] = patient.ZhuYuanSurgery;// 手术操作名称
            args["csddjhm"] = patient.ShengYuNo; // 出生登记证号
            args["birctrl_type"] = patient.ShengYuType; // 计划生育手术类别
            args["birctrl_matn_type"] = patient.ShengYuSurgeryType; // 计划生育手术并发症类型
            args["matn_fetus_cnt"] = patient.IsWanYu ? "1" : "0";
            args["matn_days"] = patient.ShengYuWeeks.ToString(); // 孕周
            args["fetts_cnt"] = patient.ShengYuCount.ToString(); // 产次
            args["latechb_flag"] = patient.ShengYuBabies.ToString();
            args["spga_nurscare_days"] = patient.IsShengYuZaoChan ? "1" : "0";
            args["pret_flag"] = patient.BabyBirthDay?.ToString(DateFormat) ?? "";

            List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();
            // The admission diagnosis is preferred, with the discharge diagnosis used when it is
            // empty. Both may be overwritten by the main entry of the diagnosis list below.
            var diagHsCode = string.IsNullOrEmpty(patient.RuYuanZhenDuanCode) ? patient.ChuYuanZhenDuanCode : patient.RuYuanZhenDuanCode;
            var diagHs = string.IsNullOrEmpty(patient.RuYuanZhenDuan) ? patient.ChuYuanZhenDuan : patient.RuYuanZhenDuan;
            bool isHzd = false;
            if (!string.IsNullOrEmpty(patient.RuYuanZhenDuanList))
            {
                var diagList = JsonConvert.DeserializeObject<List<RenneZa.Emr.Models.Db.PatientDiagnosisRec>>(patient.RuYuanZhenDuanList);
                for (int i = 0; i < diagList.Count; i++)
                {
                    var item = diagList[i];
                    // Any Type other than "0", "2" or "4", including null, falls through to type
                    // "2".
                    string type = "2";
                    if ("0".Equals(item.Type))
                        type = "1";
                    else if ("2".Equals(item.Type))
                        type = "3";
                    else if ("4".Equals(item.Type))
                        type = "4";

                    string isMain = "0";
                    // Only the first entry whose mapped type is 1, 3 or 4 becomes the main
                    // diagnosis, and its code and name replace the summary fallback. Later entries
                    // always get "0". If nothing qualifies, the summary keeps the admission or
                    // discharge values.
                    if (!isHzd && ("4".Equals(type) || "1".Equals(type) || "3".Equals(type)))
                    {
                        isMain = "1";
                        isHzd = true;
                        diagHsCode = item.YbCode;
                        diagHs = item.YbName;
                    }
                    // The net mapping from item.Type to diag_type is "0"→"2", "2"→"3", "4"→"4",
                    // and anything else →"2", so "1" is never sent.
                    string diseType = ("4".Equals(type) || "2".Equals(type)) ? type : ("1".Equals(type) ? "2" : "3");

                    var diagObj = new Dictionary<string, object>();
                    if (isEdit)
                    {
                        diagObj["fixmedins_bill_no"] = patient.YiBaoId;
                    }
                    diagObj["mdtrt_id"] = patient.YiBaoPatientId;
                    diagObj["diag_type"] = diseType;
                    diagObj["main_diag_flag"] = isMain;
                    // Sequence numbers are 1-based and follow list order, so reordering the JSON
                    // changes them.
                    diagObj["diag_srt_no"] = (i + 1).ToString();
                    diagObj["diag_code"] = item.YbCode;
                    diagObj["diag_name"] = item.YbName;
                    diagObj["vali_flag"] = item.RuYuanStatus;
                    diagObj["diag_dept"] = patient.RuYuanKeShiName;
                    diagObj["dept_character"] = FindYBCodeById(patient.ZhuYuanDoctorId);
                    diagObj["dept_name_doctor"] = patient.ZhuYuanDoctor;
                    diagObj["diag_time"] = item.DiagDate?.ToString(DateTimeFormat);
                    list.Add(diagObj);
                }
            }

            args["adm_diag_dscr"] = diagHsCode;// 诊断描述
            args["memo_illness_code"] = diagHs;// 诊断描述
            args["source"] = "";
            args["insuplc_admdvs0"] = patient.InsuplcAdmdvs;// 参保地医保区划

            Dictionary<string, object> ret = new Dictionary<string, object>();
            // Only the outer key of the base info changes between edit and new. The diagnosis list
            // is always present, empty when RuYuanZhenDuanList is blank.
            if (isEdit)
            {
                ret["businessManage_fixmedinsVisitBaseInfo"] = args;
            }
            else
            {
                ret["fOut_fixmedinsVisitBaseInfo"] = args;
            }
            ret["dataInfo_fixmedinsVisitMdtrtInfo"] = list;

            return ret;
        }

        // 获取医保系统中的唯一标识 医院的话是工号, 医保相关
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string FindYBCodeById(string id, string defaultValue = "")
        {
            // 查用户详细信息
            if (string.IsNullOrEmpty(id))
            {
                // With an empty id, a non-blank default wins; otherwise the current user's id is
                // used.
                if (!string.IsNullOrWhiteSpace(defaultValue))
                {
                    return defaultValue;
                }
                else
                {
                    return Common.His.his.UserId.ToString();
                }
            }
            return HisUtils.FindJobNumberById(id, defaultValue);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string FindNameById(string id)
        {
            if (string.IsNullOrEmpty(id))
                return "";
            return HisUtils.FindUseNameById(id);
        }

        // 获取医保科室编码
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string FindDeptYBCodeById(string id)
        {
            if (DEPT_LIST != null && !string.IsNullOrEmpty(id))
            {
                // DEPT_LIST entries are read dynamically by DeptId. An unknown id is returned
                // unchanged, and a match with a null YBCode yields null.
                dynamic dept = DEPT_LIST.Find(x => x != null && x.DeptId == id);
                if (dept != null)
                    return dept.YBCode?.ToString();
                return id;
            }
            // A null DEPT_LIST or an empty id yields the current user's id, not a department code.
            return Common.His.his.UserId.ToString();
        }

        // 签名加密
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static string SignInput(IDictionary<string, object> input)
        {
            var message = new Dictionary<string, object>();
            foreach (var kv in input)
            {
                // Each nested IDictionary value is signed on its own and replaced by that string,
                // then the whole message is signed again. Only one level is handled, and other
                // values such as lists are passed as they are.
                if (kv.Value is IDictionary<string, object> nested)
                {
                    message[kv.Key] = Encryption(JsonConvert.SerializeObject(nested));
                }
                else
                {
                    message[kv.Key] = kv.Value;
                }
            }
            return Encryption(JsonConvert.SerializeObject(message));
        }

        // 解密输出
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static string DesignOutput(string output)
        {
            return Decrypt(output);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static string Encryption(string str)
        {
            return YbSmUtil.SignSM2(str, PRIVATE_KEY);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static string Decrypt(string str)
        {
            return YbSmUtil.DecryptSM4(str, PRIVATE_KEY_SM4);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static Exception FindInnerException(Exception ex)
        {
            // Walks to the innermost exception. A null input returns null.
            if (ex?.InnerException != null)
            {
                return FindInnerException(ex.InnerException);
            }
            return ex;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Dictionary<string, object> BuildShowObject(IDictionary<string, object> obj)
        {
            if (obj == null)
                return null;
            var dict = new Dictionary<string, object>();
            foreach (var kv in obj)
            {
                // 展示字段名称转义
                if (ShowFieldMap.ContainsKey(kv.Key))
                {
                    // When two keys map to the same display name, or a mapped name equals an
                    // unmapped key, the later entry overwrites the earlier one.
                    dict[ShowFieldMap[kv.Key]] = kv.Value;
                }
                else
                {
                    dict[kv.Key] = kv.Value;
                }
            }
            return dict;
        }

        // 判断区域归属类型
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private int GetAreaType(String insuplc_admdvs)
        {
            int Type = 0;// 省内本地
            // Returns 0 when the region counts as local, 1 for another region in the same province
            // (prefix "21"), and 2 for any other province. With AREA_CODE_Map filled, any listed
            // four-character prefix counts as local; otherwise only AREA_CODE's prefix does. For
            // example, with AREA_CODE "210100", "210200" gives 1 and "110000" gives 2. A "21" code
            // of four characters or fewer stays 0.
            if (string.Equals(insuplc_admdvs.Substring(0, 2), "21"))//辽宁省
            {
                if (insuplc_admdvs?.Length > 4)
                {
                    if (AREA_CODE_Map.Count > 0)
                    {
                        if (!AREA_CODE_Map.Exists(x => string.Equals(x, insuplc_admdvs.Substring(0, 4))))
                        {
                            Type = 1;//省内异地
                        }
                    }
                    else
                    {
                        if (!string.Equals(insuplc_admdvs.Substring(0, 4), AREA_CODE.Substring(0, 4)))
                        {
                            Type = 1;//省内异地
                        }
                    }
                }
            }
            else
            {
                Type = 2;//跨省
            }
            return Type;
        }
        #endregion

        #region 读卡

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string OltpReadPSNInfo(IDictionary<string, object> input, String infon, String infoName)
        {
            string output = "";
            // The context is created and initialised on first use only, then reused by later
            // calls.
            if (context == null)
            {
                context = new YBContext();
                this.Init(context);
            }
            YBException error = CallService(context, infon, infoName, input, ref output);

            // Service errors are thrown here, so callers get output only on success.
            if (error != null)
                throw error;

            return output;
        }

        #endregion
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static decimal TruncateDecimal(decimal value, int decimalPlaces)
        {
            // Truncates toward zero instead of rounding. For example, 2.789 with 2 places gives
            // 2.78, and -2.789 gives -2.78.
            decimal factor = (decimal)Math.Pow(10, decimalPlaces);
            if (value < 0)
            {
                return Math.Ceiling(value * factor) / factor;
            }
            else
            {
                return Math.Floor(value * factor) / factor;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected String GetInsuplcAdmdvsName(string insuplcAdmdvs)
        {
            // Codes missing from InsuplcMap come back unchanged.
            string Name = YBInsuplcMap.InsuplcMap.ContainsKey(insuplcAdmdvs) ? YBInsuplcMap.InsuplcMap[insuplcAdmdvs] : insuplcAdmdvs;
            if (!string.Equals(insuplcAdmdvs, Name))
            {
                return Name;
            }
            return insuplcAdmdvs;
        }
    }
}
