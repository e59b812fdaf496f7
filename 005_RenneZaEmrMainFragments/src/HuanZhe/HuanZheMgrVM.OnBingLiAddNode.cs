/*
 * Runs one named action on a patient node and returns a bool to the caller. The action label picks
 * the branch, such as "刷新", "新建类型", "终止" or "申请两证自动归档". Most branches first get user input through
 * a FragmentDialog or a yes/no prompt, then call CaseTypeAutoApi or PatientInfoApi, then reload. A
 * reload is either LoadData(patient) for the one node or LoadData(page, null) for the list. The
 * current user and hospital come from His.his throughout.
 */
using System;
using System.Threading.Tasks;
using RenneZa.Emr.Models;
using RenneZa.Common.Fragments;
using System.Windows;
using RenneZa.Emr.Main.Fragments.BingLi;
using RenneZa.Emr.Models.Db;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Api.V2.Emr.Api.Auto;
using RenneZa.Emr.Main.Fragments.BingLiSystemSettings;
using RenneZa.His.Common;
using RenneZa.Common.Model;
using RenneZa.Common.Constant;
using RenneZa.Emr.Main.Commons;
using Microsoft.Win32;

namespace RenneZa.Emr.Main.Fragments.HuanZhe
{
    using His = RenneZa.His.Common.His;

    public partial class HuanZheMgrVM : ListViewModel<object>, ILoadNodeDetail
    {
        public async Task<bool> OnBingLiAddNode(string option, PatientNode patient)
        {
            // Stays false for any label not matched below. A cancelled dialog or refused prompt
            // returns true early, so the server is never called.
            bool result = false;
            switch (option)
            {
                case "打开":
                    patient.IsExpanded = true;
                    break;
                case "刷新":
                    bool resultR = await LoadData(patient);
                    // The value returned here is the inverse of what LoadData(patient) reported.
                    result = !resultR;
                    break;
                case "新建类型":
                    // The dialog's model is filled before ShowDialog so the user sees the title
                    // and the patient name and ID.
                    EditDocTypeFgm fgmCHGGM = new EditDocTypeFgm();
                    fgmCHGGM.Model.Title = "新建病历类型";
                    fgmCHGGM.Model.PatientName = $"患者：{patient.Name} (ID:{patient.Id})";
                    var resultCH1 = new FragmentDialog(fgmCHGGM).ShowDialog();
                    // ShowDialog returns a nullable bool, so a closed or cancelled dialog (false
                    // or null) both leave without inserting.
                    if (resultCH1 != true)
                        return true;
                    var modelCH = fgmCHGGM.Model;
                    // The creating user is also written into the DelUserId and DelUserName fields,
                    // and the new type is always inserted with Idx 0 and IsDel false.
                    await CaseTypeAutoApi.Insert(new Emr.Models.Db.CaseType
                    {
                        PatientId = patient.Id,
                        DirName = modelCH.Name,
                        IsXd = modelCH.IsCaldaBex,
                        Idx = 0,
                        AllowDoctor = modelCH.IsDoctor,
                        Remark = modelCH.Remark,
                        UserId = His.his.UserId,
                        UserName = His.his.UserName,
                        DelUserId = His.his.UserId,
                        DelUserName = His.his.UserName,
                        HospCode = His.his.HospitalCode,
                        UpdateDate = DateTime.Now,
                        IsDel = false,
                    });
                    // The insert is awaited before this reload, so the patient node's refreshed
                    // children include the new type.
                    await LoadData(patient);
                    break;
                case "编辑":
                    // Nothing happens when no handler is attached to the event, but result is
                    // still set to true.
                    if (EmrAdapter.OnEditPatientInfoEvent != null)
                    {
                        // The last argument is true only when the user's DoctorPostId equals 3.
                        var rt1 = await EmrAdapter.OnEditPatientInfoEvent(patient.Info.PatientCode, His.his.IsDoctor, His.his.DoctorPostId == 3);
                        if (rt1 != null)
                        {
                            WdWinUtils.Alert("新病人编号：", "操作成功");
                            // A non-null reply from the handler reloads the current page, not page
                            // 0.
                            this.LoadData(this.PageIndex, null);
                        }
                    }
                    result = true;
                    break;
                case "终止":
                    if (WdWinUtils.AskYesNo($"你确定要终止 {patient.Name} 的病历书写吗？",
                        title: "终止病历") != MessageBoxResult.Yes)
                        return true;

                    // The list goes back to page 0 after the call, so the patient's row is re-read
                    // from the server.
                    await PatientInfoApi.Pause(patient.Id);
                    this.ShowErrorMsg("终止病历完成", IconType.Info);
                    this.LoadData(0, null);
                    break;
                case "交班":
                    if (WdWinUtils.AskYesNo($"你确定将 {patient.Name} 的老数据转可病历吗？",
                        title: "交班操作") != MessageBoxResult.Yes)
                        return true;

                    await PatientInfoApi.JiaoBan(patient.Id);
                    this.ShowErrorMsg("将病人转换为老数据完成", IconType.Info);
                    this.LoadData(0, null);
                    break;
                case "转科":
                    PatientZhuanKeListFgm zhuankeFgm = new PatientZhuanKeListFgm();
                    // The department list is loaded with the patient's current DeptId before the
                    // dialog opens.
                    zhuankeFgm.Model.LoadData(His.his.HospitalCode, patient.Info.DeptId);
                    var doZhuanke = new FragmentDialog(zhuankeFgm).ShowDialog();
                    if (doZhuanke == true)
                    {
                        // The selected department and the entered transfer date come from the
                        // dialog's model after it closes with true. Type is fixed at 3.
                        await PatientInfoApi.ZhuanKe(new Emr.Models.Db.PatientDeptOpRec
                        {
                            DeptId = zhuankeFgm.Model.SelectedDataItem.Id,
                            DeptName = zhuankeFgm.Model.SelectedDataItem.Name,
                            PatientId = patient.Id,
                            ZhuanKeDate = zhuankeFgm.Model.InDateTime,
                            Type = 3,
                            OpDate = DateTime.Now,
                        });
                        MessageBox.Show("完成修改");
                        this.LoadData(0, null);
                    }
                    break;
                case "申请两证自动归档":
                    // Only CaseStatus 0 goes on; the warning says this is for in-hospital
                    // patients.
                    if (patient.Info.CaseStatus != 0)
                    {
                        this.ShowErrorMsg("只能针对在院病人操作此功能", IconType.Warning);
                        return true;
                    }
                    var applyYes = await PatientInfoApi.CheckApplyArchive(patient.Id);
                    // The API reply is a string. int.Parse throws if it is not an integer.
                    int canApply = int.Parse(applyYes);
                    // Code 1 stops the request. Codes 2 and 3 each ask about one missing sync.
                    if (canApply == 1)
                    {
                        this.ShowErrorMsg("该病人不满足两证归档条件", IconType.Warning);
                        return true;
                    }
                    else if (canApply == 2)
                    {
                        if (WdWinUtils.AskYesNo("该病人未同步病案首页信息，确定要申请两证归档吗？", "提示") != MessageBoxResult.Yes)
                            return true;
                    }
                    else if (canApply == 3)
                    {
                        if (WdWinUtils.AskYesNo("该病人未同步死亡登记信息，确定要申请两证归档吗？", "提示") != MessageBoxResult.Yes)
                            return true;
                    }
                    else
                    {
                        // Any other code, 0 included, asks about both missing items before going
                        // on.
                        if (WdWinUtils.AskYesNo("该病人未同步死亡登记、未提交病案首页信息，确定要申请两证归档吗？", "提示") != MessageBoxResult.Yes)
                            return true;
                    }
                    // The false flag is the only difference from the forced request below.
                    await PatientInfoApi.ApplyArchive(patient.Id, patient.Info.HisId, false);
                    this.LoadData(0, null);
                    break;
                case "申请两证强制归档":
                    // This prompt says the forced request sets the case grade to 丙. The call then
                    // passes true with no status or eligibility check.
                    if (WdWinUtils.AskYesNo("确定要申请两证强制归档(病历等级强制为丙)吗？", "提示") != MessageBoxResult.Yes)
                        return true;
                    await PatientInfoApi.ApplyArchive(patient.Id, patient.Info.HisId, true);
                    this.LoadData(0, null);
                    break;
            }
            return result;
        }
    }
}
