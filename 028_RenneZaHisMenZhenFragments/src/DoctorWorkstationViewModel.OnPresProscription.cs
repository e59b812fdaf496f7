using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Api;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Service;
using RenneZa.His.YiBao.Util;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.ThirdParty.Interface.SmartAudit;
using Renneza.Service.Client;
namespace RenneZa.His.MenZhen.Fragments
{
   
    public partial class DoctorWorkstationViewModel : ListViewModel<object>
    {
#if false // another version's OnPresProscription: nothing calls it; it names YBCommUtil.IsYiBao, SmartAuditService.PresUpload, CachedDoctor.DeptId, HisYiBaoApi.GetYBPatientInfo, which no part has
        /// <summary>
        /// 开处方单
        /// </summary>
        public async Task OnPresProscription()
        {
            try
            {
                VerifyParam();
                if (PatientTabIndex != 1)
                {
                    Messager.Warning("请先切换到问诊开方！");
                    return;
                }
                if (SelectedJiuZhenItem == null)
                {
                    Messager.Warning("请选择需要处方的病人！");
                    return;
                }
                if (string.IsNullOrWhiteSpace(PharProfttlValue))
                {
                    PharProfttlFocus = true;
                    Messager.Warning("请选择开方人！");
                    return;
                }
                var doctInfo = HisUtils.FindDoctorById(PharProfttlValue);
                if (doctInfo == null)
                {
                    PharProfttlFocus = true;
                    Messager.Warning("请选择开方人！");
                    return;
                }
                if (string.IsNullOrWhiteSpace(doctInfo.JobCode))
                {
                    PharProfttlFocus = true;
                    Messager.Warning("开方人医师注册证号不能为空！");
                    return;
                }
                // Both ids are turned into strings before comparing, so a numeric id and a string
                // id with the same digits still match; a null id becomes an empty string.
                var dept = _allDeptList.FirstOrDefault(o => o.Id + "" == doctInfo.DeptId + "");
                if (dept == null)
                {
                    PharProfttlFocus = true;
                    Messager.Warning("开方人科室编码不能为空！");
                    return;
                }
                var patient = SelectedJiuZhenItem;
                var jiuZhenId = patient.Id.ToString();
                var ybType = patient.YbType.ToString();
                var ybInfo = HisYiBaoApi.GetYBPatientInfo(jiuZhenId, ybType);
                if (ybInfo == null)
                {
                    Messager.Warning("未获取到患者医保信息！");
                    return;
                }

                List<dynamic> diagList = await ServiceRequestV2.Get("/pw/getDiagList").Add("jiuZhenId", jiuZhenId).Add("hospitalCode", RenneZa.His.Common.His.his.HospitalCode).RequestAsync<dynamic>();
                if (diagList == null || diagList.Count == 0)
                {
                    Messager.Warning("请先录入诊断信息！");
                    return;
                }
                // The first entry flagged "1" is the main diagnosis. If none is flagged, the main
                // code and name stay null and are passed on as null to the visit record and the
                // insurance registration.
                var mainDiag = diagList.FirstOrDefault(o => o.IsMain?.ToString() == "1");
                var mainDiagCode = mainDiag?.DiagCode;
                var mainDiagName = mainDiag?.DiagName;

                // registerId links the prescription, the visit, every diagnosis and the insurance
                // visit number. rxNo is a separate id used only for the prescription and order
                // submission.
                string registerId = SnowflakeTool.NextId().ToString();
                string rxNo= SnowflakeTool.NextId().ToString();
                // One timestamp is shared by all records so their prescription, diagnosis and
                // visit times agree.
                DateTime prscTime = DateTime.Now;

                // -------------------- 开方明细保存 -------------------------
                var pwDiseInfoList = new List<PwDiseInfo>();
                // Sort numbers start at 1 and follow the order the server returned the diagnoses.
                int sortNo = 1;
                foreach (var item in diagList)
                {
                    // Diagnosis types are remapped as 1 and 2 to 1, 3 to 2, and 4 to 3; any other
                    // value passes through unchanged. Each check sees the result of the one
                    // before, so the order matters: testing 4 before 3 would turn 4 into 3 and
                    // then into 2.
                    var diagType = item.DiagType;
                    if (diagType == "1" || diagType == "2")
                    {
                        diagType = "1";
                    }
                    if (diagType == "3")
                    {
                        diagType = "2";
                    }
                    if (diagType == "4")
                    {
                        diagType = "3";
                    }
                    PwDiseInfo pw=new PwDiseInfo();
                    pw.RegisterId = registerId;
                    pw.HospitalCode = RenneZa.His.Common.His.his.HospitalCode;
                    pw.DiagType = diagType;
                    pw.MaindiagFlag = string.Equals(item.IsMain?.ToString(), "1") ? "1" : "0";
                    pw.DiagSrtNo = sortNo;
                    pw.DiagCode = item.DiagCode;
                    pw.DiagName = item.DiagName;
                    pw.DiagDept = item.DeptYBCode;
                    pw.DiagDrNo = RenneZa.His.Common.His.his.UserYbCode;
                    pw.DiagDrName = RenneZa.His.Common.His.his.UserName;
                    pw.DiagTime = prscTime;
                    pwDiseInfoList.Add(pw);
                    sortNo++;
                }
                PwPrescription pwPrescription=new PwPrescription();
                pwPrescription.RegisterId = registerId;
                pwPrescription.HospitalCode = RenneZa.His.Common.His.his.HospitalCode;
                pwPrescription.RxNo = rxNo;
                pwPrescription.MdtrtCertType = ybInfo.MdtrtCertType;
                pwPrescription.MdtrtCertNo = ybInfo.MdtrtCertNo;
                // The card serial is sent only for certificate type "03". The token is sent only
                // for type "01", and it reuses the certificate number.
                pwPrescription.CardSn = string.Equals(pwPrescription.MdtrtCertType, "03") ? ybInfo.CardSn : "";
                pwPrescription.EcToken = string.Equals(pwPrescription.MdtrtCertType, "01") ? pwPrescription.MdtrtCertNo : "";
                pwPrescription.BizTypeCode = "01";
                pwPrescription.InsuPlcNo = ybInfo.InsuPlcNo;
                pwPrescription.RxTypeCode = RxTypeValue;
                pwPrescription.PrscTime = prscTime;
                pwPrescription.RxDrugCnt = PwDrugDetailList.Count;
                // A ValiDays value that is not a number becomes 0, so the validity ends at the
                // prescription time. For example, 3 days from 10:00 on the 1st ends at 10:00 on
                // the 4th.
                pwPrescription.ValiDays = NumberUtil.ToInt(ValiDays,0);
                pwPrescription.ValiEndTime = pwPrescription.PrscTime.AddDays(pwPrescription.ValiDays);
                pwPrescription.ReptFlag = "0";
                pwPrescription.RxCotnFlag = "0";
                pwPrescription.LongRxFlag = "0";
                pwPrescription.PharDeptName = dept.Name;
                pwPrescription.PharDeptCode = dept.Id + "";
                pwPrescription.PharCode = doctInfo.JobCode;
                // The certificate type is set only when an id number exists, so type and number
                // are both filled or both empty.
                pwPrescription.PharCertType = string.IsNullOrWhiteSpace(doctInfo.IdNo) ? "" : "01";
                pwPrescription.PharCertno = doctInfo.IdNo;
                pwPrescription.PharName = doctInfo.Name;
                pwPrescription.PharPracCertNo = doctInfo.CertificateCode;
                // The check time is always five minutes after prescribing, so 10:00 gives 10:05.
                pwPrescription.PharChkTime = pwPrescription.PrscTime.AddMinutes(5);
                // -------------------- 就诊信息保存 -------------------------
                PwMdtrtInfo pwMdtrtInfo = new PwMdtrtInfo();
                pwMdtrtInfo.RegisterId = registerId;
                pwMdtrtInfo.HospitalCode = RenneZa.His.Common.His.his.HospitalCode;
                pwMdtrtInfo.FixmedinsName = RenneZa.His.Common.His.his.PointOrgName;
                pwMdtrtInfo.FixmedinsCode = RenneZa.His.Common.His.his.PointOrgCode;
                pwMdtrtInfo.MedType = patient.JzType;
                pwMdtrtInfo.OtpIptFlag = "1";
                pwMdtrtInfo.PsnNo = ybInfo.PsnNo;
                pwMdtrtInfo.PatnName = patient.Name;
                pwMdtrtInfo.PsnCertType = ybInfo.PsnCertType;
                pwMdtrtInfo.Certno = ybInfo.Certno;
                pwMdtrtInfo.PatnAge = NumberUtil.ToDecimal(ybInfo.Age);
                pwMdtrtInfo.Gend =  SelSexValue;
                pwMdtrtInfo.PrscDeptName = RenneZa.His.Common.His.his.DepartmentName;
                pwMdtrtInfo.PrscDeptCode = RenneZa.His.Common.His.his.DepartmentId;
                pwMdtrtInfo.DrCode = RenneZa.His.Common.His.his.UserYbCode;
                pwMdtrtInfo.PrscDrName = RenneZa.His.Common.His.his.UserName;
                pwMdtrtInfo.PrscDrCertType = "01";
                pwMdtrtInfo.PrscDrCertNo = HisUtils.FindDoctorCardNoById(RenneZa.His.Common.His.his.DoctorIdString, "");
                pwMdtrtInfo.DrProfttlCodg = "0001";
                pwMdtrtInfo.DrProfttlName = "临床医师";
                pwMdtrtInfo.DrDeptCode = RenneZa.His.Common.His.his.DepartmentId;
                pwMdtrtInfo.DrDeptName = RenneZa.His.Common.His.his.DepartmentName;
                pwMdtrtInfo.Caty = RenneZa.His.Common.His.his.DepartmentId;
                pwMdtrtInfo.MdtrtTime = prscTime;
                pwMdtrtInfo.DiseCodg = patient.Lclj_Diag_Code;
                pwMdtrtInfo.DiseName = patient.Lclj_Diag_Name;
                pwMdtrtInfo.SpDiseFlag = "0";
                pwMdtrtInfo.MaindiagCode = mainDiagCode;
                pwMdtrtInfo.MaindiagName = mainDiagName;
                // -------------------- 医保上传 -------------------------
                YBMenZhenPatient ybMenZhenPatient=new YBMenZhenPatient();
                ybMenZhenPatient.MenZhenNo = registerId;
                ybMenZhenPatient.ZhenDuanCode = mainDiagCode;
                ybMenZhenPatient.ZhenDuanName = mainDiagName;
                ybMenZhenPatient.YBPayType = patient.JzType;
                ybMenZhenPatient.Name = patient.Name;
                ybMenZhenPatient.ZhenJianHaoMa = patient.Mz_No;
                ybMenZhenPatient.ChronicDiseaseCode = patient.Lclj_Diag_Code;
                ybMenZhenPatient.ChronicDiseaseName = patient.Lclj_Diag_Name;
                ybMenZhenPatient.YBCenterCode = ybInfo.InsuPlcNo;
                ybMenZhenPatient.AreaType = NumberUtil.ToInt(ybInfo.AreaType, 0);
                ybMenZhenPatient.BeginDate = prscTime;
                ybMenZhenPatient.GeRenCode = ybInfo.PsnNo;
                ybMenZhenPatient.InsureType = ybInfo.InsureType;
                ybMenZhenPatient.DoctorYBCode = RenneZa.His.Common.His.his.UserYbCode;
                ybMenZhenPatient.DoctorName = RenneZa.His.Common.His.his.UserName;
                ybMenZhenPatient.DeptCode = RenneZa.His.Common.His.his.DepartmentId;
                ybMenZhenPatient.DeptYBCode = HisUtils.FindDeptYBCodeById(RenneZa.His.Common.His.his.DepartmentId);
                ybMenZhenPatient.DeptName = RenneZa.His.Common.His.his.DepartmentName;
                ybMenZhenPatient["MdtrtCertType"] = ybInfo.MdtrtCertType;
                ybMenZhenPatient["MdtrtCertNo"] = ybInfo.MdtrtCertNo;
                // The audit runs only for insured patients, with the audit service enabled, in
                // hospitals whose code starts with "01". int.Parse throws on a non-numeric type,
                // and the catch below turns that into an alert.
                if (YBCommUtil.IsYiBao(int.Parse(SelectedJiuZhenItem.YbType.ToString())) && SmartAuditService.IsUse() && RenneZa.His.Common.His.his.HospitalCode.StartsWith("01"))
                {
                    Loading.Show("正在智能审核处方信息...");
                    var smartAuditResult = await SmartAuditService.New().PresUpload(SelectedJiuZhenItem, PwDrugDetailList.ToList());
                    // A rejected audit stops here with nothing registered or saved. No message is
                    // shown at this point.
                    if (!smartAuditResult)
                    {
                        return;
                    }
                }
                var ybDiagList = new List<dynamic>();
                foreach (var dise in pwDiseInfoList)
                {
                    dynamic diag = new ExpandoObject();
                    diag.DiagSrtNo = dise.DiagSrtNo;
                    diag.DiagType = dise.DiagType;
                    diag.DiagCode = dise.DiagCode;
                    diag.DiagName = dise.DiagName;
                    diag.DiagDept = dise.DiagDept;
                    diag.DiagDrNo = dise.DiagDrNo;
                    diag.DiagDrName = dise.DiagDrName;
                    // The insurance copy of each diagnosis carries its time as a formatted string,
                    // while the saved record keeps the DateTime.
                    diag.DiagTime = prscTime.ToString("yyyy-MM-dd HH:mm:ss");
                    ybDiagList.Add(diag);
                }
                ybMenZhenPatient.DiagList = ybDiagList;
                int yibaoType = int.Parse(ybType);
                // Registration must come before saving, because the visit record needs the
                // returned registration id.
                var ybMenZhenJieSuan= YBService.New(yibaoType, true).MenZhenDengJi(ybMenZhenPatient);
                pwMdtrtInfo.MdtrtId = ybMenZhenJieSuan.YiBaoDengJiId;
                pwPrescription.Status = 1;
                Loading?.Show("正在保存处方单信息...");
                var saveRes = await ServiceRequestV2.Post("/pw/savePres").Json().Add("mdtrtInfo", pwMdtrtInfo).Add("pwPrescription", pwPrescription).Add("drugDetails", PwDrugDetailList.ToList()).Add("diagInfos", pwDiseInfoList).Add("hospitalCode", RenneZa.His.Common.His.his.HospitalCode, false).RequestAsync();
                if (!saveRes.Status)
                {
                    // Throwing sends the server message to the alert in the catch block and skips
                    // order submission and clearing.
                    throw new Exception(saveRes.Message);
                }

                Messager.Success("处方单保存完成！");
                Loading?.Show("正在保存医嘱信息...");   
                // The view is cleared only after the orders are submitted, so a failure keeps the
                // entered drugs for another try.
                await SumitPW(registerId, rxNo);
                OnSavedRewriteFile();
                ClearPwDrugView();
            }
            catch (Exception e)
            {
                WdWinUtils.Alert(e.Message, "提示！");
            }
            finally
            {
                // This runs on the early returns too, so the loading overlay never stays open.
                Loading?.Hide();
            }
        }
#endif
    }

}
