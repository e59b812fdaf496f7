/*
 * Handles an audit command code for the current patient's cost-detail upload. The code "delete"
 * re-runs the load-completed handler; any other code must be 1, 2 or 3. A code greater than the
 * number of existing audit records opens a dialog and inserts a new audit record. A code within
 * that count deletes the record at that position, but only if the current user created it. After a
 * successful insert or delete, InitPage is called again for the same patient.
 */
using System;
using System.Linq;
using RenneZa.Common.Fragments;
using RenneZa.Common.Constant;
using RenneZa.His.YiBao.Plug.GuiZhou.Fragments.Case;
using RenneZa.His.Common;
using System.Windows;
using RenneZa.His.YiBao.Model;
using RenneZa.His.Models.View;
using RenneZa.His.Models;
using RenneZa.Api.V2.His.Api.Auto;
using RenneZa.Api.V2;
using System.Collections.Concurrent;
using RenneZa.His.Models.Db;


namespace RenneZa.His.YiBao.Fragments
{
    using His = RenneZa.His.Common.His;

    public partial class UploadCostDetailToYBMgrFgmVM : ListViewModel<object>, IYbProcessMessage
    {
        private async void Audit(object obj)
        {
            // The null-conditional keeps a null argument from throwing here; null then fails the
            // check below and is rejected.
            if ("delete".Equals(obj?.ToString()))
            {
                this.LoadDataCompleted_Event(null, null);
                return;
            }
            // Requiring length 1 and a match in "123" admits only the characters 1, 2 or 3, so the
            // int.Parse below cannot fail.
            if (string.IsNullOrEmpty(obj?.ToString()) || obj.ToString().Length != 1 || !"123".Contains(obj.ToString()))
            {
                this.ShowErrorMsg($"输入的编码【{obj}】未定义", IconType.Error);
                return;
            }

            var auditType = int.Parse(obj.ToString());

            // For example, with one record in PatientAuditList, "1" deletes that record, while "2"
            // or "3" adds a new one.
            if (auditType > PatientAuditList.Count)
            {
                var auditFgm = new EditUploadAuditFgm();
                auditFgm.Model.Type = UploadAuditTypeMap[auditType].ToString();
                auditFgm.Model.AuditUserName = His.his.UserName;
                auditFgm.Model.Remark = "";
                var w = new FragmentDialogWindow(auditFgm, null);
                var r = w.ShowDialog();
                // Cancelling or closing the dialog returns without storing anything.
                if (r != true) return;

                try
                {
                    YbCostDetailUploadAudit audit = new YbCostDetailUploadAudit();
                    audit.Id = Guid.NewGuid().ToString();
                    audit.AuditType = auditType;
                    audit.UserName = His.his.UserName;
                    audit.UserId = His.his.UserId.ToString();
                    audit.AuditDate = DateTime.Now;
                    audit.Remark = auditFgm.Model.Remark;
                    audit.PatientCode = Patient.PatientCode;
                    audit.MdtrtId = Patient.MdtrtId;
                    audit.HospCode = His.his.HospitalCode;
                    await YbCostDetailUploadAuditAutoApi.Insert(audit);

                    InitPage(Patient);
                }
                catch (Exception ex)
                {
                    this.ShowErrorMsg("医保费用明细上传追加审核状态记录出现异常:" + ex.Message, IconType.Error);
                }
                return;
            }
            // Codes are 1-based, so code 1 maps to index 0.
            var patientAuditInfo = PatientAuditList[auditType - 1];
            // The insert above stores the creator's id as text, so ownership is compared as
            // strings.
            if (!His.his.UserId.ToString().Equals(patientAuditInfo.UserId))
            {
                this.ShowErrorMsg("无法删除【管理员】或他人操作的审核记录", IconType.Error);
                return;
            }

            if (WdWinUtils.AskYesNo("你确定删除当前审核状态?", "系统提示") != MessageBoxResult.Yes) return;
            try
            {
                await YbCostDetailUploadAuditAutoApi.Delete(patientAuditInfo.Id);
                WdWinUtils.Alert("审核状态删除成功", "系统提示");
                InitPage(Patient);
            }
            catch (Exception ex)
            {
                this.ShowErrorMsg("审核状态删除失败" + ex.Message, IconType.Error);
            }
        }
    }
}
