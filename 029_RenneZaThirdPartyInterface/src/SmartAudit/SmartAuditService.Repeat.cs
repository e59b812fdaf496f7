/*
 * Wraps an ISmartAuditInterface from SmartAuditInterfaceFactory and forwards outpatient and
 * inpatient charge records to it. New builds and initializes that interface, and every instance
 * method relies on it being set. The outpatient methods adjust medical_type_code on the dynamic
 * patientInfo, filter each cost record, map it through doMap and pass the list to
 * RegisterPrescription. The inpatient methods map fare records for RegisterWholePayList or call
 * PreWorkflowSettlement. SignInOrOut wraps session sign-in and sign-out, and the static IsUse
 * reads a HIS parameter to decide whether the feature is on.
 */
using System;
using System.Collections.Generic;
using BribeFen;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao;
using RenneZa.ThirdParty.Interface.SmartAudit.Interface;
using System.Threading.Tasks;
using RenneZa.His.Models.Model;

namespace RenneZa.ThirdParty.Interface.SmartAudit
{
    public partial class SmartAuditService
    {
        /// <summary>
        /// Assigned only by New, after Init has run; the instance methods use it without a null
        /// check.
        /// </summary>
        private ISmartAuditInterface Interface;

        /// <summary>
        /// Private, so instances come from New, which always assigns Interface.
        /// </summary>
        private SmartAuditService() { }

        /// <summary>
        /// 获取
        /// </summary>
        public static SmartAuditService New()
        {
            ISmartAuditInterface @interface = SmartAuditInterfaceFactory.Create();

            // A null factory result is raised here as an exception instead of surfacing later as a
            // null dereference inside a register call.
            if (@interface == null)
            {
                throw new Exception("获取智能审方配置接口失败！");
            }

            // Init runs before the service is handed out, so callers receive an already
            // initialized interface.
            @interface.Init();

            return new SmartAuditService() { Interface = @interface };
        }

        /// <summary>
        /// 门诊用药登记（处方药）
        /// </summary>
        /// <param name="patientInfo">病人基本信息</param>
        /// <param name="yzCostList">医嘱收费记录集合</param>
        public async Task<bool> MzPreWorkflowRegister(dynamic patientInfo, List<PwDrugDetail> yzCostList)
        {
            // Only the 门诊 code is replaced by 急诊; any other value is written back unchanged, and
            // the change is made on the caller's object.
            var medicalTypeCode = patientInfo.medical_type_code;
            // 门诊诊疗类别
            patientInfo.medical_type_code = medicalTypeCode == YBConstant.MedicalType.门诊.ToString() ? YBConstant.MedicalType.急诊.ToString() : medicalTypeCode;

            var yzDrugs = new List<object>();
            foreach (var yzCost in yzCostList)
            {
                // Each PwDrugDetail is mapped in order, one to one, with no filtering.
                var yzDrug = doMap<object>(yzCost);
                yzDrugs.Add(yzDrug);
            }

            return await this.Interface.RegisterPrescription(patientInfo, yzDrugs);
        }

        /// <summary>
        /// 门诊用药登记（收费）
        /// </summary>
        /// <param name="patientInfo">病人基本信息</param>
        /// <param name="yzCostList">医嘱收费记录集合</param>
        public async Task<bool> MzShouFeiRegister(dynamic patientInfo, List<MzYzCostRecViewModel> yzCostList)
        {
            // A dictionary-backed patientInfo is read with TryGetValue, so a missing key or a
            // non-string value gives null instead of a dynamic binding failure; any other object
            // is read through its dynamic member.
            string medicalTypeCode = patientInfo is IDictionary<String, object>
                ? (((IDictionary<string, object>)patientInfo).TryGetValue("medical_type_code", out var medicalTypeValue) ? medicalTypeValue as string : null)
                : patientInfo.medical_type_code;
            // A null medicalTypeCode gives false here, so the prefix filter below is off.
            var isZhongYi = YBConstant.MedicalType.中医.ToString().Equals(medicalTypeCode);
            var yzDrugs = new List<object>();
            foreach (var yzCost in yzCostList)
            {
                // 中药只传递药品，屏蔽其他收费项目传递（如诊疗费等）
                var itemCode = yzCost.ItemCode;
                // For 中医, only items whose ItemCode starts with the medical type code are kept:
                // code "X" with ItemCode "X12" gives IndexOf 0 and is kept, "Y12" is skipped, and
                // a null ItemCode yields null, which is != 0, so it is skipped too.
                if (isZhongYi && itemCode?.IndexOf(medicalTypeCode) != 0)
                {
                    continue;
                }
                // 检验项目不传递
                if (yzCost.IsLisPro == 1)
                {
                    // Records with IsLisPro == 1 are dropped before doMap runs.
                    continue;
                }
                // Held as dynamic so the field assignments below are bound at runtime against
                // whatever doMap returns.
                dynamic yzDrug = doMap<object>(yzCost);

                // 设置医嘱检验的检验状态
                if (yzCost.OrderStatus >= YwConstant.SYZT_03_FYQR)
                {
                    // Set only once OrderStatus reaches at least SYZT_03_FYQR; below that, the
                    // mapped value is left as is.
                    yzDrug.is_lis_exec = 1;
                }
                // 检验费用明细需要设置医嘱执行码
                if (yzCost.ItemCode?.IndexOf(YBConstant.FeeCode.检验费) == 0)
                {
                    // Applies only when ItemCode starts with the 检验费 fee code; a null ItemCode
                    // skips it.
                    yzDrug.order_id = yzCost.YzSn;
                }

                yzDrugs.Add(yzDrug);
            }

            // 默认医疗类型
            if (patientInfo is IDictionary<String, object>)
            {
                // Runs after the loop, so the 中医 check above saw null rather than this default; a
                // key that exists with a null value is not replaced, and a non-dictionary
                // patientInfo is never defaulted.
                var dict = (IDictionary<string, dynamic>)patientInfo;
                if (!dict.ContainsKey("medical_type_code"))
                {
                    patientInfo.medical_type_code = YBConstant.MedicalType.门诊.ToString();
                }
            }

            return await this.Interface.RegisterPrescription(patientInfo, yzDrugs);
        }

        /// <summary>
        /// 门诊结算
        /// </summary>
        /// <param name="patientInfo">病人基本信息</param>
        /// <param name="cfCodeLst">记录处方序号集合</param>
        public async Task<bool> MzJieSuan(dynamic patientInfo, List<string> cfCodeLst)
        {
            return await Task.FromResult(true);
        }

        /// <summary>
        /// 住院费用登记
        /// </summary>
        /// <param name="yzFareLst">医嘱费用记录集合</param>
        public async Task<bool> ZyShouFeiRegister(dynamic patientInfo, List<object> yzFareLst)
        {
            // Null or empty input returns true without contacting the interface.
            if (yzFareLst == null || yzFareLst.Count == 0)
            {
                return true;
            }

            var yzDrugs = new List<object>();
            foreach (var yzfare in yzFareLst)
            {
                // Every fare record is mapped in order with no filtering, unlike the outpatient
                // charge path.
                var yzDrug = doMap<object>(yzfare);

                yzDrugs.Add(yzDrug);
            }

            return await this.Interface.RegisterWholePayList(null, yzDrugs);
        }

        /// <summary>
        /// 住院预结算
        /// </summary>
        /// <param name="patientInfo">病人基本信息</param>
        public async Task<bool> ZyYuJieSuan(dynamic patientInfo)
        {
            return await this.Interface.PreWorkflowSettlement();
        }

        /// <summary>
        /// 签到/签出
        /// </summary>
        /// <param name="isSignIn">true:签到 false:签出</param>
        public void SignInOrOut(bool isSignIn)
        {
            // Exceptions from sign-in, sign-out or the clock read are caught and only their stack
            // trace is written to the console, so the caller never sees a failure.
            try
            {
                if (isSignIn)
                {
                    this.Interface.SignIn();
                }
                else
                {
                    // 23:50-23:59之间执行签出动作，防止退出时失败
                    var now = DateTimeUtil.GetNowDate();
                    // Minute > 50 admits 23:51 through 23:59; a sign-out request at any other time
                    // does nothing.
                    if (now.Hour == 23 && now.Minute > 50)
                    {
                        this.Interface.SignOut();
                    }
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.StackTrace);
            }
        }

        /// <summary>
        /// 是否启用 1启用
        /// </summary>
        public static bool IsUse()
        {
            // Reads parameter SYS_PA_100250 for this module, with an empty string as the default.
            string syncParam = HisModule.HisParam(ModuleUtil.MODULE_ID, HisSysParam.SYS_PA_100250, "", false);
            if (string.IsNullOrWhiteSpace(syncParam)) return false;

            // The value is split on semicolons and the second field decides: "a;1" gives true,
            // while "a;0" or a lone "1" gives false.
            string[] strs = syncParam.Split(';');
            if (strs.Length < 2) return false;

            // Ordinal comparison, so " 1" with a space gives false.
            return "1".Equals(strs[1]);
        }

    }
}
