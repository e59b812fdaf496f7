using System;
using System.Collections.Generic;
using System.Linq;
using RenneZa.Calling.Core;
using RenneZa.Common.Extension;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using System.Dynamic;

namespace RenneZa.His.MenZhen.Fragments.DoctorWorkstation
{
    public partial class PatientInfoViewModel : ListViewModel<object>
    {
#if false // another version of LoadViewData (.14, built), written against OutPatientManager, RegisterInfo, ElectroCardiograph, Patient, Admis/AdmisQuery, MzHospitalSystemParamParticular, which exist nowhere; the window starts LoadViewData
        public async void InitData(dynamic patientInfo, string deptCode, string zhenShiCode, int optType)
        {
            #region 特殊病种判断
            // IsYiMiao is only ever set to true here. A true value from an earlier call is never
            // cleared.
            if ("SQ".Equals(patientInfo.BRLX))
            {
                IsYiMiao = true;
            }
            else if ("MZ_GYCB".Equals(deptCode))
            {
                if ("MZ_GYCB_KJB".Equals(zhenShiCode))
                {
                    IsYiMiao = true;
                }
            }
            else if ("MZ_JBK".Equals(deptCode))
            {
                if ("MZ_JBK_XG".Equals(zhenShiCode))
                {
                    IsYiMiao = true;
                }
                else if ("MZ_JBK_ZZB".Equals(zhenShiCode))
                {
                    IsYiMiao = true;
                }
            }
            else if ("MZ_GYKK_TXB".Equals(zhenShiCode))
            {
                IsYiMiao = true;
            }
            else if ("MZ_KEL".Equals(deptCode) && "MZ_KEL_ZJB".Equals(zhenShiCode))
            {
                IsYiMiao = true;
            }
            if (optType == 1)
            {
                if (IsYiMiao)
                {
                    // The registration types must be reloaded before the index lookup below, so
                    // the index refers to the new dictionary.
                    ChangeDjlxDict(patientInfo.BRLX);
                }
                OutPatientManager manager = await OutPatientManager.GetByDeptZhenshiAsync(deptCode, zhenShiCode);
                if (manager != null)
                {
                    // When no key matches, FindIndex gives -1, the same as having no manager.
                    SelDjlxIndex = DjlxDict.Keys.ToList().FindIndex(xmbmgly => xmbmgly == manager.Xmbm);
                }
                else
                {
                    SelDjlxIndex = -1;
                }
            }
            #endregion

            #region 初始化所需字段集
            if (optType == 1 && IsYiMiao)
            {
                // Each field is cleared before its query, so a null result cannot leave the
                // previous patient's value behind.
                patientInfo.JZKH = "";
                RegisterInfo registerInfo = await RegisterInfo.QueryInformationAsync(patientInfo.JLBH);
                if (registerInfo != null)
                {
                    patientInfo.JZKH = registerInfo.JZKH;
                }
                patientInfo.SFZHM = "";
                // This lookup and the visit query below use the card number loaded just above, so
                // that load must come first.
                ElectroCardiograph electroCardiograph = await ElectroCardiograph.QueryByJybhAsync(patientInfo.JZKH, null);
                if (electroCardiograph != null)
                {
                    patientInfo.SFZHM = electroCardiograph.Sfzh;
                }
                patientInfo.LXDH = "";
                patientInfo.CSRQ = "";
                patientInfo.BRZY = "";
                Patient patient = await Patient.QueryAsync(patientInfo.BRDA);
                if (patient != null)
                {
                    patientInfo.LXDH = patient.Lxdh;
                    patientInfo.CSRQ = patient.Csrq;
                    patientInfo.BRZY = patient.Brzy;
                }
                Admis admis = await AdmisQuery.GetAdmisNosOrAge(new Dictionary<string, dynamic>
                {
                    { "JZKH", patientInfo.JZKH },
                    { "BRDA", patientInfo.BRDA }
                });
                if (admis != null)
                {
                    // The visit record's occupation overrides the patient record only when it is
                    // non-empty.
                    if (!string.IsNullOrEmpty(admis.Brzy))
                    {
                        patientInfo.BRZY = admis.Brzy;
                    }
                    String brzyVal = HisModule.HisParam(ModuleId, "SYS_PA_00247", "0", false);
                    // Age and birth date are taken from the visit record only when the birth date
                    // is blank, or when SYS_PA_00247 is "1" and the occupation is still blank.
                    if (string.IsNullOrWhiteSpace(patientInfo.CSRQ) || ("1".Equals(brzyVal) && string.IsNullOrWhiteSpace(patientInfo.BRZY)))
                    {
                        SickAge = admis.Age.Replace("@", "");
                        Csrq = admis.Csrq;
                        if (admis.Age.Contains("岁"))
                        {
                            SelNldwValue = "岁";
                        }
                        else if (admis.Age.Contains("月"))
                        {
                            SelNldwValue = "月";
                        }
                        else
                        {
                            SelNldwValue = "天";
                        }
                    }
                }
                // This fallback runs after the check above, so a blank occupation can still
                // trigger the age lookup first.
                if (string.IsNullOrWhiteSpace(patientInfo.BRZY))
                {
                    patientInfo.BRZY = "不详";
                }
            }
            // The required fields depend on IsYiMiao, so this must run after the flag is decided.
            InitRequiredFeilds();
            #endregion

            #region 患者职业、国籍控件信息初始化
            // ZhiYeDict must be filled before any occupation index is chosen. A repeated
            // ParamValue makes ToDictionary throw.
            ZhiYeDict = (await MzHospitalSystemParamParticular.QueryByChildsAsync("MZ_PA_002", new List<string>
            {
                "MZ_PA_002_47",
                "MZ_PA_002_48"
            })).ToDictionary(key => (dynamic)key.ParamValue, val => (dynamic)val.ParamName);

            SelZhiYeIndex = 0;
            // A malformed entry, such as one without "-" or "$", throws here and is swallowed.
            // SelZhiYeIndex then keeps whatever was set before the failing entry.
            try
            {
                string age = HisModule.HisParam(ModuleId, "SYS_PA_100264", "", false);
                if (!string.IsNullOrWhiteSpace(age))
                {
                    string[] arr = age.Split(new[] { "@" }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string item in arr)
                    {
                        string[] trmpArr01 = item.Split(new[] { "$" }, StringSplitOptions.RemoveEmptyEntries);
                        string[] trmpArr02 = trmpArr01[0].Split(new[] { "-" }, StringSplitOptions.RemoveEmptyEntries);
                        // SYS_PA_100264 is read as "min-max$value" entries joined by "@", e.g.
                        // "0-6$A@7-60$B". An age of 30 matches 7–60 and selects the ZhiYeDict key
                        // "B". Bounds are inclusive, a later matching entry overrides an earlier
                        // one, and a value that is not a key gives -1.
                        if (NumberUtil.ToDouble(trmpArr02[0], 0d) <= NumberUtil.ToDouble(SickAge, 0d) && NumberUtil.ToDouble(SickAge, 0d) <= NumberUtil.ToDouble(trmpArr02[1], 0d))
                        {
                            SelZhiYeIndex = ZhiYeDict.ToList().FindIndex(param => string.Equals(param.Key, trmpArr01[1]));
                        }
                    }
                }
            }
            catch
            {

            }
            #endregion 
        }
#endif

        #region 初始化登记类型字典
        private void ChangeDjlxDict(string brlx)
        {
            List<dynamic> list = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Register_Type,
                new Dictionary<string, dynamic>
                {
                    { "BRLX", brlx },
                    { "LSH_KIND", SysConstant.MZ }
                });
            if (list == null || list.Count == 0)
            {
                //没有获取到可用的登记类型，无法修改门诊挂号记录
                WdWinUtils.Alert("没有获取到可用的登记类型，无法修改门诊挂号记录", "提示");
                // An empty result leaves DjlxDict and SelDjlxIndex unchanged.
                return;
            }
            else
            {
                // TYPE_CODE must be unique, because ToDictionary throws on a duplicate.
                DjlxDict = list.ToDictionary(key => key.TYPE_CODE, val => val.TYPE_NAME);
            }
            SelDjlxIndex = 0;
        }
        #endregion

        #region 初始化必填字段集合
        private void InitRequiredFeilds()
        {
            try
            {
                string RequiredFeildsValue = "BRZY|CSRQ|NLDW|GJ|JTDH|ZTX|YB|HJDZ_PQ|HJDZ_XXDZ|ZHFS|JZKH|ZYLX";//登记页面始终需要必填的字段
                #region 基础必填字段判断
                if (!IsYiMiao)
                {
                    if (HisModule.HaveHisParam(ModuleId, HisSysParam.SYS_PA_100239, "1", "1"))
                    {
                        RequiredFeildsValue += "|JGDM";
                    }
                    if (!"1".Equals(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100199, "1", false)))
                    {
                        RequiredFeildsValue += "|BRZY";
                    }
                }
                #endregion

                #region 特殊设置
                string specialSetting = HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100354, "", false);
                if (specialSetting != null && specialSetting.Length > 0)
                {
                    // The special setting can only add fields. Every default field is unioned back
                    // in, and the HashSet collapses repeats such as BRZY.
                    requiredFeilds = new HashSet<string>(specialSetting.Split('|'));
                    var defaultSetting = RequiredFeildsValue.Split('|').ToList();
                    foreach (var item in defaultSetting)
                    {
                        if (!requiredFeilds.Contains(item))
                        {
                            requiredFeilds.Add(item);
                        }
                    }
                }
                else
                {
                    requiredFeilds = new HashSet<string>(RequiredFeildsValue.Split('|'));
                }
                #endregion
                IDictionary<string, object> classObj = new ExpandoObject();
                foreach (var item in requiredFeilds)
                {
                    dynamic filedObj = new ExpandoObject();
                    // Each field name maps to an object marked required, whose error message is
                    // the field name itself.
                    filedObj.必填 = true;
                    filedObj.报错消息 = item;
                    classObj[item] = filedObj;
                }
                CheckObject = classObj;
            }
            catch (Exception ex)
            {
                // On any failure CheckObject keeps its previous value.
                WdWinUtils.Alert("参数设置有误，请检查登记页面参数设置！！！" + ex.Message, "提示");
            }
        }
        #endregion

        #region 计算出生日期
        private void AgeChanged(string age)
        {
            if (SelNldwValue == null)
            {
                return;
            }
            // A non-blank Zjhm leaves both Csrq and the occupation untouched.
            if (!string.IsNullOrWhiteSpace(Zjhm))
            {
                return;
            }
            // A null unit has already returned. Only an empty or blank unit is treated as years.
            string ageUnit = string.IsNullOrWhiteSpace(SelNldwValue) ? "岁" : SelNldwValue;  //年龄单位
            if (string.Equals(ageUnit, "岁"))
            {
                Csrq = HisUtils.GetBirth(SickAge, "", "");
            }
            else if (string.Equals(ageUnit, "月"))
            {
                Csrq = HisUtils.GetBirth("", SickAge, "");
            }
            else
            {
                Csrq = HisUtils.GetBirth("", "", SickAge);
            }
            string matchAge = SickAge;
            if (!string.Equals(ageUnit, "岁"))
            {
                // Month and day ages are matched as age 0, so an infant falls into the range that
                // starts at 0.
                matchAge = "0";
            }
            //年龄计算职业
            try
            {
                string ageRanges = HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100264, "", false);
                if (!string.IsNullOrWhiteSpace(ageRanges))
                {
                    string[] entries = ageRanges.Split(new[] { "@" }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string entry in entries)
                    {
                        string[] entryParts = entry.Split(new[] { "$" }, StringSplitOptions.RemoveEmptyEntries);
                        string[] bounds = entryParts[0].Split(new[] { "-" }, StringSplitOptions.RemoveEmptyEntries);
                        if (NumberUtil.ToDouble(bounds[0], 0d) <= NumberUtil.ToDouble(matchAge, 0d) && NumberUtil.ToDouble(matchAge, 0d) <= NumberUtil.ToDouble(bounds[1], 0d))
                        {
                            SelZhiYeIndex = ZhiYeDict.ToList().FindIndex(param => string.Equals(param.Key, entryParts[1]));
                        }
                    }
                }
            }
            catch { }
        }
        #endregion
    }
}
