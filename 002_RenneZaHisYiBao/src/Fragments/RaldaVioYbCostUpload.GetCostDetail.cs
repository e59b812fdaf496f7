using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.His.Common;
using Newtonsoft.Json;
using RenneZa.His.YiBao.Model;
using RenneZa.Api.V2.His.Api;
using RenneZa.His.Models.Db;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class RaldaVioYbCostUpload : IUploadYbCostDetailInterface
    {
#if false // another version of the outpatient builder (GetCostDetail, on patient.ZYH/BingAnHao): ZyRegisterInfoApi.GetByZydjhAsync/GetYbCostListAsync/GetOpspDiseInfoAsync/GetCostListAsync, YbMzJsxx02Api.GetByZydjhAsync, YbMzJsxx02.XMBH/JE, HisUtils.GetAccount and about 23 YBDiagnosis members of another model stand nowhere; nothing calls it; .9's SendChargeToCompanyObject is built
        public async Task<YBUploadCostDetail> GetCostDetail(dynamic patient, dynamic yjsPatient)
        {
            // A null result is not handled; the member access on the next line would throw at run
            // time.
            dynamic ybCaseInfo = (await ZyRegisterInfoApi.GetByZydjhAsync(((RenneZa.His.Common.His)RenneZa.His.Common.His.his).HospitalCode, patient.ZYH, true));
            var ybCaseJsonInfo = new Dictionary<string, string>();
            ybCaseJsonInfo["INP_NO"] = ybCaseInfo.INP_NO; //病案
            List<YbMzJsxx02> tempYbCostProperties = await YbMzJsxx02Api.GetByZydjhAsync(((RenneZa.His.Common.His)RenneZa.His.Common.His.his).HospitalCode, patient.ZYH, patient.RuYuanRiQi.ToString()); //医保费用信息

            var ybCostProperties = new Dictionary<string, string>();
            // A null result leaves the amount map empty instead of failing.
            tempYbCostProperties?.ForEach(
                (item) =>
                {
                    // A repeated XMBH overwrites the earlier amount, so only the last item's JE is
                    // kept per code. A null XMBH throws.
                    ybCostProperties[item.XMBH] = item.JE.ToString();
                }
                );

            // This list is keyed by CaseNo, while the cost list below uses ZYH.
            var ybCostList = await ZyRegisterInfoApi.GetYbCostListAsync(((RenneZa.His.Common.His)RenneZa.His.Common.His.his).HospitalCode, ybCaseInfo.CaseNo);

            var detail = new YBUploadCostDetail
            {
                CaseInfo = ybCaseInfo,
                YBProperties = ybCaseJsonInfo,
                YBCostProperties = ybCostProperties,
                MzYBJieSuanProperties = tempYbCostProperties,
                YbCostList = ybCostList,
            };

            ybCaseInfo.TimeUpload = DateTime.Now;
            ybCaseInfo.UploadHospitalName = ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).DepartmentName; //当前机构名
            ybCaseInfo.UploadParamacardiologistName = ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).UserName; //当前操作员名
            ybCaseInfo.UploadParamacardiologistCode = HisUtils.GetAccount(((RenneZa.His.Common.His)RenneZa.His.Common.His.his).UserName); //当前操作员编号
            ybCaseInfo.UploadParamacardiologistNo = HisUtils.GetAccount(((RenneZa.His.Common.His)RenneZa.His.Common.His.his).UserName);//当前操作员编号

            // This check runs after the upload stamps above, so a rejected case has already had
            // its time and operator fields changed.
            if (string.IsNullOrEmpty(ybCaseInfo.YBUploadHospitalCode))
                throw new Exception("医保服务编码为空，请在医保管理后台中维护医保住院机构编码！");

            // The previous upload's state, result and error fields are blanked so they don't carry
            // over into this upload.
            ybCaseInfo.YBUploadCostState = "";
            ybCaseInfo.YBUploadResult = "";
            ybCaseInfo.YBUploadErrorCode = "";
            ybCaseInfo.YBUploadErrorMessage = "";

            detail.OpspDiseInfo = await ZyRegisterInfoApi.GetOpspDiseInfoAsync(((RenneZa.His.Common.His)RenneZa.His.Common.His.his).HospitalCode, patient.BingAnHao);

            //住院临床病理诊断表
            detail.Diagnoses = new List<YBDiagnosis>();

            // A null result leaves Diagnoses as an empty list.
            detail.OpspDiseInfo?.ForEach(
                (dynamic x) =>
                {
                    // Only diagnoses with InOutWay "1" and IsSuxo "2" are copied. Because x is
                    // dynamic, a non-string value here fails at run time rather than comparing
                    // false.
                    if (x.InOutWay == "1" && x.IsSuxo == "2")
                    {
                        detail.Diagnoses.Add(new YBDiagnosis
                        {
                            LastUpdateTime = x.LastUpdateTime,
                            MedicalRegNo = x.MedicalRegNo,
                            IdentityCard = x.IdentityCard,
                            IOType = x.IOType,
                            InOutWay = x.InOutWay,
                            AdmDiagType = x.AdmDiagType,
                            AdmDiagTypeId = x.AdmDiagTypeId,
                            DiagCode = x.DiagCode,
                            DiagDoctorCode = x.DiagDoctorCode,
                            DiagDoctorName = x.DiagDoctorName,
                            DiagName = x.DiagName,
                            DiagTime = x.DiagTime,
                            InParu = x.InParu,
                            InParuDesc = x.InParuDesc,
                            IsSuxo = x.IsSuxo,
                            ModifFlag = x.ModifFlag,
                            StrandNum = x.StrandNum,
                            AdmInfo = x.AdmInfo,
                            IcdVersion = x.IcdVersion,
                            Describe = x.Describe,
                            Difference = x.Difference,
                            Secrecy = x.Secrecy,
                            Result = x.Result,
                        });
                    }
                });

            //手术信息
            detail.Surgeries = new List<YBSurgery>();

            detail.CostList = await ZyRegisterInfoApi.GetCostListAsync(((RenneZa.His.Common.His)RenneZa.His.Common.His.his).HospitalCode, patient.ZYH);

            detail.ZhongZhengJianHu = new List<object>();

            return detail;
        }
#endif
    }
}
