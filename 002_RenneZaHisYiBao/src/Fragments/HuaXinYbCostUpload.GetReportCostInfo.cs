/*
 * Builds the cost-detail upload payload for an inpatient. It fetches the case record, settlement
 * properties and cost lists through the HIS API, then fills the case record's organization,
 * operator and date fields from the current session and checks the required fields. Finally it
 * attaches outpatient diagnoses and prescription costs. The case object goes into the result
 * before it is filled in, so the later assignments show up in the returned payload.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Fragments
{
    /// <summary>
    ///     上传费用明细
    /// </summary>
    public partial class HuaXinYbCostUpload : IUploadYbCostDetailInterface
    {
        /// <summary>
        /// patient is dynamic and must expose ZyNo, YbLx and ZyId, or member lookup fails at
        /// runtime.
        /// </summary>
        public async Task<YBUploadCostDetail> GetReportCostInfo(dynamic patient)
        {
            var caseInfo = await RenneZa.Api.V2.His.Api.ZyRegisterInfoApi.GetHxYbUploadCost(Common.His.his.HospitalCode, patient.ZyNo, true);
            var ybProperties = new Dictionary<string, string>();
            ybProperties["姓名"] = caseInfo.PatientName;
            List<YbMzJsxx02> diseInfo = await RenneZa.Api.V2.His.Api.YbMzJsxx02Api.ListPatientYbCostProperties(Common.His.his.HospitalCode, patient.ZyNo, patient.YbLx.ToString());
            var ybCostProperties = new Dictionary<string, string>();
            // If diseInfo is null, the dictionary stays empty; Add throws if two rows share the
            // same Code.
            diseInfo?.ForEach(it =>
            {
                ybCostProperties.Add(it.Code, it.ValueCode);
            });
            // This call uses the register number from the case record, not patient.ZyNo.
            var ybCostList = await RenneZa.Api.V2.His.Api.ZyRegisterInfoApi.ListZyYbCost(Common.His.his.HospitalCode, caseInfo.RegisterNo);

            // zd.CaseInfo holds the same reference as caseInfo, so the edits below reach zd.
            var zd = new YBUploadCostDetail
            {
                CaseInfo = caseInfo,
                YBProperties = ybProperties,
                YBCostProperties = ybCostProperties,
                MzYBJieSuanProperties = diseInfo,
                YbCostList = ybCostList,
            };
            caseInfo.MedType = caseInfo.MedTypeCode;
            caseInfo.TradeStatus = "1";
            caseInfo.FixedOrgName = Common.His.his.PointOrgName;
            caseInfo.FixedOrgCode = Common.His.his.PointOrgCode;
            caseInfo.VisitNoticeTime = DateTime.Now;
            caseInfo.InsuredAreaName = Common.His.his.CountryOrgName;
            caseInfo.InsuredAreaCode = Common.His.his.CountryOrgCode;
            caseInfo.DeptName = Common.His.his.DepartmentName;
            caseInfo.OperatorName = Common.His.his.UserName;
            caseInfo.CenterCode = Common.His.his.YBLevel;
            // When no dedicated insurance operator is set, this falls back to the session user
            // name; the operator code likewise falls back to the user id as text.
            caseInfo.YbOperator = !string.IsNullOrEmpty(Common.His.his.YBOperator) ? Common.His.his.YBOperator : Common.His.his.UserName;
            caseInfo.OperatorCode = !string.IsNullOrEmpty(Common.His.his.UserYbCode) ? Common.His.his.UserYbCode : Common.His.his.UserId.ToString();
            caseInfo.HospitalDays = DaySpanUtils.BuildRuYuanDays(caseInfo.AdmissionDate, caseInfo.DischargeDate);
            caseInfo.InHospitalDate = HisUtils.Format(caseInfo.InHospitalDate);
            caseInfo.OutHospitalDate = HisUtils.Format(caseInfo.OutHospitalDate);
            // These checks run after the session values are copied, so an empty PointOrgName or
            // PointOrgCode in the session raises these errors.
            if (string.IsNullOrEmpty(caseInfo.FixedOrgName))
            {
                throw new Exception("医药机构名称不能为空");
            }
            if (string.IsNullOrEmpty(caseInfo.FixedOrgCode))
            {
                throw new Exception("定点医药机构编号不能为空");
            }
            if (string.IsNullOrEmpty(caseInfo.IdCardNo))
            {
                throw new Exception("证件号码不能为空");
            }
            // All thirteen reserve fields are set to empty strings, replacing whatever the API
            // returned.
            caseInfo.Reserve1 = "";
            caseInfo.Reserve2 = "";
            caseInfo.Reserve3 = "";
            caseInfo.Reserve4 = "";
            caseInfo.Reserve5 = "";
            caseInfo.Reserve6 = "";
            caseInfo.Reserve7 = "";
            caseInfo.Reserve8 = "";
            caseInfo.Reserve9 = "";
            caseInfo.Reserve10 = "";
            caseInfo.Reserve11 = "";
            caseInfo.Reserve12 = "";
            caseInfo.Reserve13 = "";
            zd.OpspDiseInfo = await RenneZa.Api.V2.His.Api.ZyRegisterInfoApi.ListDrMzYbDiag(Common.His.his.HospitalCode, patient.ZyId);
            // Diagnoses, surgeries and ZhongZhengJianHu start as empty lists; only OpspDiseInfo
            // and CostList are fetched.
            zd.Diagnoses = new List<YBDiagnosis>();
            zd.Surgeries = new List<YBSurgery>();
            zd.CostList = await RenneZa.Api.V2.His.Api.ZyPrescriptionDetailApi.ListPatientDrYbCost(Common.His.his.HospitalCode, patient.ZyNo);
            zd.ZhongZhengJianHu = new List<object>();
            return zd;
        }
    }
}
