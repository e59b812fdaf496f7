/*
 * Builds the outpatient insurance cost-upload record for one patient. It pulls the settlement
 * case, settlement rows, cost details, disease info and cost categories through the API classes,
 * then gathers them into a YBUploadCostDetail held by a CostUploadContext. The context's
 * StoreMzProperty and AddDiagnosis are the per-item callbacks that fill its collections. The case
 * record is also edited before the detail is returned.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.His.Common;

using RenneZa.His.YiBao.Model;

using RenneZa.His.Models.Db;
using RenneZa.Api.V2.His.Api;
using log4net;
using Newtonsoft.Json;
using System.Net.Http.Headers;
using System.Net.Http;

namespace RenneZa.His.YiBao.Fragments
{
    using His = RenneZa.His.Common.His;

    public partial class GzOrgYbCostUpload : IUploadYbCostDetailInterface
    {
        private async Task<YBUploadCostDetail> BuildMzInfo(dynamic patient)
        {
            CostUploadContext context = new CostUploadContext();
            dynamic caseInfo = await ZyRegisterInfoApi.GetYBSettleAllInfo(His.his.HospitalCode, patient.RegisterId, true);

            Dictionary<string, string> ybProperties = new Dictionary<string, string>();
            ybProperties["YLLB"] = ((string)caseInfo.YLLB);

            List<YbMzJsxx02> ybMzJieSuanProperties = await YbMzJsxx02Api.GetListAll(His.his.HospitalCode, patient.RegisterId, patient.SettleId.ToString());

            context.ybCostProperties = new Dictionary<string, string>();
            // A null settlement list skips the callback, so YBCostProperties stays an empty
            // dictionary instead of throwing.
            ybMzJieSuanProperties?.ForEach(context.StoreMzProperty);

            // The cost details are keyed by the case's own Id, not by the patient's RegisterId
            // used for the other lookups.
            dynamic ybCostList = await ZyRegisterInfoApi.GetYbCostDetail(His.his.HospitalCode, caseInfo.Id);

            context.detail = new YBUploadCostDetail();
            context.detail.CaseInfo = caseInfo;
            context.detail.YBProperties = ybProperties;
            context.detail.YBCostProperties = context.ybCostProperties;
            context.detail.MzYBJieSuanProperties = ybMzJieSuanProperties;
            context.detail.YbCostList = ybCostList;

            caseInfo.UploadTime = DateTime.Now;
            caseInfo.KfLocation = His.his.DepartmentName;
            caseInfo.YBPlatform = His.his.UserName;
            caseInfo.XM = HisUtils.ReplaceSpecialChar(caseInfo.XM);
            caseInfo.DZ = HisUtils.ReplaceSpecialChar(caseInfo.DZ);
            // The JZID check runs after the field edits above, and an exception here stops the
            // whole build with no detail returned.
            if (string.IsNullOrEmpty(caseInfo.JZID))
            {
                throw new Exception("结算信息不完整，无法上传");
            }
            // These four case fields are always sent as empty strings.
            caseInfo.YBXT = "";
            caseInfo.YJBH = "";
            caseInfo.DZBZBZH = "";
            caseInfo.DZBZLB = "";

            context.detail.OpspDiseInfo = await ZyRegisterInfoApi.GetDiseInfo(His.his.HospitalCode, patient.PatientId);
            context.detail.Diagnoses = new List<YBDiagnosis>();
            // If there is no disease info, Diagnoses stays an empty list.
            context.detail.OpspDiseInfo?.ForEach(context.AddDiagnosis);
            // Surgeries, like ZhongZhengJianHu below, is always returned empty.
            context.detail.Surgeries = new List<YBSurgery>();

            context.detail.CostList = await ZyRegisterInfoApi.GetCostCategoryList(His.his.HospitalCode, patient.RegisterId);
            context.detail.ZhongZhengJianHu = new List<object> { };

            return context.detail;
        }
    }
}
