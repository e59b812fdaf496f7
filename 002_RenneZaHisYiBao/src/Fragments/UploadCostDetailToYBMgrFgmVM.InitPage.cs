/*
 * Loads the audit records already saved for a patient's visit and turns their count into the
 * page's stage flags and titles. Each extra record unlocks the next stage: doctor, then case, then
 * cost. Three records also enable the upload. InitAudit runs first, and its IsAuditEnable result
 * decides whether anything else happens.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Model;
using RenneZa.His.Models.Db;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class UploadCostDetailToYBMgrFgmVM : ListViewModel<Object>, IYbProcessMessage
    {
        /// <summary>
        /// patient is dynamic, so PatientCode and MdtrtId are bound at run time; a missing member
        /// throws inside the try below and is reported as an error.
        /// </summary>
        public async void InitPage(dynamic patient)
        {
            InitAudit();
            if (!IsAuditEnable)
            {
                return;
            }

            if (patient == null)
            {
                // A null patient only clears the list; the stage flags and titles keep whatever
                // values they already had.
                PatientAuditList = new List<YbCostDetailUploadAudit>();
                return;
            }

            try
            {
                dynamic retData = await YbCostDetailUploadAuditApi.ListPatientAudit(Common.His.his.HospitalCode, patient.PatientCode, patient.MdtrtId);
                PatientAuditList = retData;
                // A null reply is replaced by an empty list, so it falls into the zero-record
                // branch instead of failing on Count.
                PatientAuditList = PatientAuditList ?? new List<YbCostDetailUploadAudit>();
                // 根据患者已经审核通过信息 切换显示界面
                int byAuditLength = PatientAuditList.Count;
                // Only counts 0 to 3 are handled; with more records nothing changes. In every
                // branch, flags that are not assigned keep their earlier values. For example, a
                // count of 0 leaves UploadEnable untouched.
                if (byAuditLength == 0)
                {
                    // 都没有上传医保 显示医生审核
                    DoctorAuditEnable = true;
                }
                else if (byAuditLength == 1)
                {
                    DoctorAuditEnable = true;
                    // The ?. call gives null when the map entry is null, and string concatenation
                    // then adds nothing after the fixed prefix.
                    DoctorAuditTitle = "医生审核" + UploadAuditTypeMap[1]?.ToString();
                    CaseAuditEnable = true;
                }
                else if (byAuditLength == 2)
                {
                    DoctorAuditEnable = false;
                    DoctorAuditTitle = "医生审核" + UploadAuditTypeMap[1]?.ToString();
                    CaseAuditEnable = true;
                    CaseAuditTitle = "医生审核" + UploadAuditTypeMap[2]?.ToString();
                    CostAuditEnable = true;
                }
                else if (byAuditLength == 3)
                {
                    // 医生审核 病案室审核 收费审核都已经上传 直接上传到医保
                    DoctorAuditEnable = false;
                    DoctorAuditTitle = "医生审核" + UploadAuditTypeMap[1]?.ToString();
                    CaseAuditEnable = false;
                    CaseAuditTitle = "医生审核" + UploadAuditTypeMap[2]?.ToString();
                    CostAuditEnable = true;
                    CostAuditTitle = "医生审核" + UploadAuditTypeMap[3]?.ToString();
                    UploadEnable = true;
                }
            }
            catch (Exception e)
            {
                // Errors are shown to the user instead of rethrown, since an async void method has
                // no caller to observe them.
                ShowErrorMsg("获取住院简单诊疗信息失败！" + e.Message, IconType.Error);
            }
        }
    }
}
