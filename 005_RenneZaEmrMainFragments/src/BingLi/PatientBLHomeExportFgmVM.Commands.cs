using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using RenneZa.Api.V2.His.Api;
using RenneZa.Api.V2.His.Api.Auto;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public partial class PatientBLHomeExportFgmVM : ListViewModel<object>
    {
        /// <summary>
        /// Select all and clear: every listed patient's IsSelect is set, as the DIP page's list does,
        /// and the list is announced again so the view reads the new marks.
        /// </summary>
        private void OnSellectAllCommand(object obj)
        {
            SetAllSelected(true);
        }

        private void OnCleanCommand(object obj)
        {
            SetAllSelected(false);
        }

        private void SetAllSelected(bool selected)
        {
            if (PatientList == null || PatientList.Count == 0)
            {
                return;
            }
            foreach (dynamic patient in PatientList)
            {
                patient.IsSelect = selected;
            }
            OnPropertyChanged("PatientList");
        }

        /// <summary>
        /// The checked rows of the list (their IsSelect mark), which the DIP upload sends.
        /// </summary>
        private List<T> GetSelectItems<T>()
        {
            return PatientList?.FindAll(p => p.IsSelect == true).Cast<T>().ToList() ?? new List<T>();
        }

        /// <summary>
        /// DIP upload: the page's upload of the checked rows (ExportDip).
        /// </summary>
        private void OnDipUploadCommand(object obj)
        {
            ExportDip();
        }

        /// <summary>
        /// DIP withdrawal, as the DIP page's DipBack: the selected row's upload (its DipId, the
        /// local record ExportDip writes) is withdrawn by its QDLSH, and the local record removed so
        /// the row can be uploaded again.
        /// </summary>
        private async void OnDipDeleteCommand(object obj)
        {
            dynamic patient = Patient;
            if (patient == null)
            {
                ShowErrorMsg("请先选择病人", IconType.Error);
                return;
            }
            string dipId = patient.DipId;
            if (string.IsNullOrEmpty(dipId))
            {
                ShowErrorMsg("该病人未DIP上传或已经注销", IconType.Error);
                return;
            }
            if (WdWinUtils.AskYesNo("确定要撤销DIP上传吗？", "提示") != MessageBoxResult.Yes)
            {
                return;
            }
            try
            {
                await LoadHospitalDipInfo();
                var dipInfo = await ZyPatientDipAutoApi.Get(dipId);
                if (dipInfo != null && !string.IsNullOrEmpty(dipInfo.UpdateId))
                {
                    DipBack(dipInfo.UpdateId);
                }
                await ZyPatientDipApi.Delete(dipId);
                LoadData(PageIndex);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("DIP撤销失败：" + ex.Message, IconType.Error);
            }
        }

        /// <summary>
        /// Upload query: shows the selected row's quality-control results again (ShowPatient).
        /// </summary>
        private void OnDipUploadQueryCommand(object obj)
        {
            if (Patient == null)
            {
                WdWinUtils.Alert("请先选择病人DIP上传记录，查看质控结果", "提示");
                return;
            }
            ShowPatient(Patient);
        }
    }
}
