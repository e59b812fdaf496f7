/*
 * Builds an outpatient medical-insurance cost upload record for one patient by calling several HIS
 * APIs in a fixed order and collecting the results on a YBUploadCostDetail held by a
 * CostUploadContext2. The registration record it fetches supplies the settlement key and the BRID
 * that the insurance cost list lookup needs. That record is then stamped with the current time,
 * department and user, and its Bz1 to Bz4 fields are blanked. The context's ybCostProperties
 * dictionary must exist before AddCostProperty runs, and Diagnoses must exist before AddDiagnosis
 * runs.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.Api.V2.His.Api;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Fragments
{
    using His = RenneZa.His.Common.His;

    public partial class HuaXinYbCostUpload : IUploadYbCostDetailInterface
    {
        private async Task<YBUploadCostDetail> BuildMzInfo2(dynamic patient)
        {
            var context = new CostUploadContext2();
            // This lookup must come first, because its BRID is the key for the later ListZyYbCost
            // call.
            dynamic registerInfo = await ZyRegisterInfoApi.GetHxYbUploadCost(His.his.HospitalCode, patient.JZnum, true);

            var ybProperties = new Dictionary<string, string>
            {
                ["Jsh"] = registerInfo.Jsh,
            };

            List<YbMzJsxx02> costRecords = await YbMzJsxx02Api.ListPatientYbCostProperties(His.his.HospitalCode, patient.JZnum, patient.Jsid.ToString());
            context.ybCostProperties = new Dictionary<string, string>();
            // A null result from the API skips the loop, so ybCostProperties stays empty and
            // nothing throws.
            costRecords?.ForEach(context.AddCostProperty);

            dynamic ybCostList = await ZyRegisterInfoApi.ListZyYbCost(His.his.HospitalCode, registerInfo.BRID);

            context.detail = new YBUploadCostDetail();
            context.detail.CaseInfo = registerInfo;
            context.detail.YBProperties = ybProperties;
            context.detail.YBCostProperties = context.ybCostProperties;
            context.detail.MzYBJieSuanProperties = costRecords;
            context.detail.YbCostList = ybCostList;

            registerInfo.Scrq = DateTime.Now;
            registerInfo.DeptName = His.his.DepartmentName;
            registerInfo.DrName = His.his.UserName;
            registerInfo.Cyfs = HisUtils.Fmt(registerInfo.Cyfs);
            registerInfo.Zrqk = HisUtils.Fmt(registerInfo.Zrqk);
            // A null or empty Jsbh stops the build with an exception asking for the settlement
            // number to be entered in the case record system.
            if (string.IsNullOrEmpty(registerInfo.Jsbh))
            {
                throw new Exception("请在病案系统录入结算号。");
            }
            registerInfo.Bz1 = "";
            registerInfo.Bz2 = "";
            registerInfo.Bz3 = "";
            registerInfo.Bz4 = "";

            // Diagnoses are looked up by Mzh rather than JZnum, and a null list leaves Diagnoses
            // empty.
            context.detail.OpspDiseInfo = await ZyRegisterInfoApi.ListDrMzYbDiag(His.his.HospitalCode, patient.Mzh);
            context.detail.Diagnoses = new List<YBDiagnosis>();
            context.detail.OpspDiseInfo?.ForEach(context.AddDiagnosis);
            context.detail.Surgeries = new List<YBSurgery>();

            context.detail.CostList = await ZyPrescriptionDetailApi.ListPatientDrYbCost(His.his.HospitalCode, patient.JZnum);
            // Surgeries and ZhongZhengJianHu are always left empty by this builder.
            context.detail.ZhongZhengJianHu = new List<object>();
            return context.detail;
        }
    }
}
