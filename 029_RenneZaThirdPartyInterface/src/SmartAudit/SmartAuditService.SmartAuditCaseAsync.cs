/*
 * Audits a patient's orders before they are saved. It loads audit data for the patient and builds
 * a dynamic audit object from the personal info, diagnoses, fees and submitted orders. It then
 * returns the audit interface's verdict.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.ThirdParty.Interface.SmartAudit.Interface;
using RenneZa.ThirdParty.Interface.SmartAudit.Dao;
using Newtonsoft.Json;
using System.Dynamic;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using RenneZa.His.Common;

namespace RenneZa.ThirdParty.Interface.SmartAudit
{
    public partial class SmartAuditService
    {
        /// <summary>
        /// 医嘱提交前病例审查
        /// </summary>
        public async Task<bool> SmartAuditCaseAsync(dynamic patientInfo, List<object> yzFareLst)
        {
            try
            {
                string patientId = patientInfo.PatientId;
                // A null or empty order list needs no audit, so saving is allowed.
                if (yzFareLst == null || yzFareLst.Count == 0)
                {
                    return true;
                }
                dynamic auditData = await SmartAuditDao.QueryAuditDataAsync(patientId, patientInfo.HisPatient);
                dynamic audit = new ExpandoObject();
                audit.Patient = auditData.GetValue<YbZyGrxx01>("grxx");
                // Without personal info or a non-empty Grbh, the audit is skipped and saving is
                // allowed.
                if (audit.Patient == null || string.IsNullOrEmpty(audit.Patient.Grbh))
                {
                    return true;
                }
                audit.Diagnosis = auditData.GetValue<object>("zdxx");
                audit.Fees = auditData.GetList<object>("fyxx");
                audit.Orders = yzFareLst;
                return this.Interface.AuditCase(patientInfo, audit);
            }
            catch (Exception ex)
            {
                // On any failure the user decides, and the dialog's answer is returned as whether
                // saving may continue.
                bool result = RenneZa.His.Common.WdWinUtils.WinConfirm("病例审查服务启动异常：" + ex.Message + "，业务系统无法准确监控医嘱内容，是否继续保存?", "提示");
                return result;
            }
        }
    }
}
