/*
 * Runs the outpatient drug check for one visit and a list of prescription codes. It loads audit
 * data for the patient and prescriptions, and passes at once when there is no usable personal
 * record. Otherwise it fills in missing drug codes and names from a locally cached match table,
 * then hands the data to Interface.MzYaoPinJianCha, whose answer is returned.
 */
using BribeFen;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.ThirdParty.Interface.SmartAudit.Dao;
using Renneza.Service.Client;
using RenneZa.ThirdParty.Api;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;

namespace RenneZa.ThirdParty.Interface.SmartAudit
{
    public partial class SmartAuditService
    {
        /// <param name="patientInfo">就诊表的动态字典对象</param>
        public async Task<bool> MzYaoPinJianCha(dynamic patientInfo, List<string> cfCodeLst)
        {
            try
            {
                string medTypeCode = Convert.ToString(patientInfo["MEDICAL_TYPE_CODE"]);
                // The prescription codes are sent as one comma-joined string, so an empty list
                // sends an empty string.
                var resultEntity = await SmartAuditDao.MzSmartAuditChuFangInfo((string)patientInfo["PATIENT_ID"].ToString(), string.Join(",", cfCodeLst));
                dynamic smartAudit = new ExpandoObject();
                smartAudit.SMART_AUDIT_RESULT = resultEntity.One<YbTyGrxx01>("YbTyGrxx01", true);
                // With no record or an empty GRBH, the method returns true without calling the
                // interface, so the check does not block.
                if (smartAudit.SMART_AUDIT_RESULT == null || string.IsNullOrEmpty(smartAudit.SMART_AUDIT_RESULT.GRBH))
                {
                    return true;
                }
                smartAudit.SMART_AUDIT_VISIT = resultEntity.One<object>("MzVisit", true);
                smartAudit.SMART_AUDIT_ORDER_LST = resultEntity.List<object>("ChuFangList", true);
                smartAudit.SMART_AUDIT_DIAGS = resultEntity.List<MzDiagRecord>("MzDiagRecord", true);

                //获取药品等级map
                List<object> medMap = null;
                foreach (var yzCost in smartAudit.SMART_AUDIT_ORDER_LST)
                {
                    if (string.IsNullOrEmpty(yzCost.DrugCode?.ToString()) || string.IsNullOrEmpty(yzCost.DrugName?.ToString()))
                    {
                        // The cache is awaited and copied only for the first order lacking a code
                        // or name. Later orders reuse medMap, and a null cache becomes an empty
                        // list.
                        if (medMap == null)
                        {
                            await RenneZa.His.Common.HisCache.HisLocalCacheUtil.WaitCacheLoaded(null);
                            medMap = RenneZa.His.Common.HisCache.HisLocalCacheUtil.YbMatchCacheData()?.ToList() ?? new List<object>();
                        }
                        // Takes the first cached row whose hiscode equals the order's HisCode and
                        // whose medicaltypecode equals the visit's medTypeCode.
                        dynamic mm = medMap.FirstOrDefault(einner => Renneza.Service.Client.Data.DataUtil.DynamicValueByKey(einner, "hiscode") == yzCost.HisCode
                            && Renneza.Service.Client.Data.DataUtil.DynamicValueByKey(einner, "medicaltypecode") == medTypeCode);

                        // When nothing matches, both fields become empty strings rather than
                        // staying null.
                        yzCost.DrugCode = mm == null ? "" : Renneza.Service.Client.Data.DataUtil.DynamicValueByKey(mm, "drugcode");
                        yzCost.DrugName = mm == null ? "" : Renneza.Service.Client.Data.DataUtil.DynamicValueByKey(mm, "labelname");
                    }
                }
                return Interface.MzYaoPinJianCha(patientInfo, smartAudit);
            }
            catch (Exception ex)
            {
                // On any exception the user is asked whether to continue, and that answer becomes
                // the result.
                return WdWinUtils.WinConfirm("调用扩展接口SmartAuditService.MzYaoPinJianCha发生了异常：" + ex.Message + "，是否继续？", "AIHis调用提醒");
            }
        }
    }
}
