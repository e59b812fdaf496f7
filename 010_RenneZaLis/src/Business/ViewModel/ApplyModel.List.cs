/*
 * Handles list actions for the currently selected application bill: changing its state, deleting
 * it, matching it to a patient and gathering validation alerts. Each action reads the bill from
 * ApplyBillModel.ApplyInfo and, where needed, the selection in PatientModel. It then calls
 * LisApiUtils or RiqBillService and reports the result through Messager or a dialog. A deletion
 * changes the local patient list only after the server call returns without throwing.
 */
using System;
using System.Collections;
using System.Dynamic;
using System.Threading.Tasks;
using RenneZa.Controls;
using RenneZa.Common.Fragments;
using RenneZa.Lis.Valid;
using RenneZa.Common.Constant;
using RenneZa.Lis.Utils;
using RenneZa.Common;
using RenneZa.His.Common;

namespace RenneZa.Lis.Business.ViewModel
{
    /// <summary>
    /// 编辑申请单视图模型
    /// </summary>
    partial class ApplyModel : ListViewModel<ExpandoObject>
    {
        #region 画面初期设置

        /// <summary>
        /// 更改申请单状态
        /// </summary>
        public async void OnChangeApplyState(Object obj)
        {
            // This is async void so it can be used as a handler that starts the state change
            // without returning a Task to the caller.
            await ChangeApplyState(obj);
        }

        public async void DeleteApply()
        {
            ApplyBill applyInfo = ApplyBillModel.ApplyInfo;
            // An empty Id means no bill is selected, so the method stops before asking the user to
            // confirm.
            if (string.IsNullOrEmpty(applyInfo.Id))
            {
                Messager?.Send("请先选择标本！", IconType.Warning);
                return;
            }
            // Any state above 2 is refused; states 2 and below may be deleted.
            if (applyInfo.State > 2)
            {
                Messager?.Send("已确认报告的标本不能删除！", IconType.Warning);
                return;
            }
            if (!WdWinUtils.WinConfirm("删除此标本？", "提示！"))
            {
                return;
            }
            const string single = "删除此标本";
            try
            {
                // The server delete runs first; if it throws, the catch shows an alert and the
                // local list stays unchanged.
                await LisApiUtils.DeleteApplyInfo(applyInfo.Id);
                // The index is taken before removal so that the new selection lands near the old
                // position. With 5 rows, removing index 2 keeps index 2, which is now the old
                // fourth row. Removing index 4 leaves 4 rows, so the index drops to 3, the new
                // last row. An index of -1 from IndexOf becomes 0.
                var itemIndex = PatientModel.PatientDatas.IndexOf(PatientModel.PatientItem);
                PatientModel.PatientDatas.Remove(PatientModel.PatientItem);
                // When the list is empty, PatientItem is not reassigned.
                if (PatientModel.PatientDatas?.Count > 0)
                {
                    if (itemIndex - 1 < 0)
                    {
                        itemIndex = 0;
                    }
                    if (itemIndex >= PatientModel.PatientDatas.Count)
                    {
                        itemIndex--;
                    }
                    PatientModel.PatientItem = PatientModel.PatientDatas[itemIndex];
                }
                // 提示框
                Messager?.Send(single + "完成！", IconType.Warning);
            }
            catch (Exception ex)
            {
                // 提示框
                WdWinUtils.Alert(single + "出错了：" + ex.Message, "提示！");
            }
        }

        /// <summary>
        /// 匹配申请单与患者信息列表
        /// </summary>
        public async Task MatchApplyPatientList(dynamic item, bool isAdd)
        {
            try
            {
                // The call sends the bill Id, the row's No and PatNo, an empty string and isAdd.
                // Member access on the dynamic item happens inside the try block, so a missing
                // member is reported like any other error.
                await LisApiUtils.MatchApplyPatientList(ApplyBillModel.ApplyInfo.Id,
                        item.No, item.PatNo, "", isAdd);

                Messager?.Send("匹配成功！", IconType.Warning);
                // The project values reload only after a successful match.
                ApplyProjectModel.ReloadApplyValue(null);
            }
            catch (Exception ex)
            {
                Messager?.Send(ex.Message, IconType.Warning);
            }
        }

        #endregion

        /// <summary>
        /// Runs seven checks one after another, each awaited before the next, and returns their
        /// results in a fixed order. Every check gets the same message built from Sample_32 and the
        /// bill No. Each patient payload carries only the fields that check uses.
        /// </summary>
        public async Task<dynamic> AllAlertDataRequest(ApplyBill applyInfo, PatientInfo patient,
            string birthDay, string fileId)
        {
            var funColl = new ArrayList();
            // Only the clinic check gets the whole patient object.
            funColl.Add(await PatientModel.RiqBillService.ValidResultByClinic(
                    string.Format(Resources.Messages.Sample_32, applyInfo.No),
                    new { applyInfo, patientInfo = patient, birthDay }, false));
            funColl.Add(await PatientModel.RiqBillService.ValidResultBySjCard(
                    string.Format(Resources.Messages.Sample_32, applyInfo.No),
                    new
                    {
                        applyInfo,
                        patientInfo = new { patient.InHosId, patient.BizType, patient.IdNo },
                        birthDay
                    }));
            funColl.Add(await PatientModel.RiqBillService.ValidResultByMedicalCrad(
                    string.Format(Resources.Messages.Sample_32, applyInfo.No),
                    new
                    {
                        applyInfo,
                        patientInfo = new { patient.InHosId, patient.BizType, patient.CardNo },
                        birthDay
                    }));
            funColl.Add(await PatientModel.RiqBillService.ValidResultByOneIdNo(
                    string.Format(Resources.Messages.Sample_32, applyInfo.No),
                    new
                    {
                        applyInfo,
                        patientInfo = new { patient.InHosId, patient.BizType, patient.CardNo, patient.SjCardNo },
                        birthDay
                    }, false));
            funColl.Add(await PatientModel.RiqBillService.ValidResultByIdNo(
                    string.Format(Resources.Messages.Sample_32, applyInfo.No),
                    new
                    {
                        applyInfo,
                        patientInfo = new { patient.InHosId, patient.BizType, patient.CardNo, patient.SjCardNo },
                        birthDay
                    }));
            funColl.Add(await PatientModel.RiqBillService.ValidResultByTwoIdNo(
                    string.Format(Resources.Messages.Sample_32, applyInfo.No),
                    new
                    {
                        applyInfo,
                        patientInfo = new { patient.InHosId, patient.BizType, patient.CardNo, patient.SjCardNo },
                        birthDay
                    }));
            // This check gets fileId instead of patient data.
            funColl.Add(await PatientModel.RiqBillService.IsAlert1(
                    string.Format(Resources.Messages.Sample_32, applyInfo.No),
                    new { applyInfo, fileId, birthDay }));
            return funColl;
        }
    }
}
