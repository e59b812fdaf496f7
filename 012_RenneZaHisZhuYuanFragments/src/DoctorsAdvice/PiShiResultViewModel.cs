/*
 * View model for a modal dialog that records a skin-test result for a patient's order. InitData
 * loads the current department's nurses from the local cache and preselects the one named in
 * PiShiResult, so PiShiResult must be set before InitData runs. InitCommand wires the submit,
 * cancel and result-toggle commands. Submit posts the result to the service, copies the saved
 * values onto YzInfo and closes the dialog through the parent fragment.
 */
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using RenneZa.Common;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.View;
using Renneza.Service.Client;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    public class PiShiResultViewModel : ModalViewModel
    {
        public ICommand PiShiResultChecked
        {
            get => (ICommand)GetValue();
            set => SetValue(value);
        }
        public ZhuYuanRegisterInfo PatientInfo
        {
            get => (ZhuYuanRegisterInfo)GetValue();
            set => SetValue(value);
        }
        public PatientYiZhuRec YzInfo
        {
            get => (PatientYiZhuRec)GetValue();
            set => SetValue(value);
        }
        //皮试结果

        public dynamic PiShiResult
        {
            get => GetValue();
            set
            {
                // Only the string "0" counts as positive. Any other value, including a bool left
                // by an earlier assignment of the same object, is normalised to negative, and 原始
                // is set to match.
                if ("0".Equals(value.阴性))
                {
                    value.阴性 = false;
                    value.阳性 = true;
                    value.原始 = "阳性";
                }
                else
                {
                    value.阴性 = true;
                    value.阳性 = false;
                    value.原始 = "阴性";
                }
                SetValue(value, nameof(PiShiResult));

            }
        }

        public Dictionary<object, object> EnterNurse
        {
            get => (Dictionary<object, object>)GetValue();
            set => SetValue(value);
        }

        public object NurseItem
        {
            get => GetValue();
            set => SetValue(value);
        }

        public PiShiResultFragment Fragment { get; internal set; }

        public void InitData()
        {
            List<dynamic> nurse = HisLocalCacheUtil.ListBySqlId(HisSqlKey.GET_NURSE, RenneZa.His.Common.His.his.DepartmentId);
            // Maps each nurse's 编号 to 姓名. A duplicate 编号 makes ToDictionary throw.
            EnterNurse = nurse.ToDictionary(a => a.编号, a => a.姓名);
            // If no name matches, this is a default pair with null key and value, not null.
            NurseItem = EnterNurse.Where(a => string.Equals(a.Value, PiShiResult.核对护士)).FirstOrDefault();
        }

        public void InitCommand()
        {
            CommandSubmit = new ActionCommand(SubmitReadjust);
            CommandCancel = new ActionCommand(CancleFragment);
            PiShiResultChecked = new ActionCommand(ResultChecked);
        }

        private void ResultChecked(object obj)
        {
            // Parameter "1" means negative and "0" means positive. Only the 原始 label changes here;
            // any other parameter changes nothing.
            if ("1".Equals(obj?.ToString()))
            {
                PiShiResult.原始 = "阴性";
                return;
            }
            if ("0".Equals(obj?.ToString()))
            {
                PiShiResult.原始 = "阳性";
            }
        }
        private async void SubmitReadjust(object obj)
        {
            WaitMessage = "正在保存...";
            try
            {
                var model = PiShiResult;
                string userName = RenneZa.His.Common.His.his.UserName;
                // The operator becomes "user/nurse" when a checking nurse is given, otherwise just
                // the user name.
                if (!string.IsNullOrEmpty(model.核对护士))
                {
                    userName += "/" + model.核对护士;
                }
                string psDate = DateTimeUtil.GetDateTime(model.皮试时间).ToString();

                // PsValue is sent as "1" for negative and "0" for positive.
                await ServiceRequestV2.Post(HisWs.PATIENT_DOCTOR_ADVICE_PISHI)
                    .Arg("RegisterId", PatientInfo.RegisterId)
                    .Arg("YzNo", YzInfo.YzNo.ToString())
                    .Arg("Virtue", YzInfo.Virtue.ToString())
                    .Arg("PsValue", model.阴性 ? "1" : "0")
                    .Arg("PsResult", (string)model.原始)
                    .Arg("PsDate", psDate)
                    .Arg("PsBatch", (string)model.批号)
                    .Arg("PsOperator", userName)
                    .RequestAsync();
                WdWinUtils.Alert("保存成功", "His系统");
                // The local record uses the reverse coding of the request: 0 for negative, 1 for
                // positive.
                YzInfo.PsValue = model.阴性 ? 0 : 1;
                YzInfo.PsResult = (string)model.原始;
                YzInfo.PsDate = model.皮试时间;
                YzInfo.PsBatch = model.批号;
                YzInfo.PsOperator = userName;
                YzInfo.PsRegDate = DateTime.Now;
                // The dialog closes only after a successful save; on an error it stays open with
                // the message shown.
                CancleFragment();
            }
            catch (Exception ex)
            {
                ShowErrorMsg(ex.Message, IconType.Error);
            }
            finally
            {
                // The wait message is cleared on both success and failure.
                WaitMessage = "";
            }
        }

        private void CancleFragment(object obj = null)
        {
            // Does nothing when Fragment or its parent is unset.
            Fragment?.ParentFragment?.FragmentClose(Fragment);
        }
    }
}
