/*
 * Decides whether a medical category code belongs to an insured patient by looking it up in a
 * process-wide list of hospital insurance records, and turns outpatient and inpatient settlement
 * results into settlement DTOs. The static list hospitalUseYB is shared state. IsYbPatient(int)
 * fills it when it is null or empty, and GetYbParam searches it only after calling IsYbPatient,
 * which ensures the load has happened. The string overloads parse the code and delegate to the int
 * versions, and IsZiFei is simply their negation. EleCertificateFindPatient chooses a lookup route
 * by comparing the configured hospital code with resource strings, and it throws when the result
 * has no ID number.
 */
using System.Collections.Generic;
using RenneZa.Api.V2.His.Api;
using RenneZa.His.YiBao.Service;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Model;
using System;

namespace RenneZa.His.YiBao.Util
{
    /// <summary>
    /// 医保通用工具——判断患者是否是医保病人等等
    /// </summary>
    public class YBCommUtil
    {
        /// <summary>
        /// 医保診療型號，需要先获取
        /// </summary>
        public static List<YbHospitalUseRec> hospitalUseYB = null;

        /// <summary>
        /// 人员类型：家庭成员 (the walk-in pricing page keeps the certificate number read-only for it;
        /// this build's choice: the type's name).
        /// </summary>
        public static readonly string RYLX_JTCY = "家庭成员";

        /// <summary>
        /// 病人类型：医保取消 (this build's choice: the type's name).
        /// </summary>
        public static readonly string BRLX_YBQX = "医保取消";

        /// <summary>
        /// Whether the chosen patient type (its name) is the one whose insurance is cancelled.
        /// </summary>
        public static bool IsYbCancel(object typeName)
        {
            // Appending an empty string turns null into an empty string instead of throwing, and
            // turns any other object into its ToString text. After trimming the surrounding
            // whitespace, the comparison with BRLX_YBQX is an exact ordinal match.
            return (typeName + "").Trim() == BRLX_YBQX;
        }

        /// <summary>
        /// 判断是否医保病人
        /// </summary>
        /// <param name="yllb">医疗类别编码</param>
        public static bool IsYbPatient(int yllb) {
            // Self-pay category codes return before the cache is touched, so a self-pay check
            // never triggers the record load.
            if (yllb == SysYllbConstant.ZiFei) { return false; }
            // The list is reloaded when it was never loaded or when the last load returned no
            // rows, so an empty result causes a fresh load on every later check.
            if (hospitalUseYB == null || hospitalUseYB.Count == 0) {
                // The records for the current hospital code replace the shared list for every
                // caller.
                hospitalUseYB = YbHospitalUseRecApi.List(Common.His.his.HospitalCode);
            }
            // The match is made on the text form of the code, so the int 3 is compared with the
            // YlType value "3" and a stored "03" would not match. When several records share the
            // code, Find returns the first one.
            YbHospitalUseRec rec = hospitalUseYB.Find(t=>string.Equals(t.YlType, yllb+""));
            if (rec == null) {
                // A category with no configured record is treated as not insured.
                return false;
            }
            // A null IsRequestYb counts as false, so only a record explicitly set to true makes
            // the patient insured.
            return rec.IsRequestYb.GetValueOrDefault();
        }
        /// <summary>
        /// 判断是否医保病人
        /// </summary>
        /// <param name="yllb">医疗类别编码</param>
        public static bool IsYbPatient(string yllb) {
            int yllbInt;
            // Null, empty or non-numeric text such as "A1" yields false instead of raising an
            // error.
            if (!int.TryParse(yllb, out yllbInt)) return false;
            // Parsed numbers follow the same cache load and lookup path as direct int calls.
            return IsYbPatient(yllbInt);
        }
        /// <summary>
        /// 判断是否医保自费病人
        /// </summary>
        /// <param name="yllb">医疗类别编码</param>
        public static bool IsZiFei(int yllb)
        {
            // Because self-pay is defined purely as the negation, an unknown category or one whose
            // flag is unset counts as self-pay.
            return !IsYbPatient(yllb);
        }

        /// <summary>
        /// 判断是否医保自费病人
        /// </summary>
        /// <param name="yllb">医疗类别编码</param>
        public static bool IsZiFei(string yllb)
        {
            // Unparseable text counts as self-pay here, because the string overload of IsYbPatient
            // returns false for it.
            return !IsYbPatient(yllb);
        }

        /// <summary>
        /// 获取医保参数
        /// </summary>
        public static string[] GetYbParam(int yllb) {
            // This check filters out non-insured categories and also ensures the shared list has
            // been loaded before it is searched below.
            if (!IsYbPatient(yllb)) return null;
            // The same text-form lookup is repeated; right after IsYbPatient returned true, it
            // finds the record that carried the true flag.
            YbHospitalUseRec rec = hospitalUseYB.Find(t => string.Equals(t.YlType, yllb + ""));
            if (rec == null) {
                return null;
            }
            // The nine parameter slots are returned in order, with index 0 holding YbParams1, and
            // each value is passed through as it is.
            return new string[] { rec.YbParams1, rec.YbParams2, rec.YbParams3, rec.YbParams4, rec.YbParams5, rec.YbParams6, rec.YbParams7, rec.YbParams8, rec.YbParams9 };
        }

        /// <summary>
        /// 构造医保门诊结算dto，不包括住院号
        /// </summary>
        public static YbMzJsxx01 GetMzJs01(string medTypeCode, string mzlsh, string ybpayType, YBMenZhenJieSuan mzJieSuan)
        {
            // Settlement values are copied field by field. RNArray and RCArray must each hold at
            // least 20 entries, because indexes 0 to 19 are read directly and a shorter array
            // throws IndexOutOfRangeException. The hospital code comes from the running session,
            // not from the settlement.
            return new YbMzJsxx01()
            {
                Mzlsh = mzlsh,
                YlType = medTypeCode,
                YbpayType = ybpayType,
                HospitalCode = Common.His.his.HospitalCode,

                YbDjlsh = mzJieSuan.YiBaoDengJiId,
                Grbm = mzJieSuan.GeRenCode,
                YbJslsh = mzJieSuan.YBJieSuanId,
                Name = mzJieSuan.Name,
                Zjhm = mzJieSuan.IDNo,
                InsureType = mzJieSuan.InsureType,
                SetlTime = DateTimeUtil.GetDateTime(mzJieSuan.SetlTime),
                Zje = mzJieSuan.Cost,
                Grzhzf = mzJieSuan.YBGeRenCost,
                Tczf = mzJieSuan.YBTongChouCost,
                Qtzf = mzJieSuan.YBOtherCost,
                Grxjzf = mzJieSuan.GeRenCash,
                BigPay = mzJieSuan.YBBigCost,
                Tceczf = mzJieSuan.YBTongChouSecondCost,
                Zhye = mzJieSuan.GeRenBalance,
                Rn1 = mzJieSuan.RNArray[0],
                Rn2 = mzJieSuan.RNArray[1],
                Rn3 = mzJieSuan.RNArray[2],
                Rn4 = mzJieSuan.RNArray[3],
                Rn5 = mzJieSuan.RNArray[4],
                Rn6 = mzJieSuan.RNArray[5],
                Rn7 = mzJieSuan.RNArray[6],
                Rn8 = mzJieSuan.RNArray[7],
                Rn9 = mzJieSuan.RNArray[8],
                Rn10 = mzJieSuan.RNArray[9],
                Rn11 = mzJieSuan.RNArray[10],
                Rn12 = mzJieSuan.RNArray[11],
                Rn13 = mzJieSuan.RNArray[12],
                Rn14 = mzJieSuan.RNArray[13],
                Rn15 = mzJieSuan.RNArray[14],
                Rn16 = mzJieSuan.RNArray[15],
                Rn17 = mzJieSuan.RNArray[16],
                Rn18 = mzJieSuan.RNArray[17],
                Rn19 = mzJieSuan.RNArray[18],
                Rn20 = mzJieSuan.RNArray[19],
                Rc1 = mzJieSuan.RCArray[0],
                Rc2 = mzJieSuan.RCArray[1],
                Rc3 = mzJieSuan.RCArray[2],
                Rc4 = mzJieSuan.RCArray[3],
                Rc5 = mzJieSuan.RCArray[4],
                Rc6 = mzJieSuan.RCArray[5],
                Rc7 = mzJieSuan.RCArray[6],
                Rc8 = mzJieSuan.RCArray[7],
                Rc9 = mzJieSuan.RCArray[8],
                Rc10 = mzJieSuan.RCArray[9],
                Rc11 = mzJieSuan.RCArray[10],
                Rc12 = mzJieSuan.RCArray[11],
                Rc13 = mzJieSuan.RCArray[12],
                Rc14 = mzJieSuan.RCArray[13],
                Rc15 = mzJieSuan.RCArray[14],
                Rc16 = mzJieSuan.RCArray[15],
                Rc17 = mzJieSuan.RCArray[16],
                Rc18 = mzJieSuan.RCArray[17],
                Rc19 = mzJieSuan.RCArray[18],
                Rc20 = mzJieSuan.RCArray[19],
            };
        }


        /// <summary>
        /// 构造医保住院结算dto，不包括门诊号
        /// </summary>
        public static YbZyJsxx01 GetZyJs01(string medTypeCode, string ybpayType, YBZhuYuanJieSuan zyJieSuan)
        {
            // This mirrors GetMzJs01 for inpatient results: the inpatient number becomes Zylsh,
            // Grbm is taken from zyJieSuan.Id, and the same 20-entry minimum applies to RNArray
            // and RCArray.
            return new YbZyJsxx01()
            {
                Zylsh = zyJieSuan.ZhuYuanNo,
                YlType = medTypeCode,
                YbpayType = ybpayType,
                HospitalCode = Common.His.his.HospitalCode,
                YbDjlsh = zyJieSuan.YiBaoId,
                Grbm = zyJieSuan.Id,
                YbJslsh = zyJieSuan.JieSuanId,
                Name = zyJieSuan.Name,
                Zjhm = zyJieSuan.IDNo,
                InsureType = zyJieSuan.InsureType,
                SetlTime = DateTimeUtil.GetDateTime(zyJieSuan.JieSuanTime),
                Zje = zyJieSuan.Cost,
                Grzhzf = zyJieSuan.YBGeRenCost,
                Tczf = zyJieSuan.YBTongChouCost,
                Qtzf = zyJieSuan.YBOtherCost,
                Grxjzf = zyJieSuan.GeRenCash,
                BigPay = zyJieSuan.YBBigCost,
                Tceczf = zyJieSuan.YBTongChouCost2nd,
                Zhye = zyJieSuan.YBGeRenBalance,
                Rn1 = zyJieSuan.RNArray[0],
                Rn2 = zyJieSuan.RNArray[1],
                Rn3 = zyJieSuan.RNArray[2],
                Rn4 = zyJieSuan.RNArray[3],
                Rn5 = zyJieSuan.RNArray[4],
                Rn6 = zyJieSuan.RNArray[5],
                Rn7 = zyJieSuan.RNArray[6],
                Rn8 = zyJieSuan.RNArray[7],
                Rn9 = zyJieSuan.RNArray[8],
                Rn10 = zyJieSuan.RNArray[9],
                Rn11 = zyJieSuan.RNArray[10],
                Rn12 = zyJieSuan.RNArray[11],
                Rn13 = zyJieSuan.RNArray[12],
                Rn14 = zyJieSuan.RNArray[13],
                Rn15 = zyJieSuan.RNArray[14],
                Rn16 = zyJieSuan.RNArray[15],
                Rn17 = zyJieSuan.RNArray[16],
                Rn18 = zyJieSuan.RNArray[17],
                Rn19 = zyJieSuan.RNArray[18],
                Rn20 = zyJieSuan.RNArray[19],
                Rc1 = zyJieSuan.RCArray[0],
                Rc2 = zyJieSuan.RCArray[1],
                Rc3 = zyJieSuan.RCArray[2],
                Rc4 = zyJieSuan.RCArray[3],
                Rc5 = zyJieSuan.RCArray[4],
                Rc6 = zyJieSuan.RCArray[5],
                Rc7 = zyJieSuan.RCArray[6],
                Rc8 = zyJieSuan.RCArray[7],
                Rc9 = zyJieSuan.RCArray[8],
                Rc10 = zyJieSuan.RCArray[9],
                Rc11 = zyJieSuan.RCArray[10],
                Rc12 = zyJieSuan.RCArray[11],
                Rc13 = zyJieSuan.RCArray[12],
                Rc14 = zyJieSuan.RCArray[13],
                Rc15 = zyJieSuan.RCArray[14],
                Rc16 = zyJieSuan.RCArray[15],
                Rc17 = zyJieSuan.RCArray[16],
                Rc18 = zyJieSuan.RCArray[17],
                Rc19 = zyJieSuan.RCArray[18],
                Rc20 = zyJieSuan.RCArray[19],
            };
        }


        /// <summary>
        /// 通过电子健康证获取病人信息
        /// </summary>
        /// <returns></returns>
        public static YBPatient EleCertificateFindPatient() {
            // The message is loaded up front because both the empty-list failure and the missing
            // ID number failure below use it.
            string exception = ResourceUtil.GetString("StringYiBaoCommonUtil");
            // Starting with an empty patient means a code that matches neither branch falls
            // through to the ID number check and fails there.
            YBPatient patient = new YBPatient();
            string code = HisUtils.GetYbCode();
            int hospitalCode = 0;
            // The code must parse as an integer because the second branch passes it to
            // YBService.New as the hospital code. Non-numeric codes stop here, before any lookup
            // runs.
            if (!int.TryParse(code, out hospitalCode)) {
                throw new Exception("无法确认医院");
            }
            if (ResourceUtil.GetString("StringCdYbCode_EYY").Equals(code))
            {
                // The first branch builds its own context, whose URL comes from a resource string.
                YBContext ybContext = new YBContext();
                ybContext[YBConst.URL] = ResourceUtil.GetString("StringCdYbUrlIntenet");
                // This call uses the fixed service number 5202 instead of the parsed code, sets
                // outpatient mode and information display, and passes null for both GetPatient
                // arguments.
                patient = YBService.New(5202, ybContext, true).Input(InputProperty.MzOrZy, BaseEnum.MzOrZy.Mz.Key).Input(InputProperty.IsShowInfo, true).GetPatient(null, null);
            }
            else if (ResourceUtil.GetString("StringCdYbCode_CDZY").Equals(code) || ResourceUtil.GetString("StringCdYbCode_CSZY").Equals(code))
            {
                // Both remaining codes share one path that reads patients from the electronic
                // certificate using the parsed hospital code.
                List<YBPatient> ybpas = YBService.New(hospitalCode, true).GetPatientByEc();
                // An empty result is reported with the shared message rather than failing with an
                // index error on the next line.
                if (ybpas.Count == 0) {
                    throw new Exception(exception);
                }
                // When several patients are returned, only the first one is used.
                patient = ybpas[0];
            }
            // This check applies after every branch, so it rejects a patient without an ID number
            // and also catches an unmatched code that left the patient empty.
            if (string.IsNullOrEmpty(patient.IDNo))
            {
                throw new Exception(exception);
            }
            return patient;
        }

    }
}
