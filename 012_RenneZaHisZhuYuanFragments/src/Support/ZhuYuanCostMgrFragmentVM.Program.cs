using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Constant;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model;
using RenneZa.His.YiBao.Fragments;
using RenneZa.His.YiBao.Service;
using RenneZa.His.ZhuYuan.Common.Utils;
using RenneZa.His.ZhuYuan.Fragments.Cost;

namespace RenneZa.His.ZhuYuan.Fragments
{
    // Members of the cost manager that its pieces call and that stand only in another version's copies (under
    // #if false in .2 and .3): written on the program's own calls.
    public partial class ZhuYuanCostMgrFragmentVM
    {
        /// <summary>
        /// 医保面板: .8's InitData hands over the hospital's cost types; their insurance context panel goes into the
        /// page's ybPanel slot and its model becomes YBPanelVM, which the insurance menu, settlement and undo use
        /// (as the admission page's patient panel does).
        /// </summary>
        private void SetItem(List<int> ids)
        {
            YBContextPanel p = YBService.CreateYbContextPanel(ids, null);
            YBPanelVM = p.Model;
            Fragment.ybPanel.Children.Clear();
            Fragment.ybPanel.Children.Add(p);
        }

        /// <summary>
        /// 修改病人登记信息: the admission record of the selected patient, edited by the charger through the ward page's
        /// editor; the list is reloaded on the same patient after a save.
        /// </summary>
        private async void OnEditPatientCommand(object obj)
        {
            if (Cost == null) { ShowErrorMsg(Error.MSG_SELECT_PATIENT); return; }
            var registerId = Cost.RegisterId;
            try
            {
                var edited = await RuChuZhuanKeMgrFragmentVM.EditPatientInfo(registerId, true);
                if (edited != null)
                {
                    LoadData(registerId);
                }
            }
            catch (Exception ex)
            {
                ShowErrorMsg("修改病人信息失败\n" + ex.Message, IconType.Warning);
            }
        }

        /// <summary>
        /// 结算二级审核: the checked patients (or the selected one when none is checked) get an approved second-level
        /// audit record, the records .5's CheckJieSuanAudit2nd reads and .12's AuditZhuYuanJieSuanDelete withdraws.
        /// </summary>
        private async void OnJieSuanAudit2ndCommand(object obj)
        {
            var list = CostList?.Where(c => c.IsSelected).ToList() ?? new List<PatientCostModel>();
            if (list.Count == 0 && Cost != null) list.Add(Cost);
            if (list.Count == 0) { ShowErrorMsg(Error.MSG_SELECT_PATIENT); return; }
            if (WdWinUtils.AskYesNo($"确认对{list.Count}个病人进行结算审批？") != MessageBoxResult.Yes) return;
            try
            {
                foreach (var c in list)
                {
                    await ZyPatientUploadStatusApi.AddOverride(new ZyPatientUploadStatus()
                    {
                        Id = Guid.NewGuid().ToString(),
                        HospCode = RenneZa.His.Common.His.his.HospitalCode,
                        PatientCode = c.RegisterId,
                        UpdateDate = DateTime.Now,
                        UploadId = Guid.NewGuid().ToString(),
                        OpDate = DateTime.Now,
                        OpUserId = RenneZa.His.Common.His.his.UserId.ToString(),
                        OpUserName = RenneZa.His.Common.His.his.UserName,
                        Status = ZyAudit2ndStatus.Approved,
                        UploadType = "2",//二次审核
                    });
                }
                ShowSuccessMsg("审批操作成功！");
                LoadData("");
            }
            catch (Exception e)
            {
                ShowErrorMsg($"结算审批操作失败！{e.Message}", IconType.Warning);
            }
        }

        /// <summary>
        /// 费用分类发票打印: printed on the program's inpatient invoice template, as .9's settlement invoice. Type "A"
        /// prints under the patient's insurance type; the self-pay variants ("0", "") print as self-pay, so the
        /// template leaves the insurance fields blank. Returns null on success, else the error text.
        /// </summary>
        public static async Task<string> CostTypeFaPiaoPrint(CostDomain domain, object cost, bool isPreview, string type = "0")
        {
            var model = cost as PatientCostModel;
            if (model == null)
            {
                return "没有病人费用信息";
            }
            try
            {
                string departName = !string.IsNullOrEmpty(model.LeaveDeptId)
                    ? domain.KeShiMap[model.LeaveDeptId].ToString()
                    : domain.KeShiMap[model.EnterDeptId].ToString();
                int brlx = "A".Equals(type) ? model.MedicalTypeCode.GetValueOrDefault() : 0;
                await ZhuYuanPrintUtil.PrintFaPiao(model.RegisterId,
                    model.ZyCode,
                    model.EnterTime?.ToString("yyyy-MM-dd HH:mm:ss"),
                    model.LeaveTime?.ToString("yyyy-MM-dd HH:mm:ss"),
                    model.Name,
                    domain.SexMap[model.Sex].ToString(),
                    model.YiLiaoIdNo,
                    model.IdNo,
                    model.BedNo,
                    domain.PatientCostTypeMap[model.MedicalTypeCode.ToString()].ToString(),
                    model.Days.ToString(),
                    departName,
                    isPreview,
                    "住院费用分类发票", model.Remark, brlx, model.YbRegisterCode,
                    model.EmpName,
                    new string[10], "");
            }
            catch (Exception e)
            {
                return "费用分类发票打印出错：" + e.Message;
            }
            return null;
        }
    }

    /// <summary>The prompt the cost manager shows when no patient is selected (the page's own text).</summary>
    internal static class Error
    {
        public const string MSG_SELECT_PATIENT = "请选择病人！";
    }

    /// <summary>The electronic-invoice parameter value that turns invoicing on ("1", as the page's print and the
    /// self-pay settlement compare it).</summary>
    internal static class ConfigKey
    {
        public const string ELECTRONIC_INVOICE_YES = "1";
    }

    /// <summary>Inpatient status texts of PatientCostModel.ZhuYuanStatus (as .11 compares it).</summary>
    internal static class WdZhuyuanStatusConst
    {
        public static class StatusId
        {
            public const string RUYUAN = "在院";
        }
    }

    /// <summary>The settlement dialog's title in pre-settlement mode (.9).</summary>
    internal static class Constant
    {
        public static class ModuleTitle
        {
            public const string HIS_ZY_PATIENT_JIE_SUAN = "住院病人预结算";
        }
    }

    /// <summary>Second-level audit record states: "0" pending (.12 withdraws it), approved otherwise.</summary>
    internal static class ZyAudit2ndStatus
    {
        public const string Approved = "1";
    }
}
