/*
 * Helpers for a medical-insurance plug-in class. They turn an inpatient record into the nested
 * request map the insurance service takes, and map field codes to display labels and value
 * descriptions through the shared static ShowFieldMap and FieldValueMap. They also resolve staff
 * and department codes, sign request payloads with SM2, decrypt SM4 responses, and sort an insured
 * person's region code into one of three area types. BuildPatientInfo builds either the
 * "mdtrtinfo" or the "setlinfo" shape, chosen by isEdit, and SignInput signs each nested
 * dictionary before signing the whole map.
 */
using ICSharpCode.SharpZipLib.Zip;
using Newtonsoft.Json;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using RenneZa.Common;
using RenneZa.Controls;
using RenneZa.Emr.Models;
using RenneZa.Emr.Models.Db;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Util;
using RenneZa.His.Models;
using IOPath = System.IO.Path;

// ReSharper disable BuiltInTypeReferenceStyle
namespace RenneZa.His.YiBao.Plug.HeiLongJiang
{
    /// <summary>
    ///  动软医保插件
    /// </summary>
    public partial class RaldaVioYbPlug : YBBase
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnDuiZhangDeleteChuYuanCommand(object obj)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnDuiZhangDeleteRuYuanCommand(object obj)
        {
        }

        /// <summary>
        /// 添加控件属性
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="group"></param>
        /// <param name="code"></param>
        /// <param name="value"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void AddGroupProperty<T>(YBPropertyGroup<T> group, string code, string value) where T : YBProperty
        {
            // Key and label both start as the raw code; the label is replaced only when the code
            // has a display name.
            string key = code;
            string label = code;

            bool show = false;

            // Codes without an entry in ShowFieldMap are added hidden, with the code itself as the
            // label.
            if (ShowFieldMap.ContainsKey(code))
            {
                label = ShowFieldMap[code];
                show = true;
            }

            string v = value;
            // Blank values skip the lookup and are stored as they are, so a null value is never
            // used as a dictionary key.
            if (string.IsNullOrWhiteSpace(value))
            {
                v = value;
            }
            else if (FieldValueMap.ContainsKey(code) && FieldValueMap[code].ContainsKey(value))
            {
                // A known code and value are replaced by their description; an unknown value keeps
                // its raw text.
                v = FieldValueMap[code][value];
            }
            // Both the display text v and the original value are passed, so the group keeps the
            // raw code next to its description.
            group.Add(code, key, v, show, label, value);

        }

        /// <summary>
        /// 获取指定字段的值和描述
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static Dictionary<string, string> GetMapByField(string code)
        {
            // Only the lowercase "gend" is normalised; every other code must match the
            // FieldValueMap key exactly, case included.
            if (code == "gend")
            {
                code = "GEND";
            }
            if (FieldValueMap.ContainsKey(code))
            {
                return FieldValueMap[code];
            }

            // An unknown field throws rather than returning an empty map, so callers must pass a
            // code known to FieldValueMap.
            throw new Exception("不存在的字段：" + code);
        }

        /// <summary>
        /// 根据字段对应的值获取值的描述
        /// </summary>
        /// <param name="code"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string GetFieldValueByKey(string code, string key)
        {
            // An empty code or key, an unknown field and an unknown key all fall back to returning
            // the key unchanged.
            if (string.IsNullOrEmpty(code) || string.IsNullOrEmpty(key))
            {
                return key;
            }
            string value = null;
            // The null-conditional guards against a null inner map, and "== true" turns the
            // resulting bool? into a plain condition.
            if (FieldValueMap.TryGetValue(code, out var inner) && inner?.TryGetValue(key, out value) == true)
            {
                return value;
            }
            return key;
        }

        /// <summary>
        /// 构建请求的住院信息
        /// 主要是对住院信息进行转化
        /// </summary>
        /// <param name="patient"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Dictionary<string, object> BuildPatientInfo(YBZhuYuanPatient patient, bool isEdit = false)
        {
            // With isEdit the map carries setl_id, binr_id and ipt_med_cate and is wrapped as
            // "setlinfo"; without it, it carries insutype, pwt_flag and loc_sp_code and is wrapped
            // as "mdtrtinfo".
            var inputMap = new Dictionary<string, object>();

            if (isEdit)
            {
                inputMap["setl_id"] = patient.YiBaoId;
            }
            inputMap["mdtrt_id"] = patient.YiBaoPatientId;
            if (!isEdit)
            {
                inputMap["insutype"] = patient.InsureType;
            }
            inputMap["coner_name"] = patient.ParticipantName ?? "";
            inputMap["coner_tel"] = patient.ParticipantTelecom ?? "";
            inputMap["begntime"] = patient.RuYuanDateTime?.ToString(DateTimeFormat);
            if (isEdit)
            {
                // binr_id is set to null explicitly, so the key still appears in the edit payload.
                inputMap["binr_id"] = null;
            }
            inputMap["ipt_no"] = patient["INO"];
            if (!isEdit)
            {
                inputMap["pwt_flag"] = patient["PWTFlag"];
            }
            inputMap["med_type"] = patient.YiLiaoType;
            if (!isEdit)
            {
                inputMap["loc_sp_code"] = patient.ZhuYuanNo;
            }
            else
            {
                inputMap["ipt_med_cate"] = patient.ZhuYuanNo;
            }

            inputMap["case_no"] = patient.BingLiNo ?? "";
            inputMap["chfpdr_code"] = FindYBCodeById(patient.ZhuYuanDoctorId);
            inputMap["chfpdr_name"] = patient.ZhuYuanDoctor;
            inputMap["adm_diag_dscr"] = patient.RuYuanZhenDuan;
            inputMap["adm_dept_code"] = FindDeptYBCodeById(patient.RuYuanKeShi);
            inputMap["adm_dept_name"] = patient.RuYuanKeShiName;
            inputMap["adm_bed"] = patient.BedNo;
            inputMap["ipt_case_stas"] = patient.BingQing;

            // The two discharge-diagnosis entries set in this branch are replaced below by
            // mainCode and mainName; what this branch settles for the output is dise_type_code.
            if (string.IsNullOrWhiteSpace(patient.BingZhongCode))
            {
                inputMap["dscg_diag_cd"] = patient.RuYuanZhenDuanCode;
                inputMap["dscg_diag_name"] = patient.RuYuanZhenDuan;
                inputMap["dise_type_code"] = "";
            }
            else
            {
                inputMap["dscg_diag_cd"] = patient.BingZhongCode;
                inputMap["dscg_diag_name"] = patient.BingZhongName;
                inputMap["dise_type_code"] = patient.BingZhongType;
            }

            inputMap["ipt_oper_cd"] = patient.ZhuYuanSurgeryId;
            inputMap["ipt_oper_dscr"] = patient.ZhuYuanSurgery;

            // Nullable birth fields become empty strings, while the week, count and baby numbers
            // are always written as numbers.
            inputMap["pre_psly_no"] = patient.ShengYuNo?.ToString() ?? "";
            inputMap["rxtodlvy_type"] = patient.ShengYuType?.ToString() ?? "";
            inputMap["ev_odr_type"] = patient.ShengYuSurgeryType?.ToString() ?? "";
            inputMap["prepreg_multi_flag"] = patient.IsWanYu ? "1" : "0";
            inputMap["evdlvy_gesdu"] = patient.ShengYuWeeks.ToString();
            inputMap["evdlvy_fect"] = patient.ShengYuCount.ToString();
            inputMap["prepreg_botm_num"] = patient.ShengYuBabies.ToString();
            inputMap["preg_field_flag"] = patient.IsShengYuZaoChan ? "1" : "0";
            inputMap["evdlvytime"] = patient.BabyBirthDay?.ToString(DateFormat) ?? "";
            var subDiagInfolist = new List<Dictionary<string, object>>();
            // The main diagnosis defaults to the admission diagnosis and falls back to the
            // discharge one when the admission code or name is empty.
            string mainCode = string.IsNullOrEmpty(patient.RuYuanZhenDuanCode) ? patient.ChuYuanZhenDuanCode : patient.RuYuanZhenDuanCode;
            string mainName = string.IsNullOrEmpty(patient.RuYuanZhenDuan) ? patient.ChuYuanZhenDuan : patient.RuYuanZhenDuan;
            bool isMain = false;
            if (!string.IsNullOrEmpty(patient.RuYuanZhenDuanList))
            {
                var diags = JsonConvert.DeserializeObject<List<PatientDiagnosisRec>>(patient.RuYuanZhenDuanList);
                for (var i = 0; i < diags.Count; i++)
                {
                    var diag = diags[i];
                    // The record type maps to a diagnosis type: "zy_cy" becomes 3, "modify" or "1"
                    // becomes 1, and anything else stays 2.
                    string diagType = "2";//2-入院诊断  3-出院诊断

                    if ("zy_cy".Equals(diag.Type))
                    {
                        diagType = "3";
                    }
                    else if ("modify".Equals(diag.Type))
                    {
                        diagType = "1";
                    }
                    else if ("1".Equals(diag.Type))
                    {
                        diagType = "1";
                    }

                    string main_cond_flag = "0";//0-否  1-是
                    // Only the first diagnosis of type 1 or 3 is flagged as the main condition and
                    // becomes mainCode/mainName. For the types ["2","zy_cy","1"], the second entry
                    // gets main_cond_flag "1" and the third gets "0".
                    if (!isMain)
                    {
                        if ("1".Equals(diagType) || "3".Equals(diagType))
                        {
                            main_cond_flag = "1";
                            isMain = true;
                            mainCode = diag.Code;
                            mainName = diag.Name;
                        }
                    }

                    // Types 1 and 2 give maindiag_flag "1" and type 3 gives "2"; for example, a
                    // "zy_cy" record yields "2".
                    var maindiag = "1".Equals(diagType) || "2".Equals(diagType) ? "1" : "3".Equals(diagType) ? "2" : "3";

                    var subDiagInfoMap = new Dictionary<string, object>();
                    if (isEdit)
                    {
                        subDiagInfoMap["setl_id"] = patient.YiBaoId;
                    }
                    subDiagInfoMap["mdtrt_id"] = patient.YiBaoPatientId;

                    subDiagInfoMap["maindiag_flag"] = maindiag;
                    subDiagInfoMap["main_cond_flag"] = main_cond_flag;

                    // The sort number is the diagnosis's 1-based position in the deserialised
                    // list.
                    subDiagInfoMap["diag_srt_no"] = (i + 1).ToString();
                    subDiagInfoMap["diag_code"] = diag.Code;
                    subDiagInfoMap["diag_name"] = diag.Name;
                    subDiagInfoMap["adm_cond_type"] = diag.RuYuanStatus;

                    subDiagInfoMap["adm_dept_name"] = patient.RuYuanKeShiName;
                    subDiagInfoMap["chfpdr_code"] = FindYBCodeById(patient.ZhuYuanDoctorId);
                    subDiagInfoMap["chfpdr_name"] = patient.ZhuYuanDoctor;
                    subDiagInfoMap["diag_time"] = diag.DiagDate?.ToString(DateTimeFormat);
                    subDiagInfolist.Add(subDiagInfoMap);
                }
            }
            // These two keys always end up holding the chosen main diagnosis, whatever the branch
            // above wrote.
            inputMap["dscg_diag_cd"] = mainCode;
            inputMap["dscg_diag_name"] = mainName;

            var map = new Dictionary<string, object>();

            // Only the wrapper key differs between the edit and new cases; the diagnosis list is
            // attached under "diseinfo" in both.
            if (isEdit)
            {
                map["setlinfo"] = inputMap;
            }
            else
            {
                map["mdtrtinfo"] = inputMap;
            }

            /**诊断信息 */
            map["diseinfo"] = subDiagInfolist;
            return map;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string FindYBCodeById(string id, string defaultValue = "")
        {
            // For an empty id, a non-blank defaultValue is returned; otherwise the current HIS
            // user's id is used as the code.
            if (string.IsNullOrEmpty(id))
            {
                if (!string.IsNullOrWhiteSpace(defaultValue))
                {
                    return defaultValue;
                }
                return Common.His.his.UserId.ToString();
            }
            // A non-empty id is looked up as a job number, with defaultValue passed on for the
            // lookup to use.
            return HisUtils.FindJobNumberById(id, defaultValue);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string FindNameById(string id)
        {
            // An empty id gives an empty name without a lookup.
            if (string.IsNullOrEmpty(id))
            {
                return "";
            }
            return HisUtils.FindUseNameById(id);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string FindDeptYBCodeById(string id)
        {
            // Without a department list or an id, the id is returned unchanged, as an unmatched id
            // is.
            if (DEPT_LIST == null || string.IsNullOrEmpty(id))
            {
                return id;
            }
            // Each list entry is read dynamically and matched when its "deptinnercode" value
            // equals the id.
            dynamic finneddeptz = DEPT_LIST.Find(x => { return ((dynamic)x)["deptinnercode"] == id; });
            if (finneddeptz != null)
            {
                // A match returns the entry's innercode member as a string, or null when that
                // member is null.
                return finneddeptz.innercode?.ToString();
            }
            else
            {
                return id;

            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static string SignInput(IDictionary<string, object> input)
        {
            // Signing covers one level of nesting: each value that is an IDictionary<string,
            // object> is serialised and signed on its own, then the whole map is serialised and
            // signed again. In {"mdtrtinfo": {...}, "diseinfo": [...]}, mdtrtinfo becomes a signed
            // string while the diseinfo list stays as it is, since a list is not a dictionary.
            var inputMap = new Dictionary<string, object>();
            foreach (var entry in input)
            {
                if (entry.Value is IDictionary<string, object> dict)
                {


                    inputMap[entry.Key] = Encryption(JsonConvert.SerializeObject(dict));
                }
                else
                {
                    inputMap[entry.Key] = entry.Value;
                }
            }
            return Encryption(JsonConvert.SerializeObject(inputMap));
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static string DesignOutput(string output)
        {
            // Response text is passed through SM4 decryption and nothing else.
            return Decrypt(output);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static string Encryption(string str)
        {
            // Produces an SM2 signature of the string through YbSmUtil, using PRIVATE_KEY.
            return YbSmUtil.SignSM2(str, PRIVATE_KEY);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static string Decrypt(string str)
        {
            // SM4 decryption through YbSmUtil, using PRIVATE_KEY_SM4.
            return YbSmUtil.DecryptSM4(str, PRIVATE_KEY_SM4);
        }



        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static Exception FindInnerException(Exception ex)
        {
            // Follows InnerException recursively down to the innermost exception; a null argument
            // returns null.
            if (ex?.InnerException != null)
            {
                return FindInnerException(ex.InnerException);
            }
            return ex;
        }

        /// <summary>
        /// 构建用于展示的对象
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Dictionary<string, object> BuildShowObject(IDictionary<string, object> obj)
        {
            // A null input gives null rather than an empty map.
            if (obj == null)
            {
                return null;
            }

            Dictionary<string, object> inputMap = new Dictionary<string, object>();
            foreach (var entry in obj)
            {
                // Keys with a display name are renamed to it and all others are copied as they
                // are; if two keys share a label, the later entry overwrites the earlier one.
                if (ShowFieldMap.ContainsKey(entry.Key))
                {
                    inputMap[ShowFieldMap[entry.Key]] = entry.Value;
                }
                else
                {
                    inputMap[entry.Key] = entry.Value;
                }
            }

            return inputMap;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private int GetAreaType(string insuplc_admdvs)
        {
            // 0 is the default result; it stays 0 for a code in the same two-character prefix that
            // is not classified as 1 below.
            int areaType = 0;
            // insuplc_admdvs needs at least two characters, because Substring(0, 2) runs before
            // the null-conditional length check below.
            if (string.Equals(insuplc_admdvs.Substring(0, 2), AreaCode.Substring(0, 2)))
            {
                // Codes of four characters or fewer with a matching prefix always give 0.
                if (insuplc_admdvs?.Length > 4)
                {
                    // When AREA_CODE_Map has entries, a code that starts with none of them gives
                    // 1.
                    if (AREA_CODE_Map.Count > 0)
                    {
                        if (!AREA_CODE_Map.Exists(x => insuplc_admdvs.StartsWith(x)))
                        {
                            areaType = 1;
                        }
                    }
                    else if (!string.Equals(insuplc_admdvs.Substring(0, 4), AREA_CODE.Substring(0, 4)))
                    {
                        // With an empty AREA_CODE_Map, the first four characters are compared with
                        // AREA_CODE instead. With AreaCode "230100", AREA_CODE "230100" and
                        // insuplc_admdvs "230200", the first two characters match but "2302"
                        // differs from "2301", so the result is 1.
                        areaType = 1;
                    }
                }
            }
            else
            {
                // A code whose first two characters differ from AreaCode gives 2.
                areaType = 2;
            }

            return areaType;
        }
    }

}
