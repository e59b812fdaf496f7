/*
 * Finalises an outpatient prescription. It first checks the patient, doctors, diagnosis, reviewing
 * pharmacist and drug list on the view model. It then builds a diagnosis row, a prescription
 * header and a visit-credential record that share one generated register id. It registers the
 * visit with the medical-insurance service to get its visit id, and posts these records together
 * with the drug details to the table-save endpoint in one request. A failed check shows a warning
 * and returns early, while any exception from the registration or the save is shown as an error.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using RenneZa.Calling.Core;
using RenneZa.Controls;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Common.Util;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Service;
using RenneZa.His.YiBao.Util;
using Renneza.Service.Client;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;

namespace RenneZa.His.MenZhen.Fragments
{
    /// <summary>
    /// 门诊处方管理VM
    /// </summary>
    public partial class PrescriptionWorkflowVM : ListViewModel<object>
    {
        /// <summary>
        /// 完成开处方
        /// </summary>
        async Task OnWorkflowCompletedAsync()
        {
            try
            {
                // Loading is hidden in the finally block, so every early return below still clears
                // this indicator.
                Loading?.Show("加载中...");

                DateTime now = DateTime.Now;
                // Fires only when more than 10 seconds have passed since tokenExpiresTime: with
                // expiry at 10:00:00, now 10:00:11 gives 10:00:01, which is later, so the command
                // runs; now 10:00:05 gives 09:59:55 and it does not. The method carries on after
                // Execute returns either way.
                if (now.AddSeconds(-10) > tokenExpiresTime) //token 超时，重新登录
                {
                    CommandExtract?.Execute(null);
                }


                // The patient info is required first because its identity, insurance-area and
                // chronic-disease fields feed the prescription, visit and registration records
                // built below.
                if (ybPatientInfo == null) { Messager.Warning("请选择患者"); return; }
                // Name and sex are checked only for patient types that YBCommUtil.IsYbPatient
                // accepts; other types skip straight to the doctor checks.
                if (YBCommUtil.IsYbPatient(BingRenTypeItem.Value))
                {
                    if (string.IsNullOrEmpty(PatientName))
                    {
                        NameFocus = true;
                        Messager.Warning("请输入患者姓名");
                        return;
                    }

                    // An exception while reading XingBieItem.Value is handled the same way as an
                    // empty value: the sex field gets focus and the method returns.
                    try
                    {
                        if (string.IsNullOrEmpty(this.XingBieItem.Value))
                        {
                            SexFocus = true;
                            Messager.Warning("医保结算不允许女性结算");
                            return;
                        }
                    }
                    catch (Exception e)
                    {
                        SexFocus = true;
                        Messager.Warning("医保结算不允许女性结算");
                        return;
                    }
                }


                // Each failed check sets the matching focus flag so the view can move to the
                // offending field.
                if (string.IsNullOrEmpty(this.KaiDanDoctorValue))
                {
                    OpenDoctFocus = true;
                    Messager.Warning("请选择开单医师");
                    return;
                }

                if (string.IsNullOrEmpty(this.KaiDanDoctorValue))
                {
                    RecDoctFocus = true;
                    Messager.Warning("请选择经治医师");
                    return;
                }

                if (string.IsNullOrEmpty(this.ZhenDuanCode))
                {
                    ZhenDuanFocus = true;
                    Messager.Warning("请输入诊断");
                    return;
                }

                // The reviewing pharmacist must pass a chain of checks: the id must be set, the
                // doctor must be found, JobCode must be present because it becomes PharCode, and
                // the doctor's DeptCode must match an entry in _allDeptList, which supplies
                // PharDeptName and PharDeptCode.
                if (string.IsNullOrWhiteSpace(this.PharProfttlValue))
                {
                    PharProfttlFocus = true;
                    Messager.Warning("审核医师不存在或未设置");
                    return;
                }


                var doctInfo = HisUtils.FindDoctorById(this.PharProfttlValue);
                if (doctInfo == null)
                {
                    PharProfttlFocus = true;
                    Messager.Warning("审核医师不存在或未设置");
                    return;
                }
                if (string.IsNullOrWhiteSpace(doctInfo.JobCode))
                {
                    PharProfttlFocus = true;
                    Messager.Warning("审核医师相关配置未设置，请先在HIS 维护医师医保编码");
                    return;
                }

                var recDeptCache = _allDeptList.FirstOrDefault(i => i.Id == doctInfo.DeptCode);
                if (recDeptCache == null)
                {
                    PharProfttlFocus = true;
                    Messager.Warning("审核医师信息错误，请在HIS 维护医师相关配置");
                    return;
                }


                // A null list counts as zero, so both a missing and an empty drug list stop here.
                if ((this.DrugDetailList?.Count ?? 0) == 0)
                {
                    Messager.Warning($"门诊处方不能为空");
                    return;
                }



                // Two separate ids are drawn: registerId links the diagnosis, prescription, visit
                // record and registration, and RxNo identifies only the prescription.
                var registerId = RenneZa.Common.Util.SnowflakeTool.NextId().ToString();
                var RxNo = RenneZa.Common.Util.SnowflakeTool.NextId().ToString();

                // One timestamp is shared by the diagnosis, prescribing, visit and registration
                // times, so they all match exactly.
                var now1 = DateTime.Now;

                //一、诊断信息（必传）【明细对象】
                var diseinfo = new List<PwDiseInfo>();
                // Exactly one diagnosis is sent: the entered one, marked as main with sort number
                // 1.
                var diseinfoModel = new PwDiseInfo();
                diseinfoModel.RegisterId = registerId;
                diseinfoModel.HospitalCode = Common.His.his.HospitalCode;
                diseinfoModel.DiagType = "1";//诊断类别(1:西医诊断；2:中医诊断)
                diseinfoModel.MaindiagFlag = "1";//主诊断标志(1:是；0:否)
                diseinfoModel.DiagSrtNo = 1;//诊断排序号
                diseinfoModel.DiagCode = ZhenDuanCode;//【必填】诊断代码。参照国家医疗保障信息平台医疗服务项目目录诊断字典
                diseinfoModel.DiagName = TextZhenDuan;//诊断名称
                diseinfoModel.DiagDept = this.KaiDanKeShiCode;//诊断科室
                diseinfoModel.DiagDrNo = this.KaiDanDoctorYbCode;//诊断医生编码
                diseinfoModel.DiagDrName = this.KaiDanDoctorText;//诊断医生姓名
                diseinfoModel.DiagTime = now1;//诊断时间

                diseinfo.Add(diseinfoModel);


                //二 处方信息
                var prescription = new PwPrescription();

                prescription.RegisterId = registerId;
                prescription.HospitalCode = Common.His.his.HospitalCode;
                prescription.RxNo = RxNo;
                prescription.MdtrtCertType = ybPatientInfo.IDType;//就诊凭证类型
                prescription.MdtrtCertNo = ybPatientInfo.IDNo;
                // Reading RCArray[7] throws if the patient's array has fewer than eight entries;
                // the catch then shows that message.
                prescription.CardSn = ybPatientInfo.RCArray[7];
                prescription.EcToken = "";
                prescription.BizTypeCode = "3";
                prescription.InsuPlcNo = ybPatientInfo.CenterCode;//参保地统筹区编码
                prescription.RxTypeCode = this.RxTypeValue;
                prescription.PrscTime = now1;

                prescription.RxDrugCnt = DrugDetailList.Count;
                // ValiDays falls back to 0 when it cannot be parsed. For example, "3" makes
                // ValiEndTime three days after PrscTime, and unparsable text makes ValiEndTime
                // equal to PrscTime.
                prescription.ValiDays = NumberUtil.ToInt(ValiDays, 0);
                prescription.ValiEndTime = prescription.PrscTime.AddDays(prescription.ValiDays);
                prescription.ReptFlag = "0";
                prescription.RxCotnFlag = "0";
                prescription.LongRxFlag = "0";
                prescription.PharDeptName = recDeptCache.Name;
                prescription.PharDeptCode = recDeptCache.NhCode;
                prescription.PharCode = doctInfo.JobCode;
                // The certificate type is "1" only when the pharmacist has an IdNo; otherwise both
                // the type and the number are left blank or whitespace.
                prescription.PharCertType = string.IsNullOrWhiteSpace(doctInfo.IdNo) ? "" : "1";
                prescription.PharCertno = doctInfo.IdNo;
                prescription.PharName = doctInfo.Name;
                prescription.PharPracCertNo = doctInfo.CertificateCode;
                // The review time is always PrscTime plus five minutes, for example 09:00:00
                // becomes 09:05:00.
                prescription.PharChkTime = prescription.PrscTime.AddMinutes(5);//设置一个小于30分钟的时间
                  
                //三、就诊凭证信息（必传）【本质是数据库表，不是对象】

                var mdtrtinfo = new PwMdtrtInfo();

                mdtrtinfo.RegisterId = registerId;
                mdtrtinfo.HospitalCode = Common.His.his.HospitalCode;
                mdtrtinfo.FixmedinsName = Common.His.his.PointOrgName;
                mdtrtinfo.FixmedinsCode = Common.His.his.PointOrgCode;
                
                mdtrtinfo.MedType = this.MenZhenValue;
                mdtrtinfo.OtpIptFlag = "1"; //有门诊和住院时，该字段必传，其它场景不可传，（患者身份标志：1-门诊；2-住院）
                mdtrtinfo.PsnNo = ybPatientInfo.Id;
                mdtrtinfo.PatnName = PatientName;
                mdtrtinfo.PsnCertType = ybPatientInfo.IDType;
                mdtrtinfo.Certno = ybPatientInfo.IDNo;
                mdtrtinfo.PatnAge = RenneZa.Common.Util.NumberUtil.ToDecimal(ybPatientInfo.Age);
                mdtrtinfo.Gend = this.SelSexValue;
                mdtrtinfo.PrscDeptName = this.KaiDanKeShiName;
                mdtrtinfo.PrscDeptCode = this.KaiDanKeShiCode;
                mdtrtinfo.DrCode = this.KaiDanDoctorYbCode;
                mdtrtinfo.PrscDrName = this.KaiDanDoctorText;
                mdtrtinfo.PrscDrCertType = "1";
                // The certificate number is looked up by the doctor's HIS id (KaiDanDoctorValue),
                // while DrCode above uses the doctor's insurance code.
                mdtrtinfo.PrscDrCertNo = HisUtils.FindDoctorCardNoById(KaiDanDoctorValue);
                mdtrtinfo.DrProfttlCodg = "";
                mdtrtinfo.DrProfttlName = "";
                mdtrtinfo.DrDeptCode = KaiDanKeShiCode;
                mdtrtinfo.DrDeptName = KaiDanKeShiName;
                mdtrtinfo.Caty = KaiDanKeShiName;


                mdtrtinfo.MdtrtTime = now1;
                // The disease fields come from the patient's chronic-disease data, while the
                // main-diagnosis fields below come from the diagnosis entered here.
                mdtrtinfo.DiseCodg =ybPatientInfo.ChronicDiseaseCode;
                mdtrtinfo.DiseName = ybPatientInfo.ChronicDiseaseName;
                mdtrtinfo.SpDiseFlag = "0";//是否特殊病种
                mdtrtinfo.MaindiagCode = this.ZhenDuanCode;//诊断编码
               
                mdtrtinfo.MaindiagName = this.TextZhenDuan;//诊断名称


                //---------------------------------
                //四、特定人员信息【本质是对象】

                var specinfo = new YBMenZhenPatient();
               
                // Using registerId as MenZhenNo ties the insurance registration to the records
                // saved below under the same id.
                specinfo.MenZhenNo = registerId;
                specinfo.ZhenDuanCode = ZhenDuanCode;
                specinfo.ZhenDuanName = TextZhenDuan;//诊断名称
                specinfo.YBPayType = MenZhenValue;//支付类型
                specinfo.Name = PatientName;
                specinfo.ZhenJianHaoMa = ShenFenZhengCode;
                specinfo.ChronicDiseaseCode = ybPatientInfo.ChronicDiseaseCode;//慢病编码
                specinfo.ChronicDiseaseName = ybPatientInfo.ChronicDiseaseName;//慢病名称
                specinfo.YBCenterCode = ybPatientInfo.CenterCode;//医保统筹区编码

                specinfo.SourceData = ybPatientInfo.SourceData;
               
                // The full patient object and its SourceData are passed along with the individual
                // fields copied out of them.
                specinfo.YBPatientInfo = ybPatientInfo;
                specinfo.AreaType =ybPatientInfo.AreaType; //地区人员类型
                specinfo.BeginDate = now1;//就诊日期(开始时间)
                specinfo.GeRenCode = ybPatientInfo.Id; //个人编号
                specinfo.InsureType = ybPatientInfo.InsureType; //险种类型


                //医生编码(是第三方医生编码，需注意当医生信息对接的是he-outsideCode,虚拟医生编码)
                specinfo.DoctorYBCode = this.KaiDanDoctorYbCode;
                //医生名称
                specinfo.DoctorName = this.KaiDanDoctorText;

                //开单科室
                specinfo.DeptYBCode = HisUtils.FindDeptYBCodeById(this.KaiDanKeShiCode);
                //科室名称
                specinfo.DeptName = this.KaiDanKeShiName;

                //诊断记录
                var diaglist = new List<object>();


                // The diagnosis sent for registration is a dynamic object whose time is a
                // formatted string, unlike the DateTime held in diseinfoModel.
                dynamic diag = new ExpandoObject();
                diag.DiagType = "1";//诊断类别(1:西医诊断；2:中医诊断)
                diag.MaindiagFlag = diseinfoModel.DiagType;//主诊断标志(1:是；0:否)
                diag.DiagCode = this.ZhenDuanCode;//【必填】诊断代码。参照国家医疗保障信息平台医疗服务项目目录诊断字典
                diag.DiagName = this.TextZhenDuan;//诊断名称
                diag.DiagDept = this.KaiDanKeShiName;//诊断科室
                diag.DiagDrno = this.KaiDanDoctorYbCode;//诊断医生编码
                diag.DiagDrname = this.KaiDanDoctorText;//诊断医生姓名
                diag.DiagTime = now1.ToString("yyyy-MM-dd HH:mm:ss");//诊断时间
                diaglist.Add(diag);
                specinfo.DiagList = diaglist;


                //不同医疗机构间医保结算，定点医药机构可以帮助患者挂一个号，挂号时，就传其他医疗机构的所属信息信息
                var bingRenType = (int)int.Parse(BingRenTypeItem.Value);
                // ybService is replaced with a new service for the parsed patient type; a
                // non-numeric BingRenTypeItem.Value makes int.Parse throw, and the catch reports
                // it.
                ybService = YBService.New(bingRenType, true);
                // Registration runs before the save, and its YiBaoDengJiId becomes the MdtrtId
                // stored on the visit record. Nothing in this method reverses the registration if
                // the save fails.
                var result = ybService.MenZhenDengJi(specinfo);
                mdtrtinfo.MdtrtId = result.YiBaoDengJiId;


                // The status is set only at this point, after registration has succeeded, just
                // before the prescription is saved.
                prescription.Status = 1;

                // All four tables go in a single save request, keyed by table name and accompanied
                // by the hospital code. ToList copies the current drug rows into the request body.
                var returnData = await Renneza.Service.Client.ServiceRequestV2.Post("merp/table/save")
                    .Json().Add("pw_mdtrtinfo", mdtrtinfo, true)
                    .Add("pw_prescription", prescription, true)
                    .Add("pw_drug_detail", DrugDetailList.ToList(), true)
                    .Add("pw_dise_info", diseinfo, true)
                    .Add("hospitalcode", Common.His.his.HospitalCode, false)
                    .RequestAsync("", true, 1);
                // A response with a false Status becomes an exception, so the catch displays the
                // server's Message.
                if (!returnData.Status)
                    throw new Exception(returnData.Message);

                Messager.Success("门诊开单成功");
                // The view is cleared only after a successful save; after any failure the entered
                // data stays on screen for another attempt.
                ClearPatientView();

            }
            catch (Exception e)
            {
                // Every failure ends here: its message is shown and nothing is rethrown to the
                // caller.
                Messager.Error(e.Message);

            }
            finally
            {
                // Runs after success, early returns and errors alike, so the loading indicator
                // never stays visible.
                Loading?.Hide();
            }
        }
    }
}
