/*
 * Wraps the drug list's loading and its 3505 upload in a loading indicator, turning any exception
 * into an error message. The upload first picks its records (the whole list, or only the selected
 * one), rejects a missing patient or an empty selection, then hands the records to Upload3505 with
 * a progress callback. It stores the returned count on the patient.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.Common.Fragments;
using System.Windows;
using RenneZa.Common.Constant;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneZa.His.Common;
using Newtonsoft.Json.Serialization;
using RenneZa.His.Models;
using RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments;
using RenneZa.Common.Helper;

using RenneZa.Api.V2;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments
{
    public partial class DrugListViewModel : ListViewModel<object>
    {
        /// <summary>
        /// Being async void, it must catch everything itself, because callers cannot observe its
        /// exceptions.
        /// </summary>
        private async void LoadData()
        {
            try
            {
                Loading?.Show("加载中...");

                await LoadData(0);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("出错了:" + ex.Message, IconType.Error);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        public async void BtnQuery3511_Click(object param = null)
        {
            // Only flips the query panel flag; nothing is awaited.
            IsShow3511Query = !IsShow3511Query;
        }

        public async void BtnUpload3505_Click(object param = null)
        {
            try
            {
                var progress = new ProgressContext();
                progress.Owner = this;
                if (Patient == null)
                {
                    throw new Exception("请选择患者");
                }
                progress.recList = RecList;
                // With "selected", only SelectedRec is uploaded; with no selection the list
                // becomes null and fails the check below.
                if ("selected".Equals(param))
                {
                    if (SelectedRec != null)
                    {
                        progress.recList = new List<object> { SelectedRec };
                    }
                    else
                    {
                        progress.recList = null;
                    }
                }
                if (progress.recList == null || !progress.recList.Any())
                {
                    throw new Exception("没有需要上传的记录");
                }
                Loading?.Show("加载中...");
                await Task.Delay(500);
                // Progress is reported through progress.ShowProgress, and the returned count is
                // saved as text on the patient.
                int count = await Upload3505(Patient.PatientID, progress.recList, false, new Action<int, object>(progress.ShowProgress));
                Patient.UploadCount = count.ToString();
                ShowInfoMsg("上传完成");
            }
            catch (Exception ex)
            {
                ShowErrorMsg("出错了:" + ex.Message, IconType.Error);
            }
            finally
            {
                // Runs even when validation threw before Show was reached, so Hide may be called
                // without a matching Show.
                Loading?.Hide();
            }
        }
    }
}
