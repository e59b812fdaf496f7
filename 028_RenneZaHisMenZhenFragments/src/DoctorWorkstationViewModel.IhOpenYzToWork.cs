using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.Util;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model;
using RenneZa.His.MenZhen.ViewModel;
using Renneza.Service.Client;
using RenneZa.His.YiBao.Util;
using RenneZa.ThirdParty.Interface.SmartAudit;
using RenneZa.His.MenZhen.Fragments.DoctorWorkstation;
using RenneZa.ThirdParty.Interface.MedicalCommunity;

namespace RenneZa.His.MenZhen.Fragments {
    /// <summary>
    /// 医生工作站，视图模型
    /// </summary>
    public partial class DoctorWorkstationViewModel : ListViewModel<object> {

#if false // another version's IhOpenYzToWork: nothing calls it; it names His.Instance, HisApis, MzYzRecViewModel.Choice, MzYzRecViewModel.ModelObject, SmartAuditService.DgnSelCheck and more, which no part has
        /// <summary>
        /// 发送处方
        /// </summary>
        public async Task IhOpenYzToWork(List<MzYzRecViewModel> yzLst, List<MzYzCostRecViewModel> yzFyLst)
        {
            
            if (SelectedJiuZhenItem == null && PatientTabIndex != 1)
            {
                return;
            }
            try
            {
                Loading.Show();
                //待保存的医嘱及费用
                var saveYzRecList = new List<MzYzRec>();
                var saveYzCostList = new List<MzYzCostRec>();
                var saveYzCostList_ZY = new List<MzYzCostRec>();
                var saveYzRecList_ZY = new List<MzYzRec>();
                // When at least one order is ticked, only ticked orders are saved; when none are
                // ticked, every order in the list is saved. With 3 orders and 1 ticked, 1 is
                // saved; with 0 ticked, all 3 are saved.
                var isHaveCheck = yzLst.Any(p => p.Choice);
                yzLst.ForEach(p =>
                {
                    if (isHaveCheck && !p.Choice)
                    {
                        return;
                    }
                    // Fees are matched to their order by YzCode, so each saved order brings along
                    // all of its fee rows.
                    var costLst = yzFyLst.Where(f => f.YzCode == p.ModelObject.YzCode).ToList();
                    saveYzRecList.Add(p.ModelObject);
                    saveYzCostList.AddRange(costLst);
                    // Orders with Color "1" are also collected separately so that only their
                    // records and fees are posted to MellaTix after a successful save.
                    if (p.ModelObject.Color == "1")
                    {
                        saveYzRecList_ZY.Add(p.ModelObject);
                        saveYzCostList_ZY.AddRange(costLst);
                    }
                });
                // This can only be reached with an empty order list, because an unticked non-empty
                // list saves everything.
                if (saveYzRecList.Count == 0)
                {
                    throw new Exception("请选择需要开方的项目");
                }

                //就诊记录校验
                if (RenneZa.His.Common.His.Instance.HospitalCode.StartsWith("0000"))
                {
                    var mzRecordResult = await ServiceRequestV2.Get(HisApis.MZRECORD_CHECK)
                        .Arg("mzNum", SelectedJiuZhenItem.MzNum)
                        .RequestAsync();
                    // The visit check runs only for hospital codes starting with "0000", and a
                    // null or blank result blocks the save.
                    if (mzRecordResult?.Data == null || string.IsNullOrWhiteSpace(mzRecordResult?.Data?.ToString()))
                    {
                        throw new Exception("就诊记录校验未通过");
                    }
                }

                //特殊项目高亮提示
                var specialType = HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100269, "", false);
                string ybType = SelectedJiuZhenItem.YbType.ToString();
                string idCard = SelectedJiuZhenItem.IdentityCardNumber?.ToString(); //传入身份证号
                // The special-item lookup runs only when SYS_PA_100269 is "1", the ID card number
                // passes validation and the patient is an insurance patient. A non-numeric YbType
                // counts as 0 here.
                if (string.Equals(specialType, "1") && HisUtils.CheckIdentityCardNumber(idCard).IsSuccess && YBCommUtil.IsYbPatient(NumberUtil.ToInt(ybType, 0)))
                {
                    var apply = await ServiceRequestV2.Post(HisApis.YZREC_GET_SPECIALPROJECT)
                   .Json()
                   .Add("idCard", idCard, false)
                   .Add("hospitalCode", RenneZa.His.Common.His.Instance.HospitalCode, false)
                   .Add("saveYzRecList", saveYzRecList, false)
                   .RequestOne<string>("specialMessage");
                    // With a non-empty special message, confirming the cancel dialog ends the
                    // method without saving. Any other answer continues saving.
                    if (!string.IsNullOrWhiteSpace(apply) && WdWinUtils.WinConfirm(apply + "是否取消开方？", "提示"))
                    {
                        return;
                    }
                }

                //开方诊断验证
                string mzNum = SelectedJiuZhenItem.MzNum;
                var resultData = await ServiceRequestV2.Get(HisApis.YZREC_WT_ORDER_PD)
                    .Arg("mzNum", mzNum)
                    .Arg("hospitalCode", RenneZa.His.Common.His.Instance.HospitalCode)
                    .RequestAsync("", true);

                var mzCaseRec = resultData.One<MzCaseRec>("mzCaseRec");
                var diagRecordLst = resultData.List<MzDiagRecord>("diagRecordLst");
                // At least one diagnosis must exist, because the first one is the default main
                // diagnosis for the prescription.
                if (diagRecordLst == null || diagRecordLst.Count == 0)
                {
                    throw new Exception("请在病历中录入诊断");
                }

                var sbCode = new StringBuilder();
                // Only ticked codes are joined with a trailing comma, so the string is empty when
                // nothing is ticked.
                yzLst.ForEach(p =>
                {
                    if (p.Choice)
                    {
                        sbCode.Append(p.ModelObject.YzCode);
                        sbCode.Append(",");
                    }
                });

                //医保患者智能审核
                if (YBCommUtil.IsYbPatient(int.Parse(SelectedJiuZhenItem.YbType.ToString())) && SmartAuditService.IsUse())
                {
                    var selYzCodeLst = new List<string>();
                    // With nothing ticked, every order's code is audited, which matches what will
                    // be saved.
                    if (string.IsNullOrWhiteSpace(sbCode.ToString()))
                    {
                        yzLst.ForEach(p => selYzCodeLst.Add(p.ModelObject.YzCode));
                    }
                    else
                    {
                        selYzCodeLst = sbCode.ToString().Split(',').ToList();
                    }
                    var auditCostLst = yzFyLst.Where(p => selYzCodeLst.Contains(p.YzCode))?.ToList();
                    if (auditCostLst?.Count > 0)
                    {
                        Loading.Show("智能审核中");
                        // A failed audit stops the method before anything is saved.
                        if (!await SmartAuditService.New().DgnSelCheck(SelectedJiuZhenItem, auditCostLst))
                        {
                            return;
                        }
                    }
                }

                //处方加入分组医嘱包标识
                var groupYzPackageIdArr = new List<long>();
                saveYzRecList.ForEach(p => {
                    if (p.GroupYzCodeType == 120){
                        groupYzPackageIdArr.Add(p.GroupYzCode);
                    }
                });

                if (groupYzPackageIdArr.Count > 0)
                {                
                    string patientName = SelectedJiuZhenItem.PatientName?.ToString();//患者姓名
                    string patientIdCard = SelectedJiuZhenItem.IdentityCardNumber?.ToString();//患者身份证
                    string registerId = SelectedJiuZhenItem.RegisterId?.ToString();//患者挂号记录ID
                    var hisApplyCode = RenneZa.His.Common.Util.AreaRecognizeEachOther.OpenForEach(groupYzPackageIdArr, patientName, patientIdCard, registerId, "1");
                }

                //诊断已经验证 获取最新诊断用于保存
                var icd = diagRecordLst[0].Icd;
                var icdName = diagRecordLst[0].IcdName;
                // Picking another diagnosis is offered only when SYS_PA_100106 is "1" and the
                // doctor confirms. If the dialog is cancelled or nothing is chosen, the first
                // diagnosis is kept.
                if (diagRecordLst.Count() > 1)
                {
                    string supportMulti = HisModule.HisParam(ModuleId,HisSysParam.SYS_PA_100106, "", false);
                    if (string.Equals(supportMulti, "1") && WdWinUtils.WinConfirm("另外还有其他诊断需要等待转入医生站，请选择一个开立是否继续开立处方", "提示"))
                    {
                        var diagDiag = new SendChuFangSelDiagFgm(diagRecordLst);
                        var win = new FragmentDialogWindow(diagDiag, null);
                        var dialogResult = win.ShowDialog();
                        if (dialogResult == true && diagDiag.Model.SelectedDataItem != null)
                        {
                            icd = diagDiag.Model.SelectedDataItem.Icd;
                            icdName = diagDiag.Model.SelectedDataItem.IcdName;
                        }
                    }
                }

                Loading.Show("开方保存中");
                //处方保存
                var dictionary = new Dictionary<string, object>();
                dictionary.Add("mzNum", mzNum);
                dictionary.Add("hospitalCode", RenneZa.His.Common.His.Instance.HospitalCode);
                dictionary.Add("doctorCode", RenneZa.His.Common.His.Instance.DoctorId);
                dictionary.Add("doctorName", RenneZa.His.Common.His.Instance.UserName);
                dictionary.Add("exeDoctorCode", RenneZa.His.Common.His.Instance.UserId);
                dictionary.Add("exeDoctorName", RenneZa.His.Common.His.Instance.UserName);
                var groupYzDepartment = RenneZa.His.Common.His.Instance.DepartmentId;
                // A non-blank SelKeShiValue replaces the login department as the group order
                // department.
                if (!string.IsNullOrWhiteSpace(SelKeShiValue))
                {
                    groupYzDepartment = SelKeShiValue;
                }
                dictionary.Add("groupYzDepartment", groupYzDepartment);
                dictionary.Add("diagnoseCode", icd);
                dictionary.Add("diagnoseName", icdName);
                var diagRecordLstOrderYz = diagRecordLst.ToList();
                GetQtDiag(diagRecordLstOrderYz,out string qtDiagCode,out string qtDiagName);
                dictionary.Add("otherDiagnoseCode", qtDiagCode);
                dictionary.Add("otherDiagnoseName", qtDiagName);
                dictionary.Add("saveBatch", HisModule.HisParam(ModuleId,HisSysParam.SYS_PA_100241, "", false));
                dictionary.Add("saveFyStatus", HisModule.HisParam(ModuleId,HisSysParam.SYS_PA_100069, "", false));
                dictionary.Add("orderNoByGroupType", HisModule.HisParam(ModuleId,HisSysParam.SYS_PA_100227, "", false));
                dictionary.Add("groupYzDefaultPc", HisModule.HisParam(ModuleId,HisSysParam.SYS_PA_100105, "", false));
                dictionary.Add("groupYzDefaultYszy", HisModule.HisParam(ModuleId,HisSysParam.SYS_PA_100303, "", false));
                dictionary.Add("useDictBelvoVan", SysConstant.IsUseDictBelvoVan);
                dictionary.Add("saveYzRecList", saveYzRecList);
                dictionary.Add("saveYzCostList", saveYzCostList);

                var ret = await ServiceRequestV2.Post(HisApis.YZREC_INSERT_WT_ORDER)
                    .Json()
                    .AddDataValues(dictionary, false, false)
                    .RequestAsync("", true);
                // A rejected save is turned into an exception, so the server message is shown and
                // no reload or third-party notification happens.
                if (!ret.Status)
                {
                    throw new Exception(ret.Message);
                }

                // The orders are reloaded before the success message and before the uploads. An
                // exception from here on is still shown as an alert, although the save has already
                // been stored.
                await Fragment.LoadYz(mzNum);
                Messager.Success("开方成功");
                //上传门诊数据
                RenneZa.ThirdParty.Interface.YST.AreaCommanUtil.UploadMzToService(mzNum,false);

                var yzLstLst = ret.List<MzPrescription>("mzPrescriptionLst");
                if (yzLstLst.Count > 0)
                {
                    //智能问诊Prescriptions方法只提交西药处方
                    var xyRecords = yzLstLst.Where(p => p.GroupYzCodeType != SysConstant.GROUP_YZ_TYPE_120).ToList();
                    RenneZa.ThirdParty.Interface.IntelligentAssistant.IFlytekPlug.Prescription(mzNum, yzLstLst);

                    var mcService = MCService.New(RenneZa.ThirdParty.Interface.ModuleUtil.YGT_YSWN);
                    var auditService = MCService.New(RenneZa.ThirdParty.Interface.ModuleUtil.AI_AUDIT_HEB);
                    // Either service may be null. Each one is called only when it exists.
                    if (mcService != null || auditService != null)
                    {
                        if (mcService != null)
                        {
                            mcService.PrescriptionListOfSelectedPatient(SelectedJiuZhenItem,diagRecordLst);
                            var xyYzLst = saveYzRecList.Where(p => p.GroupYzCodeType == SysConstant.GROUP_YZ_TYPE_5).ToList();
                            if (xyYzLst.Count>0) mcService.PrescriptionListOfZhongchengYao(SelectedJiuZhenItem,xyYzLst);
                            var zcyYzLst = saveYzRecList.Where(p => p.GroupYzCodeType == SysConstant.GROUP_YZ_TYPE_12).ToList();
                            if (zcyYzLst.Count>0) mcService.PrescriptionListOfChengyao(SelectedJiuZhenItem,zcyYzLst);
                        }

                        if (xyRecords.Count > 0)
                        {
                            // Several prescription rows can share a group code, so the codes are
                            // made distinct before they are sent.
                            var zcrYzIdLst = xyRecords.Select(p => p.GroupYzCode).Distinct().ToList();
                            var data = new Dictionary<string, object>();
                            data[ "groupYzCodeLst" ] = zcrYzIdLst;
                            data["diagnoseLst"] = diagRecordLst;
                            data["mzCaseRec"] = mzCaseRec;

                            mcService?.PrescriptionListByYzCode(SelectedJiuZhenItem, data);
                            auditService?.PrescriptionListByYzCode(SelectedJiuZhenItem, data);
                        }
                       
                    }
                    //项目高亮规则提示
                    var ChGzList = yzLstLst.Where(p => p.Color == "1").ToList();
                    // ChGzList comes from the server's prescription list, while the cost and order
                    // lists come from the orders selected before the save.
                    if (ChGzList.Count > 0)
                    {
                        RenneZa.ThirdParty.Interface.MellaTix.MellaTixPlug.PostYPInfo(ChGzList);//右护/ZYG健康高亮项目提醒
                        RenneZa.ThirdParty.Interface.MellaTix.MellaTixPlug.PostFeeInfo(SelectedJiuZhenItem, saveYzCostList_ZY);
                        RenneZa.ThirdParty.Interface.MellaTix.MellaTixPlug.PostYZInfo(SelectedJiuZhenItem, saveYzRecList_ZY);               
                    }
                }
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(ex.Message, "提示");
            }
            finally
            {
                // The loading indicator is hidden on every exit after it was shown, including the
                // early returns inside the try block.
                Loading.Hide();
            }
        }
#endif

    }
}
