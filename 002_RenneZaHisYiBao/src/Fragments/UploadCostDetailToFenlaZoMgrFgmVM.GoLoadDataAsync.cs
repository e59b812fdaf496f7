/*
 * Loads one page of patients from FenlaZoApi into the view model, and for a chosen patient fills
 * PatientUploadList from GetServerUploadList. Both methods are async void, so each catches its own
 * errors and shows them as messages.
 */
using System;
using System.Collections.Generic;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Model;
using Renneza.Service.Client.Data;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class UploadCostDetailToFenlaZoMgrFgmVM : ListViewModel<object>, IYbProcessMessage
    {


        private async void GoLoadDataAsync(int index = 1)
        {
            try
            {

                // PageIndex and PageTotal change only after this call succeeds, so a failed load
                // leaves the previous page in place.
                var page = await FenlaZoApi.ListPatient(BuildQueryData(), PageSize, index);
                PageIndex = index;
                PageTotal = page.Total;
                PatientList = page.DataList;
                if (PatientList != null)
                    foreach (dynamic patient in PatientList)
                    {
                        // Converts Status to an int through the dynamic binder, and clears
                        // IsChecked so no patient starts out selected.
                        patient.Status = (int)patient.Status;
                        patient.IsChecked = false;
                    }
            }
            catch (Exception ex)
            {
                ShowErrorMsg("扫描错误：" + ex.Message, IconType.Error);
            }
        }

        public async void GoLoadCostDataAsync(dynamic patient)
        {
            if (patient == null)
            {
                // A null patient gives an empty list, so the previous patient's rows are not left
                // on screen.
                PatientUploadList = new List<YbGyPriberixUpload>();
                return;
            }
            try
            {
                PatientUploadList = await GetServerUploadList(patient);
            }
            catch (Exception ex)
            {
                // On failure, the earlier PatientUploadList is kept.
                ShowErrorMsg("获取待上传数据失败-" + ex.Message, IconType.Error);
            }
        }

    }
}
